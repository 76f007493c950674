/*
 * Glides a beef pop-up toward GameManager's BeefLerp point and destroys it when the clip playing
 * on layer 0 at Start has finished.
 */
using UnityEngine;

public class FloatingBeef : MonoBehaviour
{
    Animator anim;
    bool StartLerp;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);
        Destroy(this.gameObject, clipInfo[0].clip.length);
        StartLerp = true;
    }
    private void Update()
    {
        if (StartLerp)
        {
            // Each frame covers a 2 × deltaTime share of the remaining gap, so the pop-up slows as
            // it nears the target.
            transform.position = Vector3.Lerp(transform.position, GameManager.Instance.BeefLerp.transform.position, Time.deltaTime * 2);
        }
    }
}
