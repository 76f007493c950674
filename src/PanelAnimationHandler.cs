/*
 * Hides the panel it sits on once the Animator's starting clip has played through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelAnimationHandler : MonoBehaviour
{
    void OnEnable()
    {
        // Evaluating the Animator with zero time fills in layer 0's clip info this frame.
        this.GetComponent<Animator>().Update(0);
        AnimatorClipInfo[] CurrentClipInfo = this.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0);
        StartCoroutine(PanelOff(CurrentClipInfo[0].clip.length));
    }

    IEnumerator PanelOff(float Time)
    {

        yield return new WaitForSeconds(Time);
        this.gameObject.SetActive(false);

    }

}
