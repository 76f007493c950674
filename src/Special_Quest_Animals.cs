/*
 * Runs a quest-giving animal that asks, in order, for a set number of dead animals of each kind
 * listed in Animals. Progress, the claimed-reward flag and whether its map marker stays visible
 * are saved in PlayerPrefs under keys prefixed with this object's name. When the player enters its
 * trigger, it registers itself and its reward with Special_Quest_Manager. When a dead AI animal
 * rests in the trigger, it plays an eating sequence with a camera move, then CheckQuest counts the
 * kill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Cameras;

public class Special_Quest_Animals : MonoBehaviour
{

    [HideInInspector]
    public int NumberOfQuest = 0;
    [HideInInspector]
    public int CurrentQuest;
    public string QuestDiscription;
    public GameObject[] Animals;
    [HideInInspector]
    public int CurrentAnimalCount;
    [HideInInspector]
    public int NumberofAnimalPerQuest = 3;
    public Sprite RewardSprite;
    public Transform EatPoint;
    public AudioClip EatSound;
    public Special_Quest_Reward ItemReward;



    GameObject MainCamera;
    /// <summary>
    /// Cleared when an animal is eaten and set again by CanEatAgain 20 seconds later, so only one
    /// carcass is taken per cooldown.
    /// </summary>
    bool Eat = true;
    bool anim;
    public Transform AnimalPos;
    AnimalsAI EatedAnimal;
    [HideInInspector]
    public bool RewardClaim;






    void Start()
    {
        NumberOfQuest = Animals.Length;
        MainCamera = Camera.main.transform.root.gameObject;

        CurrentAnimalCount = PlayerPrefs.GetInt(gameObject.name + "CurrentAnimalCount");
        CurrentQuest = PlayerPrefs.GetInt(gameObject.name + "CurrentQuest");
        if (PlayerPrefs.GetInt(gameObject.name + "RewardClaim") == 1)
        {
            RewardClaim = true;
        }

        else RewardClaim = false;

        if (PlayerPrefs.GetInt(this.name + "MapAlwaysActive") == 1)
        {
            GetComponent<MapMarker>().AlwaysActive = true;
        }



    }

    void Update()
    {
        if (anim)
        {
            // Lerping by Time.deltaTime moves the camera a frame-rate-scaled fraction of the
            // remaining distance each frame, so it eases towards AnimalPos; Animate disables
            // AutoCam so that it does not fight this move.
            MainCamera.transform.position = Vector3.Lerp(MainCamera.transform.position, AnimalPos.transform.position, Time.deltaTime);
            MainCamera.transform.rotation = Quaternion.Lerp(MainCamera.transform.rotation, AnimalPos.transform.rotation, Time.deltaTime);
        }
    }




    void OnTriggerEnter(Collider Player)
    {

        if (Player.tag == "Player")
        {
            Special_Quest_Manager.Instance.Animal = this;
            Special_Quest_Manager.Instance.SpeicalItem = ItemReward;

            // Saved on first contact so the map marker stays always active in later sessions,
            // which Start reads back.
            PlayerPrefs.SetInt(this.name + "MapAlwaysActive", 1);
            GetComponent<MapMarker>().AlwaysActive = true;

            if (Player.GetComponent<CheetahController>().PickupAnimal)
            {
                GameManager.Instance.FloatTextInfo("Give It To Me", transform, Color.white);
            }

            else
            {
                Special_Quest_Manager.Instance.TalkButton.SetActive(true);
            }

            
        }

    }

    void OnTriggerStay(Collider Player)
    {

        // Only a dead AI animal that is no longer held in the cheetah's mouth qualifies, and only
        // while Eat is set.
        if (Player.tag == "AI" && !Player.GetComponent<AnimalsAI>().InCheetahMouth && Eat && Player.GetComponent<AnimalsAI>().isDead)
        {
            Eat = false;

            GetComponent<Animator>().Play("Eating");
            EatedAnimal = Player.GetComponent<AnimalsAI>();
            GameManager.Instance.FloatTextInfo("GHRRRRRRRR", transform, Color.red);
            GetComponent<AudioSource>().PlayOneShot(EatSound);
            Player.transform.position = EatPoint.transform.position;
            Player.transform.rotation = EatPoint.transform.rotation;
            StartCoroutine(Animate());
            StartCoroutine(CanEatAgain());
        }

    }

    IEnumerator CanEatAgain()
    {
        yield return new WaitForSeconds(20);
        Eat = true;
    }


    void OnTriggerExit(Collider Player)
    {

        if (Player.tag == "Player")
        {
            Special_Quest_Manager.Instance.Animal = null;
            Special_Quest_Manager.Instance.SpeicalItem = null;
            Special_Quest_Manager.Instance.TalkButton.SetActive(false);
        }

    }

    IEnumerator Animate()
    {
        Camera.main.transform.root.gameObject.GetComponent<AutoCam>().enabled = false;
        anim = true;
        GameManager.Instance.GUIGameplayOff(true);
        GetComponent<AudioSource>().Play();


        // Gameplay GUI and camera control stay off for five seconds; the carcass is then marked
        // eaten and buried before CheckQuest reads its name.
        yield return new WaitForSeconds(5);
        EatedAnimal.Eated = true;
        EatedAnimal.StartBuried();
        Camera.main.transform.root.gameObject.GetComponent<AutoCam>().enabled = true;
        GameManager.Instance.GUIGameplayOn(true);

        anim = false;
        CheckQuest();

    }

    void CheckQuest()
    {
        // A carcass counts only when its object name equals the current step's animal name and
        // steps remain. Example with two entries and 3 per step: three matches complete step 1 and
        // reset the count; three more make CurrentQuest 2, show "ALL QUEST COMPLETE" and leave the
        // count at 3. Later carcasses fall to the thank-you text.
        if (CurrentQuest < NumberOfQuest && EatedAnimal.gameObject.name == Animals[CurrentQuest].gameObject.name)
        {
            CurrentAnimalCount++;
            PlayerPrefs.SetInt(gameObject.name + "CurrentAnimalCount", CurrentAnimalCount);
            if (CurrentAnimalCount >= NumberofAnimalPerQuest)
            {
                CurrentQuest++;
                PlayerPrefs.SetInt(gameObject.name + "CurrentQuest", CurrentQuest);

                GameManager.Instance.StatusPanel.SetActive(true);
                GameManager.Instance.StatusPanel.GetComponent<Animator>().Play("Show");

                if (CurrentQuest == NumberOfQuest)
                {
                    GameManager.Instance.Statustxt.text = "ALL QUEST COMPLETE";
                    GameManager.Instance.GoogleAnalytic(name+" All Special Quest Complete");
                }
                else
                {
                    GameManager.Instance.Statustxt.text = "QUEST COMPLETE";
                    GameManager.Instance.GoogleAnalytic(name+" Quest Complete " + EatedAnimal.name);
                }

                GameManager.Instance.Glow.Play();
                GameManager.Instance.gameObject.GetComponent<AudioSource>().PlayOneShot(GameManager.Instance.HolySound);


                if (CurrentQuest != NumberOfQuest)
                {
                    CurrentAnimalCount = 0;
                    PlayerPrefs.SetInt(gameObject.name + "CurrentAnimalCount", 0);
                }
            }
        }
        else
        {

            if (RewardClaim)
            {
                GameManager.Instance.FloatTextInfo("Thanks", transform, Color.white);
            }
            else
                GameManager.Instance.FloatTextInfo("This is not What i asked for but Thanks", transform, Color.white);
        }
    }
}
