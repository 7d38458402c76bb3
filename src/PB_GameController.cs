/*
 * Runs the game's flow as one persistent singleton that holds the current GameState and carries
 * out each state's entry actions in SetState: it switches views, music, voices and ads. Button and
 * tap input moves Home to GamePrepare and Result to Reset. Update moves Dead on to Continue or
 * Result once the spawner has no enemies left, and ends Fever after a set time. KillEnemy feeds
 * score, combo bonuses, the background change and the fever gauge, and SetScore keeps the
 * per-character high score saved. Coins, unlocked characters and the selected character come from
 * PlayerData in Start and are saved again on each change, while ad results from other threads are
 * queued and run in Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PB_GameController : BehaviourControlObserver
{
    public float _gameSpeed = 1f;
    public int _score;
    public ScoreBoard _scoreBoard;

    public int _highScore;

    public ScoreBoard _highScoreBoard;

    public int _comboCount;

    public GameObject _comboCountContainer;

    public GameObject _comboCountText;

    [SerializeField]
    PC_SlideBonus _slideBonus;

    public bool _newRecordAchieved;

    public EnemyType _resultEnemyType;
    public FruitType _resultFruitType;
    [SerializeField]
    ContinueView _continueView;

    [SerializeField]
    ResultView _resultView;

    [SerializeField]
    PauseView _pauseView;

    [SerializeField]
    GameObject _pauseButton;
    
    [SerializeField]
    PC_Fever _feverGauge;

    [SerializeField]
    BackgroundView _background;
    [SerializeField]
    GameObject _resultEnemy;

    [SerializeField]
    FeverCutIn _cutin;

    [SerializeField]
    TitleView _titleView;

    [SerializeField]
    CharacterListView _characterList;

    public PB_Player _player;

    /// <summary>
    /// Set by the first controller's Awake and cleared on application quit. Later copies destroy
    /// their own GameObject instead of replacing it.
    /// </summary>
    public static PB_GameController instance;

    [SerializeField]
    TargetingObject _targetingObject;

    /// <summary>
    /// Holds the enum's default value until the first SetState call. SetState ignores a request for
    /// the state already held.
    /// </summary>
    private GameState _state;

    public GameState state
    {
        get
        {
            return _state;
        }
        private set
        {
            _state = value;
        }
    }

    int _coin;
    /// <summary>
    /// Starts at -1 so the first SelectCharacter call from Start is never skipped by its same-index
    /// check.
    /// </summary>
    int _selectPlayerIndex = -1;
    public int SelectPlayerIndex
    {
        get
        {
            return _selectPlayerIndex;
        }
    }

    public HashSet<int> unlockIndexes
    {
        get
        {
            return _unlockIndexes;
        }
    }

    public int coin
    {
        get
        {
            return _coin;
        }
    }

    bool _isAlreadyContinue;
    int _enemyCounter;
    FruitType _beginKilledFruitType;
    float _feverTime;
    bool _isHurryUp;

    public bool isAlreadyContinue
    {
        get{
            return _isAlreadyContinue;
        }
    }
    /// <summary>
    /// Counts results modulo SHOW_AD_INTERVAL, so an interstitial shows on every third Result.
    /// </summary>
    int homeViewCount;
    const int SHOW_AD_INTERVAL = 3;

    /// <summary>
    /// Pause uses this, so the pause view opens only in Game or Fever and not during the cut-in,
    /// death or menus.
    /// </summary>
    public bool isRunState
    {
        get
        {
            return state == GameState.Game ||  state == GameState.Fever;
        }
    }

    public ContinueView ContinueView
    {
        get{return _continueView; }
    }
    public DebugManager _debugManager;

    public void OpenDebug()
    {
        _debugManager.gameObject.SetActive(true);
    }

    public void OnApplicationQuit()
    {
        instance = null;
    }

    /// <summary>
    /// Keeps the first controller across scene loads. A duplicate still runs base.Awake before it
    /// destroys its GameObject.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    /// <summary>
    /// Order matters here. _player must be set before SelectCharacter calls ChangeCharacter on it,
    /// and the unlocked set must be loaded first because SelectCharacter rejects any index not in
    /// it. A saved index that is not unlocked falls back to 0.
    /// </summary>
    public void Start()
    {

        _player = PB_Player.instance;

        int index = PlayerData.LoadSelectPlayer();
        _unlockIndexes = PlayerData.LoadUnlockIndexes();
        if (!_unlockIndexes.Contains(index))
        {
            index = 0;
        }
        SelectCharacter(index);

        _coin = PlayerData.LoadCoin();

        _titleView.onCharacterListButtonCallback = ShowCharacterList;
        _characterList.onReturnButtonEventCallback = HideCharacterList;

        _titleView.gameObject.SetActive(true);
        SetHighScoreText();

        TitleStart();
    }

    /// <summary>
    /// Shows the character list in place of the title, hiding both score boards and the player and
    /// target sprites. HideCharacterList undoes exactly these toggles; Start wires both as view
    /// callbacks.
    /// </summary>
    void ShowCharacterList()
    {
        _characterList.gameObject.SetActive(true);
        _characterList.UpdateView();
        _titleView.gameObject.SetActive(false);
        _scoreBoard.gameObject.SetActive(false);
        _highScoreBoard.gameObject.SetActive(false);
        _player.sprite.enabled = false;
        _targetingObject.sprite.enabled = false;
    }

    void HideCharacterList()
    {
        _titleView.gameObject.SetActive(true);
        _characterList.gameObject.SetActive(false);
        _scoreBoard.gameObject.SetActive(true);
        _highScoreBoard.gameObject.SetActive(true);
        _player.sprite.enabled = true;
        _targetingObject.sprite.enabled = true;
    }

    /// <summary>
    /// Shared with ad callbacks that may arrive on another thread. Adds and the swap in Update both
    /// lock on this list.
    /// </summary>
    private List<Action> _queueOnMainThread = new List<Action>();
    private HashSet<int> _unlockIndexes = new HashSet<int>();

    void Update()
    {
        // Queued ad callbacks run in the order they were added. They are taken out under the lock,
        // so one that another thread adds meanwhile waits for the next frame.
        if (_queueOnMainThread.Count > 0)
        {
            Action[] actions;
            lock (_queueOnMainThread)
            {
                actions = _queueOnMainThread.ToArray();
                _queueOnMainThread.Clear();
            }
            foreach (var action in actions)
            {
                action();
            }
        }

        // Dead lasts until every enemy is gone. After that a continue is offered once per run,
        // unless INFINITY_RETRY allows it every time.
        if (_state == GameState.Dead && !PB_Spawner.instance.IsEnemyRemaining())
        {
            if (_isAlreadyContinue && !Constants.INFINITY_RETRY)
            {
                GAManager.Instance.LogScreen("Result");
                SetState(GameState.Result);
            }
            else
            {
                SetState(GameState.Continue);
            }
        }
        // Fever time builds up each frame. The hurry-up cue fires once, guarded by _isHurryUp, and
        // when the end time passes, FeverEnd clears both the flag and the timer before play
        // returns to Game.
        if (_state == GameState.Fever)
        {
            _feverTime += Time.deltaTime;
            if (_feverTime > Constants.FEVER_END_TIME)
            {
                FeverEnd();
                SetState(GameState.Game);
            }
            else if (!_isHurryUp && _feverTime > Constants.FEVER_HURRY_UP_TIME)
            {
                FeverHurryUp();
            }
        }
    }

    /// <summary>
    /// Does nothing for the current index or a locked one. Otherwise it swaps the player's
    /// character, loads that character's own high score, saves the choice and resets the spawner,
    /// background and targeting.
    /// </summary>
    public void SelectCharacter(int index)
    {
        if (_selectPlayerIndex == index)return;
        if (!_unlockIndexes.Contains(index))return;
        _selectPlayerIndex = index;
        _player.ChangeCharacter(_selectPlayerIndex);
        _highScore = PlayerData.LoadHighScore(index);
        SetHighScoreText();
        PlayerData.SaveSelectPlayer(index);
        _characterList.UpdateView();
        PB_Spawner.instance.Reset();
        _background.ResetBg();
        _targetingObject.Reset();
    }

    /// <summary>
    /// Checks only that the index is within the price table and that the price fits the coins, not
    /// whether the character is already owned. For example, a price of 300 with 250 coins gives
    /// false.
    /// </summary>
    public bool IsUnlockableIndex(int index)
    {
        if (Constants.CHARACTER_PRICES.Length <= index)return false;
        int price = Constants.CHARACTER_PRICES[index];
        if (price > _coin)return false;
        return true;
    }

    /// <summary>
    /// The index is added to the unlocked set and saved before SelectCharacter runs, since
    /// SelectCharacter refuses locked indices. The price is taken off as a negative AddCoin.
    /// </summary>
    public void UnlockCharacter(int index)
    {
        if (!IsUnlockableIndex(index))return;
        if (_unlockIndexes.Contains(index))return;
        int price = Constants.CHARACTER_PRICES[index];
        _unlockIndexes.Add(index);
        PlayerData.SaveUnlockIndexes(_unlockIndexes);
        AddCoin(-price);
        SelectCharacter(index);
        _characterList.UpdateView();
        GAManager.Instance.SendBuyCharacterEvent(index);
    }

    event Action<int> _onCoinUpdate;

    /// <summary>
    /// Listeners get the change, for example -300, not the new total, and they are told before the
    /// total is updated. Every call saves the coins.
    /// </summary>
    public void AddCoin(int coin)
    {
        if (_onCoinUpdate != null)
        {
            _onCoinUpdate(coin);
        }
        _coin += coin;
        PlayerData.SaveCoin(_coin);
    }

    public void AddCoinUpdateCallback(Action<int> callback)
    {
        _onCoinUpdate += callback;
    }

    public void RemoveCoinUpdateCallback(Action<int> callback)
    {
        _onCoinUpdate -= callback;
    }

    public override void LeftButton()
    {
        NextState();
    }

    public override void RightButton()
    {
        NextState();
    }


    public override void ScreenTap()
    {
        NextState();
    }

    /// <summary>
    /// Taps in any other state do nothing.
    /// </summary>
    void NextState()
    {
        switch (_state)
        {
            case GameState.Home:
                SetState(GameState.GamePrepare);
                break;
            case GameState.Result:
                SetState(GameState.Reset);
                break;
        }
    }

    /// <summary>
    /// Returns the screen to the title layout with title music, then clears the run through
    /// GameReset.
    /// </summary>
    void TitleStart()
    {
        PB_Controller.instance.DisableController(1f);
        _resultView.HideReulst();

        _resultEnemy.SetActive(false);
        _scoreBoard.gameObject.SetActive(true);
        _highScoreBoard.gameObject.SetActive(true);

        _comboCountContainer.SetActive(false);
        _slideBonus.gameObject.SetActive(false);
        _pauseButton.SetActive(false);

        SoundController.instance.PlayMusic(ResourceUtils.GetBGM(BGMType.Title), Constants.DEFAULT_BGM_VOLUME, 1f);

        GameReset();
    }

    /// <summary>
    /// Clears all per-run values. FeverEnd also zeroes the fever timer and gauge, so a new run
    /// never starts inside a fever.
    /// </summary>
    void GameReset()
    {
        PB_Player.instance.Alive();

        _isAlreadyContinue = false;

        _newRecordAchieved = false;
        _enemyCounter = 0;
        _comboCount = 0;
        _score = 0;
        _beginKilledFruitType = FruitType.None;
        _background.ResetBg();

        PB_Spawner.instance.Reset();
        ComboReset();
        ScoreReset();

        FeverEnd();
    }

    /// <summary>
    /// The early return stops the per-frame calls from Update from re-running entry actions.
    /// Restart, Retry and Reset each pass straight into another state within the same call, and
    /// GamePrepare reaches Game 0.2 seconds later.
    /// </summary>
    public void SetState(GameState state)
    {
        if (_state == state)return;
        
        _state = state;

        switch (state)
        {
            case GameState.Home:
                _titleView.Show();

                SoundController.instance.PlayVoice(ResourceUtils.GetVoice(VoiceType.HomeStart), Constants.DEFAULT_VOLUME, 1f);
                // The tutorial prefab is created under the controller's parent on every Home entry
                // until PlayerData records the tutorial as finished.
                if (!PlayerData.LoadHasTutorialFinished())
                {
       
                    GameObject tutorial = Instantiate(Resources.Load("Tutorial/Tutorial") as GameObject);
                    tutorial.transform.SetParent(PB_Controller.instance.transform.parent);
                    tutorial.transform.localScale = Vector3.one;
                    tutorial.transform.localPosition = Vector3.zero;
                }
                break;
            case GameState.GamePrepare:
                _titleView.Close();

                PB_Player.instance.GetComponent<BoxCollider2D>().enabled = true;
                PB_Player.instance.GetComponent<Rigidbody2D>().isKinematic = false;
                SetScore();

                // Invoke finds DelayedStartGame by its name string, so renaming that method
                // silently stops the game from starting.
                Invoke("DelayedStartGame", 0.2f);
                break;
            case GameState.Game:
                SoundController.instance.PlayMusic(ResourceUtils.GetBGM(BGMType.Normal), Constants.DEFAULT_BGM_VOLUME, 1f);
                _player.Run();
                _pauseButton.SetActive(true);
                break;
            case GameState.Dead:

                SoundController.instance.PlayVoice(ResourceUtils.GetVoice(VoiceType.Dead), Constants.DEFAULT_VOLUME, 1f);
                SoundController.instance.StopMusic(false);
                PB_Controller.instance.DisableController();
                _pauseButton.SetActive(false);
                break;
            case GameState.FeverCutIn:
                SoundController.instance.StopMusic(false);

                SoundController.instance.Play(ResourceUtils.GetBGM(BGMType.CutIn), Constants.DEFAULT_BGM_VOLUME, 1f);
                FeverSubject.Instance.FeverCutIn();
                _cutin.Play();

                // DelayedFeverVoice is also called by its name string, 0.9 seconds after the
                // cut-in starts.
                Invoke("DelayedFeverVoice", 0.9f);
                break;
            case GameState.Fever:
                _feverTime = 0;
                SoundController.instance.PlayMusic(ResourceUtils.GetBGM(BGMType.Fever), Constants.FEVER_BGM_VOLUME, 1f, false);

                
                FeverSubject.Instance.FeverStart();
                break;
            case GameState.Continue:
                _continueView.gameObject.SetActive(true);
                break;
            case GameState.Restart:
                PB_Controller.instance.DisableControllerInvoke();
                GAManager.Instance.LogScreen("Continue");
                ComboReset();
                // Setting this flag means the next death goes to Result instead of Continue,
                // unless INFINITY_RETRY is set.
                _isAlreadyContinue = true;
                _player.Alive();
                SetState(GameState.Game);
                break;
            case GameState.Result:
                // The fall plays only on a first death. After a continue the player is not made to
                // fall.
                if (!_isAlreadyContinue)
                {
                    _player.Fall();
                }
                PB_Controller.instance.DisableController(1f);

                SoundController.instance.PlayVoice(ResourceUtils.GetVoice(VoiceType.Resut), 0.75f, 1f);
                if (_newRecordAchieved)
                {
                    SoundController.instance.Play(ResourceUtils.GetSE(SEType.ResultNewRecord), Constants.DEFAULT_VOLUME, 1f);
                }
                _resultView.ShowResult();
                _resultEnemy.SetActive(true);
                _resultEnemy.GetComponent<Animator>().runtimeAnimatorController = ResourceUtils.GetEnemyAnimationController(_resultFruitType, _resultEnemyType);
                _scoreBoard.gameObject.SetActive(false);
                _highScoreBoard.gameObject.SetActive(false);
                _pauseButton.SetActive(false);
                // Coins earned are the score times the selected character's bonus, rounded down.
                // For example, a score of 123 with a bonus of 0.5 gives 61.
                AddCoin(Mathf.FloorToInt(_score * Constants.CHARACTER_COIN_BONUS[SelectPlayerIndex]));

                // Starting from 0, the count goes 1, 2, 0, so the ad shows on the third Result and
                // again on the sixth.
                homeViewCount = (homeViewCount += 1) % SHOW_AD_INTERVAL;
                if (homeViewCount == 0)
                {
                    AdController.instance.ShowInterstatial();
                }
                break;
            case GameState.Reset:
                TitleStart();
                SetState(GameState.Home);
                break;
            case GameState.Retry:
                GameReset();
                SetState(GameState.Game);
                break;

        }
    }


    public void DelayedStartGame()
    {
        SetState(GameState.Game);
    }

    void DelayedFeverVoice()
    {
        SoundController.instance.PlayVoice(ResourceUtils.GetVoice(VoiceType.PPAP), 2f, 1f);
    }

    public void FeverHurryUp()
    {
        _isHurryUp = true;

        FeverSubject.Instance.FeverHurryUp();
        SoundController.instance.Play(ResourceUtils.GetSE(SEType.FeverHurryUp), Constants.DEFAULT_VOLUME, 1f);
    }

    public void FeverEnd()
    {
        _isHurryUp = false;
        _feverTime = 0;
        _feverGauge.ResetCount();
        FeverSubject.Instance.FeverEnd();
    }

    /// <summary>
    /// Each improvement raises and saves the high score. The new-record voice plays only once per
    /// run, because _newRecordAchieved is cleared only in GameReset.
    /// </summary>
    public void SetScore()
    {
        SetScoreText();
        if (_score > _highScore)
        {
            if (!_newRecordAchieved)
            {
                SoundController.instance.PlayVoice(ResourceUtils.GetVoice(VoiceType.NewRecord), Constants.DEFAULT_VOLUME, 1f);
                _newRecordAchieved = true;
            }
            _highScore = _score;
            SetHighScoreText();
            PlayerData.SaveHighScore(SelectPlayerIndex, _highScore);
        }
    }

    public void SetComboText()
    {
        // The combo shown is capped at 999, and the counter appears only from a combo of 2 upward.
        int count = _comboCount > 999 ? 999 : _comboCount;
        _comboCountContainer.SetActive(count > 1);
        _comboCountText.GetComponent<Text>().text = count.ToString();
    }

    public void SetScoreText()
    {
        _scoreBoard.SetScore(_score);
    }

    public void SetHighScoreText()
    {
        _highScoreBoard.SetScore(_highScore);
    }

    /// <summary>
    /// Each kill adds one point plus any combo bonus, moves the background counter on and adds to
    /// the fever gauge.
    /// </summary>
    public void KillEnemy(FruitType fruitType)
    {
        _comboCount++;
        SetComboText();

        int bonus = GetBonus();

        if (bonus > 0)
        {
            _slideBonus.SetBonusNumber(bonus);
        }

        _score += 1 + bonus;
        AddEnemyCounter();
        SetScore();

        int feverGaugeCount;

        // An apple kill followed by a pineapple kill, in either order, adds PPAP_ADD_COUNT and
        // forgets the fruit, so one kill cannot count toward two pairs. The sequence Apple,
        // Pineapple, Apple adds 1, then PPAP_ADD_COUNT, then 1.
        if ((_beginKilledFruitType == FruitType.Apple && fruitType == FruitType.Pineapple) ||
            (_beginKilledFruitType == FruitType.Pineapple && fruitType == FruitType.Apple))
        {
            feverGaugeCount = Constants.PPAP_ADD_COUNT;
            _beginKilledFruitType = FruitType.None;
        }
        else
        {
            feverGaugeCount = 1;
            _beginKilledFruitType = fruitType;
        }
        _feverGauge.AddCount(feverGaugeCount);
    }

    /// <summary>
    /// A bonus applies only on multiples of 10, and the largest divisor wins. Combo 10 gives 10, 50
    /// gives 50, 100 gives 100, 150 gives 50 and 23 gives 0.
    /// </summary>
    int GetBonus()
    {
        if (_comboCount % 10 != 0)return 0;
        if (_comboCount % 50 != 0)return 10;
        if (_comboCount % 100 != 0)return 50;
        return 100;
    }

    public void ComboReset()
    {
        _comboCount = 0;
        SetComboText();
    }

    public void ScoreReset()
    {
        _score = 0;
        SetScoreText();
    }

    /// <summary>
    /// The background changes at the exact count only, so once per run, because the counter is
    /// reset only in GameReset.
    /// </summary>
    public void AddEnemyCounter()
    {
        _enemyCounter++;
        if (_enemyCounter == Constants.NEXT_BG_COUNT)
        {
            _background.ChangeBg();
        }
    }

    /// <summary>
    /// The queued action reads _state when Update runs it, not when the ad finished. Home grants
    /// reward coins and opens the character list, Continue restarts the run, and any other state
    /// ignores the reward.
    /// </summary>
    public void MovieAdSuccess()
    {
        // スレッドにまたがってはUnityのAPIが利用できません
        lock (_queueOnMainThread)
        _queueOnMainThread.Add(()=>{
            switch (_state)
            {
                case GameState.Home:
                    if (!_characterList.gameObject.activeSelf)
                    {
                        _titleView.HideReward();
                        ShowCharacterList();
                    }
                    AddCoin(Constants.REWARD_COIN);
                    PlayerData.SaveLastViewMovieTime(DateTime.Now);
                    PopupManager.Instance.PopupClose();
                    _characterList.UpdateView();
                    break;
                case GameState.Continue:

                    _continueView.gameObject.SetActive(false);
                    PopupManager.Instance.PopupClose();
                    instance.SetState(GameState.Restart);
                    break;
            }
        });
    }

    /// <summary>
    /// The error popup is queued as well, so it opens on the main thread in the next Update.
    /// </summary>
    public void MovieAdFailure()
    {
        lock (_queueOnMainThread)
        _queueOnMainThread.Add(()=>{
            PopupManager.Instance.OnError();
        });
    }

    public void OnClickPauseButton()
    {
        Pause();
    }

    /// <summary>
    /// Only the move into the background pauses play. Coming back leaves the pause view for the
    /// player to close.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Pause();
        }
    }

    void Pause()
    {
        if (!isRunState)return;
        _pauseView.ShowPause();
    }
}
