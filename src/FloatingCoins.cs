/*
 * Glides a coin pop-up toward GameManager's CoinsLerp point and destroys it when the clip playing
 * on layer 0 at Start has finished.
 */
using UnityEngine;

public class FloatingCoins : MonoBehaviour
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
        if(StartLerp)
        {
            // Each frame covers a 2 × deltaTime share of the remaining gap, so the pop-up slows as
            // it nears the target.
            transform.position = Vector3.Lerp(transform.position, GameManager.Instance.CoinsLerp.transform.position, Time.deltaTime * 2);
        }      
    }
}
