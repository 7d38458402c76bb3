/*
 * Full-screen cut-in that is scaled to the screen's aspect ratio when it wakes. Play shows it and
 * starts its Animation. When the animation stops, it switches the game to the Fever state and
 * hides itself.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class FeverCutIn : MonoBehaviour 
{
	private Animation _animation;

	void Awake()
	{
		ResetScale();
	}
	
	public void Play()
	{
		gameObject.SetActive(true);
		_animation = GetComponent<Animation>();
		_animation.Play();
	}

	// Update is called once per frame
	void Update () 
	{
		if(!_animation.isPlaying)
		{
			PB_GameController.instance.SetState(GameState.Fever);
			gameObject.SetActive(false);			
		}
	}

    private void ResetScale()
    {        
        // The scale is the screen aspect divided by this fixed ratio. A screen whose width/height
        // equals the ratio gets scale 1, and a relatively wider screen is scaled up in proportion.
        var RATIO = 0.5633803f;
		var ASPECT = (float)Screen.width / (float)Screen.height;
        
        transform.localScale = new Vector3(1, 1, 1) * (ASPECT / RATIO);        
    }
}
