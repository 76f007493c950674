/*
 * Runs the player cheetah's stats and actions: stamina and health, attacks, the jump cost, eating,
 * drinking, carrying prey, calling family members and the movement sounds. Each physics step,
 * FixedUpdate calls RunCheck, AttackTimerRoutine, StaminaDrain and Sound in that order, while
 * Update only latches the jump press for Sound to consume. UI buttons call the public action
 * methods, and these start coroutines that either raise health and stamina gradually or refill a
 * button's fill amount as a cooldown. Trigger callbacks store the nearby prey in Animal and show
 * or hide the Eat, Pick Up and Call buttons, so the actions that read Animal depend on a trigger
 * having set it first. The health and stamina bars and texts belong to the GameManager singleton
 * and are rewritten directly wherever a value changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.AI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.CrossPlatformInput;

public class CheetahController : MonoBehaviour
{
    //Movemnet
    Vector3 movement;
    Rigidbody rb;
    [HideInInspector] public Animator anim;
    /// <summary>
    /// Toggled by RunState; StaminaDrain also forces it false when stamina is used up. Stamina
    /// drains only while Run and Move are both true.
    /// </summary>
    public bool Run;
    /// <summary>
    /// Lets StaminaDrain start only one StaminaRefillAuto at a time. It is cleared when a refill
    /// starts and set back to true only when that coroutine reaches MaxStamina.
    /// </summary>
    public bool StaminaCanReFill;
    /// <summary>
    /// Set in Damage when health reaches 0. It blocks Attack and keeps the blood panel hidden.
    /// </summary>
    public bool isDead;

    //Refils--------------------->
    public float EatRefillRate = 10f;
    /// <summary>
    /// Used by a low-stamina Attack press and by Drink, for both health and stamina.
    /// </summary>
    public float StaminaRefillRate = 10f;
    /// <summary>
    /// Running totals of what HealthRefill and StaminaRefill have added. They are shown in the
    /// float text and then reset to 0.
    /// </summary>
    float IncreaseHealth;
    float IncreaseStamina;

    //Attack--------------------->
    float AttackTimer;
    /// <summary>
    /// Attack cooldown in seconds. AttackTimer counts down from this value in AttackTimerRoutine.
    /// </summary>
    float AttackInterval = 1f;
    /// <summary>
    /// Attack sets Attacking true and AttackReady false. AttackTimerRoutine reverses both once the
    /// cooldown ends.
    /// </summary>
    public bool Attacking;
    public bool AttackReady = true;

    public ParticleSystem Claw;
    public ParticleSystem Blood;
    /// <summary>
    /// Read by Sound to choose the water clip over the running or walking clip.
    /// </summary>
    public bool InWater;
    /// <summary>
    /// Set by the enter and exit trigger callbacks on colliders tagged IsHome.
    /// </summary>
    public bool isHome = true;
    /// <summary>
    /// True while the eat or drink animation plays. WhileEatingOrDrinking clears both.
    /// </summary>
    public bool Eating;
    public bool Drinking;

    //Stats--------------->
    public float Health = 100f;
    public float Stamina = 100f;
    public float AttackPower = 2f;
    public int Level = 2;
    //UI and some send->
    Slider HealthBar;
    Slider StaminaBar;
    TextMeshProUGUI Healthtxt;
    TextMeshProUGUI Staminatxt;
    /// <summary>
    /// Captured from Health and Stamina in CheetahHealthUpdate. The values at that moment become
    /// the caps.
    /// </summary>
    [HideInInspector] public float MaxHealth;
    [HideInInspector] public float MaxStamina;

    //UI------------------->
    Image RunButton;
    Image JumpButton;
    /// <summary>
    /// The run button's sprite at Start, restored whenever the cheetah is not running.
    /// </summary>
    Sprite DefultSpriteRunButton;

    //Sounds && Audio------------->
    AudioSource audio;
    public AudioClip AttackSound;
    public AudioClip Idle;
    public AudioClip Walking;
    public AudioClip Runinig;
    public AudioClip InWaterSound;

    //Hunt------------------->
    public AnimalsAI Animal;
    
    public GameObject WaterEffect;

    /// <summary>
    /// True while any movement axis is nonzero. Set in RunCheck.
    /// </summary>
    public bool Move = false;
    [HideInInspector]
    public bool PickupAnimal;
    /// <summary>
    /// Set in Update and cleared in Sound once the jump is handled.
    /// </summary>
    bool JumpPressed;

    //Colors------------->
    public Color StaminaColor;
    public Color HealthColor;
    public Color DamageColor;

    /// <summary>
    /// CheetahHealthUpdate runs first so the bar and text references exist before FixedUpdate
    /// touches them. RestEnd is started last because it needs anim, which is fetched just before.
    /// </summary>
    void Start()
    {
        CheetahHealthUpdate();

        RunButton = GameManager.Instance.RunButton;
        JumpButton = GameManager.Instance.JumpButton;
        DefultSpriteRunButton = RunButton.sprite;
       
        // The cooldown starts full, so the first attack waits the whole interval before the next
        // one is allowed.
        AttackTimer = AttackInterval;

        isDead = false;
        Attacking = false;
        AttackReady = true;
        StaminaCanReFill = true;

        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();

        StartCoroutine(RestEnd());
    } 

    IEnumerator RestEnd()
    {
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("Rest", false);
    }

    /// <summary>
    /// Public so it can be called again after stats change. Each call resets the caps to the
    /// current values. For example, if Health is 80 when this runs, MaxHealth becomes 80 and the
    /// bar shows 80/80.
    /// </summary>
    public void CheetahHealthUpdate()
    {
        MaxHealth = Health;
        MaxStamina = Stamina;

        HealthBar = GameManager.Instance.PlayerHealthBar;
        StaminaBar = GameManager.Instance.StaminaBar;

        Healthtxt = GameManager.Instance.Healthtxt;
        Staminatxt = GameManager.Instance.Staminatxt;

        HealthBar.maxValue = Health;
        StaminaBar.maxValue = Stamina;

        HealthBar.value = Health;
        StaminaBar.value = Stamina;

        // The f0 format rounds to whole numbers, so 99.6 out of 100 displays as "100/100".
        Healthtxt.text = Health.ToString("f0") + "/" + MaxHealth.ToString("f0");
        Staminatxt.text = Stamina.ToString("f0")+ "/" + MaxStamina.ToString("f0");
    } 

    /// <summary>
    /// The order matters. Move is set in RunCheck before StaminaDrain and Sound read it in the same
    /// step.
    /// </summary>
    private void FixedUpdate()
	{
        RunCheck();
        AttackTimerRoutine();
        StaminaDrain();
        Sound();
    }

    private void Update()
    {
        // FixedUpdate may skip frames, so a GetButtonDown seen only in Update could be lost. The
        // flag holds the press until Sound clears it.
        if (!JumpPressed)
        {
            JumpPressed = CrossPlatformInputManager.GetButtonDown("Jump");
        }
    }

    void RunCheck()
    {
        // Checks both the cross-platform virtual axes and the standard input axes, so either the
        // on-screen controls or a keyboard or gamepad counts as moving.
        if(CrossPlatformInputManager.GetAxis("Horizontal") != 0f ||
            CrossPlatformInputManager.GetAxis("Vertical") != 0f ||
           Input.GetAxis("Horizontal") != 0f || Input.GetAxis("Vertical") != 0f)
        {
            Move = true;
        }
        else
        {
            Move = false;
        }

        // Uses the same threshold of 5 as RunState. Below it the run animation is switched off
        // even if Run is still true.
        if (Run && Stamina > 5)
        {
            RunButton.sprite = GameManager.Instance.RunButtonSprite;
        }
        else
        {
            anim.SetBool("Run", false);
            RunButton.sprite = DefultSpriteRunButton;
        }

        // The low-health overlay shows only while alive at 10 health or less.
        if (Health <= 10 && !isDead)
        {
            GameManager.Instance.BloodPanel.SetActive(true);
        }
        else
        {
            GameManager.Instance.BloodPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Called from FixedUpdate, so Time.deltaTime is the fixed step. With a 0.02 s step, it takes
    /// 50 steps to count 1 second down to zero.
    /// </summary>
    void AttackTimerRoutine()
    {
        if (!AttackReady && Attacking)
        {
            AttackTimer -= Time.deltaTime;

            if (AttackTimer <= 0)
            {
                AttackReady = true;
                Attacking = false;
                AttackTimer = AttackInterval;
            }
        }
    }

    /// <summary>
    /// Running while moving drains 5 per second, so a full 100 lasts 20 seconds of running.
    /// </summary>
    void StaminaDrain()
    {
        if(Run && Stamina > 0 && Move) // Check if cheetah is runing and stamina is a positive value. 
        {
            Stamina -= Time.deltaTime * 5f; // Calculate the drain speed of the stamina bar every second. 
            StaminaBar.value = Stamina;    // Actule change to stamina bar according to stamina count. 
            Staminatxt.text = Stamina.ToString("f0") + "/" + MaxStamina.ToString("f0"); //Uppdate the stamina bar text.
        }
        else if(!Run && Stamina < MaxStamina && StaminaCanReFill)// If cheetah is not sprinting and stamina is not at it's max.
        {
            // Cleared before starting the coroutine so the next physics step cannot start a second
            // refill.
            StaminaCanReFill = false;
            StartCoroutine(StaminaRefillAuto());//Regenerate the cheetahs stamina over time.
        }
        else if(Stamina <= 0 && StaminaCanReFill)// If cheetahs stamina is empty.
        {
            StaminaCanReFill = false;

            //Forces the cheetah to stop sprinting aniamtion by changing buttons on the UI with a time function to reguenerate stamina.
            Run = false;
            // Empties and locks the run button. StaminaRefillAuto raises fillAmount again and
            // unlocks it.
            RunButton.fillAmount = 0f;
            RunButton.raycastTarget = false;
            RunButton.gameObject.GetComponent<Button>().interactable = false;
            GameManager.Instance.FloatTextInfo("No Stamina", this.transform, StaminaColor);
            StartCoroutine(StaminaRefillAuto());
        }
    }

    /// <summary>
    /// After a 5-second pause it adds 8 × deltaTime each resume. The tiny wait resumes on the next
    /// frame, so the gain is about 8 per second; refilling from 0 to 100 takes about 12.5 s after
    /// the pause. fillAmount rises 0.001 per frame.
    /// </summary>
    IEnumerator StaminaRefillAuto()
    {
        yield return new WaitForSeconds(5);
        while (Stamina < MaxStamina)
        {
            Stamina += Time.deltaTime * 8f;
            StaminaBar.value = Stamina;
            Staminatxt.text = Stamina.ToString("f0") + "/" + MaxStamina.ToString("f0");
            RunButton.fillAmount += 0.001f;
            if(RunButton.fillAmount == 1)
            {
                RunButton.raycastTarget = true;
                RunButton.gameObject.GetComponent<Button>().interactable = true;
            }
            yield return new WaitForSeconds(0.0001f);
        }

        // However far fillAmount got, the button is forced full and unlocked here. Setting
        // StaminaCanReFill lets StaminaDrain start another refill later.
        if (Stamina >= MaxStamina)
        {
            RunButton.fillAmount = 1;
            RunButton.raycastTarget = true;
            RunButton.gameObject.GetComponent<Button>().interactable = true;
            StaminaCanReFill = true;
            StopCoroutine("StaminaRefillAuto");
            yield break;
        }
    }

    /// <summary>
    /// Picks the looping clip from Move, Run, stamina and InWater, and starts it only when nothing
    /// is playing. The jump is also handled here because Sound runs after the stamina update in
    /// FixedUpdate.
    /// </summary>
    void Sound()
    {
        if (Move)
        {
            if (Run && Stamina > 5)
            {
                if (InWater)
                {
                    audio.clip = InWaterSound;
                }
                else
                {
                    audio.clip = Runinig;
                }
                
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
            }
            else
            {
                //Note: Not Running
                if (InWater)
                {
                    audio.clip = InWaterSound;
                }
                else
                {
                    audio.clip = Walking;
                }
                
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
            }
        }
        else
        {
            //Note: Not Moving
            audio.clip = Idle;
            if (!audio.isPlaying)
            {
                audio.Play();
            }
        }

        if (JumpPressed)
        {
            JumpPressed = false;
            // The jump needs more than 10 stamina and costs 10. At exactly 10 it is refused; at
            // 10.5 it goes ahead and leaves 0.5.
            if (Stamina <= 10)
            {
                //Note: Not Enough Stamina!
                GameManager.Instance.FloatTextInfo("Not Enough Stamina", this.transform, StaminaColor);
                return;
            }

            audio.PlayOneShot(AttackSound);

            // Locks and empties the jump button. JumpActiveTimer refills it 0.01 every 0.1 s, so
            // about 100 steps, or roughly 10 seconds.
            JumpButton.GetComponent<Button>().interactable = false;
            JumpButton.fillAmount = 0;
            JumpButton.raycastTarget = false;
            Stamina -= 10;
            StaminaBar.value = Stamina;
            Staminatxt.text = Stamina.ToString("f0") + "/" + MaxStamina.ToString("f0");

            StartCoroutine(JumpActiveTimer());

        }
    }

    IEnumerator JumpActiveTimer()
    {
        while (JumpButton.fillAmount < 1)
        {
            JumpButton.fillAmount += 0.01f;
            yield return new WaitForSeconds(0.1f);
        }
        GameManager.Instance.JumpButton.GetComponent<Button>().interactable = true;
        JumpButton.raycastTarget = true;
    }

    //Toggle Player Sprinting Animation
    public void RunState()
    {
        // If already running, this always stops. If not running, it starts only with more than 5
        // stamina; otherwise Run stays false.
        if (!Run && Stamina > 5) // Is Player Sprinting is false and stamina is postive 5 or more.
        {
            Run = true;
            anim.SetBool("Run", true);
        }
        else // If Player not sprinting and stamina is not postive 5 or less.
        {
            Run = false;
            anim.SetBool("Run", false);
        }
    }

    //Called on the attack button
    public void Attack()
    {
        // Checks run in order: dead prey, then cooldown, then death or low stamina. An attack
        // costs 5 stamina and needs more than 10.
        if(Animal !=null && Animal.isDead) // If player attacks a dead animal.
        {
            GameManager.Instance.FloatTextInfo("Eat It", this.transform, DamageColor);
            return;
        }

        if (!AttackReady) // Can the player stack attack.
        {
            return;
        }

        if (isDead || Stamina <= 10) // If player dead or stamina is less then 10.
        {
            GameManager.Instance.FloatTextInfo("No Stamina", this.transform, StaminaColor);

            if (!isDead)
            {
                // A low-stamina press starts a small top-up toward the current value plus
                // StaminaRefillRate. Passing true suppresses the float text and its delay.
                // Example: Stamina 8 and a rate of 10 gives a limit of 18.
                StartCoroutine(StaminaRefill(StaminaRefillRate, Stamina + StaminaRefillRate, true));
            }
            return;
        }

        Stamina -= 5;
        StaminaBar.value = Stamina;
        Staminatxt.text = Stamina.ToString("f0") + "/" + MaxStamina.ToString("f0");

        Attacking = true;
        AttackReady = false;
        Claw.Play();

        audio.PlayOneShot(AttackSound);

        // The integer Random.Range excludes its maximum, so value is 1 or 2 and one of the two
        // attack clips plays.
        int value = UnityEngine.Random.Range(1, 3);
        if (value == 1)
        {
            anim.Play("Attack");
        }
        else if (value == 2)
        {
            anim.Play("Attack1");
        }
    }

    public void Damage(float Damage)
    {
        Blood.Play();
        // In the Tutorial, health never drops below 10, so the cheetah cannot die there. Any hit
        // at low health falls into the step-back respawn branch below.
        if(SceneManager.GetActiveScene().name == "Tutorial")
        {
            Health = Health - Damage;
            if (Health < 10)
            {
                Health = 10;
            } 
        }
        else
        {
            Health = Health - Damage;
            if (Health < 0)
            {
                Health = 0;
            } 
        }

        HealthBar.value = Health;
        GameManager.Instance.FloatTextInfo("-" + Damage.ToString(), this.transform, DamageColor);
        Healthtxt.text = Health.ToString("f0") + "/" + MaxHealth.ToString("f0");

        // At 0 < Health ≤ 10 the player is sent back without dying. Example: in the Tutorial, 15
        // health minus 20 damage is clamped to 10, which lands here.
        if(Health <= 10 && Health > 0) // If player when too low in health go to checkpoint.
        {
            StartCoroutine(GameManager.Instance.ReSpawnAuto());
            GoogleAnalyticsV4.instance.LogScreen("Cheetah Step Back");
        }

        // Random.Range(1, 3) picks one of the two death clips.
        if (Health <= 0) // If player dies the go back to checkpoint.
        {
            int value = UnityEngine.Random.Range(1, 3);
            isDead = true;
            StartCoroutine(GameManager.Instance.ReSpawnAuto());
            GoogleAnalyticsV4.instance.LogScreen("Cheetah Died");

            if (value == 1)
            {
                anim.Play("Death");
            }
            else if (value == 2)
            {
                anim.Play("Death1");
            }
        }
        else
        {
            anim.Play("Hit");
        }
    }

    public void Eat()
    {
        Animal.Eated = true;
        Animal.StartBuried();
        // The limit is MaxHealth, so eating climbs all the way to full health. Stamina gains only
        // EatRefillRate above its current value.
        StartCoroutine(HealthRefill(MaxHealth, MaxHealth));
        StartCoroutine(StaminaRefill(EatRefillRate, Stamina + EatRefillRate, false));

        GameManager.Instance.FloatBeef(this.transform);//Note: Beef summary.
        GameManager.Instance.BeefAdd(1); //Note: Beef Totals.

        int value = UnityEngine.Random.Range(1, 3);
        if (value == 1)
        {
            anim.Play("Eating");
        }
        else if (value == 2)
        {
            anim.Play("Eating1");
        }
        audio.PlayOneShot(AttackSound);

        // Snaps the carcass to the EatPos anchor so it lines up with the eating animation.
        Animal.gameObject.transform.position = GameManager.Instance.EatPos.transform.position;
        Animal.gameObject.transform.rotation = GameManager.Instance.EatPos.transform.rotation;

        //Note: Disables active camera script from overriding custom camera.
        Eating = true;
        // Turns off the camera rig's AutoCam and hands control to the animating camera.
        // WhileEatingOrDrinking turns it back on.
        Camera.main.transform.root.GetComponent<AutoCam>().enabled = false;
        GameManager.Instance.Animate = true;
        GameManager.Instance.GUIGameplayOff(false);
        FindObjectOfType<ThirdPersonCheetahCharacter>().AnimatingCam = true;

        GameManager.Instance.Eatbutton.GetComponent<Button>().interactable = false;

        //Note: Animation Time and extra seconds.
        anim.Update(0);
        StartCoroutine(WhileEatingOrDrinking(anim.GetCurrentAnimatorClipInfo(0)[0].clip.length + 5));
    }

    /// <summary>
    /// Adds EatRefillRate to both health and stamina without any animation or UI changes.
    /// </summary>
    public void FamilyEat()
    {
        StartCoroutine(HealthRefill(EatRefillRate, Health + EatRefillRate));
        StartCoroutine(StaminaRefill(EatRefillRate, Stamina + EatRefillRate, false));
    }

    public void Pickup()
    {
        anim.Play("PickUp");
        // Forces the PickUp state to apply so the clip length read next belongs to that clip.
        anim.Update(0);
        AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);
        StartCoroutine(PickUpEvent(clipInfo[0].clip.length));
    }

    /// <summary>
    /// Waits one second less than the clip, so a 3-second clip acts at 2 seconds. Each call toggles
    /// between picking up and dropping.
    /// </summary>
    IEnumerator PickUpEvent(float Time) //Note: Time is the animation clip's length. 
    {
        yield return new WaitForSeconds(Time - 1);
        if (!PickupAnimal)
        {
            // The NavMeshAgent is disabled while carried so it does not drive the animal's
            // position away from the mouth anchor.
            Animal.GetComponent<NavMeshAgent>().enabled = false;
            Animal.transform.parent = GameManager.Instance.CheetahMouth.transform;
            Animal.transform.position = GameManager.Instance.CheetahMouth.transform.position;

            //Note: Rotates the Animal being carried even if it has a dead or living Y rotation on it's spine.
            Animal.transform.rotation = GameManager.Instance.CheetahMouth.transform.rotation;

            PickupAnimal = true;
            Animal.InCheetahMouth = true;
            //Note: Google Analytics - Screen Named after the Animal picked up.
            GoogleAnalyticsV4.instance.LogScreen("Carring " + Animal.name);
        }
        else
        {
            PickupAnimal = false;
            Animal.InCheetahMouth = false;
            Animal.GetComponent<NavMeshAgent>().enabled = true;
            // On drop, the animal goes back under the Animals container and its agent is
            // re-enabled.
            Animal.transform.parent = GameManager.Instance.Animals.transform;

            GoogleAnalyticsV4.instance.LogScreen("Drop " + Animal.name);
        }

    }

    /// <summary>
    /// Moves every FamilyAI in the scene to the FamilyCall point and notifies each one. The Call
    /// button then refills 0.002 every 0.1 s, so 500 steps, about 50 seconds.
    /// </summary>
    public void Call()
    {
        anim.Play("Call");

        audio.PlayOneShot(AttackSound);

        FamilyAI[] FindFamilyAi = FindObjectsOfType<FamilyAI>();
        for (int i = 0; i < FindFamilyAi.Length; i++)
        {
            FindFamilyAi[i].PlayerCall();
            FindFamilyAi[i].transform.position = GameManager.Instance.FamilyCall.transform.position;
            FindFamilyAi[i].transform.rotation = GameManager.Instance.FamilyCall.transform.rotation;
        }

        GameManager.Instance.CallButton.GetComponent<Button>().interactable = false;
        GameManager.Instance.CallButton.fillAmount = 0;
        GameManager.Instance.CallButton.raycastTarget = false;

        // Reads Animal.name, so Animal must already be set by a trigger.
        GoogleAnalyticsV4.instance.LogScreen("Family Command Hunt " + Animal.name);

        StartCoroutine(FamilyCallTimer());
    }

    IEnumerator FamilyCallTimer()
    {
        while (GameManager.Instance.CallButton.fillAmount < 1)
        {
            GameManager.Instance.CallButton.fillAmount += 0.002f;
            yield return new WaitForSeconds(0.1f);
        }
        GameManager.Instance.CallButton.GetComponent<Button>().interactable = true;
        GameManager.Instance.CallButton.raycastTarget = true;
    }

    /// <summary>
    /// Adds StaminaRefillRate to both health and stamina. The drinking clip length plus 2 seconds
    /// sets how long the UI stays off.
    /// </summary>
    public void Drink()
    {
        StartCoroutine(HealthRefill(StaminaRefillRate, Health + StaminaRefillRate));
        StartCoroutine(StaminaRefill(StaminaRefillRate, Stamina + StaminaRefillRate, false));

        anim.Play("Drinking");

        //Note: Disables active camera script from overriding custom camera.
        Drinking = true;
        Camera.main.transform.root.GetComponent<AutoCam>().enabled = false;
        GameManager.Instance.Animate = true;
        GameManager.Instance.GUIGameplayOff(false);
        FindObjectOfType<ThirdPersonCheetahCharacter>().AnimatingCam = true;

        GameManager.Instance.DrinkButton.GetComponent<Button>().interactable = false;

        anim.Update(0);
        StartCoroutine(WhileEatingOrDrinking(anim.GetCurrentAnimatorClipInfo(0)[0].clip.length + 2));
    }

    /// <summary>
    /// Undoes everything Eat and Drink switched off: the GUI, the animating camera, AutoCam, the
    /// two action buttons and GameManager.Animate. In the Tutorial, finishing an eat also notifies
    /// the TutorialManager.
    /// </summary>
    IEnumerator WhileEatingOrDrinking(float EatingTime)
    {
        yield return new WaitForSeconds(EatingTime);

        if (Eating)
        {
            if(SceneManager.GetActiveScene().name == "Tutorial")
            {
                TutorialManager.Instance.AnimalIsEaten();
            }
        }

        Eating = false;
        Drinking = false;

        GameManager.Instance.GUIGameplayOn(false);
        FindObjectOfType<ThirdPersonCheetahCharacter>().AnimatingCam = false;
        Camera.main.transform.root.GetComponent<AutoCam>().enabled = true;
        GameManager.Instance.Eatbutton.GetComponent<Button>().interactable = true;
        GameManager.Instance.DrinkButton.GetComponent<Button>().interactable = true;
        GameManager.Instance.Animate = false;
    }

    /// <summary>
    /// Adds 8 × deltaTime per resume until Health reaches Limit or MaxHealth, then shows the total
    /// gained. Example: Drink at 50 health with a rate of 10 gives a limit of 60, reached in about
    /// 1.25 s with "+10 Health".
    /// </summary>
    public IEnumerator HealthRefill(float Refill, float Limit)
    {
        // Already full, so nothing is added and no text is shown.
        if (Health >= MaxHealth) // If player has max hitpoints.
        {
            StopCoroutine("HealthRefill");
            yield break;
        }

        while (Health < Limit) // Refills the players health over time.
        {
            // The cap is checked before adding, so health can pass MaxHealth by at most one step's
            // gain before stopping here.
            if (Health >= MaxHealth) // If health gives the player more health then he let him only gets max.
            {
                GameManager.Instance.FloatTextInfo("+" + IncreaseHealth.ToString("f0") + " Health", this.transform, HealthColor);
                IncreaseHealth = 0;
                StopCoroutine("HealthRefill");
                yield break;
            }

            Health += Time.deltaTime * 8;
            IncreaseHealth += Time.deltaTime * 8;
            HealthBar.value = Health;

            Healthtxt.text = Health.ToString("f0") + "/" + MaxHealth.ToString("f0");

            if (Health >= Limit)
            {
                GameManager.Instance.FloatTextInfo("+" + IncreaseHealth.ToString("f0") + " Health", transform, HealthColor);
                IncreaseHealth = 0;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Works like HealthRefill. When Attack is true, the one-second pause and the float text are
    /// skipped.
    /// </summary>
    public IEnumerator StaminaRefill(float Refill, float Limit, bool Attack)
    {
        if (Stamina >= MaxStamina) //If player has max StheraMina
        {
            StopCoroutine("StaminaRefill");
            yield break;
        }
        while (Stamina < Limit) // Refills the cheetahs stamina over time.
        {
            if (Stamina >= MaxStamina) // Checks if the the refill stat goes over max.
            {
                if (!Attack)
                {
                    yield return new WaitForSeconds(1);
                    GameManager.Instance.FloatTextInfo("+" + IncreaseStamina.ToString("f0") + " Stamina", transform, StaminaColor);
                }
                IncreaseStamina = 0;
                StopCoroutine("StaminaRefill");
                yield break;
            }

            Stamina += Time.deltaTime * 8; // Increases stamina every second.
            IncreaseStamina += Time.deltaTime * 8; // Tweak so stamina doesn't go over max.
            StaminaBar.value = Stamina; // Send value to stamina bar.

            Staminatxt.text = Stamina.ToString("f0") + "/" + MaxStamina.ToString("f0"); // String text to represent current value and max value of cheetahs stamina.

            if (Stamina >= Limit) // If stamina is full or above. 
            {
                // Once Limit is reached, a non-attack refill waits a second before showing the
                // gain. The loop condition then ends the coroutine.
                if (!Attack)
                {
                    yield return new WaitForSeconds(1);
                    GameManager.Instance.FloatTextInfo("+" + IncreaseStamina.ToString("f0") + " Stamina", transform, StaminaColor);
                }
                IncreaseStamina = 0; // Set stamina refill limit back to 0.
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Runs every physics step while a collider overlaps, so the button visibility tracks the
    /// current Animal continuously.
    /// </summary>
    private void OnTriggerStay(Collider AnimalInFront)
    {
        if (AnimalInFront.tag == "AI") // Tiggers if the player is close to the animal his hunting.
        {
            Animal = AnimalInFront.GetComponent<AnimalsAI>();

            // In the Tutorial the Call button is left as it is.
            if (SceneManager.GetActiveScene().name != "Tutorial")
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, so Call shows only when "Family"
                // has been stored as 1 and the prey is alive.
                if (!Animal.isDead && PlayerPrefs.GetInt("Family") == 1)
                {
                    GameManager.Instance.CallButton.gameObject.SetActive(true);
                }
                else
                {
                    GameManager.Instance.CallButton.gameObject.SetActive(false);
                }
            }
        }

        if (AnimalInFront.tag == "FamilyAITarget") // Tiggers if the player is close to the animal his dead.
        {
            if (PickupAnimal)
            {
                return;
            }

            // Uses the Animal stored by an earlier AI trigger. Eat shows only for prey that is
            // dead and not yet eaten.
            if (!Animal.Eated && Animal.isDead)
            {
                GameManager.Instance.Eatbutton.gameObject.SetActive(true);
                if (Animal.PickAble)
                {
                    GameManager.Instance.PickUpButton.gameObject.SetActive(true);

                    // The mouth anchor is placed at a per-species catch point, matched by exact
                    // GameObject name. Any other name leaves the anchor where it was.
                    if (Animal.name == "Gazelle")
                    {
                        GameManager.Instance.CheetahMouth.transform.position = GameManager.Instance.CatPointGaezelle.transform.position;
                        GameManager.Instance.CheetahMouth.transform.rotation = GameManager.Instance.CatPointGaezelle.transform.rotation;
                    }
                    else if (Animal.name == "Wolf")
                    {
                        GameManager.Instance.CheetahMouth.transform.position = GameManager.Instance.CatchPointWolf.transform.position;
                        GameManager.Instance.CheetahMouth.transform.rotation = GameManager.Instance.CatchPointWolf.transform.rotation;
                    }
                    else if (Animal.name == "Boar")
                    {
                        GameManager.Instance.CheetahMouth.transform.position = GameManager.Instance.CatchPointBoar.transform.position;
                        GameManager.Instance.CheetahMouth.transform.rotation = GameManager.Instance.CatchPointBoar.transform.rotation;
                    }
                    else if (Animal.name == "Rabbit")
                    {
                        GameManager.Instance.CheetahMouth.transform.position = GameManager.Instance.CatchPointRabbit.transform.position;
                        GameManager.Instance.CheetahMouth.transform.rotation = GameManager.Instance.CatchPointRabbit.transform.rotation;
                    }
                    else if (Animal.name == "Stag")
                    {
                        GameManager.Instance.CheetahMouth.transform.position = GameManager.Instance.CatchPointStag.transform.position;
                        GameManager.Instance.CheetahMouth.transform.rotation = GameManager.Instance.CatchPointStag.transform.rotation;
                    }
                }
                else
                {
                    // Outside the Tutorial, prey that cannot be picked up hides the pick-up
                    // button.
                    if (SceneManager.GetActiveScene().name != "Tutorial")
                    {
                        GameManager.Instance.PickUpButton.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                GameManager.Instance.Eatbutton.gameObject.SetActive(false);
                if (SceneManager.GetActiveScene().name != "Tutorial")
                {
                    GameManager.Instance.PickUpButton.gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "IsHome")
        {
            // Marks the cheetah as home; OnTriggerExit clears it.
            isHome = true;
        }
    }

    private void OnTriggerExit(Collider AnimalInFront)
    {
        if (AnimalInFront.tag == "AI") //Toggles off the Eat options below. 
        {
            // Leaving the prey's AI trigger hides Call outside the Tutorial.
            if (SceneManager.GetActiveScene().name != "Tutorial")
            {
                GameManager.Instance.CallButton.gameObject.SetActive(false);
            }
        }

        if (AnimalInFront.tag == "FamilyAITarget") //Toggles off the Eat options below. 
        {
            // Eat is always hidden on leaving. While carrying, the early return keeps the pick-up
            // button visible so the animal can be dropped.
            GameManager.Instance.Eatbutton.gameObject.SetActive(false);
            if (PickupAnimal)
            {
                return;
            }

            if (SceneManager.GetActiveScene().name != "Tutorial")
            {
                // Outside the Tutorial, the pick-up button stays visible only if the animal is
                // still marked as in the cheetah's mouth.
                if (Animal.InCheetahMouth)
                {
                    GameManager.Instance.PickUpButton.gameObject.SetActive(true);
                }
                else
                {
                    GameManager.Instance.PickUpButton.gameObject.SetActive(false);
                }
            }

        }

        if (AnimalInFront.tag == "IsHome")
        {
            isHome = false;
        }
    }
}
