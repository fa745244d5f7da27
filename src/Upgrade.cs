/*
 * Runs the bike selection page, where one bike at a time is shown with a locked or unlocked
 * overlay and previous and next buttons step through bikes 1 to 5. Ownership is stored in
 * PlayerPrefs as a five-character string under UNLOCKBIKEKEY, one character per bike, where '1'
 * means unlocked. IsBikeLocked reads that string, UnlockBikeNo writes one position, and
 * ConditionalBike redraws the page from it. Bikes unlock through coins, rewarded videos, a share,
 * or the static UnlockAllBikes_int. Social buttons pay a one-time 500 coin reward, and choosing a
 * bike stores it in GameManager and loads the CharacterSelection scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour {
       /// <summary>
       /// Entries are indexed by bike number minus one; ConditionalBike touches indices 0 to 4 of
       /// lockrs and bikes, so both need at least five entries. SocialButtons 0, 1 and 2 pair with
       /// the Twitter, Facebook and Youtube keys.
       /// </summary>
       public GameObject[] lockrs,bikes,SocialButtons;
public static int WeekendOfferCount=3;
	/// <summary>
	/// Static, so the chosen bike survives leaving and reopening the page; the arrow handlers keep
	/// it between 1 and 5.
	/// </summary>
	static int selectedbike=1;
	/// <summary>
	/// When nothing is stored, readers default to 10000, meaning only bike 1 is unlocked.
	/// </summary>
	const string UNLOCKBIKEKEY="BMXBIKEUNLOCKERSKEY";

    public Button nxt,prev;
    public Text _displaycoins;

    public Button unlockall;

	[Header ("Anim Prop")]
	public GameObject title;
	public GameObject back;
	public GameObject Weekendobj;
	public GameObject coins,ShopNew;
	public GameObject cycle1,cycle2,cycle3,cycle4,cycle5;
	public GameObject cst1,cst2,cst3,cst4,cst5;
	public Text[] vtext;
	/// <summary>
	/// Set in Start; the static UnlockAllBikes_int uses it to redraw the page when an instance
	/// exists.
	/// </summary>
	public static Upgrade mee;
	/// <summary>
	/// Zero-based bike index remembered between WatchVideoUnlock and checkVideoUnlockButtons.
	/// </summary>
	int currentWatchIndex=0;
	// Use this for initialization
	void Start () {

		// The weekend popup is checked only when the counter is a multiple of 3. The counter grows on
		// each Start from 3, so that means the first time and then every third time after.
		if(PlayerPrefs.GetInt("Offer")==0 && WeekendOfferCount%3==0)
		{
			// The popup check runs one second later through Invoke by method name.
			Invoke("WeekendPopUp",1.0f);
		}
		WeekendOfferCount++;
		mee=this;

		// The remembered bike is redrawn and the arrows set: bike 1 disables previous, bike 5
		// disables next, and any other bike enables both.
		ConditionalBike(selectedbike);
        if (selectedbike == 1)
        {
            prev.interactable = false;
            nxt.interactable = true;
        }
        else if (selectedbike == 5)
        {
            prev.interactable = true;
            nxt.interactable = false;
        }
        else
        {
            prev.interactable = true;
            nxt.interactable = true;
        }


	}

	public void WeekendPopUp()
	{
		// The weekend object is shown only while AdsManager reports a discount and hidden
		// otherwise.
		switch(AdsManager.Instance.isDiscountOn?1:0)
		{
		case 0:
			Weekendobj.SetActive(false);
			break;
		case 1:
			Weekendobj.SetActive(true);
			break;
		}
	}

    void OnEnable()
    {
        // UpdateCoins is subscribed here and removed in OnDisable, so the coin label follows cash
        // changes only while the page is enabled.
        GameManager._CashUpdate += UpdateCoins;
        UpdateCoinss();
    	iTween.MoveFrom(back,iTween.Hash("y",700,"time",1f,"delay",0.0f,"easeType",iTween.EaseType.easeOutSine,"islocal",true));
    	iTween.MoveFrom(title,iTween.Hash("y",700,"time",1f,"delay",0.4f,"easeType",iTween.EaseType.easeOutSine,"islocal",true));
    	iTween.MoveFrom(coins,iTween.Hash("y",700,"time",1f,"delay",0.6f,"easeType",iTween.EaseType.easeOutSine,"islocal",true));

        // Unlock-all is greyed out once every character of the bike string is '1'.
        if (PlayerPrefs.GetString(UNLOCKBIKEKEY).Equals("11111"))
        {
            unlockall.interactable = false;
        }



        // A social reward already claimed, marked by its PlayerPrefs key, hides its button; an
        // unclaimed one slides up into view.
        if (PlayerPrefs.HasKey("Twitter"))
        {
            SocialButtons[0].SetActive(false);
        }
        else{
            iTween.MoveFrom(SocialButtons[0],iTween.Hash("y",-200,"time",0.3f,"delay",0.2f,"easeType",iTween.EaseType.easeOutSine,"islocal",true));
        }

        if (PlayerPrefs.HasKey("Facebook"))
        {
            SocialButtons[1].SetActive(false);
        }
        else{
            iTween.MoveFrom(SocialButtons[1],iTween.Hash("y",-200,"time",0.5f,"delay",0.5f,"easeType",iTween.EaseType.easeOutSine,"islocal",true));
        }

        if (PlayerPrefs.HasKey("Youtube"))
        {
            SocialButtons[2].SetActive(false);
        }
        else{
            iTween.MoveFrom(SocialButtons[2],iTween.Hash("y",-200,"time",0.8f,"delay",0.8f,"easeType",iTween.EaseType.easeOutSine,"islocal",true));
        }

    }

    void OnDisable()
    {
        GameManager._CashUpdate -= UpdateCoins;
        GameManager._CashUpdate -= UpdateCoinss;
    }

    public void UpdateCoins()
    {
        _displaycoins.text = GameManager.SavedCoins.ToString();
    }

	/// <summary>
	/// n picks the network, 1 to 3; any other value does nothing. Without internet nothing happens,
	/// so no reward is paid.
	/// </summary>
	public void SocialEvents(int n)
    {
		switch(n)
		{
		case 1:
			if(Application.internetReachability!=NetworkReachability.NotReachable)
                {
			SocialButtonEvents.Instance.Follow();
            // Coins are added right after the request. The key stored below hides this button on
            // later visits, so the reward can be taken once.
            GameManager.SavedCoins+=500;
			SocialButtons[0].SetActive(false);
			PlayerPrefs.SetInt("Twitter",1);
            // Removing before adding leaves exactly one UpdateCoinss handler, however many rewards
            // are claimed.
            GameManager._CashUpdate -= UpdateCoinss;
            GameManager._CashUpdate += UpdateCoinss;
                }
			break;
		case 2:
			if(Application.internetReachability!=NetworkReachability.NotReachable)
                {
			SocialButtonEvents.Instance.LikeGame();
            GameManager.SavedCoins+=500;
			SocialButtons[1].SetActive(false);
			PlayerPrefs.SetInt("Facebook",1);
            GameManager._CashUpdate -= UpdateCoinss;
            GameManager._CashUpdate += UpdateCoinss;
                }
			break;
		case 3:
			if(Application.internetReachability!=NetworkReachability.NotReachable)
                {
			SocialButtonEvents.Instance.Subscribe();
            GameManager.SavedCoins+=500;
			SocialButtons[2].SetActive(false);
			PlayerPrefs.SetInt("Youtube",1);
            GameManager._CashUpdate -= UpdateCoinss;
            GameManager._CashUpdate += UpdateCoinss;
                }
			break;
		}
    }

    public void UpdateCoinss()
    {
		// The null check skips the update when no label is assigned or it has been destroyed.
		if(_displaycoins!=null)
        _displaycoins.text = GameManager.SavedCoins.ToString();
    }

    public void UnlockAllBikes()
    {
        // Uses the same product index 5 as the shop's unlock-bikes button.
        Purchaser.Instance.BuyProductID(5);
     }
     #region Bike display
     /// <summary>
     /// no is a bike number from 1 to 5; any other value changes no locker or bike and only runs
     /// the tweens below. Each branch hides all five lockers and bikes and shows the chosen pair.
     /// It then enables the locker's first child when the bike is locked, or its second child when
     /// it is unlocked.
     /// </summary>
     public void ConditionalBike(int no)
        {
            if (no == 1)
            {
                for (int i = 0; i < 5; i++)
                {

                    lockrs[i].SetActive(false);
                    bikes[i].SetActive(false);
                }

                lockrs[0].SetActive(true);
                bikes[0].SetActive(true);

                if (IsBikeLocked(1))
                {
                    lockrs[0].transform.GetChild(0).gameObject.SetActive(true);
                    lockrs[0].transform.GetChild(1).gameObject.SetActive(false);
                }
                else
                {
                    lockrs[0].transform.GetChild(0).gameObject.SetActive(false);
                    lockrs[0].transform.GetChild(1).gameObject.SetActive(true);
                }
            }
            else if (no == 2)
            {
                for (int i = 0; i < 5; i++)
            
                {
                    lockrs[i].SetActive(false);
                    bikes[i].SetActive(false);
                }
                lockrs[1].SetActive(true);
                bikes[1].SetActive(true);

                if (IsBikeLocked(2))
                {
                    lockrs[1].transform.GetChild(0).gameObject.SetActive(true);
                    lockrs[1].transform.GetChild(1).gameObject.SetActive(false);
                }
                else
                {
                    lockrs[1].transform.GetChild(0).gameObject.SetActive(false);
                    lockrs[1].transform.GetChild(1).gameObject.SetActive(true);
                }
            }
            else if (no == 3)
            {
                for (int i = 0; i < 5; i++)
                {
                    lockrs[i].SetActive(false);
                    bikes[i].SetActive(false);
                }
                lockrs[2].SetActive(true);
                bikes[2].SetActive(true);

                if (IsBikeLocked(3))
                {
                    lockrs[2].transform.GetChild(0).gameObject.SetActive(true);
                    lockrs[2].transform.GetChild(1).gameObject.SetActive(false);
                    // Bikes 3 to 5 also show how many videos remain: VideoCounts minus the count
                    // stored under VideoKeys. For example, 5 needed with 2 watched reads Watch 3
                    // Video's to Unlock.
                    if(vtext[2]!=null)
                        vtext[2].text="Watch "+(StoreManager.VideoCounts[2]-PlayerPrefs.GetInt(StoreManager.VideoKeys[2]))+" Video's to Unlock";
                }
                else
                {
                    lockrs[2].transform.GetChild(0).gameObject.SetActive(false);
                    lockrs[2].transform.GetChild(1).gameObject.SetActive(true);
                }
            }
            else if (no == 4)
            {
                for (int i = 0; i < 5; i++)
                {
                    lockrs[i].SetActive(false);
                    bikes[i].SetActive(false);
                }

                lockrs[3].SetActive(true);
                bikes[3].SetActive(true);
                if (IsBikeLocked(4))
                {
					lockrs[3].transform.GetChild(0).gameObject.SetActive(true);
					lockrs[3].transform.GetChild(1).gameObject.SetActive(false);
					if(vtext[3]!=null)
                       vtext[3].text="Watch "+(StoreManager.VideoCounts[3]-PlayerPrefs.GetInt(StoreManager.VideoKeys[3]))+" Video's to Unlock";
				}
                else
                {
					lockrs[3].transform.GetChild(0).gameObject.SetActive(false);
					lockrs[3].transform.GetChild(1).gameObject.SetActive(true);
				}
            }
            else if (no == 5)
            {
                for (int i = 0; i < 5; i++)
                {
                    lockrs[i].SetActive(false);
                    bikes[i].SetActive(false);
                }
                lockrs[4].SetActive(true);
                bikes[4].SetActive(true);
                if (IsBikeLocked(5))
                {
                    lockrs[4].transform.GetChild(0).gameObject.SetActive(true);
                    lockrs[4].transform.GetChild(1).gameObject.SetActive(false);
                    if(vtext[4]!=null)
                        vtext[4].text="Watch "+(StoreManager.VideoCounts[4]-PlayerPrefs.GetInt(StoreManager.VideoKeys[4]))+" Video's to Unlock";
                }
                else
                {
                    lockrs[4].transform.GetChild(0).gameObject.SetActive(false);
                    lockrs[4].transform.GetChild(1).gameObject.SetActive(true);
                }
            }

				// Each visible bike model is tweened from its local origin back to its current
				// position over 0.2 seconds.
				if(cycle1.activeInHierarchy)
				   iTween.MoveFrom(cycle1,iTween.Hash("y",0,"x",0,"time",0.2f,"easeType",iTween.EaseType.linear,"islocal",true));
				if(cycle2.activeInHierarchy)
					iTween.MoveFrom(cycle2,iTween.Hash("y",0,"x",0,"time",0.2f,"easeType",iTween.EaseType.linear,"islocal",true));
				if(cycle3.activeInHierarchy)
					iTween.MoveFrom(cycle3,iTween.Hash("y",0,"x",0,"time",0.2f,"easeType",iTween.EaseType.linear,"islocal",true));
				if(cycle4.activeInHierarchy)
					iTween.MoveFrom(cycle4,iTween.Hash("y",0,"x",0,"time",0.2f,"easeType",iTween.EaseType.linear,"islocal",true));
				if(cycle5.activeInHierarchy)
					iTween.MoveFrom(cycle5,iTween.Hash("y",0,"x",0,"time",0.2f,"easeType",iTween.EaseType.linear,"islocal",true));
        }
        #endregion

    public void OnBackClick()
    {
		if(RPlayer.Instance)
			RPlayer.Instance.PlayClip1 ();
        gameObject.SetActive(false);
        // Back always goes to level selection, not to PrevPage.
        UIManager.Instance.ShowLevelSelection();

    }

    public void OnCoinsClick()
    {
        gameObject.SetActive(false);
        ShopNew.SetActive(true);
        // Recording this page lets the shop's back button return here.
        UIManager.Instance.PrevPage = this.gameObject;
		if(RPlayer.Instance)
			RPlayer.Instance.PlayClip1 ();
    }
	public void OnVideo_200_Coins()
	{
		if(RPlayer.Instance)
			RPlayer.Instance.PlayClip1 ();
		AdsManager.Instance.ShowRewardedVideo(RewardType.Coins);
	}


    public void OnPrevBikeClick()
    {
        // The bike number never goes below 1.
        selectedbike = (selectedbike <= 1) ? (1) : (selectedbike - 1);
        ConditionalBike(selectedbike);
        print("selected bikd prev:" + selectedbike);
        // At bike 1 previous is disabled; otherwise only next is re-enabled, since stepping back
        // always leaves room to go forward.
        if (selectedbike == 1)
        {
            prev.interactable = false;
            nxt.interactable = true;
        }
        else
        {
            nxt.interactable = true;
        }
		if(RPlayer.Instance)
			RPlayer.Instance.PlayClip1 ();
    }
	public void FBShareToUnlockVeh()
	{
		if(Application.internetReachability!=NetworkReachability.NotReachable)
        {
			FacebookHandler.Instance.Share();
		// Bike 2 is unlocked one second after the share call without checking its result. Bike 2
		// is then redrawn even if another bike was showing, and selectedbike is not changed.
		Invoke("UnlockDelay",1.0f);
        }
	}
	public void UnlockDelay()
	{
		UnlockBikeNo(2);

        ConditionalBike(2);
	}
    public void OnNextBikeClick()
    {
        // Clamped at 5; reaching it disables next and enables previous.
        selectedbike = (selectedbike >= 5) ? (5) : (selectedbike + 1);
        ConditionalBike(selectedbike);
        print("selected bikd nxt:" + selectedbike);
        if (selectedbike >= 5)
        {
            nxt.interactable = false;
            prev.interactable = true;
        }
        else
        {
            prev.interactable = true;
        }
		if(RPlayer.Instance)
			RPlayer.Instance.PlayClip1 ();
    }

    #region Bike unlocks
    public void OnBuyClick(int bikeno)
    {
        // Prices are 500 coins for bike 2, 5000 for bike 3, 10000 for bike 4 and 25000 for bike 5.
        // With 6000 coins and bikeno 3, 5000 is taken, leaving 1000, and position 2 of the string
        // becomes '1'. Too few coins, or bikeno 1, changes nothing but still plays the click.
        if (bikeno==2 && GameManager.SavedCoins >= 500)
        {
            GameManager.SavedCoins= GameManager.SavedCoins - 500;
            UnlockBikeNo(bikeno);
            ConditionalBike(bikeno);
        }
        if (bikeno == 3 && GameManager.SavedCoins >= 5000)
        {
            GameManager.SavedCoins= GameManager.SavedCoins - 5000;
            UnlockBikeNo(bikeno);
            ConditionalBike(bikeno);
        }
        if (bikeno == 4 && GameManager.SavedCoins >= 10000)
        {
            GameManager.SavedCoins= GameManager.SavedCoins - 10000;
            UnlockBikeNo(bikeno);
            ConditionalBike(bikeno);
        }
        if (bikeno == 5 && GameManager.SavedCoins >= 25000)
        {
            GameManager.SavedCoins= GameManager.SavedCoins - 25000;
            UnlockBikeNo(bikeno);
            ConditionalBike(bikeno);
        }
        print("req unlock bikeno:" + bikeno);
		if(RPlayer.Instance)
			RPlayer.Instance.PlayClip1 ();
    }

	public void WatchVideoUnlock(int bno)
	{
		if(RPlayer.Instance)
			RPlayer.Instance.PlayClip1 ();
		// The bike number is stored zero-based so that checkVideoUnlockButtons can index
		// VideoKeys, VideoCounts and vtext with it.
		currentWatchIndex=bno-1;

            AdsManager.Instance.ShowRewardedVideo(RewardType.Unlock);
	}
	/// <summary>
	/// Counts one finished video for the bike chosen in WatchVideoUnlock; with no such call the
	/// index is 0, meaning bike 1. It raises the stored count by one and refreshes the label. Once
	/// the count reaches VideoCounts for that index, the matching weaponsUnlockSystem key is set to
	/// 1 and the old selected index is saved in oldWeaponIndex. This index then becomes selected,
	/// and the bike is unlocked and redrawn.
	/// </summary>
	public void checkVideoUnlockButtons()
	{

		PlayerPrefs.SetInt(StoreManager.VideoKeys[currentWatchIndex],PlayerPrefs.GetInt(StoreManager.VideoKeys[currentWatchIndex],0)+1);
		vtext[currentWatchIndex].text="Watch "+(StoreManager.VideoCounts[currentWatchIndex]-PlayerPrefs.GetInt(StoreManager.VideoKeys[currentWatchIndex]))+" Video's to Unlock";
		if(PlayerPrefs.GetInt(StoreManager.VideoKeys[currentWatchIndex])>=StoreManager.VideoCounts[currentWatchIndex])
		{
			PlayerPrefs.SetInt(StoreManager.weaponsUnlockSystem[currentWatchIndex],1);
			StoreManager.oldWeaponIndex=PlayerPrefs.GetInt(StoreManager.selectedWeaponIndex,0);
			PlayerPrefs.SetInt(StoreManager.selectedWeaponIndex,currentWatchIndex);
			UnlockBikeNo(currentWatchIndex+1);
			ConditionalBike(currentWatchIndex+1);
		}
	}

	
	public bool IsBikeLocked(int no)
    {
        bool isbikelocked = false;
        string bikelockstring = PlayerPrefs.GetString(UNLOCKBIKEKEY, "10000");
        // no must be between 1 and the stored string's length, or the indexing throws. With the
        // default 10000, bike 1 reads '1' and is unlocked while bikes 2 to 5 are locked.
        if(bikelockstring[no-1]=='1')
        {
            isbikelocked = false;
        }
        else
        {
            isbikelocked = true;
        }
        print("Bikelock:" + no+"is:"+isbikelocked+"str:"+bikelockstring);
        return isbikelocked;
    }

    /// <summary>
    /// Rebuilds the stored string one character at a time, replacing only position no-1 with '1'.
    /// From 10000, no 3 gives 10100. A no beyond the string's length leaves it unchanged, and
    /// unlocking an unlocked bike writes the same string back.
    /// </summary>
    static void UnlockBikeNo(int no)
    {
        string str = PlayerPrefs.GetString(UNLOCKBIKEKEY, "10000");
        string strtosave = string.Empty;
        for(int i = 0; i < str.Length; i++)
        {
            if(no-1==i)
            {
                strtosave += "1";
            }
            else
            {
                strtosave += str[i];
            }
        }
        PlayerPrefs.SetString(UNLOCKBIKEKEY, strtosave);
        print("lockeed string.. got:" + strtosave);
    }

    public static void UnlockAllBikes_int()
    {
        // Five calls turn any five-character string into 11111, the value Shop and OnEnable test
        // for.
        for(int i=1;i<=5;i++)
        {
            UnlockBikeNo(i);
        }
        // The page is redrawn only when an instance has started; the string is updated either way.
        if(mee)
            mee.ConditionalBike(selectedbike);
    }
    #endregion


    public void UsingBike(int no)
    {
        // The choice is passed on through the static GameManager.selectedbike, which UpgradeColors
        // reads when it picks a colour.
        GameManager.selectedbike = no;
        UIManager.Instance.ShowLoading();
        SceneManager.LoadScene("CharacterSelection");
    }
    void LoadLevelAfterSelectingCharacter()
    {
        if (GameManager.selectedlevel == 1)
        {
            // Level 1 opens the Help scene first until the help key has been stored; otherwise the
            // level loads after a one-second Invoke.
            if (!PlayerPrefs.HasKey("bmxracerhelpkey"))
            {
                UIManager.Instance.ShowLoading();
                Application.LoadLevel("Help");
            }
            else
            {
                UIManager.Instance.ShowLoading();
                Invoke("LoadLevel", 1.0f);
            }
        }
        else
        {
            UIManager.Instance.ShowLoading();
            LoadLevel();
        }
    }

    void LoadLevel()
    {
        // Scene names follow Level plus the number, so level 3 loads the scene called Level 3.
        Application.LoadLevel("Level " + GameManager.selectedlevel);
    }

    void LoadCharacterSelection()
    {
    }

    
}
