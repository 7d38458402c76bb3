/*
 * Steps through tutorial figures one at a time; advancing past the last records completion and
 * destroys the popup.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	public GameObject[] tutorialFig;

	private int currentIndex;

	void Awake () {
	}

	public void ChangeFig()
	{
		if(tutorialFig.Length-1 == currentIndex)
		{
			PlayerData.SaveTutorialFinished();

			Destroy(gameObject);
		}
		else
		{
			tutorialFig[currentIndex].SetActive(false);
			tutorialFig[++currentIndex].SetActive(true);
		}
	}
}
