/*
 * At start, when the current level is named "Tutorial", shows the tutorial object and makes the
 * retry button non-interactable with a grey image.
 */
using UnityEngine;
using UnityEngine.UI;
using MadLevelManager;

public class TutorialObjectivesDisplay : MonoBehaviour 
{
	[SerializeField] GameObject tutorial;
	[SerializeField] Button retryButton;
	[SerializeField] Image retryImage;

	// Use this for initialization
	void Start () 
	{
		if (MadLevel.currentLevelName == "Tutorial") {
			ShowTutorial();
		}
	}

	void ShowTutorial()
	{
		tutorial.SetActive(true);
		retryButton.interactable = false;
		retryImage.color = Color.grey;
	}
}
