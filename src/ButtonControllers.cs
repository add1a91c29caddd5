/*
 * Runs menu panel changes as timed coroutines. Each public button handler starts a coroutine by
 * name. The coroutine runs the FadeObject tween, waits, swaps which panels are active and runs the
 * tween again, with five-second waits while a Loading object is shown. GameManager's static
 * RatePopUpCounter rises on the tutorial path and on each start of gameplay. Rate_Pop_Checker
 * reads that counter when car selection opens and decides whether to show the rate popup. The rate
 * buttons set the RateClicked PlayerPref, which keeps the popup from showing again. All waits use
 * scaled time, so they stall while Time.timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonControllers : MonoBehaviour
{

    public GameObject Loading_1;
    public GameObject Loading_2;
    public GameObject Loading_3;

    public GameObject MainMenuPanel;
    public GameObject TrackSelectPanel;
    public GameObject CarSelectPanel;
    public GameObject Cars;

    public GameObject RatePanel;
    public GameObject RatePopUp;

    public EasyTween MenuButtons;
    public GameObject FadeObject;

    public string PrivacyPolicy;
    public string Store_Link;
    public string Rate_Link;

    void Awake()
    {
    }
    public void Policy_Btn()
    {
        Application.OpenURL(PrivacyPolicy);
    }
    // Load Main Menu to Car Select
    public void MainMenu_To_CarSelection()
    {
        StartCoroutine("Co_MainMenu_To_CarSelection");
    }

    /// <summary>
    /// The MenuButtons tween runs first and gets one second before the fade starts. The main menu
    /// panel is hidden only after the first fade's second has passed. Loading_1 then stays up for
    /// five seconds.
    /// </summary>
    public IEnumerator Co_MainMenu_To_CarSelection()
    {
        MenuButtons.OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);

        // Transition 1
        FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);

        MainMenuPanel.SetActive(false);

        // Loading 1
        // Transition 2
        Loading_1.SetActive(true);
        FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(5f);
        // GetInt returns 0 when Tutorial_ was never stored, so a first run loads the tutorial
        // scene by name instead of opening car selection. That path also counts toward the rate
        // popup.
        if (PlayerPrefs.GetInt("Tutorial_") == 0)
        {
            GameManager.RatePopUpCounter++;
            SceneManager.LoadScene("Scene 0 (Day City I)");
        }
        else
        {
            FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            yield return new WaitForSeconds(1f);
            Loading_1.SetActive(false);
            CarSelectPanel.SetActive(true);
            // Checked each time car selection opens from the main menu. When the counter is
            // exactly 3, it resets whether or not the popup is then shown.
            Rate_Pop_Checker();
            Cars.SetActive(true);
            FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }


    }

    // Car Select to Main Menu
    public void CarSelectPanel_To_MainMenu()
    {
        StartCoroutine("Co_CarSelectPanel_To_MainMenu");
    }

    /// <summary>
    /// Reverses Co_MainMenu_To_CarSelection without a loading screen. Panels swap between the two
    /// fade runs, and the menu buttons' tween runs last, one second after the second fade.
    /// </summary>
    public IEnumerator Co_CarSelectPanel_To_MainMenu()
    {

        FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);

        MainMenuPanel.SetActive(true);
        CarSelectPanel.SetActive(false);
        Cars.SetActive(false);

        FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        MenuButtons.OpenCloseObjectAnimation();
    }

    // Load CarSelect To TrackSelect
    public void CarSelectPanel_To_TrackSelection()
    {
        StartCoroutine("Co_CarSelectPanel_To_TrackSelection");
    }

    /// <summary>
    /// Same pattern as the main-menu path, with Loading_2 shown for five seconds between the fade
    /// runs.
    /// </summary>
    public IEnumerator Co_CarSelectPanel_To_TrackSelection()
    {

        // Transition 1
        FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);

        CarSelectPanel.SetActive(false);
         Cars.SetActive(false);

        // Loading 2
        // Transition 2
        Loading_2.SetActive(true);
        FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(5f);

        FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        Loading_2.SetActive(false);
        TrackSelectPanel.SetActive(true);


        FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    // TrackSelect To CarSelect
    public void TrackSelection_To_CarSelectPanel()
    {
        StartCoroutine("Co_TrackSelection_To_CarSelectPanel");
    }

    /// <summary>
    /// Returns to car selection without a loading screen; no wait follows the second fade run.
    /// </summary>
    public IEnumerator Co_TrackSelection_To_CarSelectPanel()
    {

        FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);

        CarSelectPanel.SetActive(true);
        Cars.SetActive(true);

        TrackSelectPanel.SetActive(false);


        FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }

    // Load TrackSelect to GamePlay
    public void TrackSelection_To_GamePlay(int levelIndex)
    {
        // Counted before the coroutine starts, so every gameplay start adds one to the rate
        // counter, even though Rate_Pop_Checker only reads it later in the menu.
        GameManager.RatePopUpCounter++;
        // The string form of StartCoroutine passes levelIndex as the coroutine's single argument.
        StartCoroutine("Co_TrackSelection_To_GamePlay", levelIndex);
    }

    /// <summary>
    /// One number selects both the enemy (through GameManager.Enemy_Index) and the scene (by build
    /// index), so track buttons must pass a build index. For example, 4 loads build scene 4 with
    /// Enemy_Index 4.
    /// </summary>
    public IEnumerator Co_TrackSelection_To_GamePlay(int LevelIndex)
    {
        GameManager.Enemy_Index = LevelIndex;
        // Transition 1
        FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);

        TrackSelectPanel.SetActive(false);


        // Transition 2
        Loading_2.SetActive(true);
        FadeObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        yield return new WaitForSeconds(5f);


        SceneManager.LoadScene(LevelIndex);
    }

    #region Rater
 
    public void Rateus()
    {
        PlayerPrefs.SetInt("RateClicked", 1);
        // Rate_Link supplies only the id appended to the store page address.
        Application.OpenURL("https://play.google.com/store/apps/details?id="+Rate_Link);
    }

    public void Moregames()
    {
        Application.OpenURL(Store_Link);
    }

    public void RatePanel_Close()
    {
        StartCoroutine(_RatePanelClose());
    }

    public void RatePanel_NotNow()
    {
        // DontShowPop is a static flag, so Not Now lasts only for this run of the app, while
        // Rate's choice is saved in PlayerPrefs.
        GameManager.DontShowPop = true;
        StartCoroutine(_RatePanelClose());
    }
    /// <summary>
    /// Runs the popup tween first and hides the panel 0.75 s later, giving the tween time to play.
    /// </summary>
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
        // The panel is hidden at once here. The close coroutine started just before still runs on
        // this component and hides the panel again after 0.75 s.
        RatePanel.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id="+Rate_Link);
    }

    public void Rate_Pop_Checker()
    {
        // Fires only when the counter equals 3. Example: counter 3 with DontShowPop false resets
        // the counter to 0, then shows the popup only if RateClicked is not 1.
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
