/*
 * Animates the coin counter. GetCoin restarts CountUp, which steps the shown number from a start
 * value toward start plus amount over 60 frames, playing a coin sound along the way. IsCountUp
 * reports whether an animation is still running, judged by the stored coroutine handle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CoinBoard : MonoBehaviour {
    [SerializeField]
    private Text coinText;

    public bool IsCountUp {
        get { return _corutine != null; }
    }

    public Text CoinText {
        get { return coinText; }
    }

    private Coroutine _corutine;

    private void OnDisable() {
        _corutine = null;
    }

    public void GetCoin(int before, int get) {
        if (IsCountUp) {
            StopCoroutine(_corutine);
        }

        _corutine = StartCoroutine(CountUp(before, get, 60));
    }

    IEnumerator CountUp(int before, int getCoin, int frame) {
        coinText.gameObject.SetActive(true);

        // Per-frame step: 30 coins over 60 frames adds 0.5 a frame.
        var addPerCoin = (float)getCoin / frame;
        var currentFrame = 0;
        float currentCoin = before;

        if (getCoin == 0) {
            // The handle is set once StartCoroutine returns, so it is cleared a frame later.
            yield return 0;
            _corutine = null;
            yield break;
        }

        var currentCoinInt = Mathf.CeilToInt(currentCoin);
        var beforeCoinInt = currentCoinInt;

        while (currentFrame < frame) {
            currentCoin += addPerCoin;

            // Gains round up and losses round down, each clamped to the final total so no frame
            // overshoots it. For example, 100 plus 30 shows 101 on the first frame.
            if (getCoin >= 0) {
                currentCoinInt = Mathf.Min(before + getCoin, Mathf.CeilToInt(currentCoin));
            } else {
                currentCoinInt = Mathf.Max(before + getCoin, Mathf.FloorToInt(currentCoin));
            }

            coinText.text = currentCoinInt.ToString();
            currentFrame++;

            // Amounts above 20 play the sound every third frame. Smaller amounts play it only when
            // the displayed integer changes, so 10 coins give about ten sounds.
            if ((Mathf.Abs(getCoin) > 20 && currentFrame % 3 == 0) || (beforeCoinInt != currentCoinInt && Mathf.Abs(getCoin) <= 20)) {
                SoundController.instance.Play(ResourceUtils.GetSE(SEType.CoinRoll), Constants.DEFAULT_VOLUME, 1f);
            }

            beforeCoinInt = currentCoinInt;
            yield return 0;
        }

        coinText.text = (before + getCoin).ToString();
        _corutine = null;
        yield return 0;
    }
}
