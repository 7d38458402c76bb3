/*
 * Drives a fever gauge. AddCount raises a counter and fills the gauge image in proportion to
 * Constants.MAX_GAUGE_COUNT. When the counter reaches the maximum, a coroutine waits until the end
 * of the frame, turns on fever mode and switches the game controller to the FeverCutIn state.
 * While fever is on, Update toggles the gauge every BLINK_TIME seconds until ResetCount clears
 * everything.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PC_Fever : MonoBehaviour
{
	private const float BLINK_TIME = 0.1f;
	
	[SerializeField] private Image _feverBg;
	[SerializeField] private Image _feverGauge;
	
	private int _count = 0;
	private bool _isFever = false;
	private float _blinkDeltaTime;

	void Start()
	{
		ResetCount();
	}

	void Update()
	{
		if (_isFever) {
			// 点滅
			_blinkDeltaTime += Time.deltaTime;
			if (_blinkDeltaTime >= BLINK_TIME) {
				_blinkDeltaTime = 0f;
				_feverGauge.enabled = !_feverGauge.enabled;
			}
		}
	}

	//-----------------------------------------------

	/// <summary>
	/// フィーバーゲージカウントを加算
	/// </summary>
	public void AddCount(int count)
	{
		// 既にMAXだったら加算しない
		if (_count >= Constants.MAX_GAUGE_COUNT) {
			return;
		}
	
		_count += count;
		_feverGauge.fillAmount = (float)_count / Constants.MAX_GAUGE_COUNT;

		// MAXになったか？
		if (_count >= Constants.MAX_GAUGE_COUNT) {
			StartCoroutine(FeverCutIn());
		}
	}

	/// <summary>
	/// フィーバーカットイン
	/// </summary>
	private IEnumerator FeverCutIn()
	{
		yield return new WaitForEndOfFrame();
		
		_isFever = true;
		
		PB_GameController.instance.SetState(GameState.FeverCutIn);
	}

	/// <summary>
	/// フィーバーゲージリセット
	/// </summary>
	public void ResetCount()
	{
		_blinkDeltaTime = 0f;
		_count = 0;
		_feverGauge.fillAmount = 0;
		// Blinking may have left the gauge hidden, so it is shown again here.
		_feverGauge.enabled = true;
		_isFever = false;
	}
}
