/*
 * Drives the title screen widgets: Start hides them, Show plays the title's In animation and
 * enables the buttons, and Close plays Out and hides them. A counter in Show reveals the reward
 * button only on some calls, and the click handlers hand off to a callback, a tutorial prefab, the
 * ranking request or the reward popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class TitleView : MonoBehaviour {

	public Animator _title;
	public Button _titleReward;
	public GameObject _startText;
	public GameObject _characterListButton;
	public GameObject _tutorialButton;
	public GameObject _rankingButton;

	public Action onCharacterListButtonCallback;

	private int _showCount;

	private const int SHOW_REWARD_INTERVAL = 4;

	public void Start()
	{
		_title.gameObject.SetActive(false);
		_startText.SetActive(false);
		_characterListButton.SetActive(false);
		_tutorialButton.SetActive(false);
		_rankingButton.SetActive(false);
	}

	public void Show()
	{
		bool showReward = false;

		// The check runs before the increment, so the reward shows on the fifth Show and on every
		// fourth call after that (ninth, thirteenth...).
		if (_showCount >= SHOW_REWARD_INTERVAL)
		{
			_showCount = 0;
			showReward = true;
		}

		_showCount++;

		_title.gameObject.SetActive(true);
		_title.Play("In");
		_titleReward.gameObject.SetActive(showReward);
		if (showReward)
		{
			_titleReward.interactable = true;
		}
		_startText.SetActive(true);
		_characterListButton.SetActive(true);
		_tutorialButton.SetActive(true);
		_rankingButton.SetActive(true);
	}

	public void Close()
	{
		_title.Play("Out");
		// A reward button that Show revealed stays visible but is disabled.
		if (_titleReward.gameObject.activeSelf)
		{
			_titleReward.interactable = false;
		}
		_startText.SetActive(false);
		_characterListButton.SetActive(false);
		_tutorialButton.SetActive(false);
		_rankingButton.SetActive(false);
	}

	public void HideReward()
	{
		_titleReward.gameObject.SetActive(false);
	}

	public void OnClickCharacterListButton()
	{
		if (onCharacterListButtonCallback != null)
		{
			onCharacterListButtonCallback();
		}
	}

	public void OnClickTutorialButton()
	{
		GameObject tutorialPopup = Instantiate((GameObject)Resources.Load("Tutorial/Tutorial"));
        
        // The popup goes under PB_Controller's parent, with scale and position reset to appear at
        // natural size at that parent's origin.
        tutorialPopup.transform.SetParent(PB_Controller.instance.transform.parent);
        tutorialPopup.transform.localScale = Vector3.one;
        tutorialPopup.transform.localPosition = Vector3.zero;
	}

	public void OnClickRankingButton()
	{
		RankingController.Instance.RankingRequest();
	}

	public void OnClickTitleRewardButton()
	{
		PopupManager.Instance.ShowRewardPopup();
	}
}
