/*
 * Walks the player through a tutorial whose step is saved under the PlayerPrefs key "Tutorial". At
 * step 1, Start shows the home-update panel, EmblemShow and BearShow move the camera rig onto
 * scene objects, and FamilySupportInfo restores the follow camera and gameplay GUI, then saves
 * step 2. FamilySupport runs only at step 2 and saves step 3, so each message belongs to a single
 * step.
 */
using UnityEngine;
using TMPro;
using UnityStandardAssets.Cameras;

public class TutorialInGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach it from their Start; a later instance overwrites it.
    /// </summary>
    public static TutorialInGameManager Instance;

    public GameObject Emblem, Bear, TutorialPanel, TutorialPanel2, TutorialPanel3, HealthTutorial, DayNightPanel, CoinsPanel, HomePanel;
    public TextMeshProUGUI Infotxt;
    public string HomeUpdateInfo, WelcomeFamilyInfo, FamilyInfo;

    public UnityEngine.UI.Image InfoImage;
    public GameObject ActionButton;
    public Sprite HomeUpdateImage, FamilySupportImage;

    bool Animate = false;

    GameObject MainCamera;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The integer Range excludes its upper bound, giving 1 to 4: 1 shows the home hint, 3 the
        // day/night hint, and 2 or 4 show neither.
        int x = Random.Range(1, 5);

        if (x == 1)
        {
            HomePanel.SetActive(true);
        }
        else if(x == 3)
        {
            DayNightPanel.SetActive(true);
        }

        // GetInt returns 0 for an unset key, so no tutorial panel appears then.
        if (PlayerPrefs.GetInt("Tutorial") == 1)
        {
            TutorialPanel.SetActive(true);

            Infotxt.text = HomeUpdateInfo.ToString();

            InfoImage.sprite = HomeUpdateImage;
        }
    }

    public void EmblemShow()
    {
        if (PlayerPrefs.GetInt("Tutorial") == 1)
        {


            TutorialPanel2.SetActive(true);
            


            // AutoCam is disabled so it cannot pull the rig away; BearShow relies on this having
            // run first.
            Camera.main.transform.root.GetComponent<AutoCam>().enabled = false;
            Camera.main.transform.root.transform.position = Emblem.transform.position;
            Camera.main.transform.root.transform.rotation = Emblem.transform.rotation;

            GameManager.Instance.GUIGameplayOff(true);
        }
    }

    public void BearShow()
    {

        if (PlayerPrefs.GetInt("Tutorial") == 1)
        {
            TutorialPanel3.SetActive(true);
            Camera.main.transform.root.transform.position = Bear.transform.position;
            Camera.main.transform.root.transform.rotation = Bear.transform.rotation;
        }
    }

    public void FamilySupportInfo()
    {
        if (PlayerPrefs.GetInt("Tutorial") == 1)
        {

            Camera.main.transform.root.GetComponent<AutoCam>().enabled = true;
            GameManager.Instance.GUIGameplayOn(true);

            TutorialPanel.SetActive(true);

            Infotxt.text = WelcomeFamilyInfo.ToString();

            InfoImage.sprite = FamilySupportImage;

            PlayerPrefs.SetInt("Tutorial", 2);
        }
    }

    public void FamilySupport()
    {

        if (PlayerPrefs.GetInt("Tutorial") == 2)
        {
            TutorialPanel.SetActive(true);

            Infotxt.text = FamilyInfo.ToString();

            InfoImage.sprite = FamilySupportImage;

            ActionButton.SetActive(true);

            PlayerPrefs.SetInt("Tutorial", 3);
        }
    }
}
