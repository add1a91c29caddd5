/*
 * Runs the main menu. It plays timed panel transitions that run FadePanel's tween around each
 * panel swap, and shows interstitials at menu entry, after Play and before gameplay. A rewarded
 * video unlocks one more level, the buttons log Firebase events, and the rate popup follows the
 * same rules as ButtonControllers. Static fields carry state between scripts and scenes: MMC lets
 * the loading script reach this instance, DirectLS and isSecondLoad steer the startup path, and
 * currentLevel and opponentName describe the race about to load. Level progress is stored in the
 * LevelsUnlocked PlayerPref and mirrored in the LevelsUnlocked field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Firebase.Analytics;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Refreshed after a rewarded unlock so the newly opened challenge button works at once.
    /// </summary>
    public New_LeaderBoard leaderBoards;
    public SliderMenu Sm;
    /// <summary>
    /// Assigned in OnEnable, so it stays null until this object has been enabled. The loading
    /// script activates the menu before calling through it.
    /// </summary>
    public static MainMenuController MMC = null;
    public int LevelsUnlocked;
    public AudioClip Button_Sound;
    public GameObject[] MMItems;
    public GameObject MMPanel;
    public GameObject LSPanel;
    public GameObject FadePanel;
    public GameObject[] allLevels;
    public GameObject loading;
    public GameObject NG_Splash;
    public static bool DirectLS;
    /// <summary>
    /// These statics outlive scene loads. isSecondLoad picks the short splash when the menu scene
    /// loads again, and DirectLS makes one load go straight to car selection.
    /// </summary>
    public static bool isSecondLoad;
    public static int currentLevel;

    public GameObject RivalSelection;
    public GameObject CarSelectPanel;
    public GameObject CarsSelectionEnvironment;
    public GameObject RivalsEnvironment;
    public GameObject mainCamera;


    public string Privacy_Link;
    public string Store_Link;
    public string Rate_Link;
    public GameObject RatePanel;

    public GameObject RatePopUp;

    public static string opponentName;

    void OnEnable()
    {
        MMC = GetComponent<MainMenuController>();
    }
    public void Start_MainMenu()
    {
        // Forces full-screen 1024x576 each time the menu starts. It also reloads the unlock count
        // from PlayerPrefs with a default of 1, so a fresh install has one level open.
        Screen.SetResolution(1024, 576, true);
        LevelsUnlocked= PlayerPrefs.GetInt("LevelsUnlocked", 1);
    }
       

    public void ShowAd()
    {
        string myplacement = "rewardedVideo";
        Debug.Log("rewardedvideo");
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhanler;
        // If the placement is not ready, nothing is shown and AdCallbackhanler is never called, so
        // no reward is given. The click is still logged.
        if (Advertisement.IsReady(myplacement))
        {
            Advertisement.Show(myplacement, options);
        }
        FirebaseAnalytics.LogEvent("MainMenu:RewardedVideoClicked");
    }

    void AdCallbackhanler(ShowResult result)
    {
        switch (result)
        {
            // Only a finished view grants the reward; skipped and failed views are just logged.
            case ShowResult.Finished:
                RewardComplete();
                Debug.Log("Ad Finished. Rewarding player...");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed");
                break;
        }
    }

    public void UnlockedAllLevels()
    {
        
        // Stores the count of levels, so every index below allLevels.Length is unlocked; the field
        // follows, as RewardComplete reads it.
        LevelsUnlocked = allLevels.Length;
        PlayerPrefs.SetInt("LevelsUnlocked", allLevels.Length);

        for (int i = 0; i < allLevels.Length; i++)
        {
            allLevels[i].GetComponent<Button>().interactable = true;
            
        }
        FirebaseAnalytics.LogEvent("MainMenu:UnlockAllLevels");
    }


    public void RewardComplete()
    {
        FirebaseAnalytics.LogEvent("MainMenu:RewardedVideocomplete");
        Debug.Log(LevelsUnlocked + " = " + (allLevels.Length-1));
        // Rewarded unlocks stop one below the full count. With 10 levels and LevelsUnlocked at 8,
        // the stored value becomes 9; at 9 nothing more unlocks, while UnlockedAllLevels stores
        // 10.
        if (LevelsUnlocked < allLevels.Length-1)
        {
            Debug.Log("RewardComplete" + PlayerPrefs.GetInt("LevelsUnlocked", 1));

            // Increments the stored value rather than the field, then copies it back into the
            // field.
            PlayerPrefs.SetInt("LevelsUnlocked", PlayerPrefs.GetInt("LevelsUnlocked", 1) + 1);

            Debug.Log("afterRewardComplete" + PlayerPrefs.GetInt("LevelsUnlocked", 1));
          
            LevelsUnlocked = PlayerPrefs.GetInt("LevelsUnlocked", 1);
            Debug.Log(LevelsUnlocked);
            
            // openRivals rereads the new count to enable the next challenge button and show
            // defeated labels; Sm.NextButton is called after it.
            leaderBoards.openRivals();
            Sm.NextButton();


            // Every index below the stored count becomes interactable, as in openRivals.
            for (int i = 0; i < LevelsUnlocked; i++)
            {
                allLevels[i].GetComponent<Button>().interactable = true;
            }
        }
    }





    public void More()
    {

        Application.OpenURL(Store_Link);
        FirebaseAnalytics.LogEvent("MainMenu:MoreClicked");
    }
    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id="+Rate_Link);
        FirebaseAnalytics.LogEvent("MainMenu:Rateclicked");
    }

    public void PrivacyPolicy()
    {
        Application.OpenURL(Privacy_Link);
        FirebaseAnalytics.LogEvent("MainMenu:PrivacyPolicy");
    }

    public void MainMenu_To_CarSelection()
    {
        StartCoroutine("Co_MainMenu_To_CarSelection");
    }

    public IEnumerator Co_MainMenu_To_CarSelection()
    {

        // Each item's PlayUIAnim runs its tween after that item's own delay, which staggers the
        // buttons. The coroutine waits one second for them before the fade.
        for (int i = 0; i < MMItems.Length; i++)
        {
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
        yield return new WaitForSeconds(1f);

        // Transition 1
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        MMPanel.SetActive(false);
        loading.SetActive(true);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        // Sequence: fade, one second, panel swap with loading shown, two seconds, then
        // interstitial 1 and the Play event, two more seconds, then the branch.
        yield return new WaitForSeconds(2f);
        StartCoroutine(loading1Ad());
        FirebaseAnalytics.LogEvent("MainMenu:PlayClicked");
        yield return new WaitForSeconds(2f);

        // Loading 1
        // Transition 2
        if (PlayerPrefs.GetInt("Tutorial_") == 0)
        {
            GameManager.RatePopUpCounter++;
            SceneManager.LoadSceneAsync("Scene_0_Training");
        }
        else
        {
            FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(1f);
            loading.SetActive(false);
            CarSelectPanel.SetActive(true);
            // The rate popup is checked only here, on reaching car selection from the main menu.
            Rate_Pop_Checker();
            CarsSelectionEnvironment.SetActive(true);

            FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
    }

    public IEnumerator loading1Ad()
    {
        // The zero-second wait defers the ad call past a yield.
        yield return new WaitForSeconds(0f);
        // Interstitial slots: 0 on menu entry, 1 after Play, 2 before gameplay.
        ConsoliAds.Instance.ShowInterstitial(1);
        Debug.Log("Loading 1");
    }
    public void ExitFromMain()
    {
        // The exit object persists across scene loads, so it is found by type rather than held in
        // a field.
        FindObjectOfType<exit>().Exit();
        FirebaseAnalytics.LogEvent("MainMenu:Exit");
    }
    public void CarSelectPanel_To_MainMenu()
    {
        StartCoroutine("Co_CarSelectPanel_To_MainMenu");
    }

    public IEnumerator Co_CarSelectPanel_To_MainMenu()
    {

        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);

        MMPanel.SetActive(true);
        CarSelectPanel.SetActive(false);
        CarsSelectionEnvironment.SetActive(false);

        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        // Menu items replay their staggered tweens once the menu is visible again.
        for (int i = 0; i < MMItems.Length; i++)
        {
            MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MMItems[i].GetComponent<PlayUIAnim>().delay);
        }
    }

    // Load CarSelect To TrackSelect
    public void CarSelectPanel_To_TrackSelection()
    {
        
        StartCoroutine("Co_CarSelectPanel_To_TrackSelection");
    }

    /// <summary>
    /// Opens rival selection through the loading screen. The car panel and its environment turn
    /// off, loading shows for two seconds between fade runs, then the rivals panel and its
    /// environment turn on and mainCamera is turned off.
    /// </summary>
    public IEnumerator Co_CarSelectPanel_To_TrackSelection()
    {

        // Transition 1
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);

        CarSelectPanel.SetActive(false);
        CarsSelectionEnvironment.SetActive(false);


        // Loading 2
        // Transition 2
        loading.SetActive(true);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(2f);

        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        loading.SetActive(false);
        RivalSelection.SetActive(true);
        RivalsEnvironment.SetActive(true);
        mainCamera.SetActive(false);


        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    // TrackSelect To CarSelect
    public void TrackSelection_To_CarSelectPanel()
    {
        StartCoroutine("Co_TrackSelection_To_CarSelectPanel");
    }

    /// <summary>
    /// Mirrors Co_CarSelectPanel_To_TrackSelection, including turning mainCamera back on, so the
    /// pair leaves cameras and environments as they were.
    /// </summary>
    public IEnumerator Co_TrackSelection_To_CarSelectPanel()
    {

        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);

        CarSelectPanel.SetActive(true);
        CarsSelectionEnvironment.SetActive(true);

        RivalSelection.SetActive(false);
        RivalsEnvironment.SetActive(false);
        mainCamera.SetActive(true);


        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    // Load TrackSelect to GamePlay
    public void TrackSelection_To_GamePlay(int levelIndex)
    {
        // currentLevel is set before the transition starts, and the rate counter rises once per
        // gameplay start.
        GameManager.RatePopUpCounter++;
        currentLevel = levelIndex;
        StartCoroutine("Co_TrackSelection_To_GamePlay", levelIndex);
    }

    public IEnumerator Co_TrackSelection_To_GamePlay(int LevelIndex)
    {
        // LevelIndex serves as both the enemy index and the build index of the scene loaded at the
        // end.
        GameManager.Enemy_Index = LevelIndex;
        // Transition 1
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);

        RivalSelection.SetActive(false);


        // Loading 3
        // Transition 2
        loading.SetActive(true);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(2f);
        // Interstitial 2 shows two seconds into the loading screen, and the asynchronous scene
        // load starts two seconds after that.
        StartCoroutine(loading2Ad());
        yield return new WaitForSeconds(2f);
        FirebaseAnalytics.LogEvent("MainMenu:StartGamePlayclicked");

        SceneManager.LoadSceneAsync(LevelIndex);
    }
    public IEnumerator loading2Ad()
    {
        yield return new WaitForSeconds(0f);
        ConsoliAds.Instance.ShowInterstitial(2);
        Debug.Log("Loading 2");
    }

    public void CallMainMenuAd()
    {
        StartCoroutine(MainMenuAd());
    }

    public IEnumerator MainMenuAd()
    {
        Debug.Log("Main MEnu");
        yield return new WaitForSeconds(0f);
        ConsoliAds.Instance.ShowInterstitial(0);

    }

    #region Rater

    public void RatePanel_Close()
    {
        StartCoroutine(_RatePanelClose());
    }

    public void RatePanel_NotNow()
    {
        // DontShowPop is static, so Not Now lasts only for this run of the app, while RateClicked
        // is saved.
        GameManager.DontShowPop = true;
        StartCoroutine(_RatePanelClose());
    }
    IEnumerator _RatePanelClose()
    {
        RatePopUp.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(0.75f);
        RatePanel.SetActive(false);
    }

    public void _RatePanelRate()
    {
        PlayerPrefs.SetInt("RateClicked", 1);
        StartCoroutine(_RatePanelClose());
        // The panel is hidden at once; the close coroutine started just before still plays the
        // popup tween and hides the panel again after 0.75 s.
        RatePanel.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id="+Rate_Link);
    }

    public void Rate_Pop_Checker()
    {
        // Example: counter 3 with RateClicked 0 resets the counter to 0 and shows the popup.
        // Counter 3 with RateClicked 1 resets the counter to 0 and shows nothing.
        if (GameManager.RatePopUpCounter == 3 && !GameManager.DontShowPop)
        {
            GameManager.RatePopUpCounter = 0;
            if (PlayerPrefs.GetInt("RateClicked") != 1)
            {
                RatePanel.SetActive(true);
                RatePopUp.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            }
        }
    }
    #endregion
}
