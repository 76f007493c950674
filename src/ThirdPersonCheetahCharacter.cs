/*
 * Turns a move vector into rigidbody velocity and animator parameters, using components cached in
 * Start. Move counts as grounded only at height 0.01 or below and drops all input while
 * AnimatingCam is set. It caps the move length at 1 and faces the move's flat direction, so
 * velocity is forward times that length times RunSpeed (when a CheetahController's Run is set) or
 * WalkSpeed: move (0,0,0.5) while walking gives 2. Vertical velocity is kept, except that a
 * grounded jump without crouching sets it to JumpPower.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Animator))]
public class ThirdPersonCheetahCharacter : MonoBehaviour
{
    public float WalkSpeed = 4f;
    public float RunSpeed = 12f;
    public float JumpPower = 5f;

    [HideInInspector]
    public bool AnimatingCam;       //While Eating Or Drinking The Cheetah Stands Still

    Rigidbody m_Rigidbody;
    Animator m_Animator;
    CheetahController m_Controller;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();
        m_Controller = GetComponent<CheetahController>();
    }

    public void Move(Vector3 move, bool crouch, bool jump)
    {
        bool grounded = transform.position.y <= 0.01f;

        if (AnimatingCam)
        {
            move = Vector3.zero;
            jump = false;
        }

        if (move.magnitude > 1f)
        {
            move.Normalize();
        }

        if (move != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(new Vector3(move.x, 0, move.z));
        }

        float speed = (m_Controller != null && m_Controller.Run) ? RunSpeed : WalkSpeed;
        Vector3 velocity = transform.forward * speed * move.magnitude;
        velocity.y = m_Rigidbody.velocity.y;

        if (jump && grounded && !crouch)
        {
            velocity.y = JumpPower;
        }

        m_Rigidbody.velocity = velocity;

        m_Animator.SetFloat("Forward", move.magnitude);
        m_Animator.SetBool("Crouch", crouch);
        m_Animator.SetBool("OnGround", grounded);
    }
}
