/*
 * Acts as a family member's attack hitbox: while a FamilyAITarget collider stays inside and the
 * linked FamilyAI is attacking, it plays the attack, turns and nudges the animal toward the
 * target's parent, and damages that parent's AnimalsAI by AttackPower. Each hit clears the local
 * Attacking flag, and Update re-arms it after FamilyAI.AttackInterval seconds.
 */
using UnityEngine;

public class FamilyAttack : MonoBehaviour {

	public GameObject Animal;
	private float AttackTimer;
	private bool Attacking = true;

	void Start () {
		AttackTimer = Animal.GetComponent<FamilyAI>().AttackInterval;

	}

	void Update () {

		if (!Attacking) {
			AttackTimer -= Time.deltaTime;
			if (AttackTimer <= 0) {
				Attacking = true;
				AttackTimer = Animal.GetComponent<FamilyAI>().AttackInterval;
			}
		}
	}

	void OnTriggerStay (Collider Player) {
		if (Player.tag == "FamilyAITarget" && Animal.GetComponent<FamilyAI>().Attacking && Attacking && !Player.transform.parent.GetComponent<AnimalsAI>().isDead) {
			Animal.GetComponent<FamilyAI>().Attack ();
			Animal.gameObject.transform.LookAt (Player.transform.parent.transform);
			Animal.transform.position = Vector3.MoveTowards(Animal.transform.position, Player.transform.parent.transform.position, Time.deltaTime);
			Player.transform.parent.GetComponent<AnimalsAI>().Damage(Animal.GetComponent<FamilyAI>().AttackPower);
			Animal.transform.position = Vector3.MoveTowards(Animal.transform.position, Player.transform.position, Time.deltaTime * 5);
			Attacking = false;
		}

	}

}
