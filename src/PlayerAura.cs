using UnityEngine;

/// <summary>
/// Two-frame aura sprite loop, picked by index, that flips vertically while the player is diving.
/// </summary>
public class PlayerAura : LoopAnimation 
{
	const int AURA_COUNT = 2;

	protected override void Awake ()
	{
		base.Awake();
		
		// With an interval of 4, each aura sprite holds for five frames.
		_interval = 4;
	}

	public void Init(int index)
	{
		// An empty or null path for this index hides the aura and clears its sprites, so later
		// Play calls do nothing.
		var path = FilePath.AURA_SPRITE_FORMAT_PATHS[index];
		if(string.IsNullOrEmpty(path))
		{
			_sprites = null;
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);
        _sprites = new Sprite[AURA_COUNT];
        for (int i = 0; i < AURA_COUNT; i++)
            _sprites[i] = Resources.Load<Sprite>(string.Format(path, i + 1));
	}

	void LateUpdate()
	{
        // LateUpdate runs after all Update calls in the frame, so the flip uses the player's
        // diving state from that frame.
        _spriteRenderer.flipY = PB_Player.instance.IsDiving();
	}
}
