/*
 * Represents one hunt quest entry in the quest list. Its progress is tracked in PlayerPrefs under
 * "Kill", "Count" and "Quest" keys suffixed with the quest id. AnimalSet fills the entry and
 * restores saved kills, and CompleteQuest records each kill. The entry is removed either by Claim,
 * which pays coins and XP through GameManager, or by watching a rewarded ad to skip it. Both
 * removal paths clear the saved keys and ask QuestsManager for a new quest when the list empties.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class Quests : MonoBehaviour
{
    public int QuestID;
    public string AnimalName;
    public Image AnimalImage;
    public TextMeshProUGUI AnimalCount;
    public TextMeshProUGUI Xptxt;
    public TextMeshProUGUI Coinstxt;
    public GameObject Claimbutton;
    public GameObject SkipButton;
    [HideInInspector]
    public int Coins;
    [HideInInspector]
    public int Xp;
    [HideInInspector]
    public int Count;
    [HideInInspector]
    public int Kill;

    public void AnimalSet(AnimalsAI Animal, int GivenCount, int id)
    {
        QuestID = id;
        AnimalName = Animal.gameObject.name;
        AnimalImage.sprite = Animal.QuestAnimalSprite;
        Count = GivenCount;
        Kill = PlayerPrefs.GetInt("Kill" + id);
        AnimalCount.text = Kill + "/" + Count;
        // Rewards scale with the target count. For example, 4 kills of an animal worth 25 coins
        // and 10 XP give 100 coins and 40 XP.
        Coins = Animal.Coins * GivenCount;
        Coinstxt.text = Coins.ToString();
        Xp = Animal.Xp * GivenCount;
        Xptxt.text = "Xp:" + Xp.ToString();
        if(Kill >= Count)
        {
            Claimbutton.SetActive(true);
            QuestsManager.Instance.QuestsPanel.GetComponent<Animator>().SetBool("Show", true);
            AnimalCount.gameObject.SetActive(false);
        }          
    }
    
    public void CompleteQuest()
    {
        // Progress is saved on every kill, so a restart resumes at the stored count.
        Kill++;
        if(Kill>= Count)
        {
            Claimbutton.SetActive(true);
            if (SceneManager.GetActiveScene().name != "Tutorial")
                QuestsManager.Instance.QuestsPanel.GetComponent<Animator>().SetBool("Show", true);
            AnimalCount.gameObject.SetActive(false);
            SkipButton.SetActive(false);
        }
        else
        {
            AnimalCount.text = Kill + "/" + Count;
        }
        PlayerPrefs.SetInt("Kill" + QuestID, Kill);
    }
    public void Claim()
    {
        // Disabling the button first blocks a second claim while the reward coroutines run.
        Claimbutton.gameObject.GetComponent<Button>().interactable = false;
        StartCoroutine(GameManager.Instance.CoinsAddAndSave(Coins, this.gameObject));
        StartCoroutine(GameManager.Instance.CoinsPop(GameObject.FindGameObjectWithTag("Player")));
        if (GameManager.Instance.Level < 100)
        {
            StartCoroutine(GameManager.Instance.XpAddAndSave(Xp));
        }
        // The entry is shrunk to zero and moved out of QuestsRoot into QuestsPanel, so the child
        // count checked below no longer includes it.
        this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0,0);
        this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        transform.SetParent(QuestsManager.Instance.QuestsPanel.transform, false);
        PlayerPrefs.SetInt("Quest" + QuestID, 0);
        PlayerPrefs.SetInt("Kill" + QuestID, 0);
        PlayerPrefs.SetInt("Count" + QuestID, 0);
        if (QuestsManager.Instance.QuestsRoot.transform.childCount == 0)
            QuestsManager.Instance.NewQuest();
        if (SceneManager.GetActiveScene().name != "Tutorial")
        {  
            RewardedAUnityAds.Instance.CompletedQuestCoins = Coins;
            GameManager.Instance.DoubleCoinsPanel.SetActive(true);
        }
        GoogleAnalyticsV4.instance.LogScreen("Quest Complete Hunt" + AnimalName);
    }
    #region RewardedAd
    public void RewardedSkip()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = RewardedVideoSkipCallBack;
        UnityAdsHelper.Instance.ShowAdRewrdedVideo(options);
    }
    void RewardedVideoSkipCallBack(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
                PlayerPrefs.SetInt("Quest" + QuestID, 0);
                PlayerPrefs.SetInt("Kill" + QuestID, 0);
                PlayerPrefs.SetInt("Count" + QuestID, 0);
                // Destroy takes effect at the end of the frame, so this entry is still under
                // QuestsRoot here. A count of 1 means it is the last entry, the same case Claim
                // detects as 0 after reparenting.
                if (QuestsManager.Instance.QuestsRoot.transform.childCount == 1)
                    QuestsManager.Instance.NewQuest();
                GoogleAnalyticsV4.instance.LogScreen("Quest Skip " + AnimalName);
                Destroy(this.gameObject);
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }
    #endregion
}
