/*
 * Keeps at most one popup on screen. ShowPopup instantiates the prefab under the panel, sets its
 * title, and wires Yes to pick a video ad provider and No to close the popup. The provider order
 * comes from server priorities when NetworkManager is initialized and from a fixed order
 * otherwise. The first provider whose readiness checks pass is shown, and if none pass,
 * PB_GameController.MovieAdFailure is called. PopupClose and OnError act on the popup stored in
 * _currentPopup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour
{
    #region シリアライズ
    [SerializeField]
    private RectTransform _panel;
	
	[SerializeField]
	private GameObject _popup;
    #endregion
	
	private Popup _currentPopup;

    private static PopupManager instance;
    public static PopupManager Instance
    {
        get
        {
            return instance;
        }
    }


    private const string MovieTypeMaio = "Maio";

    private const string MovieTypeApplovin= "Applovin";
    
    private const string MovieTypeUnityAds = "UnityAds";
    
    /// <summary>
    /// The first instance to wake becomes the shared one, and any later one destroys its own
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if(instance != null)
        {
            //２つめ以降のインスタンスならゲームを破壊する
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }

    public void OnError()
    {
        if(_currentPopup != null)
        {
            _currentPopup.ChangeText(Popup.TextType.Error);
        }
    }

    public void PopupClose()
    {
        if(_currentPopup != null)
        {
            _currentPopup.Close();
            // Clearing the reference is what lets ShowPopup open a new popup; the old one destroys
            // itself after its animation.
            _currentPopup = null;
        }
    }

    public void ShowNotEnoughPopup()
    {
        ShowPopup(Popup.TextType.NotEnough);
    }

    public void ShowRewardPopup()
    {
        ShowPopup(Popup.TextType.Reward);
    }

    private void ShowPopup(Popup.TextType textType) 
    {
	    // A second request while a popup is stored is ignored, not queued.
	    if (_currentPopup != null) 
        {
		    return;
	    }
	    GameObject popup = Instantiate(_popup, this.transform.position, Quaternion.identity);
	    // Passing false keeps the prefab's local values, so the localPosition set below is
	    // relative to the panel.
	    popup.transform.SetParent(_panel.transform, false);
	    Vector3 v = Vector3.zero;
	    if (textType == Popup.TextType.NotEnough) 
        {
		    v.y = -150;
	    }
	    popup.transform.localPosition = v;
	    _currentPopup = popup.GetComponent<Popup>();
        _currentPopup.ChangeText(textType);
	    _currentPopup.onClickYesButton += () => 
        {
            //動画広告
            List<string> list = new List<string>();
            if(NetworkManager.instance.Initialized)
            {
                Dictionary<string, int> dic = new Dictionary<string, int>();
                // int.Parse throws if a priority string is not an integer, which ends the handler
                // before any ad is shown.
                dic.Add(MovieTypeMaio, int.Parse(NetworkManager.instance.AdData.movie_and_maio_prio));
                dic.Add(MovieTypeApplovin, int.Parse(NetworkManager.instance.AdData.movie_and_aplv_prio));
                dic.Add(MovieTypeUnityAds, int.Parse(NetworkManager.instance.AdData.movie_and_unad_prio));
                List<KeyValuePair<string, int>> dicList = new List<KeyValuePair<string, int>>(dic);
                // Sorting is ascending, so the smallest number is tried first: priorities of Maio
                // 2, Applovin 1 and UnityAds 3 give the order Applovin, Maio, UnityAds.
                dicList.Sort(sortRule);
                foreach(KeyValuePair<string, int> d in dicList)
                {
                    list.Add(d.Key);
                }
            }
            else
            {
                list.Add(MovieTypeApplovin);
                list.Add(MovieTypeMaio);
                list.Add(MovieTypeUnityAds);
            }
            
            if (list.Count > 0)
            {
                for(int i=0; i<list.Count; i++)
                {
                    if(list[i] == MovieTypeMaio && AdController.instance.Maio.CanShow() && Application.systemLanguage == SystemLanguage.Japanese)
                    {
                        Debug.Log(MovieTypeMaio);
                        AdController.instance.Maio.Show();
                        break;
                    }
                    else if (list[i] == MovieTypeApplovin && AppLovin.IsIncentInterstitialReady())
                    {
                        Debug.Log(MovieTypeApplovin);
                        AdController.instance.ShowApplovin();
                        break;
                    }
                    else if (list[i] == MovieTypeUnityAds && AppLovin.IsIncentInterstitialReady() && AdController.instance.IsReadyUnityAds())
                    {
                        Debug.Log(MovieTypeUnityAds);
                        AdController.instance.ShowUnityAdsRewardedAd();
                        break;
                    }
                    else
                    {
                        // The failure is only reported after the last entry fails its checks; an
                        // earlier miss just moves on to the next provider.
                        if (i >= list.Count - 1)
                        {
                            Debug.Log("MovieAdFailure");
                            PB_GameController.instance.MovieAdFailure();
                            break;
                        }
                    }
                }
            }
            else
            {
                Debug.Log("MovieAdFailure");
                PB_GameController.instance.MovieAdFailure();
            }
        };
	    _currentPopup.onClickNoButton += () => {
		    PopupClose();
	    };
    }

    /// <summary>
    /// Returns a negative value when kvp1 has the lower priority value, which places it earlier.
    /// </summary>
    private int sortRule(KeyValuePair<string,int> kvp1, KeyValuePair<string,int> kvp2)
    {
        return kvp1.Value - kvp2.Value;
    }
}
