/*
 * Deals the root CheetahController's AttackPower to a living AI-tagged collider in this trigger
 * while the controller attacks. The local Attacking flag is the per-hit cooldown: each hit clears
 * it, and Update re-arms it after AttackInterval seconds.
 */
using UnityEngine;

public class AttackCheetah : MonoBehaviour {

	private float AttackTimer;
	private float AttackInterval = 1.0f;
	private bool Attacking = true;

	void Start () {
		AttackTimer = AttackInterval;

	}

	void Update () {

		if (!Attacking) {
			AttackTimer -= Time.deltaTime;
			if (AttackTimer <= 0) {
				Attacking = true;
				AttackTimer = AttackInterval;
			}
		}
	}

	void OnTriggerStay (Collider AI) {
		if (AI.tag == "AI" && transform.root.GetComponent<CheetahController>().Attacking && Attacking && !transform.root.GetComponent<CheetahController>().isDead && !AI.GetComponent<AnimalsAI>().isDead) {
			AI.GetComponent<AnimalsAI>().Damage(transform.root.GetComponent<CheetahController>().AttackPower);
			Attacking = false;
		}

	}

}
