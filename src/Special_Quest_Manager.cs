using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityStandardAssets.Cameras;

public class Special_Quest_Manager : MonoBehaviour
{

    public static Special_Quest_Manager Instance;

    public GameObject FairyBall;        //The Fairy Ball that Leads Player to Special Item
    public GameObject FairyCameraTarget;
    public GameObject FairyStartPos;
    public GameObject InfoButton;       //Open Info Panel
    public GameObject InfoPanel;        //Discription Panel
    public GameObject CoinsPanel;       //Special Item Coins Info
    public GameObject BuyButton;        //Buy Buttom
    public GameObject AnimBackButton;   //Back to Gameplay From Camera Anim
    public GameObject CoinsPanelBar;    //Coins Info Panel in Gameplay
    public GameObject BeefPanelBar;     //Beef Info Panel in GamePlay
    public GameObject LocationPreviewButton;    //Location Cam
    public GameObject NotEnoughPanel;   //Coins Not Enough Panel

    public TextMeshProUGUI Coinstxt;    //SpecialItem Coins
    public TextMeshProUGUI InfoTxt;     //Special Item Discription Txt

    public Image ItemImage;             //Special Item Image

    public Transform CamTargetPurchased;    //Preview Item , Camera Target

    public GameObject TalkButton;       //Animal Talk Button
    public GameObject TalkPanel;        //Special Quest Panel
    public GameObject RewardClaimButton;    //Reward Claim Button

    public TextMeshProUGUI SpecialQuestDis;     //Special Quest Text
    public TextMeshProUGUI SQuesttxt;           //Current Quest
    public TextMeshProUGUI CurrentQuesttxt;     //Current Quest Pregorss 

    public Image AnimalImage;           //Current Quest Animal Requierd Image
    public Image RewardImage;           //Animal Reward Image

    [HideInInspector]
    public Special_Quest_Animals Animal;            //Current Animal talking

    [HideInInspector]
    public Treasure_Box Treasure;       //Current Treasure Talking

    [HideInInspector]
    public Special_Quest_Reward SpeicalItem;       //Current SpeicalItem Player In Range
    int CurrentItemCoins;                          //Current Special Item Coins

    Transform CameraTarget;     //Camera Target
    bool AnimStart;             //While SpecialItem Taking Panarama Camera true where the max is gameplay is false 
    GameObject MainCamera;      //Main Camera Object

    bool FairyTale;

    void Start()
    {
        Instance = this;

        AnimStart = false;

        MainCamera = Camera.main.transform.root.gameObject;
    }

    void Update()
    {
        if (AnimStart)      //Special Item Pararama Anim
        {
            MainCamera.transform.position = Vector3.Lerp(MainCamera.transform.position, CameraTarget.transform.position, Time.deltaTime);
            MainCamera.transform.rotation = Quaternion.Lerp(MainCamera.transform.rotation, CameraTarget.transform.rotation, Time.deltaTime);
        }
       
    }

    public void Get_Treasure_Box_Reward()                                                    //Get Treasuer Reward
    {
        GameManager.Instance.FloatTextInfo("+" + Treasure.TreasureCoins.ToString(), Treasure.gameObject.transform, Color.yellow);          //How Many Coins  

        Treasure.GetComponent<Animator>().SetBool("Open", true);                     //Animation Open

        StartCoroutine(GameManager.Instance.CoinsAddAndSave(Treasure.TreasureCoins));    //Add Coins To the palyer

        StartCoroutine(GameManager.Instance.CoinsPop(Treasure.gameObject));   //The Coin will Come And Pop Out From Treasure Boox

        Treasure.Glow.Play();                                                   //Get The Glow Effect

        Treasure.Open = true;

        Treasure.GetComponent<AudioSource>().Play();                            //Open Sound

        PlayerPrefs.SetInt(Treasure.gameObject.name, 1);                        //Save Progress

        GameManager.Instance.TreasureBoxButton.SetActive(false);
    }

    public void RewardPreview()                                                                             //Panarama Special Item
    {

        Camera.main.transform.root.gameObject.GetComponent<AutoCam>().enabled = false;

        AnimStart = true;

        CameraTarget = SpeicalItem.CameraTarget;

        if (SpeicalItem.LockType)
        {
            SpeicalItem.RewardItem.SetActive(false);
        }
        else
        {
            SpeicalItem.RewardItem.SetActive(true);
        }
        SpeicalItem.gameObject.SetActive(false);            //Hide the Wings

        AnimBackButton.SetActive(true);

        GameManager.Instance.GUIGameplayOff(true);

        CoinsPanelBar.SetActive(false);

        BeefPanelBar.SetActive(false);


    }

    public void RewardPreviewBack()        //Panarama Special Item Back
    {
        Camera.main.transform.root.gameObject.GetComponent<AutoCam>().enabled = true;

        AnimStart = false;

        if (SpeicalItem.LockType)
        {
            SpeicalItem.RewardItem.SetActive(true);
        }
        else
        {
            SpeicalItem.RewardItem.SetActive(false);
        } 
        SpeicalItem.gameObject.SetActive(true);             //Show Wings

        AnimBackButton.SetActive(false);

        GameManager.Instance.GUIGameplayOn(true);

        CoinsPanelBar.SetActive(true);

        BeefPanelBar.SetActive(true);


    }

    public void RewardLocationPreview()             //Fairy Ball Lead The Player To Area Where Is The RewardItem is
    {
        Camera.main.transform.root.gameObject.GetComponent<AutoCam>().enabled = false;

        AnimStart = true;

        GameManager.Instance.FloatTextInfo("Follow The Light", GameObject.FindGameObjectWithTag("Player").transform, Color.yellow);

        FairyBall.SetActive(true);

        FairyBall.transform.position = FairyStartPos.transform.position;

        Fairy.Instance.Target = SpeicalItem.QuestLocation.transform;

        CameraTarget = FairyCameraTarget.transform;

        GameManager.Instance.GUIGameplayOff(true);

        CoinsPanelBar.SetActive(false);

        BeefPanelBar.SetActive(false);

        StartCoroutine(RewardLocationPreviewBack());
    }

    IEnumerator RewardLocationPreviewBack()
    {
        yield return new WaitForSeconds(10f);          //Wait fo 10 sec And When The LocationCance is Ending Player Return Back 

        Camera.main.transform.root.gameObject.GetComponent<AutoCam>().enabled = true;

        AnimStart = false;

        GameManager.Instance.GUIGameplayOn(true);

        CoinsPanelBar.SetActive(true);                              

        BeefPanelBar.SetActive(true);

        FairyTale = true;

        InfoPanel.SetActive(false);
        InfoButton.SetActive(false);

        Fairy.Instance.ShowTheWay = true;

        GameManager.Instance.FloatTextInfo("Follow The Light", GameObject.FindGameObjectWithTag("Player").transform, Color.yellow);

    }

    public void InfoShow()                                                  //If Info Button is Pressed
    {
        InfoPanel.SetActive(true);                                          //Bring Info Panel 

        InfoTxt.text = SpeicalItem.RewardDisCription.ToString();            //Info is Equal It Discription
        Coinstxt.text = SpeicalItem.Coins.ToString();                       //Show Item Coins
        CurrentItemCoins = SpeicalItem.Coins;                               //Get Current Coins
        ItemImage.sprite = SpeicalItem.ItemImage;                           //Item Image

        if (!SpeicalItem.CanBuy)                                            //If There The Qestion About SOmething Care About Like Fishing Boat
        {
            LocationPreviewButton.SetActive(true);                          //Location Preview ALlow You To See Where Is The Item

            CoinsPanel.SetActive(false);

            BuyButton.SetActive(false);

        }

        else
        {
            LocationPreviewButton.SetActive(false);                         
            BuyButton.SetActive(true);                                      //Otherwise Like Everthing You Can Buy It by Coins
            CoinsPanel.SetActive(true);
        }

    }

    public void Buy()                                                   //Buy Special Item
    {
        if(PlayerPrefs.GetInt("Coins") >= SpeicalItem.Coins && SpeicalItem.CanBuy)          //Check if The Item Is Buyable and Player Have ENough Coins
        {
            Camera.main.transform.root.gameObject.GetComponent<AutoCam>().enabled = false;

            GameManager.Instance.Glow.Play();                                 //Play Magic Glow Eitem

            GameManager.Instance.GetComponent<AudioSource>().PlayOneShot(GameManager.Instance.HolySound);     //Play Magic Sound No MattewhatYouDoingHoly

            AnimStart = true;

            CameraTarget = CamTargetPurchased;

            InfoPanel.SetActive(false);
            InfoButton.SetActive(false);

            if (SpeicalItem.LockType)
            {
                SpeicalItem.RewardItem.SetActive(false);
            }
            else
            {
                SpeicalItem.RewardItem.SetActive(true);
            }


            PlayerPrefs.SetInt(SpeicalItem.gameObject.transform.parent.name, 1);                //When it is saved the item is gone and will not be there in next game to buy

            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - SpeicalItem.Coins);       //Subtract the Item Coins from coins in save

            GameManager.Instance.Coinstxt.text = PlayerPrefs.GetInt("Coins").ToString();

            SpeicalItem.gameObject.GetComponent<MeshRenderer>().enabled = false;

            SpeicalItem.gameObject.GetComponent<BoxCollider>().enabled = false;

            GameManager.Instance.GUIGameplayOff(true);

            CoinsPanelBar.SetActive(false);

            BeefPanelBar.SetActive(false);

            GameManager.Instance.FloatTextInfo("CONGRATULATIONS", GameObject.FindGameObjectWithTag("Player").transform, Color.yellow);//Yes bro you Buy it Some ThingHere

            StartCoroutine(BackToGamePlay());

            GameManager.Instance.GoogleAnalytic("Reward Buy " + SpeicalItem.RewardItem.name);   //GA Sucessful Buy
        }                                            
        else
        {
            NotEnoughPanel.SetActive(true);         //Not Sucessful Buy
        }
    }

    public void RewardClaimFunc()                       //When Player Completes All Animal Quest, The Animal Will Reward player With special Item
    {
        Camera.main.transform.root.gameObject.GetComponent<AutoCam>().enabled = false;

        GameManager.Instance.Glow.Play();

        GameManager.Instance.GetComponent<AudioSource>().PlayOneShot(GameManager.Instance.HolySound);

        AnimStart = true;

        PlayerPrefs.SetInt(Animal.gameObject.name + "RewardClaim", 1);             //ANimal Reward Claimed And Will never Give reward To the player Again

        Animal.RewardClaim = true;

        CameraTarget = CamTargetPurchased;

        TalkPanel.SetActive(false);
        TalkButton.SetActive(false);

        Animal.ItemReward.RewardItem.SetActive(!Animal.ItemReward.LockType);

        PlayerPrefs.SetInt(Animal.ItemReward.gameObject.transform.parent.name, 1);

        Animal.ItemReward.gameObject.GetComponent<MeshRenderer>().enabled = false;

        Animal.ItemReward.gameObject.GetComponent<BoxCollider>().enabled = false;

        GameManager.Instance.GUIGameplayOff(true);

        CoinsPanelBar.SetActive(false);

        BeefPanelBar.SetActive(false);

        GameManager.Instance.FloatTextInfo("CONGRATULATIONS", GameObject.FindGameObjectWithTag("Player").transform, Color.yellow);

        StartCoroutine(BackToGamePlay());

        GameManager.Instance.GoogleAnalytic(Animal.name + " Reward Claim " + Animal.ItemReward.RewardItem.name);     //GA Sucessful ~Reward Claim~ Congratulations

    }

    public IEnumerator BackToGamePlay()                 //When Buy Animal Reward Claim, Player will return to Gameplay in 10 sec.
    {
        yield return new WaitForSeconds(10f);

        AnimStart = false;

        Camera.main.transform.root.gameObject.GetComponent<AutoCam>().enabled = true;

        GameManager.Instance.GUIGameplayOn(true);

        CoinsPanelBar.SetActive(true);

        BeefPanelBar.SetActive(true);
    }

    public void BackInfo()                             //When Info Panel Back Button is Pressed 
    {
        InfoPanel.SetActive(false);
    }

    public void Talk()                                  //Animal Quest Pannel
    {
        TalkPanel.SetActive(true);

        RewardImage.sprite = Animal.RewardSprite;           //When Talk Reward Pic is Anamals Reward Pic

        if (Animal.CurrentQuest == Animal.NumberOfQuest)    //No More to bring You will recieve your Reward By Pressing Reward Claim Button
        {
            SQuesttxt.text = "Quest";
            CurrentQuesttxt.text = "All Done";
            if (Animal.RewardClaim)
            {
                RewardClaimButton.SetActive(false);
            }
            else
            {
                RewardClaimButton.SetActive(true);
            }

            SpecialQuestDis.text = "You Have Completed All My Quest But if you Want To Feed Me You Are Free To Do So";

            AnimalImage.gameObject.SetActive(false);       //Turn off Animals Required Current Quest Image
        }
        else
        {
            RewardClaimButton.SetActive(false);

            SQuesttxt.text = "Quest " + (Animal.CurrentQuest + 1) + "/" + Animal.NumberOfQuest;             //Current Quest Number/Total Quest number

            CurrentQuesttxt.text = "Bring " + Animal.CurrentAnimalCount + "/" + Animal.NumberofAnimalPerQuest;  //Current Animal CurrentQuest Number per Total Animal Bringed per Quest

            SpecialQuestDis.text = Animal.QuestDiscription.ToString();                                          //Animal Special Quest Disription

            AnimalImage.gameObject.SetActive(true);

            AnimalImage.sprite = Animal.Animals[Animal.CurrentQuest].gameObject.GetComponent<AnimalsAI>().AnimalsSprite;        //Animal Required Image
        }

    }

    public void TalkBack()                                 //Close SpecialQuest Panel/ After Reward exit panel return to gameplay
    {
        TalkPanel.SetActive(false);
    }

}
