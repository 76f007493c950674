/*
 * Acts as the scene-wide hub for cheetah gameplay. Awake publishes the instance, applies saved
 * graphics settings, loads level, health, power, stamina and XP from PlayerPrefs, and pushes them
 * to the player's CheetahController and the HUD. UI buttons call thin wrappers that forward to the
 * controller. Coroutines animate the coin, beef and XP counters after the new totals have already
 * been written to PlayerPrefs. XpAddAndSave performs level-ups and restarts itself with the
 * leftover XP. CheetahStates and CheetahStatesBack switch between gameplay and the upgrade screen,
 * using the PowerUp flag that Update reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Water;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the most recently awoken instance, and both this class and other code
    /// reach shared state through it.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// True while the upgrade screen is open: CheetahStates sets it and CheetahStatesBack clears
    /// it. Update hides the power-up hint while it is set.
    /// </summary>
    public bool PowerUp;
    /// <summary>
    /// When true, Update eases the camera rig toward CamLerpCheetah every frame.
    /// </summary>
    public bool Animate;

    /// <summary>
    /// Copies of the saved stats, loaded in PlayerStatesHandle and refreshed by PlayerStates after
    /// each change.
    /// </summary>
    [HideInInspector]
    public int Level, Health, Stamina, Power, PowerPoint;
    /// <summary>
    /// Xp is the saved progress within the current level. XptoLevelUp is the threshold, set here to
    /// Level * 100, for example 300 at level 3.
    /// </summary>
    private int Xp, XptoLevelUp;

    /// <summary>
    /// RevivePlayer sets this for one second. RestartAuto and ReSpawnAuto skip their fade and
    /// reload if they find it true.
    /// </summary>
    public bool Revive;

    public Slider PlayerHealthBar, StaminaBar, XpBar;
    public TextMeshProUGUI Healthtxt, Staminatxt, AnimalHealthTxt, Coinstxt, Beeftxt, XpTxt, Leveltxt, PowerUpTxt, Statustxt;
    public Image RunButton, Eatbutton, DrinkButton, JumpButton, PickUpButton, CallButton;
    public Sprite RunButtonSprite;
    public Slider AnimalHealthBar;
    public Image AnimalImage;
    public GameObject TreasureBoxButton;


    /// <summary>
    /// Found once in Awake; the button wrappers and the revive logic all go through it.
    /// </summary>
    private CheetahController Controller;

    [HideInInspector]
    public bool AnimalPick;

    public Transform CheetahMouth;

    public Transform CatPointGaezelle, CatchPointWolf, CatchPointBoar, CatchPointRabbit, CatchPointStag;

    public Transform Animals;

    public Transform FamilyCall;

    public GameObject Shop,SpecialOffer;

    public FloatingText PopUptext;
    public FloatingCoins popCoins;
    public Transform CoinsLerp;
    public Transform BeefLerp;
    public FloatingBeef popupbeef;

    public GameObject MainCanvas;

    public Terrain Ground;

    public GameObject CamLerpCheetah;
    /// <summary>
    /// The camera's root object, so Update moves the whole rig rather than the camera alone.
    /// </summary>
    private GameObject MainCamera;

    /// <summary>
    /// GUIGameplayOn and GUIGameplayOff show or hide every entry together.
    /// </summary>
    public GameObject[] GUIGamplay;
    public GameObject GamePlayUI, JoyStick, CheetahUpdates;
    public GameObject SmallAnimalls, SmallAnimallsDang, SmallAnimallAqua, Loading, PausePanel, NoVideoPanel, StatusPanel,RevivePanel,DoubleCoinsPanel,Rateit1,Rateit2,Rateit3;
    public GameObject EatPos;
    public ParticleSystem Glow, Lightning;
    public GameObject BloodPanel;
    public AudioClip HolySound;
    public Sprite BeefMap;
    public GameObject PowerUpAnim, PowerPointObj, Levelbar;

    public MapCanvasController MapController;

    /// <summary>
    /// PlayerStatesHandle must run before XpHandle, because XpHandle sizes the XP bar from the
    /// Level that PlayerStatesHandle loads.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        // On Android the player's control script switches to on-screen input.
        if (Application.platform == RuntimePlatform.Android)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonCheetahControl>().MobileControls = true;
        }

        PowerUp = false;
        Animate = false;
        Revive = false;

        MainCamera = Camera.main.transform.root.gameObject;

        QualitySave();
        PlayerStatesHandle();
        XpHandle();

        // Controller is assigned only after stat loading, which reaches the player's
        // CheetahController by tag instead.
        Controller = FindObjectOfType<CheetahController>();

        StartCoroutine(Map());


    }

    /// <summary>
    /// Starts the minimap radar with a very wide range. After one second it narrows the radar
    /// distance to 100, and half a second later it caps the maximum distance at 500.
    /// </summary>
    IEnumerator Map()
    {
        MapController.radarDistance = 10000;
        MapController.maxRadarDistance = 50000;

        yield return new WaitForSeconds(1);

        MapController.radarDistance = 100;

        yield return new WaitForSeconds(0.5f);

        MapController.maxRadarDistance = 500;


    }

    // Use this for initialization
    void Start()
    {

        RenderSettings.fog = true;

        GoogleAnalyticsV4.instance.LogScreen("GamePlay");

    }

    /// <summary>
    /// Logs a named screen. If the analytics call fails, the error is caught and printed so
    /// gameplay continues.
    /// </summary>
    public void GoogleAnalytic(string Analytic)
    {
        try
        {
            GoogleAnalyticsV4.instance.LogScreen(Analytic);
        }
        catch
        {
            print("Analytic Error");
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Using Time.deltaTime as the lerp factor moves the rig a fraction of the remaining gap
        // each frame, about 1/60 at 60 fps, so the motion slows as the rig nears the target.
        if (Animate)
        {
            MainCamera.transform.position = Vector3.Lerp(MainCamera.transform.position, CamLerpCheetah.transform.position, Time.deltaTime);
            MainCamera.transform.rotation = Quaternion.Lerp(MainCamera.transform.rotation, CamLerpCheetah.transform.rotation, Time.deltaTime);
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            // Escape is the Android back key. Pressing it opens the pause panel and skips the rest
            // of this frame's checks.
            if (Input.GetKey(KeyCode.Escape))
            {
                PauseGame();
                return;
            }
        }

        // The hint shows only when there are unspent power points and the upgrade screen is
        // closed.
        if (PowerPoint > 0 && PowerUp == false)
        {
            PowerUpAnim.SetActive(true);
        }
        else
        {
            PowerUpAnim.SetActive(false);
        }

    }

    /// <summary>
    /// Reads each stat with its default (level 1, health 100, power 5, stamina 100, no power
    /// points) and writes it straight back, so the keys exist for the read-modify-write in
    /// PlayerStates. It then updates the HUD and copies the values to the player's controller.
    /// </summary>
    public void PlayerStatesHandle()
    {

        Level = PlayerPrefs.GetInt("Level", 1);
        Health = PlayerPrefs.GetInt("Health", 100);
        Power = PlayerPrefs.GetInt("Power", 5);
        Stamina = PlayerPrefs.GetInt("Stamina", 100);
        PowerPoint = PlayerPrefs.GetInt("PowerPoint", 0);

        PlayerPrefs.SetInt("Level", Level);
        PlayerPrefs.SetInt("Health", Health);
        PlayerPrefs.SetInt("Power", Power);
        PlayerPrefs.SetInt("Stamina", Stamina);
        PlayerPrefs.SetInt("PowerPoint", PowerPoint);


        // The "f0" format writes the integer with no decimals.
        Leveltxt.SetText(Level.ToString("f0"));
        PowerUpTxt.SetText(PowerPoint.ToString("f0"));


        GameObject.FindGameObjectWithTag("Player").GetComponent<CheetahController>().Level = Level;
        GameObject.FindGameObjectWithTag("Player").GetComponent<CheetahController>().Health = Health;
        GameObject.FindGameObjectWithTag("Player").GetComponent<CheetahController>().AttackPower = Power;
        GameObject.FindGameObjectWithTag("Player").GetComponent<CheetahController>().Stamina = Stamina;


        // Coins and Beef read as 0 if they were never saved.
        Coinstxt.text = PlayerPrefs.GetInt("Coins").ToString();
        Beeftxt.text = PlayerPrefs.GetInt("Beef").ToString();

        print("Level " + Level);
        print("Health " + Health);
        print("Stamina " + Stamina);
        print("Power " + Power);
        print("PowerPoint " + PowerPoint);

        LevelCheck();
    }

    /// <summary>
    /// At level 100 or above, the power-point display and the level bar are hidden.
    /// </summary>
    public void LevelCheck()
    {
        if (Level >= 100)
        {
            PowerPointObj.SetActive(false);
            Levelbar.SetActive(false);
        }
    }

    /// <summary>
    /// Recomputes the threshold from Level and saves it before reading it back, which replaces any
    /// value left from an earlier level. For example, level 2 with 150 saved XP gives a bar maximum
    /// of 200 and the text "XP : 50 TO LEVEL UP".
    /// </summary>
    void XpHandle()
    {

        PlayerPrefs.SetInt("XpToLevel", Level * 100);
        PlayerPrefs.Save();

        XptoLevelUp = PlayerPrefs.GetInt("XpToLevel");

        XpBar.maxValue = XptoLevelUp;

        Xp = PlayerPrefs.GetInt("Xp");

        XpBar.value = Xp;

        XpTxt.SetText("XP : " + (XptoLevelUp - Xp) + " TO LEVEL UP");

        print("XP " + Xp);
        print("XP to " + XptoLevelUp);
    }

    /// <summary>
    /// Maps the saved choice to water quality, terrain detail and Unity quality level. Saved 2
    /// gives level 0 with medium water, saved 1 gives level 1 with high water, and saved 0 (also
    /// the result for an unset key) gives level 2 with low water. Any other value changes nothing.
    /// </summary>
    private void QualitySave()
    {
        if (PlayerPrefs.GetInt("Quality") == 2)
        {
            FindObjectOfType<WaterBase>().waterQuality = WaterQuality.Medium;
            Ground.detailObjectDistance = 30;
            Ground.detailObjectDensity = 0.3f;
            Camera.main.farClipPlane = 250;

            QualitySettings.SetQualityLevel(0);
        }
        else if (PlayerPrefs.GetInt("Quality") == 1)
        {
            FindObjectOfType<WaterBase>().waterQuality = WaterQuality.High;
            Ground.detailObjectDistance = 50;
            Ground.detailObjectDensity = 0.5f;
            Camera.main.farClipPlane = 250;

            QualitySettings.SetQualityLevel(1);
        }
        else if (PlayerPrefs.GetInt("Quality") == 0)
        {
            FindObjectOfType<WaterBase>().waterQuality = WaterQuality.Low;
            Ground.detailObjectDistance = 20;
            Ground.detailObjectDensity = 0.1f;
            Camera.main.farClipPlane = 250;

            QualitySettings.SetQualityLevel(2);
        }
    }

    /// <summary>
    /// Spawns a popup under MainCanvas at the screen point of a world object. SetParent with false
    /// keeps the prefab's local values, and the position is then overwritten with that screen
    /// point.
    /// </summary>
    public void FloatTextInfo(string text, Transform location, Color color)
    {
        var Pop = Instantiate(PopUptext);
        Vector2 Viewport_Position = Camera.main.WorldToScreenPoint(location.position);
        Pop.transform.SetParent(MainCanvas.transform, false);
        Pop.transform.position = Viewport_Position;
        Pop.SetTextInfo(text, color);
    }

    /// <summary>
    /// Uses the same placement as FloatTextInfo, but sets no text.
    /// </summary>
    public void FloatCoin(Transform location)
    {
        var Pop = Instantiate(popCoins);
        Vector2 Viewport_Position = Camera.main.WorldToScreenPoint(location.position);
        Pop.transform.SetParent(MainCanvas.transform, false);
        Pop.transform.position = Viewport_Position;
    }

    public void FloatBeef(Transform location)
    {
        var Pop = Instantiate(popupbeef);
        Vector2 Viewport_Position = Camera.main.WorldToScreenPoint(location.position);
        Pop.transform.SetParent(MainCanvas.transform, false);
        Pop.transform.position = Viewport_Position;
    }

    /// <summary>
    /// The button handlers below only forward to the controller found in Awake.
    /// </summary>
    public void Attack()
    {
        Controller.Attack();
    }

    public void RunState()
    {
        Controller.RunState();
    }

    public void Eat()
    {
        Controller.Eat();
    }

    public void Drink()
    {
        Controller.Drink();
    }

    public void Pickup()
    {
        Controller.Pickup();
    }

    public void Call()
    {
        Controller.Call();
    }

    /// <summary>
    /// Tells every FamilyAI in the scene to respond to the player's call.
    /// </summary>
    public void FamilyCallBack()
    {
        FamilyAI[] FamilyCheetah = FindObjectsOfType<FamilyAI>();

        for (int i = 0; i < FamilyCheetah.Length; i++)
        {
            FamilyCheetah[i].PlayerCallBack();
        }
    }

    /// <summary>
    /// After one second, unless a revive has started in the meantime, it begins a fade and reloads
    /// the GamePlay scene one second later.
    /// </summary>
    public IEnumerator RestartAuto()
    {

        yield return new WaitForSeconds(1);

        if (Revive == true)
        {
            StopCoroutine("RestartAuto");
        }
        else
        {
            Fading.Instance.BeginFade(1);

            yield return new WaitForSeconds(1);

            SceneManager.LoadScene("GamePlay");

        }

    }

    /// <summary>
    /// After one second, unless Revive is set, it starts a fade with 1, moves the player to the
    /// FamilyCall point, and revives it. A second later it starts a fade with -1.
    /// </summary>
    public IEnumerator ReSpawnAuto()
    {

        yield return new WaitForSeconds(1);

        if (Revive == true)
        {
            StopCoroutine("ReSpawnAuto");
        }
        else
        {
            Fading.Instance.BeginFade(1);

            yield return new WaitForSeconds(1);

            GameObject.FindGameObjectWithTag("Player").transform.position = FamilyCall.transform.position;
            GameObject.FindGameObjectWithTag("Player").transform.rotation = FamilyCall.transform.rotation;

            RevivePlayer();

            yield return new WaitForSeconds(1);

            Fading.Instance.BeginFade(-1);

        }



    }

    /// <summary>
    /// Brings the player back with 10 health, clears isDead, refreshes the health bar and text, and
    /// shows the health tutorial. ReviveAgainHandle clears the flag one second later.
    /// </summary>
    public void RevivePlayer()
    {
        Controller.gameObject.GetComponent<Animator>().SetBool("Revive", true);
        Instance.Revive = true;

        Controller.isDead = false;
        Controller.Health = 10;
        Instance.PlayerHealthBar.value = Controller.Health;
        Instance.Healthtxt.text = Controller.Health.ToString("f0") + "/" + Controller.MaxHealth.ToString("f0");
        TutorialInGameManager.Instance.HealthTutorial.SetActive(true);

        StartCoroutine(ReviveAgainHandle());
    }

    /// <summary>
    /// After one second, clears the Revive animator bool and the flag so a later death can run the
    /// death coroutines again. If the controller's Animal is set, its Activities and NewTarget are
    /// called.
    /// </summary>
    IEnumerator ReviveAgainHandle()
    {
        yield return new WaitForSeconds(1);
        Controller.gameObject.GetComponent<Animator>().SetBool("Revive", false);
        Instance.Revive = false;
        if (Controller.Animal != null)
        {
            Controller.Animal.Activities();
            Controller.Animal.NewTarget();
        }
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Restart()
    {

        // Normal time must be restored first. Pausing leaves timeScale at 0.001, so the scaled
        // one-second wait in SceneLoad would otherwise last about 1000 real seconds.
        Time.timeScale = 1;

        Loading.SetActive(true);

        StartCoroutine(SceneLoad("GamePlay"));
    }

    /// <summary>
    /// Unless ads are switched off or the target is MainMenu, the ad handler receives the scene
    /// name and handles the load; otherwise the scene loads directly.
    /// </summary>
    public IEnumerator SceneLoad(string Scene)
    {

        yield return new WaitForSeconds(1);

        if (PlayerPrefs.GetInt("isAdsoff") == 0 && Scene != "MainMenu")
        {
            AdsHandler.Instance.LoadAds(Scene);
        }
        else
        {
            SceneManager.LoadScene(Scene);
        }
    }

    public void PauseGame()
    {


        PausePanel.SetActive(true);
        PausePanel.transform.GetChild(0).gameObject.SetActive(true);
        // Time is slowed to 0.001 rather than set to 0, so scaled timers and animations crawl
        // instead of stopping.
        Time.timeScale = 0.001f;

        PausePanel.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Show", true);

    }

    public void ResumeGame()
    {

        Time.timeScale = 1.0f;

        PausePanel.SetActive(false);
        PausePanel.transform.GetChild(0).gameObject.SetActive(false);

        PausePanel.transform.GetChild(0).gameObject.GetComponent<Animator>().SetBool("Show", false);
    }

    /// <summary>
    /// States decides whether GamePlayUI is toggled as well. The array entries and both joystick
    /// images are affected on every call, here and in GUIGameplayOff.
    /// </summary>
    public void GUIGameplayOn(bool States)
    {
        for (int i = 0; i < GUIGamplay.Length; i++)
        {
            GUIGamplay[i].SetActive(true);
        }

        JoyStick.GetComponent<Image>().enabled = true;
        JoyStick.transform.GetChild(0).GetComponent<Image>().enabled = true;

        if (States == true)
        {
            GamePlayUI.SetActive(true);
        }

    }

    public void GUIGameplayOff(bool States)
    {
        for (int i = 0; i < GUIGamplay.Length; i++)
        {
            GUIGamplay[i].SetActive(false);
        }

        JoyStick.GetComponent<Image>().enabled = false;
        JoyStick.transform.GetChild(0).GetComponent<Image>().enabled = false;

        if (States == true)
        {
            GamePlayUI.SetActive(false);
        }

    }

    /// <summary>
    /// Only updates the saved total. The callers below refresh Coinstxt themselves.
    /// </summary>
    public void PlayerCoins(int Coin)
    {
        int Coins = PlayerPrefs.GetInt("Coins");
        PlayerPrefs.SetInt("Coins", Coins + Coin);
    }

    /// <summary>
    /// Saves the new beef total and shows it at once.
    /// </summary>
    public void BeefAdd(int Beef)
    {
        int Beefs = PlayerPrefs.GetInt("Beef");

        PlayerPrefs.SetInt("Beef", Beefs + Beef);

        Beeftxt.text = PlayerPrefs.GetInt("Beef").ToString();
    }

    /// <summary>
    /// Spawns a coin popup every 0.1 seconds. The counter starts at 0 and the loop runs while it is
    /// at most 10, which makes 11 popups.
    /// </summary>
    public IEnumerator CoinsPop(GameObject GetCoinsFrom)
    {
        int Coin = 0;

        while (Coin <= 10)
        {
            Coin++;
            Instance.FloatCoin(GetCoinsFrom.transform);
            yield return new WaitForSeconds(0.1f);
        }

    }

    /// <summary>
    /// Spawns three beef popups at the player, 0.1 seconds apart.
    /// </summary>
    public IEnumerator BeefPop()
    {
        int Beef = 0;

        while (Beef < 3)
        {
            Beef++;
            Instance.FloatBeef(GameObject.FindGameObjectWithTag("Player").transform);
            yield return new WaitForSeconds(0.1f);
        }
        yield break;
    }

    /// <summary>
    /// PlayerCoins saves the new total at once, and the loop then counts the HUD up by one per
    /// step. For example, 40 saved plus 5 shows 41 through 45. On reaching 45 it notifies the
    /// tutorial if that is the active scene and destroys Quest ten seconds later. With 0 coins it
    /// finishes on the first pass; with a negative amount the loop never runs.
    /// </summary>
    public IEnumerator CoinsAddAndSave(int Coins, GameObject Quest)
    {

        int CoinsStart = PlayerPrefs.GetInt("Coins");
        int CoinsEnd = PlayerPrefs.GetInt("Coins") + Coins;

        PlayerCoins(Coins);

        while (CoinsStart <= CoinsEnd)
        {
            if (CoinsStart == CoinsEnd)
            {
                if (SceneManager.GetActiveScene().name == "Tutorial")
                {
                    TutorialManager.Instance.RewardIsClaimed();
                }

                Destroy(Quest, 10);
                StopCoroutine("CoinsAddAndSave");
                yield break;
            }
            else
            {
                CoinsStart++;
                Coinstxt.text = CoinsStart.ToString();

                // A wait this small lasts about one frame, so the counter advances roughly one per
                // frame.
                yield return new WaitForSeconds(0.000001f);
            }
        }

    }

    /// <summary>
    /// Same counting as the overload above, without the tutorial notice or the Quest cleanup.
    /// </summary>
    public IEnumerator CoinsAddAndSave(int Coins)
    {

        int CoinsStart = PlayerPrefs.GetInt("Coins");
        int CoinsEnd = PlayerPrefs.GetInt("Coins") + Coins;

        PlayerCoins(Coins);

        while (CoinsStart <= CoinsEnd)
        {
            if (CoinsStart == CoinsEnd)
            {
                StopCoroutine("CoinsAddAndSave");
                yield break;
            }
            else
            {
                CoinsStart++;
                Coinstxt.text = CoinsStart.ToString();

                yield return new WaitForSeconds(0.0000001f);
            }
        }

    }

    /// <summary>
    /// Saves and shows the new total at once, without the counting animation.
    /// </summary>
    public void CoinsAddAndSaveShop(int Coins)
    {
        int CoinsEnd = PlayerPrefs.GetInt("Coins") + Coins;

        PlayerCoins(Coins);

        Coinstxt.text = CoinsEnd.ToString();


    }

    /// <summary>
    /// Saves the added XP, then steps the bar by one every 0.01 seconds. For example, at level 1
    /// (threshold 100) with 90 saved XP, adding 25 counts up to 100. At that point saved XP resets
    /// to 0, Level becomes 2 with a threshold of 200, one power point is granted, and the coroutine
    /// restarts with 115 - 100 = 15.
    /// </summary>
    public IEnumerator XpAddAndSave(int Xp)
    {

        int XPStart = PlayerPrefs.GetInt("Xp");
        int XpEnd = PlayerPrefs.GetInt("Xp") + Xp;

        PlayerXp(Xp);

        while (XPStart <= XpEnd)
        {

            // This check comes before the equality test, so landing exactly on the threshold
            // counts as a level-up.
            if (XPStart >= XptoLevelUp)
            {
                PlayerPrefs.SetInt("Xp", 0);
                // Here Xp is the parameter, reused to hold the reset value 0 for the bar and the
                // text.
                Xp = PlayerPrefs.GetInt("Xp");
                PlayerPrefs.Save();

                XpBar.value = Xp;
                XpTxt.text = Xp.ToString();

                // At level 100 Level stays the same, but the threshold reset, effects and power
                // point below still run.
                if (Level != 100)
                {
                    PlayerStates(1, "Level");
                    Leveltxt.SetText(Level.ToString());

                    Leveltxt.GetComponent<Animator>().SetBool("Pop", false);
                    Leveltxt.GetComponent<Animator>().SetBool("Pop", true);

                    print(Level);
                }


                PlayerPrefs.SetInt("XpToLevel", Level * 100);
                PlayerPrefs.Save();

                XptoLevelUp = PlayerPrefs.GetInt("XpToLevel");

                XpBar.maxValue = XptoLevelUp;

                XpTxt.SetText("XP : " + (XptoLevelUp - Xp) + " TO LEVEL UP");

                Glow.Play();

                FloatTextInfo("Updated To Level " + Level, GameObject.FindGameObjectWithTag("Player").transform, Color.yellow);

                GetComponent<AudioSource>().PlayOneShot(HolySound);

                PlayerStates(1, "PowerPoint");
                PowerUpTxt.SetText(PowerPoint.ToString());//levelup+1 


                PowerUpTxt.GetComponent<Animator>().SetBool("Pop", false);
                PowerUpTxt.GetComponent<Animator>().SetBool("Pop", true);

                yield return new WaitForSeconds(1);

                FloatTextInfo("Power Point " + PowerPoint, GameObject.FindGameObjectWithTag("Player").transform, Color.yellow);

                GoogleAnalyticsV4.instance.LogScreen("Level Update to" + Level);

                // The leftover XP is replayed in a new coroutine, so a gain that spans several
                // levels levels up several times.
                StartCoroutine(XpAddAndSave(XpEnd - XPStart));
                StopCoroutine("XpAddAndSave");
                yield break;


            }
            else if (XPStart == XpEnd)
            {//Break if not fullfill
                print("break");
                StopCoroutine("XpAddAndSave");
                yield break;
            }
            else
            {

                XPStart++;
                XpTxt.text = "XP : " + (XptoLevelUp - XPStart) + " TO LEVEL UP";
                XpBar.value = XPStart;
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    /// <summary>
    /// Read-modify-write of the saved XP; it does not force a save.
    /// </summary>
    void PlayerXp(int Xp)
    {
        int XP = PlayerPrefs.GetInt("Xp");
        PlayerPrefs.SetInt("Xp", XP + Xp);
    }

    /// <summary>
    /// Adds Update to the saved integer under the key States and saves it, for example a call with
    /// 1 and "Level" at level 4 stores 5. An unset key starts from 0. Only the five known keys are
    /// copied into fields; any other key is only saved.
    /// </summary>
    public void PlayerStates(int Update, string States)
    {

        int PlayerStat = PlayerPrefs.GetInt(States);

        print(PlayerStat);

        PlayerPrefs.SetInt(States, PlayerStat + Update);
        PlayerPrefs.Save();

        if (States == "Health")
        {
            Health = PlayerPrefs.GetInt(States);
        }
        else if (States == "Stamina")
        {
            Stamina = PlayerPrefs.GetInt(States);
        }
        else if (States == "Power")
        {
            Power = PlayerPrefs.GetInt(States);
        }
        else if (States == "PowerPoint")
        {
            PowerPoint = PlayerPrefs.GetInt(States);
        }
        else if (States == "Level")
        {
            Level = PlayerPrefs.GetInt(States);
        }

        print(States + " Updated to " + PlayerPrefs.GetInt(States));
    }

    /// <summary>
    /// Opens the upgrade screen. Outside the tutorial, with unspent points, it shows Loading for
    /// five seconds and requests an ad, catching any ad error; outside the tutorial it may also
    /// offer the rating prompt. It then hides gameplay UI, sets PowerUp, disables AutoCam, enables
    /// the player's NavMeshObstacle and sets Rest before filling the upgrade panel.
    /// </summary>
    public void CheetahStates()
    {
        if(PowerPoint > 0)
        {
            if (SceneManager.GetActiveScene().name != "Tutorial")
            {
                StartCoroutine(AdsLoading());
                try
                {
                    AdsHandler.Instance.LoadAd();
                }
                catch
                {
                    print(" Ads Error");
                }
            }
          
        }

        if (SceneManager.GetActiveScene().name != "Tutorial")
        {
            RateItFunc();
        }

        GUIGameplayOff(true);
        CheetahUpdates.SetActive(true);
        PowerUp = true;
        Camera.main.transform.root.GetComponent<AutoCam>().enabled = false;
        GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshObstacle>().enabled = true;
        GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetBool("Rest", true);

        CheetahPowerUpManager.Instance.CheetahInfo();

        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            TutorialManager.Instance.UpgradeTutorial();
        }
    }

    IEnumerator AdsLoading()
    {
        Loading.SetActive(true);

        yield return new WaitForSeconds(5);

        Loading.SetActive(false);
    }

    void RateItFunc()
    {
        // Integer Random.Range(0, 3) returns 0, 1 or 2, so the prompt appears two times in three,
        // and only while Rateit is still 0.
        int RateItRandom = Random.Range(0, 3);

        bool Check = false;

        if (RateItRandom == 1 || RateItRandom == 2)
        {
            Check = true;
        }
        else
        {
            Check = false;
        }

        if (Check && PlayerPrefs.GetInt("Rateit") == 0)
        {
            Rateit1.SetActive(true);
        }
    }

    /// <summary>
    /// Reverses each step of CheetahStates and reapplies the saved skin.
    /// </summary>
    public void CheetahStatesBack()
    {
        GUIGameplayOn(true);
        CheetahUpdates.SetActive(false);
        PowerUp = false;
        Camera.main.transform.root.GetComponent<AutoCam>().enabled = true;
        GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshObstacle>().enabled = false;
        GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetBool("Rest", false);
        CheetahPowerUpManager.Instance.CheetahSkinFunc(PlayerPrefs.GetInt("Skin"));
    }

    /// <summary>
    /// Accepting the first prompt moves on to the second.
    /// </summary>
    public void RateIt1YeahSure()
    {
        Rateit1.SetActive(false);
        Rateit2.SetActive(true);
        Rateit2.SetActive(true);
    }

    /// <summary>
    /// Declining either the first or the second prompt leads to the third.
    /// </summary>
    public void RateIt1NotReallyAndRateit2No()
    {
        Rateit1.SetActive(false);
        Rateit3.SetActive(true);
        Rateit2.SetActive(false);
    }

    public void RateIt2Ok()
    {
        Rateit2.SetActive(false);
        // Setting Rateit to 1 before opening the link stops RateItFunc from ever showing the
        // prompt again.
        PlayerPrefs.SetInt("Rateit", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");

    }

    public void RateIt3Yes()
    {
        Rateit3.SetActive(false);
        // As in RateIt2Ok, Rateit is set to 1 so the prompt stops appearing.
        PlayerPrefs.SetInt("Rateit", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");

    }

    /// <summary>
    /// Closes all three prompts without setting Rateit, so the prompt can return on a later visit
    /// to the upgrade screen.
    /// </summary>
    public void RateIt3NSorryNo()
    {
        Rateit1.SetActive(false);
        Rateit2.SetActive(false);
        Rateit3.SetActive(false);
    }
}
