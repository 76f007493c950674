/*
 * Drives a wild animal that rests, walks to random children of the "AIWayoints" object or eats,
 * and rolls a new activity whenever StateChangeTimer expires. Player triggers show its health UI,
 * hold it in place while it attacks and make it flee once the player leaves. At zero Health it
 * dies, completes matching quests and turns off its solid colliders. Once Eated is set, it sinks
 * and, after ReviveInterval, respawns at a random waypoint with full health.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using TMPro;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(NavMeshAgent))]
public class AnimalsAI : MonoBehaviour
{
	public Transform target;
	public bool PickAble;
	public bool InCheetahMouth;
	public Sprite AnimalsSprite;
	public Sprite QuestAnimalSprite;
	public Transform path;
	public List<Transform> nodes;
	public bool Walking, Runing, Eating, Resting, Attacking, isDead, Eated;
	public float Health = 100.0f;
	public float AttackPower = 5f;
	public int Level = 10;
	public int Coins = 10;
	public int Xp = 100;
	public bool TimeStarts = true;

	public float StateChangeInterval = 60f;

	[Header("Timer")]

	[Space(10)]

	public float StateChangeTimer;

	public float AttackInterval = 2f;

	/// <summary>
	/// CalmDownInterval is how many seconds the animal flees after the player leaves, and
	/// CalmDownTimer counts down only while Runing is set.
	/// </summary>
	public float CalmDownInterval = 10f, CalmDownTimer;
	public float ReviveInterval = 10f, ReviveTimer;
	public float BuriedEffectInterval = 5f;

	public ParticleSystem Blood;
	public ParticleSystem Rocks;

	public AudioClip AnimalSound;
	private AudioSource audio;

	NavMeshAgent AgentAI;
	Animator anim;
	TextMeshProUGUI test;

	int CurrentNode;
	Transform[] pathTransforms;
	float MaxHealth;

	GameObject Player;
	[HideInInspector] public CheetahController PlayerController;
	public GameObject LockOn;

	private Vector3 m_GroundNormal;
	float m_GroundCheckDistance = 1f;

	void Start()
	{

		// Keeps the inspector Health as the value restored on revive and as the denominator of the
		// health text.
		MaxHealth = Health;
		test = GetComponentInChildren<TextMeshProUGUI>();
		StateChangeTimer = StateChangeInterval;
		CalmDownTimer = CalmDownInterval;
		ReviveTimer = ReviveInterval;
		isDead = false;
		Eated = false;
		Player = GameObject.FindGameObjectWithTag("Player");
		audio = GetComponent<AudioSource>();

		PlayerController = FindObjectOfType<CheetahController>();
		AgentAI = GetComponent<NavMeshAgent>();
		anim = GetComponent<Animator>();
		Activities();
		GetWaypoints();
		NewTarget();

	}
	void FixedUpdate()
	{
		// The flags are cleared every step while dead, including the two seconds after Revive, so
		// a revived animal idles until StateChangeTimer next expires.
		if(isDead)
		{
			Runing = false;
			Eating = false;
			Resting = false;
			Walking = false;
			Attacking = false;

			if(Eated)
			{
				AgentAI.enabled = false;
				// The agent is disabled first so the position can be moved by hand; each step
				// sinks by 0.1 times the step, e.g. 0.002 units at a 0.02 s fixed step.
				transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, transform.localPosition.y - 0.1f, transform.localPosition.z), Time.deltaTime);				
				ReviveTimer -= Time.deltaTime;
				if(ReviveTimer <= 0)
					Revive();
			}

		}
		else
		{
			Movement();
		}
	}
	void Offence()
	{
		// Stops the agent and clears the movement animations so the attack clips play where the
		// animal stands.
		if (Attacking && !PlayerController.isDead)
		{
			Runing = false;
			Eating = false;
			Resting = false;
			Walking = false;
			anim.SetBool("IsResting", false);
			anim.SetBool("IsWalking", false);
			anim.SetBool("IsEating", false);
			anim.SetBool("IsRuning", false);
			AgentAI.isStopped = true;
			AgentAI.velocity = Vector3.zero;

		}
	}
	void Movement()
	{
		// While attacking, Movement leaves the agent exactly as Offence or Attack set it.
		if (Attacking)
		{
			return;

		}
		if (Runing && !isDead)
		{
			if (AgentAI.velocity != Vector3.zero)
			{
				anim.SetBool("IsRuning", true);
			}
			else
			{
				anim.SetBool("IsRuning", false);
			}
			anim.SetBool("IsResting", false);
			anim.SetBool("IsWalking", false);
			anim.SetBool("IsEating", false);
			AgentAI.SetDestination(target.position);
			AgentAI.isStopped = false;
			AgentAI.speed = 5f;
			// Fleeing heads for the current target at speed 5; after CalmDownInterval seconds it
			// stops and rolls a new activity.
			CalmDownTimer -= Time.deltaTime;
			if (CalmDownTimer <= 0)
			{
				Runing = false;
				anim.SetBool("IsRuning", false);
				CalmDownTimer = CalmDownInterval;
				Activities();
			}



		}
		else
		{
			// TimeStarts is cleared before calling Activities, which sets it again and resets the
			// timer, so the countdown restarts every cycle.
			if (TimeStarts)
			{
				StateChangeTimer -= Time.deltaTime;
				if (StateChangeTimer <= 0)
				{
					TimeStarts = false;
					Activities();
				}
			}
			if (Walking)
			{
				if (AgentAI.velocity != Vector3.zero)
				{
					anim.SetBool("IsWalking", true);
				}
				else
				{
					anim.SetBool("IsWalking", false);
				}
				anim.SetBool("IsEating", false);
				anim.SetBool("IsResting", false);
				AgentAI.SetDestination(target.position);
				AgentAI.isStopped = false;
				AgentAI.speed = 1.5f;
			}
			else if (Eating)
			{
				{
					anim.SetBool("IsEating", true);

				}
				anim.SetBool("IsWalking", false);
				anim.SetBool("IsResting", false);
				AgentAI.isStopped = true;
			}
			else if (Resting)
			{
				{
					anim.SetBool("IsResting", true);

				}
				anim.SetBool("IsWalking", false);
				anim.SetBool("IsEating", false);
				AgentAI.isStopped = true;

			}
			else 
			{
				anim.SetBool("IsResting", false);
				anim.SetBool("IsWalking", false);
				anim.SetBool("IsEating", false);
				AgentAI.isStopped = true;
			}
		}
	}
	public void Activities()
	{
		// Integer Random.Range excludes its upper bound, so the roll is 1, 2 or 3 with equal odds,
		// and every call restarts the activity countdown.
		int randomNum = Random.Range(1, 4);

		if (randomNum == 1)
		{
			Resting = true;
			Walking = false;
			Eating = false;

		}
		else if (randomNum == 2)
		{
			Walking = true;
			Resting = false;
			Eating = false;

		}

		else if (randomNum == 3)
		{
			Eating = true;
			Walking = false;
			Resting = false;
		}
		else
		{
			Activities();
		}
		StateChangeTimer = StateChangeInterval;
		TimeStarts = true;
	}

	void GetWaypoints()
	{
		path = GameObject.Find("AIWayoints").transform;
		// GetComponentsInChildren includes the root itself, which the loop filters out so that
		// nodes holds only the waypoints.
		pathTransforms = path.GetComponentsInChildren<Transform>();
		nodes = new List<Transform>();

		for (int i = 0; i < pathTransforms.Length; i++)
		{
			if (pathTransforms[i] != path.transform)
			{
				nodes.Add(pathTransforms[i]);
			}
		}
	}

	public void NewTarget()
	{
		// Picks any of the waypoints in nodes; e.g. 5 waypoints give an index from 0 to 4.
		CurrentNode = Random.Range(0, nodes.Count);
		target = nodes[CurrentNode].transform;
	}

	public void NewTarget(GameObject obj)
	{
		CurrentNode = Random.Range(0, nodes.Count);
		// Rolls again when it lands on the waypoint just reached, so the animal always heads for a
		// different node.
		if (obj == nodes[CurrentNode].gameObject)
		{
			NewTarget(obj);
		}
		else target = nodes[CurrentNode].transform;
	}

	public void Attack()
	{

		if (PlayerController.isDead)
		{
			anim.SetBool("IsRuning", false);
			Attacking = false;
			Activities();

		}
		else
		{
			Attacking = true;

			int AttackNum = Random.Range(1, 3);
			if (AttackNum == 1)
			{
				anim.Play("Attack1");

			}
			else if (AttackNum == 2)
			{
				anim.Play("Attack2");

			}
		}
		// Skips the cry while the AudioSource is already playing, so repeated hits do not stack
		// sounds.
		if(!audio.isPlaying)
			audio.PlayOneShot(AnimalSound);

	}

	public void Damage(float Damage)
	{
		Blood.Play();
		Health = Health - Damage;
		GameManager.Instance.FloatTextInfo("-" + Damage.ToString(), transform, Color.green);
		GameManager.Instance.AnimalHealthBar.value = Health;
		GameManager.Instance.AnimalHealthTxt.text = Health.ToString("f0") + "/" + MaxHealth.ToString("f0");

		// Death is triggered at zero or below, since Health can go negative.
		if (Health <= 0)
		{
			isDead = true;
			anim.Play("Death");
			QuestCheck();
			CollidersOff();

			LockOn.SetActive(false);
			audio.PlayOneShot(AnimalSound);
			GameManager.Instance.FamilyCallBack();
			GameManager.Instance.AnimalHealthBar.gameObject.SetActive(false);

			if (SceneManager.GetActiveScene().name == "Tutorial")
			{
				TutorialManager.Instance.AnimalIsDead();
			}
		}
		else
		anim.Play("Hit");

	}

	void QuestCheck()
	{
		for (int i = 0; i < QuestsManager.Instance.QuestsRoot.transform.childCount; i++)
		{
			// Compares the GameObject name with each quest's AnimalName and completes every quest
			// that matches.
			if (name == QuestsManager.Instance.QuestsRoot.transform.GetChild(i).GetComponent<Quests>().AnimalName)
			{
				QuestsManager.Instance.QuestsRoot.transform.GetChild(i).GetComponent<Quests>().CompleteQuest();
			}
		}
	}

	public void StartBuried()
	{
		StartCoroutine(Buried());
	}

	IEnumerator Buried()
	{

		yield return new WaitForSeconds(BuriedEffectInterval);
		Rocks.Play();
	}
	void Revive()
	{
		Eated = false;
		AgentAI.enabled = true;
		CurrentNode = Random.Range(0, nodes.Count);
		transform.position = nodes[CurrentNode].position;

		Activities();
		Health = MaxHealth;
		CollidersOn();
		anim.SetBool("IsRevive", true);
		ReviveTimer = ReviveInterval;
		// isDead stays true during the revive animation and is cleared by Relife two seconds
		// later.
		StartCoroutine(Relife());
	}
	public void CollidersOn()
	{
		BoxCollider[] cols = transform.GetComponentsInChildren<BoxCollider>();
		for(int i = 0; i< cols.Length; i++)
		{
			// Only solid box colliders are switched; trigger colliders stay on, so waypoint and
			// player triggers keep firing on a dead animal.
			if(!cols[i].isTrigger)
			cols[i].enabled = true;
		}
	}
	public void CollidersOff()
	{
		BoxCollider[] cols = transform.GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < cols.Length; i++)
		{
			if (!cols[i].isTrigger)
				cols[i].enabled = false;
		}
	}
	IEnumerator Relife()
	{
		
		yield return new WaitForSeconds(2f);
		anim.SetBool("IsRevive", false);
		isDead = false;

	}

	void OnTriggerEnter(Collider Player)
	{
		if (Player.gameObject.tag == "Player" && !isDead)
		{
			
			GameManager.Instance.AnimalHealthBar.gameObject.SetActive(true);
			if (SceneManager.GetActiveScene().name != "Tutorial")
			{
				GameManager.Instance.Shop.SetActive(false);
				GameManager.Instance.SpecialOffer.SetActive(false);
			}
			GameManager.Instance.AnimalHealthTxt.text = Health.ToString("f0") + "/" + MaxHealth.ToString("f0");
			GameManager.Instance.AnimalHealthBar.maxValue = MaxHealth;
			GameManager.Instance.AnimalHealthBar.value = Health;
			GoogleAnalyticsV4.instance.LogScreen("Encounter " + gameObject.name);
			LockOn.SetActive(true);
		}
	}

	void OnTriggerStay(Collider Player)
	{
		if (Player.gameObject.tag == "Player" && !isDead)
		{
			GameManager.Instance.AnimalImage.sprite = AnimalsSprite;
			// Runs every physics step the player stays inside, keeping the animal stopped while it
			// is attacking.
			Offence();

		}

	}
	void OnTriggerExit(Collider Player)
	{
		if (Player.gameObject.tag == "Player" && !isDead)
		{
			// Leaving a live animal starts it fleeing toward its current target; Activities also
			// sets the walk, rest or eat state that resumes once it calms down.
			Runing = true;
			Activities();
			Attacking = false;
			LockOn.SetActive(false);
			if (SceneManager.GetActiveScene().name != "Tutorial")
			{
				GameManager.Instance.Shop.SetActive(true);
				GameManager.Instance.SpecialOffer.SetActive(true);
			}
			GameManager.Instance.AnimalHealthBar.gameObject.SetActive(false);
		}
		else if (Player.gameObject.tag == "Player" && isDead)
		{
			// For a dead animal, only the shop panels are restored, and only outside the tutorial.
			if (SceneManager.GetActiveScene().name != "Tutorial")
			{
				GameManager.Instance.Shop.SetActive(true);
				GameManager.Instance.SpecialOffer.SetActive(true);
			}

		}


	}
	
}
