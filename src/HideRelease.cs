using UnityEngine;

public class HideRelease : MonoBehaviour 
{
	void Awake()
	{
		// Removed from release builds; the Editor always counts as a debug build.
		if(!Debug.isDebugBuild)
			Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
