/*
 * Provides a lazily created singleton that forwards screen views and score or purchase events to a
 * Google Analytics tracker.
 */
using UnityEngine;

public class GAManager : MonoBehaviour {
    [SerializeField] public GoogleAnalyticsV4 googleAnalytics;

    public static GAManager Instance {
        get {
            // AddComponent runs Awake at once, which stores the new manager in instance, so later
            // calls return the same object.
            if (instance == null) {
                var gobj = new GameObject();
                gobj.AddComponent<DontDestroyOnLoadObject>();
                var manager = gobj.AddComponent<GAManager>();
                gobj.name = "GAManager";

                return manager;
            }

            return instance;
        }
    }

    private static GAManager instance;

    private void Awake() {
        // A second manager, such as one placed in a later scene, destroys its own object and the
        // first one is kept.
        if (instance != null) {
            Destroy(gameObject);
            return;
        }

        instance = this;
        // A GAManager made by the Instance getter has no tracker set, so it adds its own.
        if (googleAnalytics == null) {
            googleAnalytics = gameObject.AddComponent<GoogleAnalyticsV4>();
        }
        googleAnalytics.bundleVersion = Application.version;
    }

    public void LogScreen(string scene)
    {
        Debug.Log("GA Log Screen : " + scene);
        googleAnalytics.LogScreen(scene);
    }

    public void SendScoreEvent(int characterIndex, int score) {
        var e = new EventHitBuilder();
        e.SetEventCategory("Score");
        // The action names the character, for example "Character_2". The score is sent both as
        // label text and as the numeric value.
        e.SetEventAction(string.Format("Character_{0}", characterIndex));
        e.SetEventLabel(score.ToString());
        e.SetEventValue(score);

        googleAnalytics.LogEvent(e);
    }

    public void SendBuyCharacterEvent(int characterIndex) {
        var e = new EventHitBuilder();
        e.SetEventCategory("Buy");
        e.SetEventAction(string.Format("Character_{0}", characterIndex));

        googleAnalytics.LogEvent(e);
    }
}
