using UnityEngine;

public class Treasure_Box : MonoBehaviour
{
    public ParticleSystem Glow;         //Magic Glow INside the Treasure

    public int TreasureCoins = 100;     //How Many Coins District Gonna Be Scatetered

    [HideInInspector]
    public bool Open;      //If Open Boolean

    private void Start()
    {
        if(PlayerPrefs.GetInt(gameObject.name) == 1)         //IF Treasure is Equal to One in Save
        {
            GetComponent<Animator>().SetBool("Open", true);

            Open = true;
        }

    }

    private void OnTriggerEnter(Collider Player)            //When Player in TriggerArea
    {

        if(Player.tag == "Player" && !Open)
        {
            Special_Quest_Manager.Instance.Treasure = this;
            GameManager.Instance.TreasureBoxButton.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider Player)             //When player out TriggerArea
    {
        if(Player.tag == "Player" && !Open)
        {
            Special_Quest_Manager.Instance.Treasure = null;
            GameManager.Instance.TreasureBoxButton.SetActive(false);
        }    

    }

}
