/*
 * Runs the purchase page. Start greys out each buy button whose content PlayerPrefs already
 * records as owned. Each time the page is enabled, it slides the title, back button and four
 * product icons in and fills their price labels. The four click handlers request products 4 to 7
 * from Purchaser, the same indices whose ids key the labels. The back handler reopens whatever
 * page UIManager holds as PrevPage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{

    [Header("Anim Prop")]
    public GameObject title;
    public GameObject backbtn;
    public GameObject icn1, icn2, icn3, icn4;
    public Text txt1, txt2, txt3, txt4;
    public Button[] allBuyBtns;
    bool bothunlockd;
    /// <summary>
    /// Set in Start, so it only points at this page once the page has started.
    /// </summary>
    public static Shop _instance;
	void Start ()
	{
        _instance = this;
        if (PlayerPrefs.GetString("NoAdsRequired").Equals("success"))
            allBuyBtns[0].interactable = false;
        if (PlayerPrefs.GetString("BMXBIKEUNLOCKERSKEY").Equals("11111"))
            allBuyBtns[1].interactable = false;
        if (PlayerPrefs.GetString("BMXRACERLEVELLOCKS").Equals("1111111111111111111111111"))
            allBuyBtns[2].interactable = false;

        // The combo button is disabled only when all five bikes are unlocked, all twenty-five
        // levels are unlocked, and the unlocked character count equals
        // GameManager.TotalCharacters.
        if(PlayerPrefs.GetString("BMXRACERLEVELLOCKS").Equals("1111111111111111111111111") && PlayerPrefs.GetString("BMXBIKEUNLOCKERSKEY").Equals("11111") && PlayerPrefs.GetInt("UnlockedCharacters") == GameManager.TotalCharacters)
            allBuyBtns[3].interactable = false;
    }
    
    void OnEnable()
    {

        iTween.MoveFrom(title, iTween.Hash("y",800, "time", 1, "delay", 0.0, "islocal", true));
        iTween.MoveFrom(backbtn, iTween.Hash("x",-800, "time", 1, "delay", 0.0, "islocal", true));

        iTween.MoveFrom(icn1, iTween.Hash("y",-800, "time", 1, "delay", 0.0, "islocal", true));
        iTween.MoveFrom(icn2, iTween.Hash("y",-800, "time", 1, "delay", 0.2f, "islocal", true));
        iTween.MoveFrom(icn3, iTween.Hash("y",-800, "time", 1, "delay", 0.4f, "islocal", true));
        iTween.MoveFrom(icn4, iTween.Hash("y",-800, "time", 1, "delay", 0.6f, "islocal", true));

        // Each label shows the string stored under that product's id, or BUY when nothing was
        // saved for it.
        txt1.text = PlayerPrefs.GetString(AdsManager.Instance.productIds[4].id.ToString(), "BUY");
        txt2.text = PlayerPrefs.GetString(AdsManager.Instance.productIds[5].id.ToString(), "BUY");
        txt3.text = PlayerPrefs.GetString(AdsManager.Instance.productIds[6].id.ToString(), "BUY");
        txt4.text = PlayerPrefs.GetString(AdsManager.Instance.productIds[7].id.ToString(), "BUY");

    }

    public void OnNoAdsClick()
    {
        if(RPlayer.Instance)
            RPlayer.Instance.PlayClip1 ();
            // The purchase request runs whether or not the sound player exists; only the click
            // sound depends on the check.
            Purchaser.Instance.BuyProductID(4);
    }
    public void OnUnlockBikesClick()
    {
        if (RPlayer.Instance)
            RPlayer.Instance.PlayClip1();
            Purchaser.Instance.BuyProductID(5);
    }
    public void OnUnlockLevelsClick()
    {
        if (RPlayer.Instance)
            RPlayer.Instance.PlayClip1();
            Purchaser.Instance.BuyProductID(6);
    }
    public void OnUnlockBikesnLevelsClick()
    {
        if (RPlayer.Instance)
            RPlayer.Instance.PlayClip1();
        Purchaser.Instance.BuyProductID(7);
    }

    public void OnBackClick()
    {
        if(RPlayer.Instance)
            RPlayer.Instance.PlayClip1 ();
        // This page is hidden first and then PrevPage is shown, which Upgrade.OnCoinsClick sets;
        // when nothing was recorded the shop just closes.
        gameObject.SetActive(false);
        if(UIManager.Instance.PrevPage)
                    UIManager.Instance.PrevPage.SetActive(true);
    }

}
