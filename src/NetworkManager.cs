using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the remote ad settings once. Until a good answer arrives Initialized stays false, and the
/// ad code uses its defaults.
/// </summary>
public class NetworkManager : MonoBehaviour
{
    public static NetworkManager instance;

    [SerializeField]
    private string _adSettingsUrl;

    public Datastore AdData { get; private set; }

    public bool Initialized { get; private set; }

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        if (string.IsNullOrEmpty(_adSettingsUrl))
        {
            yield break;
        }

        using (var www = new WWW(_adSettingsUrl))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("NetworkManager - ad settings failed : " + www.error);
                yield break;
            }
            AdData = Datastore.CreateFromJSON(www.text);
            Initialized = true;
            Debug.Log("NetworkManager - ad settings loaded");
        }
    }
}
