/*
 * Shows a text pop-up whose text and color are set by SetTextInfo, and destroys it once the clip
 * playing on layer 0 at Start ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    public Animator anim;
    public Text FloatText;
    // Start is called before the first frame update
    void Start()
    {
        AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);
        Destroy(this.gameObject, clipInfo[0].clip.length);
    }

    public void SetTextInfo(string text, Color color)
    {
        FloatText.text = text;
        FloatText.color = color;
    }
}
