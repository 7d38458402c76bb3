/*
 * Drives one button in the character list. SetIndex binds the button to a character index and its
 * price. SetState picks lock or character sprites and toggles interactivity and the price badge. A
 * click reports the index through onClickIcon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharacterIcon : MonoBehaviour {
    [SerializeField] private Button _iconButton;
    [SerializeField] private GameObject _priceImage;
    [SerializeField] private Text _priceText;
    
    public Action<int> onClickIcon { private get; set; }

    private int _index;

    public void SetIndex(int index) {
        _index = index;
        _priceText.text = Constants.CHARACTER_PRICES[index].ToString();
    }

    public void SetState(bool isDisplay, bool isLock, bool isSelected) {
        if (!isDisplay) {
            SetIconImage(FilePath.CHARACTER_ICON_LOCK_ENABLE_SPRITE, FilePath.CHARACTER_ICON_LOCK_DISABLE_SPRITE);
        } else {
            SetIconImage(FilePath.CHARACTER_ICON_NON_SELECT_SPRITE[_index], FilePath.CHARACTER_ICON_SELECT_SPRITE[_index]);
        }

        // The button is clickable only when shown and not already selected. The price shows only
        // for characters that are shown but locked, so hidden slots display just the lock sprite.
        _iconButton.interactable = isDisplay & !isSelected;
        _priceImage.SetActive(isDisplay && isLock);
    }

    private void SetIconImage(string enablePath, string disablePath) {
        var enableSprite = Resources.Load<Sprite>(enablePath);
        var disableSprite = Resources.Load<Sprite>(disablePath);

        _iconButton.image.sprite = enableSprite;

        // SpriteState is a struct, so the edited copy must be assigned back to the button to take
        // effect.
        var spriteState = _iconButton.spriteState;
        spriteState.highlightedSprite = enableSprite;
        spriteState.pressedSprite = disableSprite;
        spriteState.disabledSprite = disableSprite;

        _iconButton.spriteState = spriteState;
    }

    public void OnClickCharacterIcon() {
        if (onClickIcon != null) {
            onClickIcon(_index);
        }
    }
}
