/*
 * Drives one confirmation popup. Its Yes and No buttons forward to actions supplied by the caller.
 * ChangeText swaps the title image by system language and message type. Close plays the closing
 * animation and then the object destroys itself: Close clears both actions, the coroutine raises
 * _isClose, and Update then destroys the object once animator layer 0 reports its state finished.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System;

public class Popup : MonoBehaviour
{
    /// <summary>
    /// 文字画像
    /// </summary>
    [SerializeField]
    private Image textTitle;

    /// <summary>
    /// Set by whoever owns the popup; if it is null, the matching button click does nothing.
    /// </summary>
    public Action onClickYesButton
    {
        get;
        set;
    }

    public Action onClickNoButton
    {
        get;
        set;
    }
    
    [SerializeField]
    private Animator _animator;

    /// <summary>
    /// Stays false until CloseCoroutine sets it, and Update does nothing before that.
    /// </summary>
    private bool _isClose = false;

    private void Update()
    {
        if (_isClose)
        {
            // normalizedTime reaches 1 when one full loop of the current state has played.
            if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                Destroy(gameObject);
            }
        }
    }

    public void OnClickYesButton()
    {
        if (onClickYesButton != null)
        {
            onClickYesButton();
        }
    }

    public void OnClickNoButton()
    {
        if (onClickNoButton != null)
        {
            onClickNoButton();
        }
    }

    public void Close()
    {
        // Clearing the actions first means a button pressed during the closing animation no longer
        // runs the caller's code.
        onClickYesButton = null;
        onClickNoButton = null;
	    StartCoroutine(CloseCoroutine());
    }

    public IEnumerator CloseCoroutine() 
    {
	    _animator.Play("Close");
	    // Update only starts checking normalizedTime after this 0.1 s delay, once Play has been
	    // issued.
	    yield return new WaitForSeconds(0.1f);
	    _isClose = true;
    }

    public enum TextType
    {
        NotEnough,
        Reward,
        Error
    }

    public void ChangeText(TextType type)
    {
        if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            switch (type)
            {
                case Popup.TextType.NotEnough:
                    textTitle.sprite = Resources.Load<Sprite>("UI_AdTitle02_jp");
                    break;
                case Popup.TextType.Reward:
                    textTitle.sprite = Resources.Load<Sprite>("UI_AdTitle01_jp");
                    break;
                case Popup.TextType.Error:
                    textTitle.sprite = Resources.Load<Sprite>("UI_AdError_jp");
                    break;
            }
        }
        else
        {
            switch (type)
            {
                case Popup.TextType.NotEnough:
                    textTitle.sprite = Resources.Load<Sprite>("UI_AdTitle02_en");
                    break;
                case Popup.TextType.Reward:
                    textTitle.sprite = Resources.Load<Sprite>("UI_AdTitle01_en");
                    break;
                case Popup.TextType.Error:
                    textTitle.sprite = Resources.Load<Sprite>("UI_AdError_en");
                    break;
            }
        }

        if(type == TextType.Error)
        {
            textTitle.rectTransform.localScale = new Vector3(0.85f,0.85f,1);
        }
        else
        {
            textTitle.rectTransform.localScale = new Vector3(1, 1, 1);
        }
    }
}
