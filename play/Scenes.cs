// The game's scenes, built in code in their plainest working form: the objects and components the
// scripts reference, with the values a designer would give them in the inspector. Art and sound
// are blank placeholders.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Water;

/// <summary>
/// Builds every scene from code; Host finds the interface these builders make only through names,
/// active flags and child order, so renaming or reordering pieces changes what tap and look see.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// GamePlay and Tutorial share one builder; the flag only adds the TutorialManager and its hint
    /// panel.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", MainMenuScene);
        Engine.RegisterScene("GamePlay", () => World(false));
        Engine.RegisterScene("Tutorial", () => World(true));
    }

    // ---- building blocks ----

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        // Parenting with worldPositionStays false makes x, y, z local to the parent; with a null
        // parent the object stays at the root, where the same numbers are world positions.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        // Activation comes last, after placement, so an object built hidden still has its position
        // when it is shown later.
        go.SetActive(active);
        return go;
    }

    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        // The RectTransform is what Host.Shown searches for, so a root made here, such as a
        // Canvas, starts a walk of the shown interface.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>A hidden dialog whose full-screen backdrop takes every press beneath it.</summary>
    static GameObject Dialog(string name, Transform parent)
    {
        // Hidden at build time; once shown, Tap treats every piece listed before it as covered, so
        // where it is created in the child order decides what it blocks.
        var go = Ui(name, parent, false);
        go.Add<Backdrop>();
        return go;
    }

    /// <summary>
    /// Short helpers that keep the builders to one line each: T returns the transform, Add adds a
    /// component and returns it.
    /// </summary>
    static Transform T(this GameObject go) => go.transform;
    static Transform T(this Component c) => c.transform;
    static T Add<T>(this GameObject go) where T : Component => go.AddComponent<T>();

    static TextMeshProUGUI Label(string name, Transform parent, string text = "", bool active = true)
    {
        var label = Ui(name, parent, active).Add<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Image Img(string name, Transform parent, bool active = true) => Ui(name, parent, active).Add<Image>();

    /// <summary>
    /// Returns the Image so callers can set a sprite; the Button sits on the same object, which is
    /// what On and Host.Tap look for.
    /// </summary>
    static Image Btn(string name, Transform parent, bool active = true)
    {
        var image = Img(name, parent, active);
        image.gameObject.Add<Button>();
        return image;
    }

    /// <summary>Wires the button's OnClick to the calls, as the inspector would.</summary>
    static T On<T>(this T button, params UnityAction[] calls) where T : Component
    {
        // Listeners run in the order given, e.g. On(ads.RewardedVideoCoinsDouble, Close(panel))
        // calls the ad first, then hides the panel; the same component comes back so calls chain,
        // and any component on a Button's object works.
        foreach (var call in calls) button.GetComponent<Button>().onClick.AddListener(call);
        return button;
    }

    /// <summary>
    /// The panel is captured now, so the action hides that object whenever the button is pressed
    /// later.
    /// </summary>
    static UnityAction Close(GameObject panel) => () => panel.SetActive(false);

    static Slider Bar(string name, Transform parent, bool active = true) => Ui(name, parent, active).Add<Slider>();

    /// <summary>
    /// The footprint is square, size by size, and centerY lifts it: Box(ground, 1000, 1, false,
    /// -0.5f) spans heights -1 to 0, so the ground's top is at 0.
    /// </summary>
    static BoxCollider Box(GameObject go, float size, float height, bool trigger, float centerY = 0)
    {
        var box = go.Add<BoxCollider>();
        box.size = new Vector3(size, height, size);
        box.center = new Vector3(0, centerY, 0);
        box.isTrigger = trigger;
        return box;
    }

    static Animator Anim(GameObject go, params string[] clips)
    {
        var anim = go.Add<Animator>();
        // Each string is "name:seconds" with one colon, e.g. "Attack:0.8" makes a clip named
        // Attack lasting 0.8.
        anim.clips = clips.Select(c => c.Split(':')).Select(c => new AnimationClip(c[0], float.Parse(c[1]))).ToArray();
        return anim;
    }

    /// <summary>
    /// Each particle effect gets its own child object instead of sitting on the parent.
    /// </summary>
    static ParticleSystem Fx(string name, Transform parent) => Obj(name, parent).Add<ParticleSystem>();
    static AudioClip Sound(string name) => new AudioClip(name);
    static Sprite Pic(string name) => new Sprite(name);

    /// <summary>
    /// The same three service objects are built in both the menu and the world, under the parent
    /// given.
    /// </summary>
    static void Services(Transform root)
    {
        Obj("GoogleAnalytics", root).Add<GoogleAnalyticsV4>();
        Obj("AdsHandler", root).Add<AdsHandler>();
        Obj("UnityAdsHelper", root).Add<UnityAdsHelper>().GameId = "cheetah";
    }

    // ---- MainMenu ----

    static void MainMenuScene()
    {
        // Tagged MainCamera so that Camera.main, which Look reads for the far clip plane, finds
        // it.
        Obj("Main Camera", tag: "MainCamera").Add<Camera>();
        var ground = Obj("Terrain", tag: "Terrain").Add<Terrain>();
        Obj("Water").Add<WaterBase>();
        Services(Obj("Services").T());

        var canvas = Ui("Canvas", null).T();
        var menu = Ui("MainMenu", canvas).Add<MainMenu>();
        // Made right after the MainMenu object, so the Loading backdrop follows every menu button
        // in Shown order and covers them all when shown.
        menu.Loading = Dialog("Loading", canvas);
        menu.Ground = ground;
        menu.MoreAppsLink = "https://play.google.com/store/apps/developer?id=example";
        menu.RateItLink = "https://play.google.com/store/apps/details?id=com.example.app";
        // Each button carries its quality index: High passes 1, Medium 0, Low 2, while this array
        // and the sprite list keep the High, Medium, Low order.
        menu.GraphicButtons = new[] { ("HighButton", 1), ("MediumButton", 0), ("LowButton", 2) }
            .Select(b => Btn(b.Item1, menu.T()).On(() => menu.QualitySetting(b.Item2)).GetComponent<Button>()).ToArray();
        // Six sprites: the three "On" ones first, then the three "Off" ones, each group in High,
        // Medium, Low order.
        menu.GraphicButtonSprite = new[] { "HighOn", "MediumOn", "LowOn", "HighOff", "MediumOff", "LowOff" }.Select(Pic).ToArray();
        Btn("PlayButton", menu.T()).On(menu.PlayGame);
        Btn("MoreAppsButton", menu.T()).On(menu.MoreApps);
        Btn("RateItButton", menu.T()).On(menu.RateIt);
    }

    // ---- GamePlay and Tutorial: one world ----

    static void World(bool tutorial)
    {
        var ground = Obj("Terrain", tag: "Terrain").Add<Terrain>();
        // A solid 1000 by 1000 slab whose top face is at height 0, per Box's centerY.
        Box(ground.gameObject, 1000, 1, false, -0.5f);
        Obj("Water", null, -12, 0, -12).Add<WaterBase>();
        var managers = Obj("Managers").T();
        Services(managers);

        // The cheetah
        var player = Obj("Cheetah", tag: "Player");
        player.Add<Rigidbody>();
        // The clip list gives the cheetah's animations fixed lengths, e.g. Death lasts 2 and
        // Eating 3.
        Anim(player, "Idle:1", "Attack:0.8", "Attack1:0.8", "Hit:0.5", "Death:2", "Death1:2", "Eating:3", "Eating1:3", "Drinking:3", "PickUp:1.5", "Call:1");
        player.Add<AudioSource>();
        player.Add<NavMeshObstacle>().enabled = false;
        // The box is first a 1 unit cube lifted 0.5, so its bottom is at 0, then stretched to 2
        // along z.
        Box(player, 1, 1, false, 0.5f).size = new Vector3(1, 1, 2);
        var cheetah = player.Add<CheetahController>();
        cheetah.Claw = Fx("ClawFx", player.T());
        cheetah.Blood = Fx("BloodFx", player.T());
        cheetah.AttackSound = Sound("Roar");
        cheetah.Idle = Sound("Idle");
        cheetah.Walking = Sound("Walk");
        cheetah.Runinig = Sound("Run");
        cheetah.InWaterSound = Sound("Splash");
        cheetah.WaterEffect = Obj("WaterEffect", player.T(), active: false);
        cheetah.StaminaColor = Color.yellow;
        cheetah.HealthColor = Color.green;
        cheetah.DamageColor = Color.red;
        player.Add<ThirdPersonCheetahControl>();
        // The claw trigger sits 1.5 ahead in local z and 0.5 up, so it overlaps whatever stands
        // just in front of the cheetah.
        var claw = Obj("Claw", player.T(), 0, 0.5f, 1.5f);
        claw.Add<AttackCheetah>();
        Box(claw, 1.5f, 1, true);

        var rig = Obj("CameraRig");
        rig.Add<AutoCam>().target = player.T();
        // The camera rides 4 up and 8 back inside the rig, tilted 20 degrees down; tagged
        // MainCamera, it is the one Camera.main returns here.
        var cam = Obj("Main Camera", rig.T(), 0, 4, -8, "MainCamera");
        cam.T().localRotation = Quaternion.Euler(20, 0, 0);
        cam.Add<Camera>();

        // Wildlife
        var animalsRoot = Obj("Animals").T();
        // After the position come level, health, attack power, coins and xp: the gazelle at (0,
        // 14) is level 1 with 20 health, 2 power, 50 coins and 100 xp.
        var gazelle = Animal("Gazelle", animalsRoot, 0, 14, 1, 20, 2, 50, 100);
        var rabbit = Animal("Rabbit", animalsRoot, -12, 20, 1, 10, 1, 30, 60);
        var boar = Animal("Boar", animalsRoot, 12, 24, 3, 40, 5, 80, 150);
        var wolf = Animal("Wolf", animalsRoot, 26, 40, 5, 60, 15, 120, 200);
        var stag = Animal("Stag", animalsRoot, -26, 40, 8, 50, 4, 100, 180);
        // Only the wolf is set Attacking.
        wolf.Attacking = true;
        var wayPoints = Obj("AIWayoints").T();
        // Five trigger waypoints, each a 1 by 2 box lifted 1, so it spans heights 0 to 2.
        foreach (var (x, z) in new[] { (-20f, 18f), (20f, 18f), (0f, 30f), (-28f, 44f), (28f, 44f) })
            Box(Obj("WayPoint", wayPoints, x, 0, z), 1, 2, true, 1).gameObject.Add<AIWayPoints>();

        // Home and family
        var home = Obj("Home", tag: "IsHome");
        // The home trigger is 20 wide and spans heights 0 to 4 around the origin.
        Box(home, 20, 4, true, 2);
        var familyCall = Obj("FamilyCall", null, 0, 0, -4).T();
        Box(Obj("FamilySupport", null, 0, 0, 11), 20, 4, true, 2).gameObject.Add<FamilySuporrt>();
        var familyWayPoints = Obj("FamilyAIWayoints").T();
        foreach (var (x, z) in new[] { (-6f, -6f), (6f, -6f), (6f, 6f), (-6f, 6f) })
            Box(Obj("FamilyWayPoint", familyWayPoints, x, 0, z), 1, 2, true, 1).gameObject.Add<AIWayPoints>();
        // Select's index spaces the three members 4 apart: Sister at x -4, Brother at 0, Cub at 4,
        // all at z -6 and built inactive.
        var family = new[] { "Sister", "Brother", "Cub" }.Select((n, i) => FamilyMember(n, -4 + 4 * i, -6)).ToArray();

        // Special quests, treasure, pyramid
        var wings = RewardItem("Wings", -32, 0, false, 0, "Wings that let the cheetah glide");
        var crown = RewardItem("Crown", 20, -2, true, 1000, "The crown of the savannah");
        var lion = Obj("Lion", null, -20, 0, 0);
        Anim(lion, "Eating:3");
        lion.Add<AudioSource>();
        Box(lion, 6, 2, true, 1);
        var lionQuest = lion.Add<Special_Quest_Animals>();
        lionQuest.QuestDiscription = "I am too old to hunt. Bring me three gazelles and I will give you my wings.";
        // The lion's quest names only the gazelle.
        lionQuest.Animals = new[] { gazelle.gameObject };
        lionQuest.RewardSprite = Pic("WingsIcon");
        lionQuest.EatPoint = Obj("EatPoint", lion.T(), 1, 0, 1).T();
        lionQuest.AnimalPos = Obj("LionCam", lion.T(), 0, 3, -6).T();
        lionQuest.EatSound = Sound("Growl");
        lionQuest.ItemReward = wings;
        // The wings' quest location is a point under the lion, 2 units along negative x.
        wings.QuestLocation = Obj("WingsLocation", lion.T(), -2, 0, 0).T();
        var treasure = Obj("TreasureBox", null, 0, 0, -16);
        Anim(treasure, "Open:1");
        treasure.Add<AudioSource>();
        Box(treasure, 4, 2, true, 1);
        treasure.Add<Treasure_Box>().Glow = Fx("Glow", treasure.T());
        var pyramid = Obj("Pyramid", null, 16, 0, -16);
        pyramid.Add<AudioSource>();
        Box(pyramid, 4, 6, false, 3);
        var pyramidHandler = pyramid.Add<Pyramid_Handler>();
        pyramidHandler.OldBlackPanther = Obj("PantherCam", pyramid.T(), 0, 4, -8).T();
        pyramidHandler.Lightning = Sound("Thunder");
        // The fairy starts hidden, at the same spot as FairyStartPos below.
        var fairy = Obj("Fairy", null, -29, 1.5f, 3, active: false);
        fairy.Add<Rigidbody>();
        Box(fairy, 6, 3, true);
        var fairyScript = fairy.Add<Fairy>();
        fairyScript.GroundDistance = 2;
        fairyScript.FloatStrenght = 12;
        // Sun and DaySky start active and the night pair hidden; Look's Sky line lists whichever
        // of the four are active.
        var day = new[] { Obj("Sun"), Obj("DaySky") };
        var night = new[] { Obj("Moon", active: false), Obj("NightSky", active: false) };

        // Interface
        var ads = Obj("RewardedAUnityAds", managers).Add<RewardedAUnityAds>();
        var store = Obj("PurchasingScript", managers).Add<PurchasingScript>();
        var canvas = Ui("Canvas", null).T();
        var hud = Ui("HUD", canvas).T();
        var controls = Ui("Controls", canvas).T();
        var shop = Ui("ShopPanel", canvas, false);
        var products = new UnityAction[] { store.BuyMyProduct1, store.BuyMyProduct2, store.BuyMyProduct3, store.BuyMyProduct4, store.BuyMyProduct5, store.BuyMyProduct6, store.BuyMyProduct7 };
        // Buttons are named Product1Button to Product7Button, from i + 1, in the same order as the
        // store's methods.
        for (int i = 0; i < products.Length; i++) Btn("Product" + (i + 1) + "Button", shop.T()).On(products[i]);
        Btn("CloseButton", shop.T()).On(Close(shop));
        var gm = Obj("GameManager", managers).Add<GameManager>();
        gm.gameObject.Add<AudioSource>();
        gm.MainCanvas = canvas.gameObject;
        gm.GamePlayUI = hud.gameObject;
        gm.GUIGamplay = new[] { controls.gameObject };
        gm.PlayerHealthBar = Bar("HealthBar", hud);
        gm.Healthtxt = Label("Healthtxt", hud);
        Btn("HealthVideoButton", hud).On(ads.RewardedVideoHealth);
        gm.StaminaBar = Bar("StaminaBar", hud);
        gm.Staminatxt = Label("Staminatxt", hud);
        Btn("StaminaVideoButton", hud).On(ads.RewardedVideoStamina);
        gm.Levelbar = Ui("Levelbar", hud);
        gm.XpBar = Bar("XpBar", gm.Levelbar.T());
        gm.XpTxt = Label("XpTxt", gm.Levelbar.T());
        gm.Leveltxt = Label("Leveltxt", hud);
        Anim(gm.Leveltxt.gameObject, "Pop:0.5");
        gm.PowerPointObj = Ui("PowerPoints", hud);
        gm.PowerUpTxt = Label("PowerUpTxt", gm.PowerPointObj.T());
        Anim(gm.PowerUpTxt.gameObject, "Pop:0.5");
        gm.PowerUpAnim = Ui("PowerUpAnim", hud, false);
        var coinsBar = Ui("CoinsBar", hud);
        var beefBar = Ui("BeefBar", hud);
        gm.Coinstxt = Label("Coinstxt", coinsBar.T());
        gm.Beeftxt = Label("Beeftxt", beefBar.T());
        gm.CoinsLerp = Img("CoinsIcon", coinsBar.T()).T();
        gm.BeefLerp = Img("BeefIcon", beefBar.T()).T();
        Btn("CoinsVideoButton", coinsBar.T()).On(ads.RewardedVideoCoins);
        Btn("BeefVideoButton", beefBar.T()).On(ads.RewardedVideoBeef);
        // The shop button and the special offer button both open the same ShopPanel.
        gm.Shop = Btn("ShopButton", hud).On(() => shop.SetActive(true)).gameObject;
        gm.SpecialOffer = Btn("SpecialOfferButton", hud).On(() => shop.SetActive(true)).gameObject;
        Btn("PauseButton", hud).On(gm.PauseGame);
        gm.AnimalHealthBar = Bar("AnimalHealthBar", hud, false);
        gm.AnimalHealthTxt = Label("AnimalHealthTxt", gm.AnimalHealthBar.T());
        gm.AnimalImage = Img("AnimalImage", gm.AnimalHealthBar.T());
        gm.RunButton = Btn("RunButton", controls).On(gm.RunState);
        gm.RunButtonSprite = Pic("RunActive");
        gm.RunButton.sprite = Pic("Run");
        // Jump goes through Input.PressButton, not through a GameManager method.
        gm.JumpButton = Btn("JumpButton", controls).On(() => Input.PressButton("Jump"));
        Btn("AttackButton", controls).On(gm.Attack);
        gm.DrinkButton = Btn("DrinkButton", controls).On(gm.Drink);
        // The eat, pick up and call controls start hidden.
        gm.Eatbutton = Btn("EatButton", controls, false).On(gm.Eat);
        gm.PickUpButton = Btn("PickUpButton", controls, false).On(gm.Pickup);
        gm.CallButton = Btn("CallButton", controls, false).On(gm.Call);
        var treasureButton = Btn("TreasureBoxButton", controls, false);
        gm.TreasureBoxButton = treasureButton.gameObject;
        Btn("UpgradeButton", controls).On(gm.CheetahStates);
        // Host's hold command looks for a shown object named JoyStick, so this name and its active
        // state decide whether hold works.
        gm.JoyStick = Img("JoyStick", controls).gameObject;
        Img("Knob", gm.JoyStick.T());
        // Mouth and catch points are children of the cheetah at forward offsets of 1.2 to 1.6 in
        // z, so they move with it.
        gm.CheetahMouth = Obj("Mouth", player.T(), 0, 0.8f, 1.2f).T();
        gm.CatPointGaezelle = Obj("CatchPointGazelle", player.T(), 0, 0.8f, 1.4f).T();
        gm.CatchPointWolf = Obj("CatchPointWolf", player.T(), 0, 0.8f, 1.5f).T();
        gm.CatchPointBoar = Obj("CatchPointBoar", player.T(), 0, 0.7f, 1.5f).T();
        gm.CatchPointRabbit = Obj("CatchPointRabbit", player.T(), 0, 0.9f, 1.2f).T();
        gm.CatchPointStag = Obj("CatchPointStag", player.T(), 0, 0.8f, 1.6f).T();
        gm.EatPos = Obj("EatPos", player.T(), 0, 0, 1.6f);
        gm.CamLerpCheetah = Obj("EatCam", player.T(), 2, 2, 3);
        gm.Animals = animalsRoot;
        gm.FamilyCall = familyCall;
        gm.Ground = ground;
        gm.PopUptext = PopUpText();
        gm.popCoins = Pop("PopCoin").Add<FloatingCoins>();
        gm.popupbeef = Pop("PopBeef").Add<FloatingBeef>();
        gm.NoVideoPanel = Ui("NoVideoPanel", canvas, false);
        gm.StatusPanel = Ui("StatusPanel", canvas, false);
        Anim(gm.StatusPanel, "Show:3");
        gm.StatusPanel.Add<PanelAnimationHandler>();
        gm.Statustxt = Label("Statustxt", gm.StatusPanel.T());
        gm.DoubleCoinsPanel = Ui("DoubleCoinsPanel", canvas, false);
        // The ad call runs before Close, so the panel hides only after the video request is made.
        Btn("DoubleCoinsButton", gm.DoubleCoinsPanel.T()).On(ads.RewardedVideoCoinsDouble, Close(gm.DoubleCoinsPanel));
        Btn("CloseButton", gm.DoubleCoinsPanel.T()).On(Close(gm.DoubleCoinsPanel));
        gm.BloodPanel = Ui("BloodPanel", canvas, false);
        // RevivePanel is active but lies under the hidden BloodPanel, so it appears whenever
        // BloodPanel is shown.
        gm.RevivePanel = Ui("RevivePanel", gm.BloodPanel.T());
        Btn("ReviveButton", gm.RevivePanel.T()).On(ads.RewardedVideoRevive);
        gm.Glow = Fx("Glow", gm.T());
        gm.Lightning = Fx("Lightning", gm.T());
        gm.HolySound = Sound("Holy");
        gm.BeefMap = Pic("BeefMap");
        gm.CheetahUpdates = Ui("CheetahUpdates", canvas, false);

        var quests = Obj("QuestsManager", managers).Add<QuestsManager>();
        quests.TimerInterval = 30;
        quests.QuestsPanel = Ui("QuestsPanel", canvas);
        Anim(quests.QuestsPanel, "Show:0.5");
        quests.QuestsRoot = Ui("QuestsRoot", quests.QuestsPanel.T());
        quests.timertxt = Label("QuestTimer", quests.QuestsPanel.T(), active: false);
        quests.QuestPrefab = QuestEntry();
        // Index 0 holds null, so the five animals sit at indexes 1 to 5, gazelle first and stag
        // last.
        quests.Animals = new System.Collections.Generic.List<AnimalsAI> { null, gazelle, rabbit, boar, wolf, stag };
        Btn("QuestsButton", hud).On(quests.QuestPop);

        Upgrades(managers, gm, ads, new[] { gazelle, rabbit, boar, wolf, stag }, player.T(), family);

        var special = Obj("Special_Quest_Manager", managers).Add<Special_Quest_Manager>();
        special.FairyBall = fairy;
        special.FairyCameraTarget = Obj("FairyCam", fairy.T(), 0, 4, -8);
        special.FairyStartPos = Obj("FairyStart", null, -29, 1.5f, 3);
        special.InfoButton = Btn("InfoButton", controls, false).On(special.InfoShow).gameObject;
        special.TalkButton = Btn("TalkButton", controls, false).On(special.Talk).gameObject;
        special.AnimBackButton = Btn("AnimBackButton", canvas, false).On(special.RewardPreviewBack).gameObject;
        // The treasure button was made before this manager existed, so its listener is added here;
        // On can wire a button at any time.
        treasureButton.On(special.Get_Treasure_Box_Reward);
        special.CoinsPanelBar = coinsBar;
        special.BeefPanelBar = beefBar;
        special.InfoPanel = Ui("InfoPanel", canvas, false);
        special.InfoTxt = Label("InfoTxt", special.InfoPanel.T());
        special.ItemImage = Img("ItemImage", special.InfoPanel.T());
        special.CoinsPanel = Ui("ItemCoinsPanel", special.InfoPanel.T());
        special.Coinstxt = Label("ItemCoinstxt", special.CoinsPanel.T());
        special.BuyButton = Btn("BuyButton", special.InfoPanel.T()).On(special.Buy).gameObject;
        Btn("PreviewButton", special.InfoPanel.T()).On(special.RewardPreview);
        special.LocationPreviewButton = Btn("LocationPreviewButton", special.InfoPanel.T()).On(special.RewardLocationPreview).gameObject;
        Btn("InfoBackButton", special.InfoPanel.T()).On(special.BackInfo);
        special.CamTargetPurchased = Obj("ItemCam", null, 0, 6, -10).T();
        special.TalkPanel = Ui("TalkPanel", canvas, false);
        special.SQuesttxt = Label("SQuesttxt", special.TalkPanel.T());
        special.CurrentQuesttxt = Label("CurrentQuesttxt", special.TalkPanel.T());
        special.SpecialQuestDis = Label("SpecialQuestDis", special.TalkPanel.T());
        special.AnimalImage = Img("QuestAnimalImage", special.TalkPanel.T());
        special.RewardImage = Img("RewardImage", special.TalkPanel.T());
        special.RewardClaimButton = Btn("RewardClaimButton", special.TalkPanel.T(), false).On(special.RewardClaimFunc).gameObject;
        Btn("TalkBackButton", special.TalkPanel.T()).On(special.TalkBack);

        var hints = Obj("TutorialInGameManager", managers).Add<TutorialInGameManager>();
        // The emblem is placed far out, 600 along z.
        hints.Emblem = Obj("Emblem", null, 0, 8, 600);
        hints.Bear = Obj("BearCam", null, -20, 4, -6);
        hints.TutorialPanel = Ui("TutorialPanel", canvas, false);
        hints.Infotxt = Label("Infotxt", hints.TutorialPanel.T());
        hints.InfoImage = Img("InfoImage", hints.TutorialPanel.T());
        // Each tutorial panel has its own NextButton; tap's count picks among the ones shown.
        Btn("NextButton", hints.TutorialPanel.T()).On(hints.EmblemShow, Close(hints.TutorialPanel));
        hints.ActionButton = Btn("ActionButton", hints.TutorialPanel.T(), false).On(Close(hints.TutorialPanel)).gameObject;
        hints.TutorialPanel2 = Ui("TutorialPanel2", canvas, false);
        Btn("NextButton", hints.TutorialPanel2.T()).On(hints.BearShow, Close(hints.TutorialPanel2));
        hints.TutorialPanel3 = Ui("TutorialPanel3", canvas, false);
        Btn("NextButton", hints.TutorialPanel3.T()).On(hints.FamilySupportInfo, Close(hints.TutorialPanel3));
        hints.HealthTutorial = Ui("HealthTutorial", canvas, false);
        Btn("CloseButton", hints.HealthTutorial.T()).On(Close(hints.HealthTutorial));
        hints.DayNightPanel = Ui("DayNightPanel", canvas, false);
        Btn("DayNightVideoButton", hints.DayNightPanel.T()).On(ads.RewardedVideoDayNighte, Close(hints.DayNightPanel));
        hints.CoinsPanel = Ui("CoinsHintPanel", canvas, false);
        hints.HomePanel = Ui("HomePanel", canvas, false);
        Btn("HomeVideoButton", hints.HomePanel.T()).On(ads.RewardedVideoHome, Close(hints.HomePanel));
        hints.HomeUpdateInfo = "Your home has been updated: visit it to meet your family.";
        hints.WelcomeFamilyInfo = "Welcome to the family! Buy members in the upgrade screen.";
        hints.FamilyInfo = "Your family will hunt with you: press Call beside an animal.";
        hints.HomeUpdateImage = Pic("HomeUpdate");
        hints.FamilySupportImage = Pic("FamilySupport");

        Obj("ShopManager", managers).Add<ShopManager>();
        var weather = Obj("WeatherHandler", managers).Add<WeatherHandler>();
        weather.DayObjects = day;
        weather.NightObjects = night;
        var fading = Obj("Fading", managers).Add<Fading>();
        fading.FadeImage = Img("Fade", canvas);
        fading.FadeImage.enabled = false;

        // Minimap
        var map = Obj("MapCanvasController", managers).Add<MapCanvasController>();
        map.innerMap = Img("InnerMap", canvas).gameObject.Add<InnerMap>();
        ((RectTransform)map.innerMap.transform).sizeDelta = new Vector2(200, 200);
        map.markerGroup = Ui("MarkerGroup", map.innerMap.T()).Add<MarkerGroup>();
        map.mapArrow = Img("MapArrow", map.innerMap.T()).gameObject.Add<MapArrow>();
        foreach (var marked in new[] { lion, treasure, pyramid, home, wings.gameObject, crown.gameObject, hints.Emblem })
            marked.Add<MapMarker>().MarkerIcon = (RectTransform)Img(marked.name + "Marker", map.markerGroup.T()).transform;
        gm.MapController = map;

        if (tutorial)
        {
            var guide = Obj("TutorialManager", managers).Add<TutorialManager>();
            guide.TutorialPanel = Ui("TutorialHint", canvas, false);
            guide.Infotxt = Label("TutorialHinttxt", guide.TutorialPanel.T());
            guide.HuntInfo = "Walk up to the gazelle and attack it.";
            guide.EatInfo = "Well done! Now eat it.";
            guide.ClaimInfo = "Claim your quest reward.";
            guide.UpgradeInfo = "Quest complete! Now open the upgrades.";
            guide.SpendInfo = "Spend your power point on Health, Stamina or Power.";
        }

        // Dialogs, drawn over the screens they open over
        special.NotEnoughPanel = Dialog("NotEnoughPanel", canvas);
        Btn("CloseButton", special.NotEnoughPanel.T()).On(Close(special.NotEnoughPanel));
        gm.Rateit1 = Dialog("Rateit1", canvas);
        Btn("YeahSureButton", gm.Rateit1.T()).On(gm.RateIt1YeahSure);
        Btn("NotReallyButton", gm.Rateit1.T()).On(gm.RateIt1NotReallyAndRateit2No);
        gm.Rateit2 = Dialog("Rateit2", canvas);
        Btn("OkButton", gm.Rateit2.T()).On(gm.RateIt2Ok);
        Btn("NoButton", gm.Rateit2.T()).On(gm.RateIt1NotReallyAndRateit2No);
        gm.Rateit3 = Dialog("Rateit3", canvas);
        Btn("YesButton", gm.Rateit3.T()).On(gm.RateIt3Yes);
        Btn("SorryNoButton", gm.Rateit3.T()).On(gm.RateIt3NSorryNo);
        gm.PausePanel = Dialog("PausePanel", canvas);
        // The pause menu is hidden inside PausePanel, so showing only the panel blocks the HUD
        // without showing the menu's buttons.
        var pauseMenu = Ui("PauseMenu", gm.PausePanel.T(), false);
        Anim(pauseMenu, "Show:0.5");
        Btn("ResumeButton", pauseMenu.T()).On(gm.ResumeGame);
        Btn("RestartButton", pauseMenu.T()).On(gm.Restart);
        Btn("QuitButton", pauseMenu.T()).On(gm.Quit);
        // Loading is the last canvas child of all, so when shown it covers every other piece, the
        // other dialogs included.
        gm.Loading = Dialog("Loading", canvas);
    }

    static AnimalsAI Animal(string name, Transform parent, float x, float z, int level, float health, float power, int coins, int xp)
    {
        var go = Obj(name, parent, x, 0, z, "AI");
        Anim(go, "Idle:1", "Hit:0.5", "Death:2", "Attack1:1", "Attack2:1");
        go.Add<AudioSource>();
        // Two colliders: a 6 wide trigger 2 high, then a solid 1 unit body lifted 0.5; Look lists
        // the animal once, by the first.
        Box(go, 6, 2, true, 1);
        Box(go, 1, 1, false, 0.5f);
        var ai = go.Add<AnimalsAI>();
        ai.Level = level;
        ai.Health = health;
        ai.AttackPower = power;
        ai.Coins = coins;
        ai.Xp = xp;
        ai.PickAble = true;
        ai.AnimalsSprite = Pic(name);
        ai.QuestAnimalSprite = Pic(name + "Quest");
        ai.AnimalSound = Sound(name + "Cry");
        ai.Blood = Fx("Blood", go.T());
        ai.Rocks = Fx("Rocks", go.T());
        // LockOn starts hidden; Look adds "locked on" to the animal's line while it is active.
        ai.LockOn = Obj("LockOn", go.T(), active: false);
        Box(Obj("Target", go.T(), tag: "FamilyAITarget"), 2, 2, true, 1);
        Obj("Cam", go.T(), 0, 2, -4);
        var bite = Obj("Bite", go.T(), 0, 0, 1);
        Box(bite, 3, 2, true, 1);
        // Bite's AttackAI points back at the animal's own object.
        bite.Add<AttackAI>().Animal = go;
        return ai;
    }

    static GameObject FamilyMember(string name, float x, float z)
    {
        // Family members are tagged Family and start inactive, like the waypoints' owners they
        // walk between.
        var go = Obj(name, null, x, 0, z, "Family", active: false);
        Anim(go, "Idle:1", "Attack1:1", "Attack2:1", "Hit:0.5");
        go.Add<AudioSource>();
        Box(go, 2, 2, true, 1);
        var ai = go.Add<FamilyAI>();
        ai.Blood = Fx("Blood", go.T());
        ai.AnimalSound = Sound("Purr");
        var bite = Obj("Bite", go.T(), 0, 0, 1);
        Box(bite, 2, 2, true, 1);
        bite.Add<FamilyAttack>().Animal = go;
        return go;
    }

    static Special_Quest_Reward RewardItem(string name, float x, float z, bool canBuy, int coins, string text)
    {
        // Each reward gets a root at (x, 0, z) holding the item raised 1, a hidden RewardItem and
        // a camera point 3 up and 6 behind.
        var root = Obj(name, null, x, 0, z).T();
        var item = Obj(name + "Item", root, 0, 1, 0);
        item.Add<MeshRenderer>();
        Box(item, 4, 2, true);
        var reward = item.Add<Special_Quest_Reward>();
        reward.RewardItem = Obj("RewardItem", root, active: false);
        reward.RewardDisCription = text;
        reward.CameraTarget = Obj(name + "Cam", root, 0, 3, -6).T();
        reward.ItemImage = Pic(name);
        reward.CanBuy = canBuy;
        reward.Coins = coins;
        return reward;
    }

    static GameObject Pop(string name)
    {
        // Built as a root interface object and passed through Engine.MakeAsset; the Image and clip
        // are added to what it returns.
        var go = Engine.MakeAsset(Ui(name, null));
        go.Add<Image>();
        Anim(go, "Float:1");
        return go;
    }

    static FloatingText PopUpText()
    {
        var go = Engine.MakeAsset(Ui("PopUpText", null));
        var text = go.Add<FloatingText>();
        text.anim = Anim(go, "Float:1.5");
        text.FloatText = Ui("Text", go.T()).Add<Text>();
        return text;
    }

    static Quests QuestEntry()
    {
        var go = Engine.MakeAsset(Ui("Quest", null));
        var quest = go.Add<Quests>();
        quest.AnimalImage = Img("AnimalImage", go.T());
        quest.AnimalCount = Label("AnimalCount", go.T());
        quest.Xptxt = Label("Xptxt", go.T());
        quest.Coinstxt = Label("Coinstxt", go.T());
        // Claim starts hidden while Skip is shown.
        quest.Claimbutton = Btn("ClaimButton", go.T(), false).On(quest.Claim).gameObject;
        quest.SkipButton = Btn("SkipButton", go.T()).On(quest.RewardedSkip).gameObject;
        return quest;
    }

    static void Upgrades(Transform managers, GameManager gm, RewardedAUnityAds ads, AnimalsAI[] animals, Transform player, GameObject[] family)
    {
        // Every upgrade-screen piece goes under CheetahUpdates, which starts hidden.
        var screen = gm.CheetahUpdates.T();
        var up = Obj("CheetahPowerUpManager", managers).Add<CheetahPowerUpManager>();
        up.CheetahPos = Obj("UpgradeCam", player, 0, 2, 4).T();
        up.CheetahBtn = Btn("CheetahTab", screen).On(up.CheetahInfo).GetComponent<Button>();
        up.AnimalsInfoBtn = Btn("AnimalsTab", screen).On(up.AnimalInfo).GetComponent<Button>();
        up.SkinBtn = Btn("SkinTab", screen).On(up.SkinPanelStates).GetComponent<Button>();
        up.FamilyButton = Btn("FamilyTab", screen).On(up.FamilyPanelInfo).GetComponent<Button>();
        Btn("BackButton", screen).On(gm.CheetahStatesBack);

        up.CheetahSatatesPanel = Ui("CheetahStatesPanel", screen);
        var stats = up.CheetahSatatesPanel.T();
        up.Leveltxt = Label("Leveltxt", stats);
        up.Healthtxt = Label("Healthtxt", stats);
        up.Staminatxt = Label("Staminatxt", stats);
        up.Powertxt = Label("Powertxt", stats);
        up.PowerPointtxt = Label("PowerPointtxt", stats);
        up.HealthSpendTxt = Label("HealthSpendTxt", stats);
        up.StaminaSpendtxt = Label("StaminaSpendtxt", stats);
        up.PowerSpendTxt = Label("PowerSpendTxt", stats);
        // The cast gives the tuple array a UnityAction element type, so the method groups after it
        // convert to that type.
        up.UpdateButtons = new[] { ("HealthUpButton", (UnityAction)up.Health), ("StaminaUpButton", up.Stamina), ("PowerUpButton", up.Power) }
            .Select(b => Btn(b.Item1, stats).On(b.Item2).gameObject).ToArray();

        up.AnimalsPanels = Ui("AnimalsPanel", screen, false);
        up.AnimalBtn = Ui("AnimalButtons", up.AnimalsPanels.T());
        // The index is copied into animal so each button's lambda keeps its own number; capturing
        // i would give every button animals.Length.
        for (int i = 0; i < animals.Length; i++) { int animal = i; Btn(animals[i].name + "Button", up.AnimalBtn.T()).On(() => up.AnimalsFunc(animal)); }
        up.Animals = animals.Select(a => a.gameObject).ToArray();
        up.AnimalsStatesPanel = Ui("AnimalsStatesPanel", screen, false);
        up.AnimalNametxt = Label("AnimalNametxt", up.AnimalsStatesPanel.T());
        up.AnimalLeveltxt = Label("AnimalLeveltxt", up.AnimalsStatesPanel.T());
        up.AnimalHealthtxt = Label("AnimalHealthtxt", up.AnimalsStatesPanel.T());
        up.AnimalPowertxt = Label("AnimalPowertxt", up.AnimalsStatesPanel.T());

        up.SkinPanel = Ui("SkinPanel", screen, false);
        up.SkinsButtons = Ui("SkinsButtons", up.SkinPanel.T());
        // Four skin buttons: skin 0 has no Lock image, skins 1 to 3 get one each.
        for (int i = 0; i < 4; i++)
        {
            int skinIndex = i;
            var button = Btn("Skin" + i + "Button", up.SkinsButtons.T()).On(() => up.CheetahSkinFunc(skinIndex));
            if (i > 0) Img("Lock", button.T());
        }
        up.SkinStatesPanel = Ui("SkinStatesPanel", screen, false);
        var skin = up.SkinStatesPanel.T();
        up.CoinsPanel = Ui("SkinCoinsPanel", skin);
        up.SkinCoinstxt = Label("SkinCoinstxt", up.CoinsPanel.T());
        up.BeefPanel = Ui("SkinBeefPanel", skin);
        up.Skinbeeftxt = Label("Skinbeeftxt", up.BeefPanel.T());
        up.PlayerCoinstxt = Label("PlayerCoinstxt", skin);
        up.PlayerBeeftxt = Label("PlayerBeeftxt", skin);
        up.Buybtn = Btn("BuySkinButton", skin, false).On(up.BuySkin).gameObject;
        up.UseBtn = Btn("UseButton", skin, false).On(up.Use).gameObject;
        up.CantBuyBtn = Btn("CantBuyButton", skin, false).gameObject;
        up.Currentbtn = Btn("CurrentButton", skin, false).gameObject;
        up.OfferImage = Img("SkinOffImage", skin, false).gameObject;
        up.OfferPanel = Btn("SkinOfferButton", skin, false).On(ads.RewardedVideoOfferSkin).gameObject;

        var skins = Obj("SkinManager", managers).Add<SkinManager>();
        skins.CheetahSkin = new Material("CheetahSkin");
        // Four textures, Skin0 to Skin3, one per skin button.
        skins.CheetahSkins = Enumerable.Range(0, 4).Select(i => new Texture("Skin" + i)).ToArray();

        up.FamilyPanel = Ui("FamilyPanel", screen, false);
        var fm = Obj("FamilyManager", managers).Add<FamilyManager>();
        fm.Family = family;
        var entries = family.Select(f => Ui(f.name + "Entry", up.FamilyPanel.T()).T()).ToArray();
        // Select's index i is a fresh parameter per entry, so each Buy and offer lambda keeps its
        // own index: Sister 0, Brother 1, Cub 2.
        fm.BuyButtons = entries.Select((e, i) => Btn("BuyButton", e, false).On(() => fm.Buy(i)).gameObject).ToArray();
        fm.CantBuyButtons = entries.Select(e => Btn("CantBuyButton", e, false).gameObject).ToArray();
        fm.PricePanels = entries.Select(e => Ui("PricePanel", e, false)).ToArray();
        fm.Coinstxt = fm.PricePanels.Select(p => Label("Coinstxt", p.T())).ToArray();
        fm.beeftxt = fm.PricePanels.Select(p => Label("Beeftxt", p.T())).ToArray();
        fm.UpdatePanels = entries.Select(e => Ui("UpdatePanel", e, false)).ToArray();
        fm.PowerTxt = fm.UpdatePanels.Select(p => Label("PowerTxt", p.T())).ToArray();
        fm.OfferButtons = entries.Select((e, i) => Btn("OfferButton", e, false).On(() => ads.RewardedVideoOfferFamily(i)).gameObject).ToArray();
        fm.OffImages = entries.Select(e => Img("OffImage", e, false).gameObject).ToArray();
        // BuyPanel is the last child of the upgrade screen, so when shown it covers the tabs and
        // panels built before it.
        up.BuyPanel = Dialog("BuyPanel", screen);
        Anim(up.BuyPanel, "PanelPop:0.5");
        Btn("BuyYesButton", up.BuyPanel.T()).On(up.BuyYes);
        Btn("BuyNoButton", up.BuyPanel.T()).On(up.BuyNo);
    }
}

/// <summary>A dialog's full-screen backdrop, as the editor gives it: a press on anything drawn
/// beneath it lands on the backdrop.</summary>
public class Backdrop : MonoBehaviour { }
