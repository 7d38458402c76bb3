/*
 * Drives the on-screen left and right buttons. Presses and screen taps are forwarded to the shared
 * ControlSubject only while input is enabled. Each frame, the button sprites are recomputed from
 * player and game state. The static instance keeps the first controller started, and later ones
 * destroy their own GameObject. The timed disable methods clear a flag and use Invoke to schedule,
 * by name string, the public method that sets it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class PB_Controller : MonoBehaviour {
	[SerializeField]private Button _leftButton;
	[SerializeField]private Button _rightButton;
	private bool _enabled = true;
	private bool _leftEnable = true;

	public static PB_Controller instance;

	private enum ButtonState {
		Jump,
		JumpDisable,
		Dive,
		DiveDisable,
		Slash,
		SlashDisable,
	};
	private ButtonState _leftButtonState = ButtonState.Jump;
	private ButtonState _rightButtonState = ButtonState.Slash;

	public void OnApplicationQuit() {
		instance = null;
	}
	
	// Use this for initialization
	public void Start () {
		// A duplicate still runs the sprite setup below, because Destroy only takes effect at the
		// end of the frame.
		if (instance != null) {
			GameObject.Destroy (this.gameObject);
		} else {
			instance = this;
		}

		SetButtonSprite (_leftButton, _leftButtonState);
		SetButtonSprite (_rightButton, _rightButtonState);
	}

	public void DisableController() {
		this._enabled = false;
	}

	public void DisableController(float seconds) {
		this._enabled = false;
		// The string must match DisableControllerInvoke exactly. A pending call re-enables input
		// even if the untimed DisableController() is called in the meantime.
		this.Invoke ("DisableControllerInvoke", seconds);
	}

	public void LeftDisableController(float seconds) {
		this._leftEnable = false;
		this.Invoke ("LeftDisableControllerInvoke", seconds);
	}

	public void DisableControllerInvoke() {
		this._enabled = true;
	}

	public void LeftDisableControllerInvoke() {
		this._leftEnable = true;
	}
	
	public void OnDownLeftButton() {
		// Only the left button also checks _leftEnable; the right button and screen tap check only
		// _enabled.
		if (this._enabled && this._leftEnable) {
			Subject<ControlSubject>.Instance.LeftButton ();
		}
	}
	public void OnDownRightButton() {
		if (this._enabled) {
			Subject<ControlSubject>.Instance.RightButton ();
		}
	}
	public void OnTapScreen() {
		if (this._enabled) {
			Subject<ControlSubject>.Instance.ScreenTap ();
		}
	}

	public void Update() {
		ButtonState leftState = this.GetLeftButtonState ();
		ButtonState rightState = this.GetRightButtonState ();
		// Sprites are reloaded only when the state changes, so Resources.Load does not run every
		// frame.
		if (this._leftButtonState != leftState) {
			this._leftButtonState = leftState;
			SetButtonSprite (_leftButton, _leftButtonState);
		}
		if (this._rightButtonState != rightState) {
			this._rightButtonState = rightState;
			SetButtonSprite (_rightButton, _rightButtonState);
		}
	}

	private void SetButtonSprite(Button button,ButtonState buttonState) {
		string normalName, pressedName;
		switch (buttonState) {
		case ButtonState.Jump:
		case ButtonState.JumpDisable:
			// Disabled variants use the pressed (_02) art as their normal image, so a disabled
			// button looks held down.
			normalName = (buttonState == ButtonState.JumpDisable) ? "Controller_Button_Jump_02" : "Controller_Button_Jump_01";
			pressedName = "Controller_Button_Jump_02";
			break;
		case ButtonState.Dive:
		case ButtonState.DiveDisable:
			normalName = (buttonState == ButtonState.DiveDisable) ? "Controller_Button_dive_02" : "Controller_Button_dive_01";
			pressedName = "Controller_Button_dive_02";
			break;
		case ButtonState.Slash:
		case ButtonState.SlashDisable:
			normalName = (buttonState == ButtonState.SlashDisable) ? "Controller_Button_pen_02" : "Controller_Button_pen_01";
			pressedName = "Controller_Button_pen_02";
			break;
		default:
			normalName = "Controller_Button_01";
			pressedName = "Controller_Button_02";
			break;
		}
		
		Sprite normalSprite = Resources.Load<Sprite> (normalName);
		Sprite pressedSprite = Resources.Load<Sprite> (pressedName);
		
		button.image.sprite = normalSprite;
		SpriteState ss = button.spriteState;
		ss.highlightedSprite = normalSprite;
		ss.pressedSprite = pressedSprite;
		ss.disabledSprite = pressedSprite;
		button.spriteState = ss;
	}

	private ButtonState GetLeftButtonState() {
		// While airborne the left button acts as Dive, otherwise as Jump. Outside the run state,
		// Jump and Slash always look enabled.
		if (PB_Player.instance.IsJumping ()) {
			if (PB_Player.instance.IsDiveEnable ()) {
				return ButtonState.Dive;
			} else {
				return ButtonState.DiveDisable;
			}
		} else {
			if (!PB_GameController.instance.isRunState || PB_Player.instance.IsJumpEnable ()) {
				return ButtonState.Jump;
			} else {
				return ButtonState.JumpDisable;
			}
		}
	}

	private ButtonState GetRightButtonState() {
		if (!PB_GameController.instance.isRunState || PB_Player.instance.IsSlashEnable ()) {
			return ButtonState.Slash;
		} else {
			return ButtonState.SlashDisable;
		}
	}
}
