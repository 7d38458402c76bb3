/*
 * Runs the continue screen. While it is shown, it displays a top rectangle ad and the coin total.
 * Retry costs 500 coins, or nothing when INFINITY_RETRY is set, and then resumes play through
 * MovieAdSuccess. The result button closes the screen and moves the game to the result state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueView : MonoBehaviour
{
    [SerializeField]
    CoinBoard _coinBoard;

    private void OnEnable ()
    {
        AdController.instance.ShowRectangle( RectangleVertialType.Top );
        _coinBoard.CoinText.text = PB_GameController.instance.coin.ToString ();
    }

    private void OnDisable ()
    {
        AdController.instance.HideRectangle();
    }

    public void OnClickRetryButton ()
    {
        if (Constants.INFINITY_RETRY) {
            PB_GameController.instance.MovieAdSuccess ();
            return;
        }
        // With fewer than 500 coins a popup shows and nothing is spent.
        if (PB_GameController.instance.coin < 500) {
            PopupManager.Instance.ShowNotEnoughPopup ();
        } else {
            PB_GameController.instance.AddCoin(-500);
            PB_GameController.instance.MovieAdSuccess ();
        }
    }

    public void OnClickResultButton ()
    {
        gameObject.SetActive( false );
        PB_GameController.instance.SetState( GameState.Result );
    }
}
