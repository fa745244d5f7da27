/*
 * Switches the game's UI panels on and off. Each Show method first calls HideAll, then activates
 * one panel and adjusts the pause button and menu music. Awake picks the first panel from the
 * inspector value, unless another scene set the static Externalload before loading, in which case
 * that value is used. HideAll resets Externalload, so an override applies to one load only.
 * PrevPage is a plain slot that pages write and read to return to where they came from.
 */
using UnityEngine;
using System.Security;
using System.Xml.Serialization;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    public GameObject Menu, PauseButt, Setting, Shop, LevelSelection, Upgrade, Pause, Fail, Complete, Loading, ModeSelection;

    [Header("Default Show Page")]
    public DefaultPage showingpage;


    private GameObject prev_page;

    public static string clickvidbtn=string.Empty;

    /// <summary>
    /// Static, so it survives scene loads; None means the inspector's showingpage is used.
    /// </summary>
    public static DefaultPage Externalload=DefaultPage.None;
    void Awake()
    {
        Instance = this;
        // Clears the static completion flag each time this scene's UI wakes; ShowFail reads that
        // flag to decide whether to show the fail panel.
        LCCheck.completed = false;

        if(Externalload!=DefaultPage.None)
        {
            showingpage=Externalload;
        }

        switch(showingpage)
        {
           case DefaultPage.showMenu:
                Debug.Log ("Showing Menu");
                // Coming back from the upgrade page reopens the menu with the mode selection panel
                // layered over it. The flag is then cleared so the next load shows the plain menu.
                if (GameManager.fromUpgradePage)
                {
                    ShowMenu();
                    ModeSelectionPage();
                    GameManager.fromUpgradePage = false;
                }
                else
                    ShowMenu();
                break;
            case DefaultPage.showSetting:
                ShowSettings();
                break;
            case DefaultPage.showShop:
                ShowShop();
                break;
            case DefaultPage.showLevels:
                ShowLevelSelection();
                break;
            case DefaultPage.showUpgrade:
                ShowUpgrade();
                break;
            case DefaultPage.showFail:
                ShowFail();
                break;
            case DefaultPage.None:
                HideAll();
                break;
            case DefaultPage.showComplete:
                ShowComplete();
                break;
            
                
        }
    }

    /// <summary>
    /// ModeSelection and PauseButt are not in this list, so they keep their state; the Show methods
    /// switch them separately.
    /// </summary>
    public void HideAll()
    {
        Menu.SetActive(false);
        Setting.SetActive(false);
        Shop.SetActive(false);
        Upgrade.SetActive(false);
        LevelSelection.SetActive(false);
        Pause.SetActive(false);
        Fail.SetActive(false);
        Loading.SetActive(false);
        Complete.SetActive(false);
        Externalload=DefaultPage.None;
        if (RPlayer.Instance)
            RPlayer.Instance.StopMusic();
    }

    public void ShowMenu()
    {
        Debug.Log ("Menu Animation");

        HideAll();
        Menu.SetActive(true);
        
        if(PauseButt.activeInHierarchy)
            PauseButt.SetActive(false);
        if (RPlayer.Instance)
            RPlayer.Instance.PlayMusic();
               
        
        AdsManager.Instance.SetStatus(ReachedPage.Menu, 0);
    }

    public void ShowSettings()
    {
        HideAll();
        Setting.SetActive(true);

        if(PauseButt.activeInHierarchy)
            PauseButt.SetActive(false);
    }

    public void ShowShop()
    {
        HideAll();
        Shop.SetActive(true);
        
        if(PauseButt.activeInHierarchy)
            PauseButt.SetActive(false);
        if (RPlayer.Instance)
            RPlayer.Instance.PlayMusic();
                   
    }

    public void ModeSelectionPage()
    {
        // There is no HideAll call here, so this panel opens on top of whatever is showing, such
        // as the menu.
        ModeSelection.SetActive(true);  
        if (PauseButt.activeInHierarchy)
            PauseButt.SetActive(false); 
    }

    public void ShowLevelSelection()
    {
        HideAll();
        LevelSelection.SetActive(true);
        if (RPlayer.Instance)
            RPlayer.Instance.PlayMusic();
        
        if(PauseButt.activeInHierarchy)
            PauseButt.SetActive(false);
    }

    public void ShowUpgrade()
    {
        HideAll();
        Upgrade.SetActive(true);
        if (RPlayer.Instance)
            RPlayer.Instance.PlayMusic();
        
        if(PauseButt.activeInHierarchy)
            PauseButt.SetActive(false);
        
    }

    public void ShowFail()
    {
        // Once the level counts as completed, a later failure shows nothing and leaves the current
        // panels as they are.
        if (LCCheck.completed)
        {
            return;
        }
        HideAll();
        if (Complete.activeInHierarchy == false)
        {
            Fail.SetActive(true);
        }
    }

    public void ShowComplete()
    {
        HideAll();
        Complete.SetActive(true);
    }

    public void ShowPause()
    {
        HideAll();
        Pause.SetActive(true);
    }

    public void ShowLoading()
    {
        HideAll();
        Loading.SetActive(true);
        if (RPlayer.Instance)
            RPlayer.Instance.StopMusic();
    }
    
    public GameObject PrevPage
    {
        get
        {
            return prev_page;
        }
        set
        {
            prev_page = value;
        }
    }

    public void OnPauseBtnClick()
    {
        // No pausing once the fail panel is up.
        if (Fail.activeInHierarchy)
            return;

        // Setting timeScale to 0 stops time-based motion; nothing in this class sets it back.
        Time.timeScale = 0;

        HideAll();

        ShowPause();

    }

    public enum DefaultPage
    {
           showMenu, showSetting, showShop, showLevels, showUpgrade, showFail, showComplete, None
    }




   
}
