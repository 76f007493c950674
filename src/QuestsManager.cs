/*
 * Builds the player's hunting quest list when the scene starts and again after a countdown. Start
 * picks a per-quest animal count range from GameManager's level. It then either restores the
 * quests saved in PlayerPrefs under "Quest"+index and "Count"+index, or creates one for each
 * animal the player's level allows, each as a Quests prefab under QuestsRoot. NewQuest starts a
 * one-second delay, after which Update shows Timer counting down from TimerInterval and, at zero,
 * reruns the same level check and assignment.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class QuestsManager : MonoBehaviour {

    public static QuestsManager Instance;

    /// <summary>
    /// Start and each finished countdown copy this into Timer, so Timer's own starting value of 30
    /// is replaced.
    /// </summary>
    public float TimerInterval = 0;
    public float Timer = 30;
    public bool NewQuestTimer = false;
    public TextMeshProUGUI timertxt;
    public GameObject QuestsRoot;
    public Quests QuestPrefab;
    public GameObject QuestsPanel;

    /// <summary>
    /// Every loop below starts at 1, so the id saved for a quest equals its index in this list and
    /// is never 0.
    /// </summary>
    [Header("Note (Index 0 Should be Null Of Animals)..!!!")]
    public List<AnimalsAI> Animals;
    private CheetahController Player;

    private int NumOfAnimalsRange;

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start () {
        Timer = TimerInterval;
        Player = FindObjectOfType<CheetahController>();
        PlayerLevel();
        AssignQuests();
        
    }

    void PlayerLevel()
    {

        int Level = GameManager.Instance.Level;

        // Levels up to 30 give 3, and each further band of ten adds one, up to 10 at level 100;
        // above 100 no branch matches and the value from the previous call stays.
        if (Level <= 30)
        {
            NumOfAnimalsRange = 3;
        }
        else if (Level <= 40)
        {
            NumOfAnimalsRange = 4;
        }
        else if (Level <= 50)
        {
            NumOfAnimalsRange = 5;
        }
        else if (Level <= 60)
        {
            NumOfAnimalsRange = 6;
        }
        else if (Level <= 70)
        {
            NumOfAnimalsRange = 7;
        }
        else if (Level <= 80)
        {
            NumOfAnimalsRange = 8;
        }
        else if (Level <= 90)
        {
            NumOfAnimalsRange = 9;
        }
        else if (Level <= 100)
        {
            NumOfAnimalsRange = 10;
        }


        print("Level Quest " + Level);



    }
    void Quest(AnimalsAI Animal, int Count,int id)
    {
        Quests NewQuest = Instantiate(QuestPrefab);
        NewQuest.transform.SetParent( QuestsRoot.transform, false);
        NewQuest.AnimalSet(Animal,Count,id);
        // Storing the id, which is at least 1, makes "Quest"+id read above 0, which is what
        // AssignQuests treats as a saved quest.
        PlayerPrefs.SetInt("Quest" + id, id);
        PlayerPrefs.SetInt("Count" + id, Count);


        
    }
    void AssignQuests()
    {
        // Any saved quest sends control to AssignOldQuest; new quests are made and the panel shown
        // only when the loop reaches the last index with none found. With fewer than two entries
        // the loop does not run and no quest is made.
        for (int i = 1; i < Animals.Count; i++)
        {
            if (PlayerPrefs.GetInt("Quest" + i) > 0)
            {
                AssignOldQuest();
                print("OldQuests");
                break;
            }

            else if (i == Animals.Count - 1)
            {
                AssignNewQuests();
                QuestsPanel.GetComponent<Animator>().SetBool("Show", true);
                print("NewQuests");
                break;
            }
           
        }

    }

    

    void AssignOldQuest()
    {
        for (int i = 1; i < Animals.Count; i++)
        {
            if (PlayerPrefs.GetInt("Quest" + i) > 0)
            {
                Quest(Animals[i],PlayerPrefs.GetInt("Count" + i),i);
            }
        }
    }
    void AssignNewQuests()
    {
        int FirstLvlQuests = 0;

        for (int i = 1; i < Animals.Count; i++)
        {
            if (Player.Level >= Animals[i].Level)
            {

                int NumberOfAnimals;

                // The single | evaluates both sides; in the tutorial scene or before "FirstTime"
                // is set, every eligible animal asks for one kill, and the flag is saved once the
                // second such quest is made.
                if (SceneManager.GetActiveScene().name == "Tutorial" | PlayerPrefs.GetInt("FirstTime") == 0)
                {

                    NumberOfAnimals = 1;
                    FirstLvlQuests++;
                    if (FirstLvlQuests == 2)
                    {
                        PlayerPrefs.SetInt("FirstTime", 1);
                    }
                }

                else
                {
                    // The integer overload excludes the upper bound, so a range of 3 yields 1 or 2
                    // animals.
                    NumberOfAnimals = Random.Range(1, NumOfAnimalsRange);
                }


                Quest(Animals[i], NumberOfAnimals, i);


                

            }
            
        }

    }

    public void QuestPop()
    {
        if (QuestsPanel.GetComponent<Animator>().GetBool("Show"))
        {
            QuestsPanel.GetComponent<Animator>().SetBool("Show", false);
        }

        else
        {
            QuestsPanel.GetComponent<Animator>().SetBool("Show", true);
        }
    }

    public void NewQuest()
    {
        StartCoroutine(NewQuestRoutine());
    }

    IEnumerator NewQuestRoutine()
    {
        yield return new WaitForSeconds(1);
        NewQuestTimer = true;
        
       
        
    }

    void Update()
    {


        if (NewQuestTimer)
        {
            timertxt.gameObject.SetActive(true);
            Timer -= Time.deltaTime;


            // The cast applies to Timer before dividing, giving whole minutes; seconds are rounded
            // by "f0" and not zero-padded, so 75.6 shows as "1:16" and 65 as "1:5".
            var Minutes = (int)Timer / 60;
            var Seconds = Timer % 60;

            string FormatedMinutes = Minutes.ToString();
            string FormatedSeconds = Seconds.ToString("f0");

            if (Timer <= 0)
            {
                PlayerLevel();
                AssignQuests();
                Timer = TimerInterval;
                timertxt.gameObject.SetActive(false);
                NewQuestTimer = false;
            }

            else
            {
                timertxt.text = "NEW QUESTS WILL BE AVAILABLE IN : " + FormatedMinutes + ":" + FormatedSeconds;

            }
           
           

        }

        
    }


}
