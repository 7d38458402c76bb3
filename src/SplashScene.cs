/*
 * Runs a timed splash sequence: after a short wait the background fades in, then the _ipls images
 * fade in, a voice plays during a hold, and everything fades out in reverse before GameScene
 * loads. Update advances one State per phase, measured by _stateDeltaTime, which SetState resets
 * to zero, and a tap on the background during the hold skips ahead to the fade-out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class SplashScene : MonoBehaviour {

	private enum State
	{
		None,
		BGFadeIn,
		IPLFadeIn,
		Delay,
		IPLFadeOut,
		BGFadeOut,
	}

	private State _state;
	[SerializeField] private Image _background;
	[SerializeField] private Image[] _ipls;

	private float _stateDeltaTime;
	private float BG_FADE_TIME = 0.3f;
	private float IPL_FADE_TIME = 0.5f;
	private float DELAY_TIME = 1f;

	private void SetState(State state)
	{
		_state = state;
		_stateDeltaTime = 0;
	}

	private void Start()
	{
		GAManager.Instance.LogScreen("Splash");

		SetAlpha(_background, 0);
		SetIplAlpha(0);

		// Both alphas start at zero and Update does nothing while in None, so nothing shows until
		// FadeStart runs 0.2 s later.
		this.Invoke("FadeStart", 0.2f);
	}

	private void FadeStart()
	{
		SetState(State.BGFadeIn);
	}

	private void Update()
	{
		if (_state == State.None)
		{
			return;
		}

		_stateDeltaTime += Time.deltaTime;

		float maxTime;

		switch (_state)
		{
			case State.BGFadeIn:
			case State.BGFadeOut:
				maxTime = BG_FADE_TIME;
				break;
			case State.IPLFadeIn:
			case State.IPLFadeOut:
				maxTime = IPL_FADE_TIME;
				break;
			case State.Delay:
				maxTime = DELAY_TIME;
				break;
			default:
				maxTime = 0;
				break;
		}

		// Clamping to maxTime makes a phase's last frame land exactly on alpha 0 or 1; e.g. with
		// BG_FADE_TIME 0.3 and 0.32 s elapsed, the time becomes 0.3, alpha is 1, and the next
		// state starts from zero.
		bool isOver = _stateDeltaTime > maxTime;
		if (isOver)
		{
			_stateDeltaTime = maxTime;
		}

		switch (_state)
		{
			case State.BGFadeIn:
				SetAlpha(_background, _stateDeltaTime / maxTime);
				if (isOver)
				{
					SetState(State.IPLFadeIn);
				}
				break;
			case State.BGFadeOut:
				SetAlpha(_background, 1f - _stateDeltaTime / maxTime);
				if (isOver)
				{
					// Returning to None stops Update from stepping the sequence again around the
					// scene change.
					SetState(State.None);
					SceneManager.LoadScene("GameScene");
				}
				break;
			case State.IPLFadeIn:
				SetIplAlpha(_stateDeltaTime / maxTime);
				if (isOver)
				{
					SetState(State.Delay);
					// The voice starts once, as the hold begins.
					SoundController.instance.PlayVoice(ResourceUtils.GetVoice(VoiceType.Splash), Constants.DEFAULT_VOLUME, 1.0f);
				}
				break;
			case State.IPLFadeOut:
				SetIplAlpha(1f - _stateDeltaTime / maxTime);
				if (isOver)
				{
					SetState(State.BGFadeOut);
				}
				break;
			case State.Delay:
				if (isOver)
				{
					SetState(State.IPLFadeOut);
				}
				break;
		}
	}

	private void SetIplAlpha(float a)
	{
		foreach (var ipl in _ipls)
		{
			SetAlpha(ipl, a);
		}
	}

	private void SetAlpha(Image image, float a)
	{
		var c = image.color;
		c.a = a;
		image.color = c;
	}

	public void OnClickBackground()
	{
		// Only the hold can be skipped; taps during any fade are ignored.
		if (_state == State.Delay)
		{
			SetState(State.IPLFadeOut);
		}
	}
}
