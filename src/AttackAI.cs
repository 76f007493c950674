/*
 * Gives an animal a hit cooldown: while the player stays in this trigger and the animal is
 * attacking, one hit lands, and further hits wait AttackInterval seconds, e.g. at most one every 2
 * s by default.
 */
using UnityEngine;


public class AttackAI : MonoBehaviour
{
	public GameObject Animal;
	private float AttackTimer;
	private bool Attacking = true;


	void Start()
	{
		AttackTimer = Animal.GetComponent<AnimalsAI>().AttackInterval;

	}

	void Update()
	{
		if (!Attacking)
		{
			AttackTimer -= Time.deltaTime;
			if (AttackTimer <= 0)
			{
				Attacking = true;
				AttackTimer = Animal.GetComponent<AnimalsAI>().AttackInterval;
			}
		}

	}

	void OnTriggerStay(Collider Player)
	{
		
		if (Player.tag == "Player" && Animal.GetComponent<AnimalsAI>().Attacking && Attacking && !Animal.GetComponent<AnimalsAI>().PlayerController.isDead)
		{
			Animal.GetComponent<AnimalsAI>().Attack();
			Animal.gameObject.transform.LookAt(Player.transform);
			Player.GetComponent<CheetahController>().Damage(Animal.GetComponent<AnimalsAI>().AttackPower);
			// Each hit also pulls the animal up to 5 * deltaTime units toward the player.
			Animal.transform.position = Vector3.MoveTowards(Animal.transform.position, Player.transform.position, Time.deltaTime * 5);
			Attacking = false;
		}
	}

}
