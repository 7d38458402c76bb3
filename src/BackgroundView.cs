/*
 * Picks the sprite shown by every scrolling background layer from three flags: fever, hurry-up and
 * "next background". Fever callbacks from the observer base and ChangeBg/ResetBg set those flags.
 * Start loads four fever sprites, four normal sprites and the next sprite. Every state change ends
 * in UpdateBg, which applies one sprite to all layers.
 */
using UnityEngine;

public class BackgroundView : BehaviourFeverObserver {
    [SerializeField] private ScrollBg[] _scrollBgs;

    private Sprite[] _feverBgSprites;
    private Sprite _nextBgSprite;
    private Sprite[] _normalBgSprites;
    private bool _isFever;
    private bool _isHurryUp;
    private bool _isNormalChange;
    private bool _isNextBg;
    private float _hurryUpDeltaTime;

	void Start () {
         _feverBgSprites = new Sprite[4];
         _nextBgSprite = Resources.Load<Sprite>("Background/BackGround_Next");
         _normalBgSprites = new Sprite[4];

         for (var i = 0; i < _feverBgSprites.Length; i++) {
             _feverBgSprites[i] = Resources.Load<Sprite>(FilePath.BACKGROUND_FEVERS[i]);
         }

         for (var i = 0; i < _normalBgSprites.Length; i++) {
             _normalBgSprites[i] = Resources.Load<Sprite>(FilePath.BACKGROUND_NORMALS[i]);
         }
	}

    private void Update() {
        if (_isHurryUp) {
            _hurryUpDeltaTime += Time.deltaTime;

            // During hurry-up, _isNormalChange flips every HURRY_UP_BG_CHANGE_SPEED seconds, so
            // the layers alternate between fever and normal sprites. Subtracting instead of
            // zeroing keeps leftover time: with 0.2 s and a 0.25 s frame, 0.05 s carries over to
            // the next interval. After FeverEnd the flag keeps flipping, but with fever off both
            // phases show the non-fever sprite.
            if (_hurryUpDeltaTime >= Constants.HURRY_UP_BG_CHANGE_SPEED) {
                _hurryUpDeltaTime -= Constants.HURRY_UP_BG_CHANGE_SPEED;
                _isNormalChange = !_isNormalChange;
                UpdateBg();
            }
        }
    }

    public void ChangeBg() {
        _isNextBg = true;
        UpdateBg();
    }

    public void ResetBg() {
        _isNextBg = false;
        _isFever = false;
        _isNormalChange = false;
        _isHurryUp = false;
        _hurryUpDeltaTime = 0f;

        foreach (var e in _scrollBgs) {
            e.ResetPosition();
        }

        UpdateBg();
    }

    public override void FeverCutIn() {
        _isFever = true;
        _isNormalChange = false;
        _isHurryUp = false;
        UpdateBg();
    }

    public override void FeverHurryUp() {
        _isHurryUp = true;
        _isNormalChange = true;
        _hurryUpDeltaTime = 0f;
        UpdateBg();
    }

    public override void FeverEnd() {
        _isFever = false;
        UpdateBg();
    }

    /// <summary>
    /// The fever sprite wins unless the hurry-up flicker is on its normal phase. The next sprite is
    /// used only for character 0. Otherwise the character's normal sprite shows.
    /// </summary>
    private void UpdateBg() {
        foreach (var e in _scrollBgs) {
            if (_isFever && !_isNormalChange) {
                e.SetSprite(_feverBgSprites[PB_GameController.instance.SelectPlayerIndex]);
            } else if (_isNextBg && PB_GameController.instance.SelectPlayerIndex == 0) {
                e.SetSprite(_nextBgSprite);
            } else {
                e.SetSprite(_normalBgSprites[PB_GameController.instance.SelectPlayerIndex]);
            }
        }
    }
}
