/*
 * Fills the pause panel with the level name, rescued hostages and score. It also shows either the
 * tutorial marker or the three medal targets, with earned medals lit. Start reads the level name
 * and the earned medal count once and builds the medal texts, while OnEnable refreshes the hostage
 * and score values. The tutorial check compares the label text, which Start has just set to the
 * level name.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MadLevelManager;
using System.Collections.Generic;
using DarkTonic.CoreGameKit;
using SIS;

namespace Probinsyano2 {
public class PauseDisplayHandler : MonoBehaviour {
    [SerializeField] TextMeshProUGUI missionText;
    [SerializeField] TextMeshProUGUI hostageText;
    [SerializeField] TextMeshProUGUI scoreText;

    [SerializeField] List<GameObject> medals;
    [SerializeField] List<GameObject> emptyMedals;
    [SerializeField] List<TextMeshProUGUI> medalsTexts;

    [SerializeField] GameObject tutorialObjects;
    [SerializeField] GameObject turorialStamp;
    bool tutorialDone;
    int medalsAchieved;

    void Start() {
        missionText.text = MadLevelManager.MadLevel.currentLevelName;
        // Medal count stored in the level profile; it decides how many medals are lit, starting
        // from the first.
        medalsAchieved = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "MedalAchieved");
        UpdateContents();
    }

    // The panel is shown with SetActive, so the hostages and score are read each time it is shown.
    void OnEnable() {
        hostageText.text = WorldVariableTracker.GetWorldVariable("RescuedHostages").CurrentIntValue.ToString();
        scoreText.text = WorldVariableTracker.GetWorldVariable("CurrentScore").CurrentIntValue.ToString();
    }

    void UpdateContents() {
        UpdateMission();
    }

    void UpdateMission() {

        turorialStamp.SetActive(false);

        if(missionText.text == "Tutorial") {
            for(int i = 0; i < medals.Count; i++) {
                medalsTexts[i].gameObject.SetActive(false);
                emptyMedals[i].SetActive(false);
                medals[i].SetActive(false);
            }
            
            tutorialObjects.gameObject.SetActive(true);

            // The completed stamp appears only once the tutorial level is marked completed in the
            // profile.
            if(MadLevelManager.MadLevelProfile.IsCompleted("Tutorial")) {
                tutorialDone = true;
            }

            if(tutorialDone) {
                turorialStamp.SetActive(true);
            }

            return;
        }

        else {
            for(int i = 0; i < medals.Count; i++) {
                medalsTexts[i].gameObject.SetActive(true);
                emptyMedals[i].SetActive(true);
                medals[i].SetActive(false);
            }
        }

        tutorialObjects.gameObject.SetActive(false);
        // Each text's placeholder word is replaced by that medal's score, then a new line with the
        // hostage target is added; "Score: bronze" with score 500 and 2 hostages becomes "Score:
        // 500" followed by "2 Hostages".
        medalsTexts[0].text = medalsTexts[0].text.Replace("bronze", (MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "BronzeScore")).ToString()) + 
        "\n" + MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "BronzeHostage").ToString() + CheckIfPlural(default, MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "BronzeHostage"));
        medalsTexts[1].text = medalsTexts[1].text.Replace("silver", (MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "SilverScore")).ToString()) + 
        "\n" + MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "SilverHostage").ToString() + CheckIfPlural(default, MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "SilverHostage"));
        medalsTexts[2].text = medalsTexts[2].text.Replace("gold", (MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "GoldScore")).ToString()) + 
        "\n" + MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "GoldHostage").ToString() + CheckIfPlural(default, MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "GoldHostage"));

        // Lights medals in order from the first; medalsAchieved must not exceed the number of
        // medals.
        for(int i = 0; i < medalsAchieved; i++) {
                medals[i].SetActive(true);
        }
    }

    /// <summary>
    /// The first argument is overwritten, and only counts above 1 get the plural, so 0 and 1 both
    /// give " Hostage".
    /// </summary>
    private string CheckIfPlural(string thisString, int currentAmount) {
        if(currentAmount > 1) {
            thisString = " Hostages";
            return thisString;
        }
        thisString = " Hostage";
        return thisString;
    }
}
}
