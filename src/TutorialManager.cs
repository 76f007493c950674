/*
 * Shows a tutorial panel whose text changes as callers report game events, starting with HuntInfo
 * in Start; each report reactivates the panel and replaces its text. TutorialEnd sets the Tutorial
 * preference to 1 and saves it to disk before restarting through GameManager.
 */
using UnityEngine;
using TMPro;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;

    public GameObject TutorialPanel;
    public TextMeshProUGUI Infotxt;
    public string HuntInfo, EatInfo, ClaimInfo, UpgradeInfo, SpendInfo;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ShowInfo(HuntInfo);
    }

    void ShowInfo(string Info)
    {
        TutorialPanel.SetActive(true);

        Infotxt.text = Info.ToString();
    }

    public void AnimalIsDead()
    {
        ShowInfo(EatInfo);
    }

    public void AnimalIsEaten()
    {
        ShowInfo(ClaimInfo);
    }

    public void RewardIsClaimed()
    {
        ShowInfo(UpgradeInfo);
    }

    public void UpgradeTutorial()
    {
        ShowInfo(SpendInfo);
    }

    public void TutorialEnd()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
        PlayerPrefs.Save();

        GameManager.Instance.Restart();
    }
}
