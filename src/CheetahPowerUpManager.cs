/*
 * Drives the upgrade screen. Four tab methods (stats, animals, skins, family) choose which panels
 * are visible, which tab button is disabled and where the camera should go, and Update eases the
 * camera root toward that target while GameManager.Instance.PowerUp is true. Stats, prices and
 * ownership are read from and written to PlayerPrefs on every refresh rather than cached here.
 * CheetahSkinFunc is the one refresh point for the skin view, and BuyYes and Use change
 * PlayerPrefs and then call it again so buttons and prices stay in step. Health, Stamina and Power
 * each spend one PowerPoint and then rerun CheetahInfo to redraw the stats.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class CheetahPowerUpManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other scripts reach.
    /// </summary>
    public static CheetahPowerUpManager Instance;

    public GameObject CheetahSatatesPanel;
    public GameObject AnimalsPanels;
    public GameObject AnimalsStatesPanel;
    public GameObject SkinPanel;
    public GameObject SkinStatesPanel;
    public GameObject BuyPanel;
    public GameObject FamilyPanel;

    public Button CheetahBtn, AnimalsInfoBtn, SkinBtn, FamilyButton;
    /// <summary>
    /// Every upgrade button; UpdateButtonsCheck shows or hides all of them together depending on
    /// whether any PowerPoint remains.
    /// </summary>
    public GameObject[] UpdateButtons;

    /// <summary>
    /// Where Update steers the camera; each tab method and AnimalsFunc set it, and it stays unset
    /// until one of them runs.
    /// </summary>
    private Transform CamTarget;
    public Transform CheetahPos;

    public TextMeshProUGUI Leveltxt, Healthtxt, Staminatxt, Powertxt, PowerPointtxt;
    public TextMeshProUGUI SkinCoinstxt, Skinbeeftxt, PlayerCoinstxt, PlayerBeeftxt , HealthSpendTxt, StaminaSpendtxt, PowerSpendTxt;

    /// <summary>
    /// Price of the skin last shown by CheetahSkinFunc, after any discount; BuyYes deducts these
    /// amounts.
    /// </summary>
    private int SkinCoins;
    private int SkinBeef;

    /// <summary>
    /// Indexed in step with the children of AnimalBtn, so button i selects Animals[i]; each animal
    /// needs a direct child named Cam for the camera view.
    /// </summary>
    public GameObject[] Animals;
    public GameObject AnimalBtn;
    public TextMeshProUGUI AnimalNametxt, AnimalLeveltxt, AnimalHealthtxt, AnimalPowertxt;

    /// <summary>
    /// Parent whose child i is the button for skin i; each child's first child is a lock overlay
    /// that is hidden once that skin is unlocked.
    /// </summary>
    public GameObject SkinsButtons;
    public GameObject Buybtn, UseBtn, CantBuyBtn, Currentbtn;
    public GameObject OfferImage, OfferPanel;
    public GameObject CoinsPanel, BeefPanel;

    GameObject MainCamera;
    GameObject Player;

    /// <summary>
    /// Index of the skin being previewed, which can differ from the equipped one saved under the
    /// Skin key.
    /// </summary>
    [HideInInspector]
    public int CurrentSkin;


    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        // The root of the main camera's hierarchy is moved, so everything parented above the
        // camera travels with it.
        MainCamera = Camera.main.transform.root.gameObject;
    }
    void Update()
    {
        if (GameManager.Instance.PowerUp)
        {
            // Lerping by Time.deltaTime * 5 closes a fixed share of the remaining gap each frame,
            // about 8% at 60 fps, so the camera slows as it arrives instead of reaching the target
            // at a set time.
            MainCamera.transform.position = Vector3.Lerp(MainCamera.transform.position, CamTarget.transform.position, Time.deltaTime * 5);
            MainCamera.transform.rotation = Quaternion.Lerp(MainCamera.transform.rotation, CamTarget.transform.rotation, Time.deltaTime * 5);
        }
    }

    public void CheetahInfo() // Panel - Button
    {
        //--------------------------------States

        SkinPanel.SetActive(false);
        AnimalsStatesPanel.SetActive(false);
        AnimalsPanels.SetActive(false);
        CheetahSatatesPanel.SetActive(true);

        CheetahBtn.interactable = false;
        AnimalsInfoBtn.interactable = true;
        SkinBtn.interactable = true;

        // In the Tutorial scene the family panel and its button are left untouched.
        if (SceneManager.GetActiveScene().name != "Tutorial")
        {
            FamilyPanel.SetActive(false);
            FamilyButton.interactable = true;
        }

        //--------------------------------Camera       

        CamTarget = CheetahPos;

        //--------------------------------States
        Leveltxt.text = PlayerPrefs.GetInt("Level").ToString("f0");
        // Each stat is read fresh from PlayerPrefs, and a key that was never saved reads as 0.
        Healthtxt.text = PlayerPrefs.GetInt("Health").ToString("f0");
        Powertxt.text = PlayerPrefs.GetInt("Power").ToString("f0");
        Staminatxt.text = PlayerPrefs.GetInt("Stamina").ToString("f0");
        PowerPointtxt.text = PlayerPrefs.GetInt("PowerPoint").ToString("f0");
        //--------------------------------Buttons
        UpdateButtonsCheck();     

        // Previewing the equipped skin replaces any skin that was being previewed in the skin tab.
        CheetahSkinFunc(PlayerPrefs.GetInt("Skin"));

        SkinStatesPanel.SetActive(false);

        // The +N spend labels are written only for a nonzero count, so a count of 0 leaves
        // whatever text the label already had.
        if (PlayerPrefs.GetInt("HealthSpendPoint") != 0)
        {
            HealthSpendTxt.text = "+" + PlayerPrefs.GetInt("HealthSpendPoint").ToString("f0");
        }
        if (PlayerPrefs.GetInt("PowerSpendPoint") != 0)
        {
            PowerSpendTxt.text = "+" + PlayerPrefs.GetInt("PowerSpendPoint").ToString("f0");
        }
        if (PlayerPrefs.GetInt("StaminaSpendPoint") != 0)
        {
            StaminaSpendtxt.text = "+" + PlayerPrefs.GetInt("StaminaSpendPoint").ToString("f0");
        }
    }

    /// <summary>
    /// All or nothing: with 3 points every button shows, and at 0 every button hides, which is why
    /// the spending methods rerun CheetahInfo after decrementing.
    /// </summary>
    void UpdateButtonsCheck()
    {
        if (PlayerPrefs.GetInt("PowerPoint") > 0)
        {
            for (int i = 0; i < UpdateButtons.Length; i++)
            {
                UpdateButtons[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < UpdateButtons.Length; i++)
            {
                UpdateButtons[i].SetActive(false);
            }
        }
    }

    public void SkinPanelStates() // Panel - Button
    {
        SkinPanel.SetActive(true);
        AnimalsStatesPanel.SetActive(false);
        AnimalsPanels.SetActive(false);
        CheetahSatatesPanel.SetActive(false);

        CheetahBtn.interactable = true;
        AnimalsInfoBtn.interactable = true;
        SkinBtn.interactable = false;

        CamTarget = CheetahPos;

        SkinStatesPanel.SetActive(true);
        FamilyPanel.SetActive(false);
        FamilyButton.interactable = true;
        // Opens on the equipped skin, so its price, ownership and button state are shown first.
        CheetahSkinFunc(PlayerPrefs.GetInt("Skin"));
    }

    public void AnimalInfo() // Panel - Button
    {
        SkinPanel.SetActive(false);
        CheetahSatatesPanel.SetActive(false);
        AnimalsPanels.SetActive(true);
        AnimalsStatesPanel.SetActive(true);

        CheetahBtn.interactable = true;
        AnimalsInfoBtn.interactable = false;
        SkinBtn.interactable = true;
        FamilyPanel.SetActive(false);
        FamilyButton.interactable = true;
        // Opens on the first animal, which also points the camera at that animal's Cam child.
        AnimalsFunc(0);

        CheetahSkinFunc(PlayerPrefs.GetInt("Skin"));

        SkinStatesPanel.SetActive(false);
    }

    public void FamilyPanelInfo()
    {
        SkinPanel.SetActive(false);
        CheetahSatatesPanel.SetActive(false);
        AnimalsPanels.SetActive(false);
        AnimalsStatesPanel.SetActive(false);

        CheetahBtn.interactable = true;
        AnimalsInfoBtn.interactable = true;
        SkinBtn.interactable = true;

        SkinStatesPanel.SetActive(false);
        FamilyPanel.SetActive(true);
        FamilyButton.interactable = false;
        CamTarget = CheetahPos;
        // Filling in the family panel is left to FamilyManager.
        FamilyManager.Instance.FamilyInfo();
    }

    public void AnimalsFunc(int Animal) // Selected On Button Clicked
    {
        // Transform.Find searches only direct children, so Cam must sit directly under the animal.
        CamTarget = Animals[Animal].gameObject.transform.Find("Cam").transform;      

        AnimalHealthtxt.text = Animals[Animal].GetComponent<AnimalsAI>().Health.ToString();
        AnimalLeveltxt.text = Animals[Animal].GetComponent<AnimalsAI>().Level.ToString();
        AnimalPowertxt.text = Animals[Animal].GetComponent<AnimalsAI>().AttackPower.ToString();
        AnimalNametxt.text = Animals[Animal].name.ToString();

        // Disables the chosen animal's button and re-enables the rest, so exactly one button reads
        // as selected.
        AnimalBtn.transform.GetChild(Animal).GetComponent<Button>().interactable = false;

        for (int i = 0;i < Animals.Length;i++)
        {
            if(Animals[i] != Animals[Animal])
            {
                AnimalBtn.transform.GetChild(i).GetComponent<Button>().interactable = true;
            }
        }
    }

    public void CheetahSkinFunc(int Skin) // Selected On Button Clicked
    {
        // Stored so that BuyYes and Use act on the previewed skin.
        CurrentSkin = Skin;

        SkinManager.Instance.PreviewSkin(Skin);
        SkinsButtons.transform.GetChild(Skin).GetComponent<Button>().interactable = false;

        PlayerCoinstxt.text = PlayerPrefs.GetInt("Coins").ToString("f0");
        PlayerBeeftxt.text = PlayerPrefs.GetInt("Beef").ToString("f0");

        // Coins are 500 × (Skin + 2) × (Skin + 1) and beef is 2 × (Skin + 1). Skin 0 costs 1000
        // coins and 2 beef, skin 1 costs 3000 and 4, and skin 2 costs 6000 and 6.
        SkinCoins = (Skin + 2) * 500 * (1 + Skin);
        SkinBeef = 2 * (1 + Skin);

        // A saved value of 1 under 20%Off plus the skin index charges 80% of both prices, rounded.
        // For skin 1 that is 2400 coins, and 3.2 beef rounded to 3.
        if (PlayerPrefs.GetInt("20%Off" + CurrentSkin) == 1)
        {
            OfferImage.SetActive(true);
            OfferPanel.SetActive(false);

            float percent = 80;
            float share = percent * 0.01f;
            this.SkinCoins = Mathf.RoundToInt(this.SkinCoins * share);
            this.SkinBeef = Mathf.RoundToInt(this.SkinBeef * share);
        }           
        else if (SceneManager.GetActiveScene().name != "Tutorial")
        {
            // With no discount the offer panel is shown, except in the Tutorial scene, where the
            // offer objects keep their current state.
            OfferImage.SetActive(false);
            OfferPanel.SetActive(true);
        }

        SkinCoinstxt.text = SkinCoins.ToString("f0");
        Skinbeeftxt.text = SkinBeef.ToString("f0");

        // Skin 0 is marked unlocked whenever it is previewed, so it never shows a price or a buy
        // button.
        if (Skin == 0)
        {
            PlayerPrefs.SetInt("UnlockSkin" + CurrentSkin, 1);
            if (SceneManager.GetActiveScene().name != "Tutorial")
            {
                OfferImage.SetActive(false);
                OfferPanel.SetActive(false);
            }
        }

        // An owned skin shows Current if it is equipped and Use otherwise, and its price panels
        // and buy buttons are hidden.
        if (PlayerPrefs.GetInt("UnlockSkin" + CurrentSkin) == 1)
        {
            if(PlayerPrefs.GetInt("Skin") == CurrentSkin)
            {
                Currentbtn.SetActive(true);
                UseBtn.SetActive(false);
            }
            else
            {
                Currentbtn.SetActive(false);
                UseBtn.SetActive(true);
            }

            if (SceneManager.GetActiveScene().name != "Tutorial")
            {
                OfferImage.SetActive(false);
                OfferPanel.SetActive(false);
            }           

            Buybtn.SetActive(false);
            CantBuyBtn.SetActive(false);
            CoinsPanel.SetActive(false);
            BeefPanel.SetActive(false);
        }
        else
        {
            CoinsPanel.SetActive(true);
            BeefPanel.SetActive(true);

            Currentbtn.SetActive(false);
            // Buy appears only when both balances cover both prices; otherwise CantBuyBtn is
            // shown.
            if (SkinCoins <= PlayerPrefs.GetInt("Coins") && SkinBeef <= PlayerPrefs.GetInt("Beef"))
            {
                Buybtn.SetActive(true);
                UseBtn.SetActive(false);
                CantBuyBtn.SetActive(false);
            }
            else
            {
                Buybtn.SetActive(false);
                UseBtn.SetActive(false);
                CantBuyBtn.SetActive(true);
            }
        }

        // Re-enables every skin button except the previewed one, which was disabled above.
        for (int i = 0; i < SkinsButtons.transform.childCount;i++)
        {
            if(SkinsButtons.transform.GetChild(i) != SkinsButtons.transform.GetChild(Skin))
            {
                SkinsButtons.transform.GetChild(i).GetComponent<Button>().interactable = true;
            }
        }

        // Starts at 1, so the first button's lock overlay is never changed here.
        for (int i = 1; i < SkinsButtons.transform.childCount; i++)
        {
            if (PlayerPrefs.GetInt("UnlockSkin" + i) == 1)
            {
                SkinsButtons.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
            }                
            else
            {
                SkinsButtons.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(true);
            }                
        }
    }

    public void BuySkin()
    {
        // Only opens the confirmation panel; the purchase itself happens in BuyYes.
        BuyPanel.SetActive(true);
        BuyPanel.GetComponent<Animator>().Play("PanelPop");
    }

    public void BuyNo()
    {
        BuyPanel.SetActive(false);
    }

    public void BuyYes()
    {
        BuyPanel.SetActive(false);
        // Deducts the prices worked out by the last CheetahSkinFunc call. Buybtn, the route to
        // this confirmation, is shown only when both balances cover those prices.
        PlayerPrefs.SetInt("UnlockSkin" + CurrentSkin, 1);
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - SkinCoins);
        PlayerPrefs.SetInt("Beef", PlayerPrefs.GetInt("Beef") - SkinBeef);        
        // Copies the new balances to GameManager's labels.
        GameManager.Instance.Coinstxt.text = PlayerPrefs.GetInt("Coins").ToString();
        GameManager.Instance.Beeftxt.text = PlayerPrefs.GetInt("Beef").ToString();

        // Refreshes the view so the skin now shows as owned, with a Use button.
        CheetahSkinFunc(CurrentSkin);
    }

    public void Use()
    {
        // Equipping only saves the index, and the refresh then shows Current for it.
        PlayerPrefs.SetInt("Skin", CurrentSkin);       
        CheetahSkinFunc(CurrentSkin);
    }

    public void Health()
    {
        // Passes 10 and the stat name to GameManager. The point is spent before CheetahInfo runs,
        // so the refresh shows the new count and hides the upgrade buttons once it reaches 0.
        GameManager.Instance.PlayerStates(10, "Health");
        PlayerPrefs.SetInt("PowerPoint", PlayerPrefs.GetInt("PowerPoint") - 1);
        CheetahInfo();
        GameManager.Instance.PlayerStatesHandle();
        Player.GetComponent<CheetahController>().CheetahHealthUpdate();      
        GameManager.Instance.Glow.Play();
        GameManager.Instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.Instance.HolySound);
        // The spend count is raised after CheetahInfo has run, so the +N label is written again
        // below with the new value.
        PlayerPrefs.SetInt("HealthSpendPoint", PlayerPrefs.GetInt("HealthSpendPoint") + 1);

        if(SceneManager.GetActiveScene().name != "Tutorial")
        {
            HealthSpendTxt.text = "+" + PlayerPrefs.GetInt("HealthSpendPoint").ToString("f0");
        }
        // In the Tutorial scene, spending a point ends the tutorial and leaves the stats screen.
        if(SceneManager.GetActiveScene().name == "Tutorial")
        {
            TutorialManager.Instance.TutorialEnd();
            GameManager.Instance.CheetahStatesBack();
        }
    }

    public void Stamina()
    {
        // Same sequence as Health, using 10 and the Stamina keys, and it also calls
        // CheetahHealthUpdate on the player.
        GameManager.Instance.PlayerStates(10, "Stamina");
        PlayerPrefs.SetInt("PowerPoint", PlayerPrefs.GetInt("PowerPoint") - 1);
        CheetahInfo();
        GameManager.Instance.PlayerStatesHandle();
        Player.GetComponent<CheetahController>().CheetahHealthUpdate();        
        GameManager.Instance.Glow.Play();
        GameManager.Instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.Instance.HolySound);
        PlayerPrefs.SetInt("StaminaSpendPoint", PlayerPrefs.GetInt("StaminaSpendPoint") + 1);

        if (SceneManager.GetActiveScene().name != "Tutorial")
        {
            StaminaSpendtxt.text = "+" + PlayerPrefs.GetInt("StaminaSpendPoint").ToString("f0");
        }
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            TutorialManager.Instance.TutorialEnd();
            GameManager.Instance.CheetahStatesBack();
        }
    }

    public void Power()
    {
        // Power passes 2 instead of 10 and skips CheetahHealthUpdate, but otherwise follows the
        // same order as Health.
        GameManager.Instance.PlayerStates(2, "Power");
        PlayerPrefs.SetInt("PowerPoint", PlayerPrefs.GetInt("PowerPoint") - 1);
        CheetahInfo();
        GameManager.Instance.PlayerStatesHandle();       
        GameManager.Instance.Glow.Play();
        GameManager.Instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.Instance.HolySound);
        PlayerPrefs.SetInt("PowerSpendPoint", PlayerPrefs.GetInt("PowerSpendPoint") + 1);

        if (SceneManager.GetActiveScene().name != "Tutorial")
        {
            PowerSpendTxt.text = "+" + PlayerPrefs.GetInt("PowerSpendPoint").ToString("f0");
        }
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            TutorialManager.Instance.TutorialEnd();
            GameManager.Instance.CheetahStatesBack();
        }
        // Outside the Tutorial scene, the family pack is also told to update its power.
        if (SceneManager.GetActiveScene().name != "Tutorial")
        {
            FamilyManager.Instance.FamilyPowerUpdate();
        }
    }
}
