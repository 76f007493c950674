using UnityEngine;
using UnityEngine.UI;

public class Special_Quest_Reward : MonoBehaviour
{
    public GameObject RewardItem;               //The Wings/RewardItem

    public string RewardDisCription;            //The WIngs/Reward Discribtion

    public Transform CameraTarget;              //The Wings/RewardItem Target

    public bool LockType;                       //To Disable MeshRednderer Of RewardItem

    public Sprite ItemImage;                    //Info ITEM IMAGE

    [Header("if Can Buy is Enable Coins is Needed And If It is not QuestLocation is Needed")]
    public bool CanBuy;                         //If Buy is enable player will buy it using coins else it is need to be q
    public int Coins;                           //Item Coins If CanBuy
    public Transform QuestLocation;             //The Location To Show Player Where Is the RewardItem

    void Start()
    {
        if(PlayerPrefs.GetInt(RewardItem.gameObject.transform.parent.name) == 1)           //When SuccessFull Buy is Done and Is equal 1 in Save
        {
            GetComponent<MeshRenderer>().enabled = false;                                  //Hide The Wings/RewardItem

            GetComponent<BoxCollider>().enabled = false;                                   //The BoxCollider

            if (LockType)
            {
                RewardItem.SetActive(false);
            }
            else
            {
                RewardItem.SetActive(true);
            }
        }
    }

    private void OnTriggerEnter(Collider Player)                                        //When the Player Enter The TrigerArea
    {
        if (Player.tag == "Player")
        {
            Special_Quest_Manager.Instance.InfoButton.SetActive(true);                   //To Show Wings/Reward Info Button

            Special_Quest_Manager.Instance.SpeicalItem = this;                           //Get The WingsScrip
        }
    }

    private void OnTriggerExit(Collider Player)
    {
        if (Player.tag == "Player")
        {
            Special_Quest_Manager.Instance.InfoButton.SetActive(false); 
        }
    }
}
