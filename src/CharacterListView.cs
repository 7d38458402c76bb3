/*
 * Runs the character selection screen. Start spawns one CharacterIcon per character under the grid
 * and routes their clicks to OnClickCharaIcon. UpdateView refreshes each icon's lock and selection
 * state and the coin display. While enabled, the view listens for coin updates from the game
 * controller and checks each second whether five minutes have passed since the last reward movie,
 * showing the reward button once they have. OnDisable undoes both registrations made in OnEnable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterListView : MonoBehaviour {
    [SerializeField] private Transform _grid;
    [SerializeField] private CoinBoard _coinNumber;
    [SerializeField] private Button _coinButton;
    [SerializeField] private Button _rewardButton;
    [SerializeField] private GameObject _characterIconPrefab;

    public Action onReturnButtonEventCallback;

    private List<CharacterIcon> _characterIcons = new List<CharacterIcon>();
    private Popup _currentPopup;
    private DateTime lastViewMovieTime;

    private void HideRewardButton() {
        _coinButton.interactable = false;
        _rewardButton.gameObject.SetActive(false);
    }
    
    private void OnDisable()
    {
        CancelInvoke ("CheckLastView");
        if (PB_GameController.instance != null) {
            PB_GameController.instance.RemoveCoinUpdateCallback (OnCoinUpdate);
        }
    }

    private void OnEnable(){
        UpdateLastViewTime();
        // The repeating check only turns the reward button on. Hiding it is left to UpdateView, so
        // once shown it stays until the view refreshes.
        InvokeRepeating("CheckLastView", 0.1f, 1f);
        PB_GameController.instance.AddCoinUpdateCallback (OnCoinUpdate);
    }

    private void OnCoinUpdate (int coin){
        // Forwards the controller's coin total as the starting value and the callback's argument
        // as the amount to count.
        _coinNumber.GetCoin (PB_GameController.instance.coin, coin);
    }

    private void Start() {
        for (var i = 0; i < Constants.TOTAL_CHARACTERS_COUNT; i++){
            var icon = Instantiate(_characterIconPrefab, _grid.position, Quaternion.identity);
            icon.transform.SetParent(_grid, false);
            var characterIcon = icon.GetComponent<CharacterIcon>();
            characterIcon.SetIndex(i);
            characterIcon.onClickIcon = OnClickCharaIcon;
            _characterIcons.Add(characterIcon);
        }

        UpdateView();
    }

    public void UpdateLastViewTime()
    {
        lastViewMovieTime = PlayerData.LoadLastViewMovieTime();
    }

    private void CheckLastView()
    {
        if (IsRewerdEnable())
        {
            _coinButton.interactable = true;
            _rewardButton.gameObject.SetActive(true);
        }
    }

    private bool IsRewerdEnable()
    {
        // The test is strictly greater than five minutes. With the last movie 4 minutes ago the
        // button stays hidden, and about a minute later the next one-second check shows it.
        return (DateTime.Now - lastViewMovieTime).TotalMinutes > 5;
    }

    public void UpdateView() {
        for (var i = 0; i < _characterIcons.Count; i++) {
            var isDisplay = i < Constants.DISPLAY_CHARACTERS_COUNT;
            var isLock = !PB_GameController.instance.unlockIndexes.Contains(i);
            var isSelect = PB_GameController.instance.SelectPlayerIndex == i;
            _characterIcons[i].SetState(isDisplay, isLock, isSelect);
        }
        
        // Skipped while a count-up animation runs, so the animated number is not overwritten.
        if (!_coinNumber.IsCountUp)
        {
            _coinNumber.CoinText.text = PB_GameController.instance.coin.ToString();
        }
        // Reloads the saved movie time before testing it, so the check uses the stored value
        // rather than the one read on enable.
        UpdateLastViewTime();
        if (!IsRewerdEnable())
        {
            HideRewardButton();
        }
    }

    public void OnClickCoinButton() {
        PopupManager.Instance.ShowRewardPopup();
    }

    public void OnClickReturnButton() {
        if (onReturnButtonEventCallback != null) {
            onReturnButtonEventCallback();
        }
    }

    /// <summary>
    /// An owned character is selected, and one the controller reports as unlockable is unlocked.
    /// Otherwise the reward popup opens if the reward is available; if not, the click does nothing.
    /// </summary>
    private void OnClickCharaIcon(int index) {
        if (PB_GameController.instance.unlockIndexes.Contains(index)) {
            PB_GameController.instance.SelectCharacter(index);   
        } else if (PB_GameController.instance.IsUnlockableIndex(index)) {
            PB_GameController.instance.UnlockCharacter(index);
        } else if (IsRewerdEnable())
        {
            PopupManager.Instance.ShowRewardPopup();
        }
    }
}
