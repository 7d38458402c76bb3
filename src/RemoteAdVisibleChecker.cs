/*
 * Fetches a percentage for this app's name, version and type from a remote endpoint at Start.
 * Initialized becomes true once the request completes.
 */
using UnityEngine;
using System.Collections;

public interface IRemoteAdPercentageChecker{
	int Percentage{ get; }
	bool Initialized{ get; }
}

public class RemoteAdVisibleChecker : MonoBehaviour, IRemoteAdPercentageChecker{

    [SerializeField] string appName;
    [SerializeField] string version;
    [SerializeField] string type;
    [SerializeField] string fallBackURL;
    const string defaultFallBackUrl = "http://miveno.example/works.html";


    const string urlformat = "http://mivenoadcontroller.example/rapc.php?name={0}&version={1}&type={2}";

    public int Percentage{ get; private set; }
    public bool Initialized { get; private set; }
    public bool Status { get; private set; }
    public string AppName
    {
        get
        {
            return appName;
        }
    }
    public string Version
    {
        get
        {
            return version;
        }
    }
    public string Type
    {
        get
        {
            return type;
        }
    }

	void Awake(){
		Initialized = false;
	}

	IEnumerator Start(){
		string accessurl = string.Format (urlformat, appName, version, type);

		int percentage = 0;

		using (var www = new WWW (accessurl)) {
			yield return www;

			// A reply body that is not an integer leaves percentage at 0. Status is false only for
			// the exact body "0", so an empty or text reply gives 0 with Status true.
			int.TryParse (www.text, out percentage);
            Status = (www.text != "0");
		}

		Percentage = percentage;
		Initialized = true;
	}

	public void OpenFallBackURL(){
        if (!string.IsNullOrEmpty(fallBackURL))
        {
            Application.OpenURL(fallBackURL);
        }
	}

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, which fills these
    /// default field values.
    /// </summary>
    void Reset(){
        appName = string.Empty;
        version = "1.0.0";  
        type = string.Empty;
        Initialized = false;
        fallBackURL = defaultFallBackUrl;
    }
}
