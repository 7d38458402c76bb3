/*
 * Exposes one child RemoteAdVisibleChecker through the checker interface. Awake finds children
 * named "ios" and "android" regardless of case and deactivates the ios one. Current always returns
 * the android child, and each property falls back to a fixed value when there is none.
 */
using UnityEngine;
using System.Collections;

public class RemoteAdPercentageSelector : MonoBehaviour, IRemoteAdPercentageChecker {

    RemoteAdVisibleChecker iOS;
    RemoteAdVisibleChecker android;

    void Awake(){
        var children = GetComponentsInChildren<RemoteAdVisibleChecker> ();

		foreach (var child in children) {
            var childname = child.name.ToLower();
			switch (childname) {
			case "ios":
					iOS = child;
				break;
			case "android":
					android = child;
				break;
			}
		}
        if(iOS != null){
            // Deactivated before its Start can run, so the ios checker never makes its request.
            iOS.gameObject.SetActive(false);
        }
    }

	IEnumerator Start(){
		// Polls once a frame until the current checker finishes, then logs its values. The log
		// reads transform.parent, so this object needs a parent.
		while (!Initialized) {
			yield return null;
		}

		Debug.Log ( transform.parent.name + "/" + gameObject.name + " " + Percentage + " " + AppName + " " + Version + " " + Type );
	}

    RemoteAdVisibleChecker Current{
        get{
            return android;
        }
    }

	public int Percentage{
        get{
            if(Current != null){
                return Current.Percentage;
            }
            return 0;
        }
	}
	public bool Initialized{
        get{
            if(Current != null){
                return Current.Initialized;
            }
            // With no android child this returns true, so Start stops waiting at once, and callers
            // see 0 percent and a false status.
            return true;
        }
	}
	public bool Status{
        get{
            if(Current != null){
                return Current.Status;
            }
            return false;
        }
    }
		
	public string AppName{
		get{
            if(Current != null){
				return Current.AppName;
			}
			return "null";
		}
	}

	public string Version{
		get{
            if(Current != null){
				return Current.Version;
			}
			return "null";
		}
	}

	public string Type{
		get{
            if(Current != null){
                return Current.Type;
            }
            return "null";
        }
    }

    public void OpenFallBackURL()
    {
        if(Current != null){
            Current.OpenFallBackURL();
        }
    }
}
