using UnityEngine;
using System.Collections;

public class SNSController : MonoBehaviour
{
    public static SNSController instance;

    enum SendType
    {
        TWITTER,
        FACEBOOK
    }

    void Awake()
    {
        if (instance != null)
        {
            //2つめ以降のインスタンスならゲームを破壊する
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenTwitter()
    {
		StartCoroutine(SaveTexture(SendType.TWITTER));
    }

    public void OpenFacebook()
    {
        StartCoroutine(SaveTexture(SendType.FACEBOOK));
    }

    /// <summary>
    /// The frames yielded between capture, writing and posting spread the work across frames. The
    /// capture happens at the end of the frame the coroutine starts in, once the screen is drawn.
    /// </summary>
    IEnumerator SaveTexture(SendType type)
    {
        yield return new WaitForEndOfFrame();
        Texture2D tex = CaptureScreenshot();
        string imagePath = Application.persistentDataPath + "/image.png";
        yield return null;

        byte[] bytes = tex.EncodeToPNG();
        Destroy(tex);
        // Each share overwrites the same image.png in persistent data.
        System.IO.File.WriteAllBytes(imagePath, bytes);
        yield return null;

		string message = "PPAPで遊ぼう！";
		switch (type)
		{
		case SendType.TWITTER:
			SWorker.SocialWorker.PostTwitter(message,"https://play.google.com/store/apps/details?id=com.miveno.ppap",imagePath,null);
			break;
		case SendType.FACEBOOK:
			SWorker.SocialWorker.PostFacebook(imagePath, (SWorker.SocialWorkerResult obj)=> {
				Debug.Log("Thank you!");
			});
			break;
		}
    }

    Texture2D CaptureScreenshot()
    {
        // Captures the full screen at its current size; ReadPixels reads the render target that is
        // active when this is called.
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
        tex.Apply();
        return tex;
    }
}
