using UnityEngine;

/// <summary>
/// Has no state, and its Start and Update are empty.
/// </summary>
public class DebugItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
