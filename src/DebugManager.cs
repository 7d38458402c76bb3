/*
 * Debug panel that pauses the game while it is shown and lets a tester retune player, jump and
 * enemy values at run time. Start records the live values as defaults and writes them into the
 * input fields. Each OnChange handler parses its field, stores the new value in PB_Player,
 * PB_Spawner or Constants, and reports the old and new values in the message text; each
 * Set…Default method puts back the recorded value. Close resumes time and hides the panel, and
 * reopening it pauses again without recording defaults again.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugManager : MonoBehaviour 
{
    public Text message;
    public InputField gravityScaleText;
    public InputField jumpNormalText;
    public InputField jumpHighText;
    public InputField jumpLowText;
    public InputField jumpTramplingText;
    public InputField spawnTextl;
    public InputField enemySpeedText;
    public InputField divingPowerText;
    public Toggle retryToggle;

    /// <summary>
    /// Each …Default field holds the value read in Start and is used only by the matching
    /// Set…Default method.
    /// </summary>
    private float gravityScale;
    private float gravityScaleDefault;

    private float jumpPowerNormal;
	private float jumpPowerNormalDefault;
    private float jumpPowerHigh;
    private float jumpPowerHighDefault;
    private float jumpPowerLow;
    private float jumpPowerLowDefault;
    private float jumpPowerTrampling;
    private float jumpPowerTramplingDefault;

    private float divingPower;
    private float divingPowerDefault;
    
    private float enemySpwanDelayDefault;
    private float enemySpeedDefault;    

    /// <summary>
    /// Cached copy of Constants.INFINITY_RETRY that the toggle handler flips.
    /// </summary>
    private bool infinityRetry;

    private void OnEnable()
    {
        // A timeScale of 0 freezes scaled time, so gameplay stops while the panel is visible, and
        // Close sets it back to 1. This runs on every enable, including each reopen.
        Time.timeScale = 0;
    }

    // Use this for initialization
	private void Start () 
    {
        // Start runs once per component, so these defaults come from the values live when the
        // panel first opens, not from any later edits.
        gravityScale = PB_Player.instance._rb.gravityScale;
        gravityScaleDefault = gravityScale;
        gravityScaleText.text = gravityScaleDefault.ToString();

        // The normal jump default is read directly from Constants, with no separate working copy
        // kept.
        jumpPowerNormalDefault = Constants.NORMAL_JUMP;
        jumpNormalText.text = jumpPowerNormalDefault.ToString();

        jumpPowerHigh = Constants.HIGH_JUMP;
        jumpPowerHighDefault = jumpPowerHigh;
        jumpHighText.text = jumpPowerHigh.ToString();

        jumpPowerLow = Constants.LOW_JUMP;
        jumpPowerLowDefault = jumpPowerLow;
        jumpLowText.text = jumpPowerLow.ToString();

        jumpPowerTrampling = Constants.TRAMPLING_JUMP;
        jumpPowerTramplingDefault = jumpPowerTrampling;
        jumpTramplingText.text = jumpPowerTrampling.ToString();

        // The spawn delay is live state on the spawner, while enemy speed below is read from
        // Constants.
        enemySpwanDelayDefault = PB_Spawner.instance._enemyDelay;        
        spawnTextl.text = PB_Spawner.instance._enemyDelay.ToString();        

        enemySpeedDefault = Constants.ENEMY_SPEED;
        enemySpeedText.text = enemySpeedDefault.ToString();

        divingPowerDefault = PB_Player.instance.divingPower;
        divingPowerText.text = PB_Player.instance.divingPower.ToString();

        // Starting the toggle from the current constant keeps the cached flag, the toggle and
        // Constants in agreement.
        infinityRetry = Constants.INFINITY_RETRY;
        retryToggle.isOn = infinityRetry;
    }

	#region Gravity

	/// <summary>
	/// Template for each OnChange handler: parse the text, apply the new value, then report it. For
	/// example, with gravity 1 and the input "2.5", the scale becomes 2.5 and the message shows 1 ⇨
	/// 2.5.
	/// </summary>
	public void OnChangeGravityValue(InputField val)
	{
		var before = PB_Player.instance._rb.gravityScale;
        var after = before;
        // float.TryParse follows the current culture, so the decimal separator it accepts depends
        // on the device locale. On failure nothing is applied and the raw input is echoed in the
        // message.
        if (float.TryParse(val.text, out after))
        {
            // An unchanged value returns early, so the message keeps whatever it showed before.
            if (before == after) return;
            PB_Player.instance._rb.gravityScale = after;
            message.text = "重力変更 : " + before + " ⇨ " + PB_Player.instance._rb.gravityScale;           
        }
        else
            message.text = "パースに失敗しました。入力を確認してください : \n" + val.text;
	}

    public void SetGravityDefault()
    {
        // The message is built before the assignment so it shows the current value as "before" and
        // the default as "after". The field text is reset as well so the input matches the
        // restored value.
        message.text = "重力変更 : " + PB_Player.instance._rb.gravityScale + " ⇨ " + gravityScaleDefault;
        PB_Player.instance._rb.gravityScale = gravityScaleDefault;
        gravityScaleText.text = gravityScaleDefault.ToString();
    }

	#endregion
	
	#region Normal Jump Power

	/// <summary>
	/// These jump handlers write to static members of Constants, so the new value affects every
	/// reader of those members, not only this panel.
	/// </summary>
	public void OnChangeNormalJumpPower(InputField val)
	{
		var before = Constants.NORMAL_JUMP;
        var after = before;
        if (float.TryParse(val.text, out after))
        {
            if (before == after) return;
            Constants.NORMAL_JUMP = after;
            message.text = "通常ジャンプ力変更 : " + before + " ⇨ " + after;
        }
        else
            message.text = "パースに失敗しました。入力を確認してください : \n" + val.text;
	}
    	
    public void SetNormalJumpDefault()
    {
        message.text = "通常ジャンプ力変更 : " + Constants.NORMAL_JUMP + " ⇨ " + jumpPowerNormalDefault;
        Constants.NORMAL_JUMP = jumpPowerNormalDefault;
        jumpNormalText.text = jumpPowerNormalDefault.ToString();            
    }

    #endregion

    #region Low Jump Power

    public void OnChangeLowJumpPower(InputField val)
    {
        var before = Constants.LOW_JUMP;
        var after = before;
        if (float.TryParse(val.text, out after))
        {
            if (before == after) return;
            Constants.LOW_JUMP = after;
            message.text = "ミニジャンプ力変更 : " + before + " ⇨ " + after;
        }
        else
            message.text = "パースに失敗しました。入力を確認してください : \n" + val.text;
    }

    public void SetLowJumpDefault()
    {
        message.text = "ミニジャンプ力変更 : " + Constants.LOW_JUMP + " ⇨ " + jumpPowerLowDefault;
        Constants.LOW_JUMP = jumpPowerLowDefault;
        jumpLowText.text = jumpPowerLowDefault.ToString();                
    }

    #endregion

    #region High Jump Power

    public void SetHighJumpDefault()
    {
        message.text = "ハイジャンプ力変更 : " + Constants.HIGH_JUMP + " ⇨ " + jumpPowerHighDefault;
        Constants.HIGH_JUMP = jumpPowerHighDefault;
        jumpHighText.text = jumpPowerHighDefault.ToString();
    }

	public void OnChangeHighJumpPower(InputField val)
	{
		var before = Constants.HIGH_JUMP;
        var after = before;
        if (float.TryParse(val.text, out after))
        {
            if (before == after) return;
            Constants.HIGH_JUMP = after;
            message.text = "ハイジャンプ力変更 : " + before + " ⇨ " + after;
        }
        else
            message.text = "パースに失敗しました。入力を確認してください : \n" + val.text;
	}

    #endregion

    #region Trampling Jump Power

    public void SetTramplingJumpDefault()
    {
        message.text = "踏みつけジャンプ力変更 : " + Constants.TRAMPLING_JUMP + " ⇨ " + jumpPowerTramplingDefault;
        Constants.TRAMPLING_JUMP = jumpPowerTramplingDefault;
        jumpTramplingText.text = jumpPowerTramplingDefault.ToString();
    }

	public void OnChangeTramplingJumpPower(InputField val)
	{
		var before = Constants.TRAMPLING_JUMP;
        var after = before;
        if (float.TryParse(val.text, out after))
        {
            if (before == after) return;
            Constants.TRAMPLING_JUMP = after;
            message.text = "踏みつけジャンプ力変更 : " + before + " ⇨ " + after;
        }
        else
            message.text = "パースに失敗しました。入力を確認してください : \n" + val.text;
	}

    #endregion

    #region Enemy Spawn

    public void OnChangeSpawnValue(InputField val)
    {
        var before = PB_Spawner.instance._enemyDelay;
        var after = before;
        if (float.TryParse(val.text, out after))
        {
            if (before == after) return;
            PB_Spawner.instance._enemyDelay = after;
            // ChangeRepeating is called only after _enemyDelay has been written, so it works with
            // the new delay.
            PB_Spawner.instance.ChangeRepeating();
            message.text = "敵出現間隔変更 : " + before + " ⇨ " + after;
        }
        else
            message.text = "パースに失敗しました。入力を確認してください : \n" + val.text;
    }

    public void SetEnemySpawnDefault()
    {
        message.text = "敵出現間隔変更 : " + PB_Spawner.instance._enemyDelay + " ⇨ " + enemySpwanDelayDefault;
        PB_Spawner.instance._enemyDelay = enemySpwanDelayDefault;
        // As in OnChangeSpawnValue, the delay is restored before ChangeRepeating is called.
        PB_Spawner.instance.ChangeRepeating();
        spawnTextl.text = enemySpwanDelayDefault.ToString();
    }

    #endregion

    #region Enemy Speed Value

    public void OnChangeEnemySpeedValue(InputField val)
	{
		var before = Constants.ENEMY_SPEED;
        var after = before;
        if (float.TryParse(val.text, out after))
        {
            if (before == after) return;
            Constants.ENEMY_SPEED = after;
            message.text = "敵速度変更 : " + before + " ⇨ " + after;
        }
        else
            message.text = "パースに失敗しました。入力を確認してください : \n" + val.text;
	}

    public void SetEnemySpeedDefault()
    {
        message.text = "敵速度変更 : " + Constants.ENEMY_SPEED + " ⇨ " + enemySpeedDefault;
        Constants.ENEMY_SPEED = enemySpeedDefault;
        enemySpeedText.text = enemySpeedDefault.ToString();
    }

    #endregion

    #region Diving Speed Value

    public void OnChangeDivingSpeedValue(InputField val)
    {
        var before = PB_Player.instance.divingPower;
        var after = before;
        if (float.TryParse(val.text, out after))
        {
            if (before == after) return;
            PB_Player.instance.divingPower = after;
            message.text = "ダイブ速度変更 : " + before + " ⇨ " + after;
        }
        else
            message.text = "パースに失敗しました。入力を確認してください : \n" + val.text;
    }

    public void SetDivingSpeedDefault()
    {
        message.text = "ダイブ速度変更 : " + PB_Player.instance.divingPower + " ⇨ " + divingPowerDefault;
        PB_Player.instance.divingPower = divingPowerDefault;
        divingPowerText.text = divingPowerDefault.ToString();
    }

    #endregion

    public void OnChangeInfinityRetryValue()
    {
        // The flag is flipped from its cached value rather than read from the toggle, then pushed
        // to both Constants and the toggle. The three stay in step only while every change goes
        // through this method.
        infinityRetry = !infinityRetry;
        Constants.INFINITY_RETRY = infinityRetry;
        retryToggle.isOn = infinityRetry;
    }

	public void Close()
	{
		// Undoes the pause set in OnEnable before the panel is deactivated.
		Time.timeScale = 1;
		this.gameObject.SetActive(false);
	}
}
