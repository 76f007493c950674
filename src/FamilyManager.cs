/*
 * Drives the family-member unlock shop. Start sizes the per-member arrays from FamilyMemebers and
 * reads saved unlocks from PlayerPrefs. FamilyInfo rebuilds each member's panel from base prices,
 * any saved discount and current funds. Buy spends the shown price, saves the unlock and refreshes
 * the panels. Unlock state lives in FamilyUnlockCheck and in PlayerPrefs keys named after each
 * member's GameObject, so renaming an object loses its saved unlock. FamilyPowerUpdate sends an
 * attack upgrade to unlocked members only.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class FamilyManager : MonoBehaviour
{
    public static FamilyManager Instance;
    /// <summary>
    /// Count of members; every inspector array below must hold at least this many entries, and
    /// Start sizes the private arrays from it.
    /// </summary>
    public int FamilyMemebers = 3;

    public GameObject[] Family;
    public GameObject[] BuyButtons;
    public GameObject[] CantBuyButtons;
    public GameObject[] PricePanels;
    public GameObject[] UpdatePanels;
    public TextMeshProUGUI[] PowerTxt;
    public TextMeshProUGUI[] Coinstxt;
    public TextMeshProUGUI[] beeftxt;

    /// <summary>
    /// Current prices per member; they hold the discounted price after FamilyInfo runs, and Buy
    /// charges whatever is stored here.
    /// </summary>
    int[] FamilyCoins;
    int[] Familybeef;
    public GameObject[] OfferButtons;
    public GameObject[] OffImages;
    public bool[] FamilyUnlockCheck;
    void Start()
    {
        Instance = this;
        FamilyUnlockCheck = new bool[FamilyMemebers];
        FamilyCoins = new int[FamilyMemebers];
        Familybeef = new int[FamilyMemebers];
        // The arrays must exist before these calls index them, and FamilyInfo also depends on this
        // setup having run.
        FamilyUnlockInfo();
        FamilyCoinsandBeefHandle();
    }
    public void FamilyUnlockInfo()
    {
        for(int i = 0; i < FamilyMemebers; i++)
        {
            // GetInt returns 0 for a missing key, so a member that was never bought stays locked.
            if (PlayerPrefs.GetInt(Family[i].name) == 1)
            {
                FamilyUnlockCheck[i] = true;
                Family[i].SetActive(true);
            }
            else
            {
                FamilyUnlockCheck[i] = false;
            }
        }
    }
    public void FamilyInfo()
    {
        // Prices are reset to base first so that repeated calls don't compound the discount.
        FamilyCoinsandBeefHandle();

        for (int i = 0; i < FamilyMemebers; i++)
        {
            if (FamilyUnlockCheck[i])
            {
                UpdatePanels[i].SetActive(true);
                PricePanels[i].SetActive(false);
                BuyButtons[i].SetActive(false);
                CantBuyButtons[i].SetActive(false);
                PowerTxt[i].text = Family[i].GetComponent<FamilyAI>().AttackPower.ToString();
                OffImages[i].SetActive(false);
                OfferButtons[i].SetActive(false);

            }
            else
            {
                if (PlayerPrefs.GetInt("20%Off" + Family[i].name) == 1)
                {
                    OffImages[i].SetActive(true);
                    OfferButtons[i].SetActive(false);
                    // 80 times 0.01 gives a 0.8 multiplier: 5000 coins become 4000, and 4 beef
                    // becomes 3.2, which rounds to 3.
                    float percent = 80;
                    float share = percent * 0.01f;

                    FamilyCoins[i] = Mathf.RoundToInt(FamilyCoins[i] * share);
                    Familybeef[i] = Mathf.RoundToInt(Familybeef[i] * share);

                }
                else
                {
                    OffImages[i].SetActive(false);
                    OfferButtons[i].SetActive(true);
                }

                Coinstxt[i].text = FamilyCoins[i].ToString("f0");
                beeftxt[i].text = Familybeef[i].ToString("f0");
                // Both saved funds must cover the price, and an equal amount counts as affordable.
                if (FamilyCoins[i] <= PlayerPrefs.GetInt("Coins") && Familybeef[i] <= PlayerPrefs.GetInt("Beef"))
                {
                    BuyButtons[i].SetActive(true);
                    PricePanels[i].SetActive(true);
                    CantBuyButtons[i].SetActive(false);
                }
                else
                {
                    CantBuyButtons[i].SetActive(true);
                    BuyButtons[i].SetActive(false);
                    PricePanels[i].SetActive(true);
                }
            }

        }
    }
    public void FamilyCoinsandBeefHandle()
    {
        for (int i = 0; i < FamilyMemebers; i++)
        {
            FamilyCoins[i] = 5000;
            Familybeef[i] = 4;
        }
    }
    public void Buy(int Memeber)
    {
        Family[Memeber].SetActive(true);
        GameManager.Instance.StatusPanel.SetActive(true);
        GameManager.Instance.Statustxt.text = "Contgratulation You Have Unlock A New Family Memebr";
        TutorialInGameManager.Instance.FamilySupport();
        FamilyUnlockCheck[Memeber] = true;
        PlayerPrefs.SetInt(Family[Memeber].name, 1);
        PlayerPrefs.SetInt("Family", 1);
        // Deducts the price last computed by FamilyInfo, so with the discount saved it charges
        // 4000 coins and 3 beef.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - FamilyCoins[Memeber]);
        PlayerPrefs.SetInt("Beef", PlayerPrefs.GetInt("Beef") - Familybeef[Memeber]);
        GameManager.Instance.Coinstxt.text = PlayerPrefs.GetInt("Coins").ToString();
        GameManager.Instance.Beeftxt.text = PlayerPrefs.GetInt("Beef").ToString();
        // Refreshes the panels so the bought member shows its power and the others recheck
        // affordability against the reduced funds.
        FamilyInfo();
    }
    public void FamilyPowerUpdate()
    {
        for (int i = 0; i < FamilyMemebers; i++)
        {
            if (FamilyUnlockCheck[i])
            {
                Family[i].GetComponent<FamilyAI>().AttackPowerUpdate();
            }

        }
    }
}
