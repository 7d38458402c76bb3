/*
 * Ties an analytics plugin's session to the app lifecycle. Awake initializes the plugin and opens
 * a session, and OnApplicationPause closes the session when the app goes to the background and
 * reopens it on return.
 */
using UnityEngine;
using IgaworksUnityAOS;

public class AdbirxManager : MonoBehaviour {
    public AdbirxManager () {

    }

    private void Awake()
    {
        IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityPluginAOS.Common.startSession();
    }

    void Start() {
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Debug.Log("go to Background");
            IgaworksUnityPluginAOS.Common.endSession();
        }
        else
        {
            Debug.Log("go to Foreground");
            IgaworksUnityPluginAOS.Common.startSession();
        }
    }

}
