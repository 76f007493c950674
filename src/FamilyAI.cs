/*
 * Drives a family member with a NavMeshAgent and Animator, switching between walking, resting,
 * running, attacking and staying with the player. OnEnable runs before Start, so PlayerController
 * and AttackPower are ready when Start gathers waypoints and, at home, picks an activity and
 * waypoint. Each physics step Movement chases target at RunSpeed when Runing, or else counts
 * StateChangeTimer down to reroll walking or resting. Trigger callbacks set these flags when the
 * animal reaches home, meets the player or meets a FamilyAITarget.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]

public class FamilyAI : MonoBehaviour {

	public Transform target;
	public Transform EatPos;

	public Transform path;

	public List<Transform> nodes;

	public float WalkSpeed = 1.5f;
	public float RunSpeed = 15f;
	public float AttackPower = 1f;

	public bool Walking;
	public bool Runing;
	public bool Resting;
	public bool Attacking;
	public bool Family;
	public bool CanEat;


	/// <summary>
	/// While TimeStarts is true, Movement subtracts frame time from StateChangeTimer; at zero
	/// Activities rerolls the state and resets the timer to StateChangeInterval (60 seconds by
	/// default).
	/// </summary>
	public bool TimeStarts = true;
	public float StateChangeInterval = 60f;
	[Header("Timer")]
	[Space(10)]
	public float StateChangeTimer;
	public float AttackInterval = 2f;

	public ParticleSystem Blood;
	public AudioClip AnimalSound;

	private NavMeshAgent AgentAI;
	private Animator anim;

	private int CurrentNode;
	private Transform[] pathTransforms;
	private GameObject Player;

	[HideInInspector]
	public CheetahController PlayerController;
	private AudioSource audio;
	public bool Call;
	private int Power;

	void Start () {

		StateChangeTimer = StateChangeInterval;

		CanEat = true;

		Player = GameObject.FindGameObjectWithTag("Player");
		audio = GetComponent<AudioSource>();
		AgentAI = GetComponent<NavMeshAgent>();
		anim = GetComponent<Animator>();

		GetWaypoints ();

		if (PlayerController.isHome) {
			Activities ();
			NewTarget ();
		}



	}


	void OnEnable(){
		PlayerController = FindObjectOfType<CheetahController>();
		// Reads the level saved under this object's name plus "Power", defaulting to 2, and writes
		// it back so the key exists for AttackPowerUpdate to raise.
		Power = PlayerPrefs.GetInt(name + "Power", 2);
		PlayerPrefs.SetInt(name + "Power", Power);
		AttackPower = Power;

		// Away from home the animal immediately runs after the Player-tagged object.
		if (!PlayerController.isHome) {
			Runing = true;
			target = GameObject.FindGameObjectWithTag("Player").transform;
		}
		print ("Family");
	}

	void FixedUpdate () {
		Movement ();
	}

	void Offence () {
		if (Attacking && !PlayerController.Animal.isDead) {
			Runing = false;
			Resting = false;
			Walking = false;
			anim.SetBool ("IsResting", false);
			anim.SetBool ("IsWalking", false);
			anim.SetBool ("IsRuning", false);
			// Stopping the agent halts path following, and zeroing velocity removes leftover
			// motion so the animal stands still at once.
			AgentAI.isStopped = true;
			AgentAI.velocity = Vector3.zero;
		}
	}

	void FamilyTime () {
		if (Family && !PlayerController.isDead) {
			Runing = false;
			Resting = false;
			Walking = false;
			anim.SetBool ("IsResting", false);
			anim.SetBool ("IsWalking", false);
			anim.SetBool ("IsRuning", false);
			AgentAI.isStopped = true;
			AgentAI.velocity = Vector3.zero;
		}
	}


	void Movement () {

		// While attacking, staying with the player or unable to eat, the agent is left as those
		// states set it.
		if (Attacking || Family || !CanEat)
			return;

		if (Runing) {
			anim.SetBool ("IsResting", false);
			anim.SetBool ("IsWalking", false);

			if (AgentAI.velocity != Vector3.zero) {
				anim.SetBool ("IsRuning", true);
			} else {
				anim.SetBool ("IsRuning", false);
			}


			AgentAI.SetDestination (target.position);
			AgentAI.isStopped = false;
			AgentAI.speed = (RunSpeed);

		} else {
			anim.SetBool ("IsRuning", false);
			if (TimeStarts) {
				StateChangeTimer -= Time.deltaTime;
				if (StateChangeTimer <= 0) {
					TimeStarts = false;
					Activities ();
				}
			}
			if (Walking) {
				if (AgentAI.velocity != Vector3.zero)
					anim.SetBool ("IsWalking", true);
				else
					anim.SetBool ("IsWalking", false);
				
				anim.SetBool ("IsResting", false);

				AgentAI.SetDestination (target.position);
				AgentAI.isStopped = false;
				AgentAI.speed = (WalkSpeed);




			} else if (Resting) {
				anim.SetBool ("IsResting", true);
				anim.SetBool ("IsWalking", false);
				AgentAI.isStopped = true;

			} 
			else {
				anim.SetBool ("IsResting", false);
				anim.SetBool ("IsWalking", false);
				AgentAI.isStopped = true;
			}
		}
	}

	void Activities () {

		// The int overload of Random.Range excludes 10, so rndm is 1 to 9: a 1 in 9 chance of
		// resting, otherwise walking.
		int rndm = Random.Range (1, 10);

		if (rndm == 1) {
			Resting = true;
			Walking = false;
		} else if (rndm == 2 | rndm == 3 | rndm == 4 | rndm == 5 | rndm == 6 | rndm == 7 | rndm == 8 | rndm == 9) {
			Walking = true;
			Resting = false;
		} else {
			Activities ();
		}

		StateChangeTimer = StateChangeInterval;
		TimeStarts = true;
	}

	void GetWaypoints () {
		path = GameObject.Find ("FamilyAIWayoints").transform;
		// GetComponentsInChildren includes the parent itself, which the loop filters out so nodes
		// holds only the waypoints.
		pathTransforms = path.GetComponentsInChildren<Transform>();
		nodes = new List<Transform>();

		for (int i = 0; i < pathTransforms.Length; i++) {
			if (pathTransforms[i] != path.transform) {
				nodes.Add (pathTransforms[i]);
			}
		}
	}

	public	void NewTarget () {
		CurrentNode = Random.Range (0, nodes.Count);
		target = nodes [CurrentNode].transform;
	}

	public	void NewTarget (GameObject obj) {
		CurrentNode = Random.Range (0, nodes.Count);
		// Rerolls recursively until the chosen waypoint's GameObject differs from obj.
		if (obj == nodes [CurrentNode].gameObject)
			NewTarget (obj);
		else
			target = nodes [CurrentNode].transform;
	}

	/// <summary>
	/// Sends the animal running after the player's Animal; Call makes the Player trigger handlers
	/// ignore contact until PlayerCallBack clears it.
	/// </summary>
	public void PlayerCall () {
		target = PlayerController.Animal.transform;
		Runing = true;
		Family = false;
		Call = true;
	}

	public void AttackPowerUpdate () {
		// Raises the level by one up to a cap of 12, saving it under the same key OnEnable reads.
		if (AttackPower < 12) {
			AttackPower++;
			PlayerPrefs.SetInt (name + "Power", Mathf.RoundToInt (AttackPower));
			GameManager.Instance.FloatTextInfo ("Family Level Up", GameObject.FindGameObjectWithTag ("Player").transform, Color.white);
		}
	}

	public	void PlayerCallBack () {
		target = PlayerController.transform;
		Runing = true;
		Call = false;
		Attacking = false;
	}

	public void Attack () {

		if (PlayerController.isDead) {
			anim.SetBool ("IsRuning", false);
			Attacking = false;
			Activities ();
		} else {
			Attacking = true;
			int rndm = Random.Range (1, 10);
			// With rndm from 1 to 9, four values pick Attack1 (4 in 9) and the other five pick
			// Attack2.
			if (rndm == 1 | rndm == 3 | rndm == 5 | rndm == 7)
				anim.Play ("Attack1");
			else
				anim.Play ("Attack2");
		}

		if (!audio.isPlaying) {
			audio.PlayOneShot (AnimalSound);
		}
	}

	public void Damage(float Damage) {
		Blood.Play ();
		GameManager.Instance.FloatTextInfo ("Help", this.transform, Color.green);
		anim.Play ("Hit");
	}


	void OnTriggerEnter (Collider Player) {
		// Reaching the home trigger while the player is home ends any run and resumes wandering
		// toward a random waypoint.
		if (Player.gameObject.tag == "IsHome" && PlayerController.isHome) {
			Runing = false;
			Activities ();
			NewTarget ();
			AgentAI.velocity = Vector3.zero;

		}

		// Enters attack mode and freezes via Offence; PlayerCall sets a run toward the player's
		// Animal, but Movement keeps skipping until OnTriggerExit clears Attacking.
		if (Player.gameObject.tag == "FamilyAITarget" && !PlayerController.Animal.isDead) {
			AgentAI.velocity = Vector3.zero;
			Attacking = true;
			Offence ();
			PlayerCall ();
		}

	}

	void OnTriggerStay (Collider Player) {
		// While not called, staying near the player stops the animal via FamilyTime and, if it can
		// eat, turns it to face the player each physics step.
		if (Player.gameObject.tag == "Player" && !Call) {
			if (CanEat)
				this.transform.LookAt (Player.transform);
			Family = true;
			FamilyTime ();
		}

	}

	/// <summary>
	/// Restores CanEat after a ten second wait, letting Movement run again.
	/// </summary>
	IEnumerator CanEatAgain () {

		yield return new WaitForSeconds (10.0f);
		CanEat = true;
	}

    	void OnTriggerExit (Collider Player) {
		// Leaving the player resumes wandering at home, or resumes running toward target
		// elsewhere.
		if (Player.gameObject.tag == "Player" && !Call) {
			if (PlayerController.isHome) {
				Activities ();
			} else {
				Runing = true;
			}
			Family = false;

		}

		// When a FamilyAITarget leaves range, the animal chases that collider's transform with
		// Attacking cleared so Movement drives it again.
		if (Player.gameObject.tag == "FamilyAITarget" && !PlayerController.Animal.isDead) {
			target = Player.transform;
			Attacking = false;
			Runing = true;
		}


	}


}
