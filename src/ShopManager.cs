/*
 * Grants shop rewards. Each coin offer runs GameManager's pop coroutine for the object tagged
 * "Player", then passes a fixed coin amount to GameManager. Offer6 also adds beef, and Offer7 sets
 * skin unlock flags in PlayerPrefs instead.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// This is null until Awake runs, and if several copies exist, the last one to wake wins.
    /// </summary>
    public static ShopManager Instance;

    void Awake() 
    {
        Instance = this;
    }
    
    
    
    //___________________________________
    // OFFERS
    
    public void Offer1() 
    {
        // The coroutine runs on this component, so disabling or destroying it stops the coroutine.
        StartCoroutine(GameManager.Instance.CoinsPop(GameObject.FindGameObjectWithTag("Player")));
        GameManager.Instance.CoinsAddAndSaveShop(5000);
    }
    public void Offer2() 
    {
        StartCoroutine(GameManager.Instance.CoinsPop(GameObject.FindGameObjectWithTag("Player")));
        GameManager.Instance.CoinsAddAndSaveShop(10000);
    }
    public void Offer3() 
    {
        StartCoroutine(GameManager.Instance.CoinsPop(GameObject.FindGameObjectWithTag("Player")));
        GameManager.Instance.CoinsAddAndSaveShop(50000);
    }
    public void Offer4() 
    {
        StartCoroutine(GameManager.Instance.CoinsPop(GameObject.FindGameObjectWithTag("Player")));
        GameManager.Instance.CoinsAddAndSaveShop(100000);
    }
    public void Offer5() 
    {
        StartCoroutine(GameManager.Instance.CoinsPop(GameObject.FindGameObjectWithTag("Player")));
        GameManager.Instance.CoinsAddAndSaveShop(200000);
    }
    public void Offer6()
    {
        StartCoroutine(GameManager.Instance.CoinsPop(GameObject.FindGameObjectWithTag("Player")));
        GameManager.Instance.CoinsAddAndSaveShop(100000);
        StartCoroutine(GameManager.Instance.BeefPop());
        GameManager.Instance.BeefAdd(40);
    }
    
    
    
     public void Offer7() // UNLOCK ALL SKINS
    {
        // Writes keys UnlockSkin1 through UnlockSkin17, 17 in all, and never writes index 0.
        for(int i = 1; i <= 17; i++) 
        {
            PlayerPrefs.SetInt("UnlockSkin" + i, 1);
        }
        GameManager.Instance.FloatTextInfo("All Skins Are Unlock", transform, Color.white);
    }
}
