/*
 * Applies the skin index saved under "Skin" to the shared CheetahSkin material at start;
 * PreviewSkin swaps the texture without saving it, and SkinChange restores the saved one.
 */
using UnityEngine;

public class SkinManager : MonoBehaviour {

    public static SkinManager Instance;
    public Material CheetahSkin;
    public Texture[] CheetahSkins;
    int Skin;


    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () {
        SkinChange();
	}
	
	public void SkinChange () {

        Skin = PlayerPrefs.GetInt("Skin");

        CheetahSkin.mainTexture = CheetahSkins[Skin];

        
	}

    public void PreviewSkin(int SkinPreview)
    {
        CheetahSkin.mainTexture = CheetahSkins[SkinPreview];
    }
}
