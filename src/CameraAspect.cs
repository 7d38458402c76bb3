/*
 * Sets the orthographic camera's size in Awake from the screen height scaled to a 640-pixel-wide
 * basis. It runs in edit mode as well.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class CameraAspect : MonoBehaviour {
	private Camera cam;
    private float screenWidth;
    private float screenHeight;
    private float defaultWidth = 640f;
    private float defaultHeight = 1136f;
    private float pixelPerUnit = Constants.PIXEL_PER_UNIT;

	private void Awake() {
        cam = GetComponent<Camera>();
		ChangeSize();
	}

	// Method For Setting New Size
	private void ChangeSize() {
        float widthRatio = defaultWidth / Screen.width;
        float aspectHeight = Screen.height*widthRatio;
        Debug.Log("widthRatio " + widthRatio);
        Debug.Log("aspectHeight " + aspectHeight);
        float diffHeight = aspectHeight - defaultHeight;
        Debug.Log("diffHeight " + diffHeight);
        // Height becomes twice the scaled height minus 1136. A 1080x2160 screen scales to 1280,
        // which gives 1424 and a size of 7.12, while 640x1136 gives 5.68.
        float height = aspectHeight + diffHeight;
        Debug.Log("height " + height);
        cam.orthographicSize = height * 0.5f/ pixelPerUnit;
    }
}
