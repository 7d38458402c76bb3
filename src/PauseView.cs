/*
 * Pause overlay that freezes game time and shows a centered rectangle ad. Closing it restores time
 * and hides the ad. Retry and Title buttons first set a game state, then close.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseView : MonoBehaviour
{
    private bool isPause = false;

    public void ShowPause()
    {
        // Guards against repeated calls while already paused.
        if (isPause) return;
        isPause = true;
        gameObject.SetActive(true);
        Time.timeScale = 0;

        AdController.instance.ShowRectangle(RectangleVertialType.Center);
    }

    private void Close()
    {
        isPause = false;
        // Restores normal time flow, which ShowPause set to zero.
        Time.timeScale = 1;

        gameObject.SetActive(false);

        AdController.instance.HideRectangle();
    }

    public void OnClickRestartButton()
    {
        Close();
    }

    public void OnClickRetryButton()
    {
        PB_GameController.instance.SetState(GameState.Retry);
        Close();
    }

    public void OnClickTitleButton()
    {
        PB_GameController.instance.SetState(GameState.Reset);
        Close();
    }
}
