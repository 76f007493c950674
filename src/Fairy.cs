/*
 * Keeps a guide fairy hovering above ground tagged Terrain, and while ShowTheWay is set and the
 * player stays in its trigger, moves it toward Target, faster when the player runs.
 */
using UnityEngine;

public class Fairy : MonoBehaviour
{
    public static Fairy Instance;

    public float GroundDistance;
    public float FloatStrenght;
    public float RandomRotationStrenght;

    Rigidbody rb;

    public Transform Target;

    CheetahController Controller;
    [HideInInspector]
    public bool ShowTheWay;

    int speed = 10; 

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        Controller = FindObjectOfType<CheetahController>();
    }

    // Update is called once per frame
    void Update()
    {
        //Float
        RaycastHit hit;

        // Casts down from just above the pivot for GroundDistance; while terrain is within that
        // range, upward force is added every frame, so the fairy bobs around that height.
        if (Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, out hit ,GroundDistance))
        {
            if(hit.transform.gameObject.tag == "Terrain")
            {
                rb.AddForce(Vector3.up * FloatStrenght);
            }  
        }       
    }

    void OnTriggerStay(Collider Player)
    {
        if(Player.tag == "Player" && ShowTheWay == true)
        {
            // Moves toward Target at 20 units per second while the player runs, and at 2
            // otherwise.
            if(Controller.Run == true)
            {
                speed = 20;
            }
            else
            {
                speed = 2;
            }
            transform.position = Vector3.MoveTowards(transform.position, Target.position, Time.deltaTime * speed);
        }
    }
}
