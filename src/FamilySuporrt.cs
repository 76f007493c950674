/*
 * When the player enters this trigger, every FamilyAI in the scene is set running and given the
 * player's transform as its target.
 */
using UnityEngine;

public class FamilySuporrt : MonoBehaviour
{
    void OnTriggerEnter(Collider Player)
    {
        if(Player.tag == "Player")
        {
            FamilyAI[] Animals = FindObjectsOfType<FamilyAI>();
            for (int i = 0; i < Animals.Length; i++)
            {
                Animals[i].Runing = true;
                Animals[i].target = Player.transform;
            }     
        }
    }
}
