// Stand-in for the ad service and the product catalogue: it shows no ads. A rewarded video counts
// as watched at once, and its reward is handed on.
using System;
using UnityEngine;

public enum RewardType { Unlock, Coins }

public enum ReachedPage { Menu }

public class AdsManager : MonoBehaviour
{
    [Serializable]
    public class Product
    {
        public string id;
    }

    public static AdsManager Instance;
    public Product[] productIds;
    public bool isDiscountOn;

    void Awake()
    {
        Instance = this;
        // The weekend offer: the discount is on on Saturdays and Sundays.
        isDiscountOn = DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday;
    }

    public void SetStatus(ReachedPage page, int value)
    {
        Debug.Log("Ads: reached " + page + " " + value);
    }

    public void ShowRewardedVideo(RewardType type)
    {
        Debug.Log("Rewarded video watched: " + type);
        if (type == RewardType.Unlock)
            Upgrade.mee.checkVideoUnlockButtons();
        else
            GameManager.SavedCoins += 200;
    }
}
