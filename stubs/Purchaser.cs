// Stand-in for the billing service: nothing is sold here, so a purchase answers unpaid and grants
// nothing. Only a test may set it to paid, to see what a paid purchase grants.
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public class Purchaser : MonoBehaviour
{
    public static Purchaser Instance;
    internal bool paid;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Slots 4 to 7: no ads, all bikes, all levels, and bikes with levels and characters.
    /// </summary>
    public void BuyProductID(int slot)
    {
        if (!paid)
        {
            Debug.Log("Not bought: " + AdsManager.Instance.productIds[slot].id);
            return;
        }
        if (slot == 4)
            PlayerPrefs.SetString("NoAdsRequired", "success");
        if (slot == 5 || slot == 7)
            Upgrade.UnlockAllBikes_int();
        if (slot == 6 || slot == 7)
            PlayerPrefs.SetString("BMXRACERLEVELLOCKS", new string('1', 25));
        if (slot == 7)
            PlayerPrefs.SetInt("UnlockedCharacters", GameManager.TotalCharacters);
    }
}
