/*
 * Runs the player character of a side-scrolling runner. It pins the character's x position, tracks
 * jump, dive, stun and swing flags, and decides between a kill and a death whenever an enemy
 * trigger is touched. Input arrives through the control observer: the left button jumps or dives,
 * and the right button slashes. Ground collisions reset the airborne flags, and fever callbacks
 * from the base class toggle a colour-cycling blink. Start fills the sprite, animator, camera and
 * saved position that the other methods rely on, and Death hands the outcome to the game
 * controller by switching it to the Dead state.
 */
using UnityEngine;
using System.Collections;
using System;

public class PB_Player : BehaviourFeverObserver, IControlObserver {
	//MEMBER -----------------------------------
	//COMPONENT
	public Rigidbody2D _rb;			//プレイヤー剛体
	public Animator _anim;			//プレイヤーのアニメーター
	
	//FLAG
	private bool _jumping;		//ジャンプ中か
	private bool _diving;		//ダイブ中か
	private bool _alive = true; //生きているか
	private bool _stunned;		//スタンしているか
	/// <summary>
	/// Counts down in Update while above zero, and the stun is only cleared on a later frame once
	/// it has run out.
	/// </summary>
	private float _stunTimer;	//スタン時計
	private PB_Camera _cam;		//PBゲームカメラ
	/// <summary>
	/// Update uses only the x value to pin horizontal position every frame, while Alive restores
	/// the whole position.
	/// </summary>
	private Vector3 _savePos;   //プレイヤー初期位置
	private bool _running;		//走っているか
	/// <summary>
	/// Set true whenever Jump starts a jump and false on landing, so outside fever only one slash
	/// is possible per jump.
	/// </summary>
	private bool _canSwing;		//スイングできるか
	private SpriteRenderer _sprite;
	private FeverParticle _particle;
	/// <summary>
	/// Cycle order for the fever blink, and _currentColor indexes into it.
	/// </summary>
	private Color[] _feverColors = { Color.white, Color.red, Color.green, Color.yellow };
	private PlayerAura _aura;
	
	//FEVERTIME
	private bool _isFever;
	private bool _isFeverHurryUp;
	
	[SerializeField]
	private GameObject _rightAttackEffectPrefab;
	[SerializeField]
	private GameObject _underAttackEffectPrefab;
	
	private int _currentColor;
	private float _colorDeltaTime;
	
	// "もうすぐフィーバー終了！"で点滅スピードをかえる
	private const float COLOR_CHANGE_TIME = 0.03f;
	private const float HURRY_UP_COLOR_CHANGE_TIME = 0.2f;
	/// <summary>
	/// Holds the one instance, and any later copy destroys itself in Awake.
	/// </summary>
	static public PB_Player instance;
	
	public ParticleSystem _appleHelmetFX;
	public ParticleSystem _pineappleHelmetFX;
	public ParticleSystem _appleSpikeFX;
	public ParticleSystem _pineappleSpikeFX;

	// ---------------------------------------------

	public float divingPower = Constants.DIVING_SPEED;
	/// <summary>
	/// Saved in FeverCutIn so that FeverStart can restore the animator after freezing it.
	/// </summary>
	private float defaultAnimatorSpeed = 1f;
	/// <summary>
	/// Kept so that a new slash can cancel the reset still pending from the previous one.
	/// </summary>
	private Coroutine _slashResetCoroutine;

	//Properties ----------------------------------------
	public SpriteRenderer sprite {
		get{ return this._sprite; }
	}

	// Unity lifecycle ---------------------------------------
	//クイット(エディタ遷移用)
	public void OnApplicationQuit() {
		// Clearing the static reference lets the next Awake register a fresh instance instead of
		// destroying itself.
		PB_Player.instance = null;
	}
	
	// Operator
	override public void Awake() {
		base.Awake();
		Subject<ControlSubject>.Instance.AddObserver(this);
		if( PB_Player.instance != null ) {
			Destroy(gameObject);
			return;
		}
		
		PB_Player.instance = this;
	}
	
	override public void OnDestroy() {
		base.OnDestroy();
		Subject<ControlSubject>.Instance.RemoveObserver(this);
	}
	
	//スタート
	public void Start () {
		this._savePos = this.transform.position; //現在位置データ保存
		this._sprite = this.transform.FindChild("Sprite").GetComponent<SpriteRenderer>();
		this._particle = this.transform.FindChild("Particle").GetComponent<FeverParticle>();
		this._aura = this.transform.FindChild("Aura").GetComponent<PlayerAura>();
		this._rb = this.GetComponent<Rigidbody2D>(); //プレイヤー剛体取得
		this._anim = this._sprite.GetComponent<Animator>(); //アニメーター取得
		this._cam = PB_Camera.instance; //カメラ取得

		//プロパティを設定
		Rigidbody2D pl = this.gameObject.GetComponent<Rigidbody2D>();
		pl.gravityScale = Constants.GRAVITY_SCALE;
		// Mass grows as game speed falls below 1; for example, a speed of 0.8 multiplies mass by
		// 1.2, and a speed of 1 leaves it unchanged.
		pl.mass *= 1f  + (1f - PB_GameController.instance._gameSpeed);
	}
	
	//毎フレーム処理
	public void Update() {
		//位置補正
		this.transform.position = new Vector2 (_savePos.x, this.transform.position.y);
		
		// When the player is dead or the game is not in its run state, only the bounds check runs.
		if(_alive && PB_GameController.instance.isRunState) { //生きている
			//スタン時間を減らす。スタンが終わったら走るに戻す
			if(this._stunTimer > 0.0f) {
				// Stun ends in the else branch below, on the first frame after the timer has
				// reached zero or less.
				this._stunTimer -= Time.deltaTime;
			} else if(this._stunned) {
				this._stunned = false;
				this._anim.Play("Run");
			}
			
			// フィーバー中は点滅
			if(this._isFever) {
				_colorDeltaTime += Time.deltaTime;
				
				var cct = _isFeverHurryUp ? HURRY_UP_COLOR_CHANGE_TIME : COLOR_CHANGE_TIME;
				// The counter is reset to zero rather than reduced by the interval, so leftover
				// time is dropped and the colour advances at most once per frame.
				if(_colorDeltaTime >= cct) {
					_colorDeltaTime = 0;
					_currentColor++;
				}
				
				if(_currentColor >= _feverColors.Length) {
					_currentColor = 0;
				}
				
				_sprite.color = _feverColors[_currentColor];
			}
			
			
		} else { //死んでいるなら
			//画面外に出ればマップから除去
			this.CheckBounds();
		}
	}
	
	//スイング
	public void Slash() {
		/* スタン中か、走っていない or スイングできない なら { リターン} */
		if(!PB_GameController.instance.isRunState || this._stunned || !this._canSwing) { return; }
		
		if(this._slashResetCoroutine != null) {
			this.StopCoroutine(this._slashResetCoroutine);
		}
		// Horizontal speed is zeroed and a small upward speed replaces any fall, so the slash
		// briefly hangs the player in the air.
		this._rb.velocity = new Vector2(0.0f, Constants.LOW_JUMP); //減速
		this._diving = false; //歩みとめるときはダイヴ終了
		// During fever the player can slash repeatedly, while otherwise a fresh jump is needed to
		// slash again.
		this._canSwing = _isFever ? true : false;
		this._anim.Play ("Slash"); //アニメーション再生
		SoundController.instance.Play(ResourceUtils.GetSE(SEType.Attack), Constants.DEFAULT_VOLUME, UnityEngine.Random.Range(1f, 0.75f));
		this._slashResetCoroutine = StartCoroutine(SlashToResetAnimation());
	}

	IEnumerator SlashToResetAnimation()
	{
		// Restores the animation that matches the current flags 0.3s after the slash.
		yield return new WaitForSeconds(0.3f);
		ResetAnimation();
	}
	
	/// <summary>
	/// Checks run in priority order: dead, stunned, diving, jumping, then running.
	/// </summary>
	private void ResetAnimation() {
		if(!_alive) {
			_anim.Play("Down");
		} else if(_stunned){
			this._anim.Play("Stunned"); //アニメーション反映
		} else if(_diving){
			this._anim.Play("Dive"); //アニメーション反映
		} else if(_jumping){
			this._anim.Play("Jump"); //アニメーション反映
		} else {
			this._anim.Play("Run"); //アニメーション反映
		}
	}

	public bool IsJumpEnable()
	{
		return PB_GameController.instance.isRunState && !_stunned && _alive && !_jumping;
	}

	/// <summary>
	/// A dive needs an ongoing jump that has not already turned into a dive.
	/// </summary>
	public bool IsDiveEnable()
	{
		/* ボタンが操作可能か */
		return PB_GameController.instance.isRunState && !_stunned && _alive && _jumping && !_diving;
	}

	public bool IsJumping()
	{
		return _jumping;
	}

	public bool IsSlashEnable()
	{
		return PB_GameController.instance.isRunState && !_stunned && _canSwing;
	}

	//走っているか
	public bool IsRunning() {
		return this._alive && this._running && !this._stunned && !this._diving && !this._jumping;
	}
	
	// move
	public bool IsMove()
	{
		return _running;
	}
	
	public bool IsDiving() {
		return this._alive && this._running && !this._stunned && this._diving;
	}
	
	//ジャンプ
	public void Jump (float _amount, bool bounce, bool dive, bool slash) {
		/* スタン中か生きてないなら { リターン} */
		if(this._stunned || !this._alive) { return; }
		
		// The first branch runs when grounded or when dive is false, so a slash-kill bounce (dive
		// false) always re-launches even in mid-air. The second branch runs only when the player
		// is airborne, a dive is allowed and no dive is under way; it then sets a downward speed
		// of _amount times divingPower. A bounce skips the jump sound, and a slash keeps the slash
		// animation playing.
		if(!this._jumping || !dive) { //ジャンプしている状態なら、再度ジャンプ操作は発生しない
			if(!bounce) {
				SoundController.instance.Play(ResourceUtils.GetSE(SEType.Jump), Constants.DEFAULT_VOLUME, UnityEngine.Random.Range(1f, 0.75f));
			}
			if(!slash) {
				this._anim.Play ("Jump"); //アニメーション再生
			}
			this._rb.velocity = new Vector2(0.0f, _amount); //ジャンプする
			this._jumping = true; //ジャンプ判定on
			
			//スイング初期化
			this._canSwing = true;
		} else if(!this._diving) { //上空でジャンプが押されると
			this._anim.Play ("Dive"); //アニメーション再生	
			this._rb.velocity = new Vector2(0.0f, -_amount * divingPower); //降下する
			this._diving = true; //ダイビング開始
		}
	}
	
	// enemy collider
	public void OnTriggerEnter2D(Collider2D col) {
		// Only objects tagged Enemy are handled, and each enemy type has its own rule below.
		if(col.gameObject.tag == "Enemy") { //あたったのが敵なら
			//敵判定
			var enemy = col.gameObject.GetComponent<PB_Enemy>();
			switch(enemy._enemyType) {
			case EnemyType.Normal:
				StartCoroutine(NormalEnemyEnter(enemy));
				break;
			case EnemyType.Wing:
				// スイングと滑空中なら貫く
				if(!_canSwing && !_diving) {
					Kill(KillType.Slash, enemy);
					_canSwing = true;
				} else if(_isFever) {
					StartCoroutine(NormalEnemyEnter(enemy));
				} else {
					Death(enemy);
				}
				break;
			case EnemyType.Helmet:
				// In fever a helmet enemy is treated like a normal one, plus the helmet particle
				// effect.
				if(_isFever) {
					HelmetFX(enemy);
					StartCoroutine(NormalEnemyEnter(enemy));
					break;
				}

				// ジャンプしていれば踏む
				if(_jumping) {
					// Clearing the jump flag first makes the following Jump call take its launch
					// branch instead of the dive branch.
					_jumping = false;
					// 滑空中であればヘルメットを割る
					if(!_diving) {
						Jump (Constants.TRAMPLING_JUMP, true, true, false);
						SoundController.instance.Play(ResourceUtils.GetSE(SEType.HelmetJump), Constants.DEFAULT_VOLUME, UnityEngine.Random.Range(1f, 0.75f));
					} else {
						// A dive breaks the helmet: the enemy turns Normal and stunned instead of
						// being killed.
						HelmetFX(enemy);
						enemy._enemyType = EnemyType.Normal;
						enemy._stunned = true;
						Jump (Constants.TRAMPLING_JUMP, true, true, false);
						enemy._anim.Play("Stunned");
						_cam.Shake(0.25f);
						SoundController.instance.Play(ResourceUtils.GetSE(SEType.HelmetJump), Constants.DEFAULT_VOLUME, UnityEngine.Random.Range(1f, 1.25f));
					}
					_diving = false;
				} else {
					Death(enemy);
				}
				break;
			case EnemyType.Spike:
			case EnemyType.WingSpike:
				// Spiked enemies can only be defeated during fever, and any other contact kills
				// the player.
				if(_isFever) {
					HelmetFX(enemy);
					StartCoroutine(NormalEnemyEnter(enemy));
				} else {
					Death(enemy);
				}
				break;
			
			}
			// Briefly blocks the left button so that the same contact doesn't immediately trigger
			// another jump or dive.
			PB_Controller.instance.LeftDisableController(0.05f);
		}

	}
	
	// 敵との様々な判定マニュアル処理
	IEnumerator NormalEnemyEnter(PB_Enemy e)
	{
		// An airborne player kills by stomp, slash or dive, a grounded player kills only during
		// fever, and any other contact is death.
		if(_jumping) {
			_jumping = false;
			
			if(!_diving) { //ムーンSALT
				// Wingの場合はスラッシュ
				if(e._enemyType == EnemyType.Wing ||
					e._enemyType == EnemyType.WingSpike) {
					Kill(KillType.Slash, e);
				} else {
					Kill(KillType.Jump, e);
				}
			} else { //ダイナミックムーンSALT
				Kill(KillType.Dive, e);
				
				//反動で降下を止める
				yield return new WaitForSeconds(0.01f);
				// _diving stays true for this short wait after the dive-kill bounce, then is
				// cleared so later contacts count as a plain jump.
				this._diving = false;
			}
		} else if(_isFever) {
			Kill(KillType.Fever, e);
		} else { //それ以外は死亡
			Death (e);
		}
	}
	
	/// <summary>
	/// Chooses a particle by fruit and enemy type; any fruit other than Apple uses the pineapple
	/// set, and Normal or Wing enemies get no effect.
	/// </summary>
	void HelmetFX(PB_Enemy e)
	{
		ParticleSystem p = null;
		if(e._fruitType == FruitType.Apple) {
			switch(e._enemyType) {
			case EnemyType.Helmet:
				p = _appleHelmetFX;
				break;
			case EnemyType.Spike:
			case EnemyType.WingSpike:
				p = _appleSpikeFX;
				break;
			default:
				break;
			}
		} else {
			switch(e._enemyType) {
			case EnemyType.Helmet:
				p = _pineappleHelmetFX;
				break;
			case EnemyType.Spike:
			case EnemyType.WingSpike:
				p = _pineappleSpikeFX;
				break;
			default:
				break;
			}
		}
		if(p != null) {
			p.transform.position = e.transform.position;
			// One particle is emitted at the enemy's position.
			p.Emit(1);
		}
	}

	// map collider
	public void OnCollisionEnter2D(Collision2D col) {
		if(PB_GameController.instance.isRunState && col.gameObject.tag == "Ground") { //あたったのがステージなら
			// 滑空スタン
			if(_diving && !_isFever) {
				Debug.Log("Stunned");
				
				_stunned = true;
				_stunTimer = 1.0f;
				
				this._anim.Play("Stunned"); //アニメーション再生
				
				// 画面がぶれる
				_cam.Shake(0.5f);		
				SoundController.instance.Play(ResourceUtils.GetSE(SEType.DiveFailure), Constants.DEFAULT_VOLUME, UnityEngine.Random.Range(1f, 0.75f));
			} else {
				//地面た着陸アニメーションへ変更
				this._anim.Play("Run");
				SoundController.instance.Play(ResourceUtils.GetSE(SEType.Landing), Constants.DEFAULT_VOLUME, UnityEngine.Random.Range(1f, 0.75f));
			}

			//着地
			this._canSwing = false;
			// Clearing the airborne flags re-enables IsJumpEnable and blocks IsDiveEnable until
			// the next jump.
			this._jumping = false;
			this._diving = false;
		}
	}
	
	//キル演出アニメーション
	public void Kill(KillType type, PB_Enemy e) {
		// Jump, dive and slash kills each bounce the player with a different height and sound,
		// while a fever kill only plays a louder sound. Every kill then plays a fruit voice and
		// passes the kill type to the enemy.
		switch(type) {
		case KillType.Jump:
			Jump (Constants.TRAMPLING_JUMP, true, true, false);
			SoundController.instance.Play(ResourceUtils.GetSE(SEType.JumpAttack), Constants.DEFAULT_VOLUME, UnityEngine.Random.Range(1f, 0.75f));
			break;
		case KillType.Dive:
			GameObject eff = Instantiate(_underAttackEffectPrefab, transform.position, Quaternion.identity);
			// The effect is shifted half a unit down so it sits under the player.
			eff.transform.position += new Vector3(0f, -0.5f, 0f);
			
			_cam.Shake(0.25f);
			Jump (Constants.HIGH_JUMP, true, true, false);
			SoundController.instance.Play(ResourceUtils.GetSE(SEType.DiveAttack), Constants.DEFAULT_VOLUME, UnityEngine.Random.Range(1f, 1.25f));
			break;
		case KillType.Slash:
			// dive is false here, so the bounce fires even while the player is airborne.
			Jump (Constants.LOW_JUMP, true, false, true);
			GameObject effRight = Instantiate(_rightAttackEffectPrefab, transform.position, Quaternion.identity);
			// The effect is shifted right by 1.3 and up by 0.1, in front of the player.
			effRight.transform.position += new Vector3(1.3f, 0.1f, 0f);
			SoundController.instance.Play(ResourceUtils.GetSE(SEType.SideAttack), Constants.DEFAULT_VOLUME, UnityEngine.Random.Range(1f, 0.75f));
			break;
		case KillType.Fever:
			SoundController.instance.Play(ResourceUtils.GetSE(SEType.JumpAttack), 1.5f, UnityEngine.Random.Range(1f, 0.75f));
			break;
		}
		if(e._fruitType == FruitType.Apple) {
			SoundController.instance.PlayVoice(ResourceUtils.GetVoice(VoiceType.Apple), Constants.DEFAULT_VOLUME, 1f);
		} else {
			SoundController.instance.PlayVoice(ResourceUtils.GetVoice(VoiceType.Pineapple), Constants.DEFAULT_VOLUME, 1f);
		}
		e.Damage(type);
	}
	
	//生存時
	public void Alive() {
		// Also undoes Fall, because the collider it disabled is switched back on below.
		this.gameObject.SetActive(true); //レンダー再有効化
		transform.position = this._savePos; //初期位置に戻る
		this._rb.velocity = new Vector2 (0,0); //速度をデフォルトに戻す
		
		this._alive = true; //生存
		this._running = false; //走っていない
		this._anim.Play("Idle"); //アニメーションも修正
		this._jumping = false; //ジャンプ終了
		this._diving = false; //滑空終了
		this._stunned = false; //スタン終了
		
		//コリジョンの有効化
		BoxCollider2D col = this.transform.GetComponent<BoxCollider2D>(); //コリジョン取得
		col.enabled = true; //コリジョン有効化
	}
	
	//死亡させる
	public void Death(PB_Enemy e) {
		// The guard makes only the first fatal contact count, so later contacts during the death
		// animation change nothing.
		if(_alive) {
			_alive = false;
			
			// The effect appears midway between the player and the enemy that killed it.
			Instantiate(_underAttackEffectPrefab, (this.transform.position + e.transform.position) / 2.0f, Quaternion.identity);
			SoundController.instance.Play(ResourceUtils.GetSE(SEType.Dead), Constants.DEFAULT_VOLUME, UnityEngine.Random.Range(1f, 0.75f));
			
			this._anim.Play("Down"); //アニメーションを変更
			
			
			//コンテニュー済みの場合は落下させる
			if(PB_GameController.instance.isAlreadyContinue) {
				Fall();
			}
			
			// Records the enemy that killed the player for the controller's result data before the
			// state change.
			PB_GameController.instance._resultEnemyType = e._enemyType;
			PB_GameController.instance._resultFruitType = e._fruitType;
			
			PB_GameController.instance.SetState(GameState.Dead);
		}
	}
	
	//落下
	public void Fall() {
		//コリジョンを強制オフにして下に落下させる
		BoxCollider2D col = this.transform.GetComponent<BoxCollider2D>(); //コリジョン取得
		col.enabled = false; //コリジョン無効化	
		// Gives a random upward speed from 2 to 9, since the integer Range excludes 10; gravity
		// then carries the body down.
		this._rb.velocity = new Vector2(0, UnityEngine.Random.Range(2, 10)); //下に降下する
	}
	
	//フィールド範囲外に出ていたら削除
	public void CheckBounds() {
		// Deactivates the object once it is below -8.5 or more than 7.5 units left or right of
		// centre.
		if(this.transform.position.y < -8.5 || this.transform.position.x > 7.5 || this.transform.position.x < -7.5) {
			this.gameObject.SetActive(false);
		}
	}
	
	
	//走る
	public void Run() {
		if(this._alive) {
			this._running = true;
			this._anim.Play("Run");
		}
	}

	//キャラクター変更
	public void ChangeCharacter(int index) {
		// index selects entries from parallel path arrays, so it must be valid for both.
		this._anim.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(FilePath.PLAYER_ANIMATIONS[index]);
		this._particle.Init(FilePath.FEVER_PARTICLE_SPRITES[index]);
		this._aura.Init(index);
		this._aura.Play();
	}
	
	//フィーバーカットインで実行
	public override void FeverCutIn() {
		// Stops physics and freezes the animator during the cut-in, saving the speed first so
		// FeverStart can restore it.
		this._rb.Pause(this.gameObject);
		this.defaultAnimatorSpeed = this._anim.speed;
		this._anim.speed = 0.0f;
	}
	
	//フィーバーが始まったら実行
	public override void FeverStart() {
		this._rb.Resume(this.gameObject);
		this._anim.speed = this.defaultAnimatorSpeed;
		this._particle.Play();
		// Turns on the colour cycling that Update runs.
		this._isFever = true;
	}

	//フィーバー終了間近で実行
	public override void FeverHurryUp() {
		_isFeverHurryUp = true;
	}

	//フィーバーが終わったら実行
	public override void FeverEnd() {
		this._isFever = false;
		_isFeverHurryUp = false;
		this._particle.Stop();
		// Restarts the colour cycle at white for the next fever.
		_currentColor = 0;
		_sprite.color = Color.white;
	}

	#region IControlObserver implementation
	public void LeftButton () {
		if(PB_GameController.instance.isRunState) {
			// The first press jumps, and a second press in mid-air turns the jump into a dive.
			Jump(Constants.NORMAL_JUMP, false, true, false);
		}
	}

	public void RightButton () {
		Slash();
	}

	public void ScreenTap () {

	}
	#endregion
	
}
