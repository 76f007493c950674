/*
 * Sends an animal that enters this waypoint's trigger on to another waypoint, and redirects family
 * members only while the player is home.
 */
using UnityEngine;

public class AIWayPoints : MonoBehaviour
{
	void OnTriggerEnter(Collider Other)
	{
		if(Other.tag == "AI")
		{
			Other.GetComponent<AnimalsAI>().NewTarget(gameObject);
			print ("Enter" + Other.name);
		}
		else if (Other.tag == "Family" && FindObjectOfType<CheetahController>().isHome)
		{
			Other.GetComponent<FamilyAI>().NewTarget(gameObject);
			print ("Enter" + Other.name);
		}
	}
}
