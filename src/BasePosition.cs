/*
 * Moves this object up by how much wider the screen is than a 640x1136 base. A 768x1024 screen
 * gives an expansion of about 1.331 and a y of about 2.32 units, and the base aspect gives 0.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BasePosition : MonoBehaviour {
	void Start () {
		ResetPosition ();
	}

	private void ResetPosition()
	{
		float standardRate = 640.0f / 1136.0f;
		float widthRate = (float)Screen.width / (float)Screen.height;
		float expansionRate = widthRate / standardRate;
		float standardPosY = 700.0f;
		float posY = ((standardPosY * expansionRate) - standardPosY) / Constants.PIXEL_PER_UNIT;
		transform.position = new Vector3 ( 0f , posY );
	}
}
