/*
 * Flip-book animation that cycles a SpriteRenderer through _sprites, optionally holding each frame
 * for several updates. Subclasses fill _sprites and _interval, and Play restarts the loop from the
 * first frame.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class LoopAnimation : MonoBehaviour 
{
	protected SpriteRenderer _spriteRenderer;
	protected Sprite[] _sprites;
	protected int _interval;

	int _currentInterval;
	int _currentIndex;
	
	protected virtual void Awake () 
	{
		_spriteRenderer = GetComponent<SpriteRenderer>();	
	}

	public void Play()
	{
		// With no sprites set, Play leaves the object as it is.
		if(_sprites == null) return;
		gameObject.SetActive(true);
		
		// The first sprite is shown at once, and the next Update shows index 0 again before
		// advancing.
		_currentIndex = 0;
		_spriteRenderer.sprite = _sprites[0];
	}

	public void Stop()
	{
		gameObject.SetActive(false);
	}
	
	void Update()
	{
        // _currentInterval counts up to _interval before each frame change. With _interval 4, four
        // updates only count (1 to 4) and the fifth resets the count and advances, so each sprite
        // holds for five frames. An _interval of 0 advances on every Update.
        if (_interval > 0)
        {
            if (_interval <= _currentInterval)
            {
                _currentInterval = 0;
            }
            else
            {
                _currentInterval++;
                return;
            }
        }
		
		// The index wraps before it is used, so the sequence loops 0, 1, …, Length-1, 0.
		if(_currentIndex >= _sprites.Length) _currentIndex = 0;
		
		_spriteRenderer.sprite = _sprites[_currentIndex];
		
		_currentIndex++;
	}
}
