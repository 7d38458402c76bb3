/*
 * Shows a "+N" bonus label that slides in from the right, pauses, then slides back out and hides
 * itself. Awake records the resting X position. SetBonusNumber activates the object, sets the text
 * and moves it SLIDE_X to the right of rest. Update then runs a timed state machine: SlideIn lerps
 * back to rest, Delay waits DELAY_TIME, SlideOut lerps away again, and None deactivates the
 * object. Each state change restarts the shared timer, so every phase is timed from zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PC_SlideBonus : MonoBehaviour
{
    private enum State
    {
        None,       // 非表示
        SlideIn,    // スライドイン
        Delay,      // ディレイ
        SlideOut,   // スライドアウト
    }

    private State _state = State.None;

    [SerializeField] private Text _bonusNumberText;

    private float _slideTotalDeltaTime;
    private float _slidePositionX;

    private const float SLIDE_X = 500f;                 // スライドさせるX座標距離
    private const float SLIDE_TIME = 0.5f;              // アニメーション時間
    private const float DELAY_TIME = 1f;                // ディレイ時間

	//------------------------------------------------

    /// <summary>
    /// ボーナス数をセットしてスライドさせる
    /// </summary>
    public void SetBonusNumber(int bonus)
    {
        // The object must be active before the slide starts, or its Update would not run.
        gameObject.SetActive(true);

        _bonusNumberText.text = "+" + bonus.ToString();

        // スライドスタート
        SlideStart();
    }

	/// <summary>
    /// スライド開始
    /// </summary>
    private void SlideStart()
    {
        SetState(State.SlideIn);

        Vector3 position = this.transform.localPosition;
        // Calling this again mid-animation restarts from the off-screen position and the SlideIn
        // phase.
        position.x = _slidePositionX + SLIDE_X;
        this.transform.localPosition = position;
    }

    private void SetState(State state)
    {
        _state = state;
        // Resetting the timer here lets each phase measure its own elapsed time.
        _slideTotalDeltaTime = 0f;
    }

    void Awake()
    {
        // The position at Awake is treated as the on-screen resting point for all later slides.
        _slidePositionX = this.transform.localPosition.x;
    }

    void Update()
    {
        if (_state == State.None) {
            return;
        }

        _slideTotalDeltaTime += Time.deltaTime;

        switch (_state) {

            // スライドイン
            case State.SlideIn:

                if (SlideUpdate(_slidePositionX + SLIDE_X, _slidePositionX)) {
                    // スライド終了でディレイへ
                    SetState(State.Delay);
                }
                break;

            // スライドアウト
            case State.SlideOut:

                if (SlideUpdate(_slidePositionX, (_slidePositionX + SLIDE_X))) {
                    // スライド終了で非表示へ
                    SetState(State.None);

                    gameObject.SetActive(false);
                }
                break;

            // ディレイ
            case State.Delay:

                if (_slideTotalDeltaTime >= DELAY_TIME) {
                    // ディレイ終了でスライドアウト開始
                    SetState(State.SlideOut);
                }
                break;
        }
    }

    /// <summary>
    /// スライドのアップデート
    /// </summary>
    private bool SlideUpdate(float beginPosX, float targetPosX)
    {
        // The ratio is the elapsed time over SLIDE_TIME. For example, 0.25 s into slide-in gives
        // 0.5, so x is rest plus 250. Once the time reaches 0.5 s, the target is set exactly so
        // the slide finishes without overshoot.
        bool endFlag = (_slideTotalDeltaTime >= SLIDE_TIME);

        Vector3 position = this.transform.localPosition;
        if (endFlag) {
            position.x = targetPosX;
        }
        else {
            position.x = Mathf.Lerp(beginPosX, targetPosX, _slideTotalDeltaTime / SLIDE_TIME);
        }
        this.transform.localPosition = position;

        return endFlag;
    }
}
