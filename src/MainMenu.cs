/*
 * Runs the main menu. On start it reapplies the graphics preset saved under the "Quality" key. The
 * three graphics buttons switch and save a preset, Play opens the tutorial or the gameplay scene
 * behind a loading screen, and two buttons open configured URLs. QualitySave and QualitySetting
 * must stay in step, because the saved key value and the Unity quality level index run in opposite
 * order for the low and medium presets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Water;

public class MainMenu : MonoBehaviour
{
    public GameObject Loading;
    public Terrain Ground;
    public string MoreAppsLink;
    public string RateItLink;
    public Button[] GraphicButtons;
    public Sprite[] GraphicButtonSprite;
    void Start ()
    {
        QualitySave();
    }
    void Update ()
    {
    }
    public void PlayGame()
    {
        // An unset "Tutorial" key reads as 0, so a first run goes to the tutorial scene; any other
        // value goes straight to gameplay.
        if(PlayerPrefs.GetInt("Tutorial") == 0)
            StartCoroutine(Loadings("Tutorial"));
        else
            StartCoroutine(Loadings("Gameplay"));
    }
    IEnumerator Loadings(string levelName)
    {
        Loading.SetActive(true);
        yield return new WaitForSeconds(2);
        // Ads are involved only when the "isAdsoff" key is 0 and the target is not the tutorial.
        // In that case this coroutine does not call LoadScene itself and passes the level name to
        // AdsHandler instead.
        if (PlayerPrefs.GetInt("isAdsoff") == 0 && levelName != "Tutorial")
        {
            AdsHandler.Instance.LoadAds(levelName);
        }
        else
        {
            SceneManager.LoadScene(levelName);
        }
    }
    /// <summary>
    /// Maps the saved key to a preset: 2 is medium with quality level 0, 1 is high with level 1,
    /// and 0, which is also the unset default, is low with level 2. Only the selected button's
    /// sprite changes here; the other two keep their scene sprites.
    /// </summary>
    void QualitySave()
    {
        if(PlayerPrefs.GetInt("Quality") == 2)
        {
            FindObjectOfType<WaterBase>().waterQuality = WaterQuality.Medium;
            Ground.detailObjectDistance = 30;
            Ground.detailObjectDensity = 0.3f;
            QualitySettings.SetQualityLevel(0);
            Camera.main.farClipPlane = 350;
            GraphicButtons[1].GetComponent<Image>().sprite = GraphicButtonSprite[1];
        }
        else if (PlayerPrefs.GetInt("Quality") == 1)
        {
            FindObjectOfType<WaterBase>().waterQuality = WaterQuality.High;
            Ground.detailObjectDistance = 50;
            Ground.detailObjectDensity = 0.5f;
            Camera.main.farClipPlane = 500;
            QualitySettings.SetQualityLevel(1);
            GraphicButtons[0].GetComponent<Image>().sprite = GraphicButtonSprite[0];
        }
        else if (PlayerPrefs.GetInt("Quality") == 0)
        {
            FindObjectOfType<WaterBase>().waterQuality = WaterQuality.Low;
            Ground.detailObjectDistance = 20;
            Ground.detailObjectDensity = 0.1f;
            Camera.main.farClipPlane = 300;
            QualitySettings.SetQualityLevel(2);
            GraphicButtons[2].GetComponent<Image>().sprite = GraphicButtonSprite[2];
        }
    }
    /// <summary>
    /// Setting is the quality level index, but the saved key is 2 for level 0 and 0 for level 2,
    /// which is the mapping QualitySave reads back. Sprites 0 to 2 mark buttons 0 to 2 as selected
    /// and sprites 3 to 5 mark them as not selected, so each branch redraws all three buttons.
    /// </summary>
    public void QualitySetting(int Setting)
    {
        QualitySettings.SetQualityLevel(Setting);
        if (Setting == 0)
        {
            FindObjectOfType<WaterBase>().waterQuality = WaterQuality.Medium;
            Ground.detailObjectDistance = 30;
            Ground.detailObjectDensity = 0.3f;
            Camera.main.farClipPlane = 350;
            PlayerPrefs.SetInt("Quality", 2);
            GraphicButtons[0].GetComponent<Image>().sprite = GraphicButtonSprite[3];
            GraphicButtons[1].GetComponent<Image>().sprite = GraphicButtonSprite[1];
            GraphicButtons[2].GetComponent<Image>().sprite = GraphicButtonSprite[5];
        }
        else if (Setting == 1)
        {
            FindObjectOfType<WaterBase>().waterQuality = WaterQuality.High;
            Ground.detailObjectDistance = 50;
            Ground.detailObjectDensity = 0.5f;
            Camera.main.farClipPlane = 500;
            PlayerPrefs.SetInt("Quality", Setting);
            GraphicButtons[0].GetComponent<Image>().sprite = GraphicButtonSprite[0];
            GraphicButtons[1].GetComponent<Image>().sprite = GraphicButtonSprite[4];
            GraphicButtons[2].GetComponent<Image>().sprite = GraphicButtonSprite[5];
        }
        else if (Setting == 2)
        {
            FindObjectOfType<WaterBase>().waterQuality = WaterQuality.Low;
            Ground.detailObjectDistance = 20;
            Ground.detailObjectDensity = 0.1f;
            Camera.main.farClipPlane = 300;
            PlayerPrefs.SetInt("Quality", 0);
            GraphicButtons[0].GetComponent<Image>().sprite = GraphicButtonSprite[3];
            GraphicButtons[1].GetComponent<Image>().sprite = GraphicButtonSprite[4];
            GraphicButtons[2].GetComponent<Image>().sprite = GraphicButtonSprite[2];
        }
    }
    public void MoreApps()
    {
        Application.OpenURL(MoreAppsLink);
    }
    public void RateIt()
    {
        Application.OpenURL(RateItLink);
    }
}
