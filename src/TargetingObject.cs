/*
 * Shows a follower sprite that trails the player at a fixed offset and replays its motion a few
 * frames late. Reset loads the sprite and animator for the selected player index, hides the object
 * when none is set up, and snaps it next to the player. Each Update queues the player's height and
 * move and run flags; once more than DELAYED_FRAME entries are queued, the oldest one drives the
 * follower's height, its delayed move flag and its Idle or Run animation, while X tracks the
 * player live plus a drift.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetingObject : MonoBehaviour {

	private const float DIFFERENCE_X = -1.0f;
	private const float DIFFERENCE_Y = -1.5f;

	private const int DELAYED_FRAME = 5;
	private const float MOVE_X = 0.08f;

	private struct PlayerMoveData
	{
		public float posY;
		public bool isMove;
		public bool isRun;
	}

	[SerializeField] private Animator _animator;
	[SerializeField] private SpriteRenderer _sprite;

	public SpriteRenderer sprite { get { return _sprite; } }

	private float _currentX = 0f;
	private bool _isRun = false;
	private bool _isMove = false;
	private PB_Player _player;

	private Queue<PlayerMoveData> _moveQueue = new Queue<PlayerMoveData>();

	public void Reset()
	{
		int currentPlayer = PB_GameController.instance.SelectPlayerIndex;

		// An index outside the animation table, or an empty path below, hides the follower instead
		// of loading nothing.
		if (FilePath.TARGETING_OBJECT_ANIMATIONS.Length <= currentPlayer || currentPlayer < 0)
		{
			this.gameObject.SetActive(false);
			return;
		}

		var animationFilePath = FilePath.TARGETING_OBJECT_ANIMATIONS[PB_GameController.instance.SelectPlayerIndex];
		var spriteFilePath = FilePath.TARGETING_OBJECT_SPRITES[PB_GameController.instance.SelectPlayerIndex];

		if (string.IsNullOrEmpty(animationFilePath) || string.IsNullOrEmpty(spriteFilePath))
		{
			this.gameObject.SetActive(false);
			return;
		}

		this.gameObject.SetActive(true);
		
		Debug.Log("spriteName " + spriteFilePath);
		Debug.Log("sprite " + Resources.Load<Sprite>(spriteFilePath));
		Debug.Log("animationName " + animationFilePath);
		Debug.Log("animation " + Resources.Load<RuntimeAnimatorController>(animationFilePath));

		_sprite.sprite = Resources.Load<Sprite>(spriteFilePath);
		_animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(animationFilePath);
		_animator.Play("Idle");

		// Clearing the queue drops delayed entries from an earlier run.
		_currentX = 0f;
		_isRun = false;
		_isMove = false;
		_moveQueue.Clear();

		SetDifferencePosition(
			PB_Player.instance.transform.localPosition.x,
			PB_Player.instance.transform.localPosition.y);
	}

	private void Update()
	{
		var playerData = new PlayerMoveData();

		playerData.posY = PB_Player.instance.transform.localPosition.y;
		playerData.isMove = PB_Player.instance.IsMove();
		playerData.isRun = PB_Player.instance.IsRunning();
		_moveQueue.Enqueue(playerData);

		if (_isMove != playerData.isMove) {
			// While the live move flag differs from the delayed _isMove, _currentX drifts by 0.08
			// per frame: negative while the follower lags a start, positive while it lags a stop.
			_currentX += _isMove ? MOVE_X : -MOVE_X;
		}

		if (_moveQueue.Count > DELAYED_FRAME) {
			var playerState = _moveQueue.Dequeue();

			if(_isMove != playerState.isMove) {
				_isMove = playerState.isMove;
			}

			if (_isRun != playerState.isRun) {
				// The animation changes only when the delayed run flag flips, so Run or Idle is
				// not restarted every frame.
				if (_isRun) {
					_animator.Play("Idle");
				} else {
					_animator.Play("Run");
				}

				_isRun = playerState.isRun;
			}

			// X uses the player's current position plus the drift, while Y uses the height from
			// the dequeued frame.
			SetDifferencePosition(PB_Player.instance.transform.localPosition.x + _currentX, playerState.posY);
		}
	}

	/// <summary>
	/// Both coordinates get the fixed offset (-1, -1.5); z is copied from the player.
	/// </summary>
	private void SetDifferencePosition(float x, float y) {
		Vector3 pos = PB_Player.instance.transform.localPosition;
		
		pos.x = x + DIFFERENCE_X;
		pos.y = y + DIFFERENCE_Y;
		
		this.transform.localPosition = pos;
	}
}
