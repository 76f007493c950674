using UnityEngine;
using UnityEngine.UI;

public class Fading : MonoBehaviour
{
    public static Fading Instance;

    public Image FadeImage;         //Full Screen Black Image
    public float FadeSpeed = 1f;    //Full Fade In One Second

    int FadeDir = -1;               //1 Fade In To Black, -1 Fade Out
    float Alpha;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        Alpha = Mathf.Clamp01(Alpha + FadeDir * FadeSpeed * Time.deltaTime);

        FadeImage.color = new Color(0, 0, 0, Alpha);
        FadeImage.enabled = Alpha > 0;
    }

    public void BeginFade(int Direction)
    {
        FadeDir = Direction;
    }
}
