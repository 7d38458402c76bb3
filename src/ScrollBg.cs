using UnityEngine;

/// <summary>
/// Each of these sprites is placed at index times its width, and the sprites scroll left together.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class ScrollBg : MonoBehaviour {

    public int index;

    SpriteRenderer _spriteRenderer;
    
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () 
    {
        _spriteRenderer = this.GetComponent<SpriteRenderer>();
        ResetPosition();
	}
	
	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	void Update () 
    { 
        // Scrolling happens only while the game is in its run state.
        if(!PB_GameController.instance.isRunState) return;

        this.transform.localPosition += Vector3.left * Time.deltaTime;

        float length = _spriteRenderer.bounds.size.x;
        // Once a sprite has moved a full width past the origin, it jumps forward BG_SPRITE_COUNT
        // widths, one for each tile (index 0 and 1).
        if (this.transform.localPosition.x < -length) 
        {
            this.transform.localPosition += Vector3.right * length * Constants.BG_SPRITE_COUNT;
        }
	}

    /// <summary>
    /// 座標の初期化
    /// </summary>
    public void ResetPosition()
    {
        this.transform.localPosition = Vector3.right * _spriteRenderer.bounds.size.x * index;
    }

    /// <summary>
    /// 画像をセット
    /// </summary>
    public void SetSprite(Sprite sprite)
    {
        _spriteRenderer.sprite = sprite;
    }
}
