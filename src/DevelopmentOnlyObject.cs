/*
 * Destroys its GameObject at Awake in non-development builds; the editor counts as a debug build.
 */
using UnityEngine;

public class DevelopmentOnlyObject : MonoBehaviour {
	void Awake()
	{
		if(Debug.isDebugBuild) return;		
		Destroy(gameObject);
	}
}
