/*
 * Drives the main menu scene through the host's typed commands and checks, by elapsed time, which
 * screens, buttons and panels appear, what the menu writes to saved prefs and game statics, and
 * which scene each choice loads. Most tests reach a screen by waiting fixed intervals after
 * clicks, so their waits are tied to the menu's own transition timings. ToRivals is the shared
 * path from a fresh start to the rival list with a chosen number of unlocked levels.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Time from a fresh start to the full main menu: the splash test reaches all five buttons
    /// after 5 + 7.1 + 0.2 + 0.3 = 12.6 s.
    /// </summary>
    const string Menu = "wait 12.6";

    static void ToRivals(int unlocked)
    {
        // Marking the tutorial done makes Play go to car selection instead of the tutorial scene;
        // Next then opens the rival list, which is up 4.1 s later.
        PlayerPrefs.SetInt("Tutorial_", 1);
        PlayerPrefs.SetInt("LevelsUnlocked", unlocked);
        Host.Start();
        Play(Menu, "click Play", "wait 7", "click Next", "wait 4.1");
    }

    [Fact]
    public void SplashLeadsToTheMenuInFullThenShortAndStraightToCarsAfterARace()
    {
        Host.Start();
        Assert.Contains("Disclaimer", Play("wait 5", "show"));
        // The buttons line is still empty here; Play and More appear 0.2 s later and the other
        // three 0.3 s after that.
        Assert.Contains("buttons: \n", Play("wait 7.1", "show"));
        Assert.Contains("buttons: Play, More\n", Play("wait 0.2", "show"));
        Assert.Contains("buttons: Play, More, Rate, Privacy, Exit", Play("wait 0.3", "show"));
        Assert.True(MainMenuController.isSecondLoad);
        Assert.Contains("interstitial ad 0", output.ToString());

        // Once isSecondLoad is set, reloading the menu skips the splash and shows the full button
        // row within 1.6 s.
        SceneManager.LoadScene(0);
        Assert.Contains("buttons: Play, More, Rate, Privacy, Exit", Play("wait 1.6", "show"));

        MainMenuController.DirectLS = true;
        SceneManager.LoadScene(0);
        // With DirectLS set, the menu opens on car selection within 0.04 s and clears the flag, so
        // it affects only one load.
        Assert.Contains("buttons: Back, Next, Car1", Play("wait 0.04", "show"));
        Assert.False(MainMenuController.DirectLS);
    }

    [Fact]
    public void PlayLeadsToTheTutorialFirstThenToCarsWithTheRatePopUpOnTheThirdPlay()
    {
        Host.Start();
        Play(Menu, "click Play", "wait 6.1");
        // Without the tutorial flag, Play leads to the tutorial scene.
        Assert.Equal(Host.Tutorial, SceneManager.GetActiveScene().buildIndex);

        PlayerPrefs.SetInt("Tutorial_", 1);
        // A counter of 1 leaves the rate pop-up hidden; at 3 it shows on the next Play and the
        // counter is reset to 0.
        GameManager.RatePopUpCounter = 1;
        SceneManager.LoadScene(0);
        Play(Menu, "click Play", "wait 7.1");
        Assert.True(Shown("CarSelectPanel"));
        Assert.False(Shown("RatePopUp"));
        GameManager.RatePopUpCounter = 3;
        Play("click Back", "wait 2.6", "click Play", "wait 7");
        Assert.Contains("Enjoying the race? Rate us!", Host.Show());
        Assert.Equal(0, GameManager.RatePopUpCounter);
    }

    [Fact]
    public void OnlyUnlockedCarsCanBeChosen()
    {
        PlayerPrefs.SetInt("Tutorial_", 1);
        Host.Start();
        Play(Menu, "click Play", "wait 7", "click Car2");
        // No Cars pref is saved yet, so clicking the second car leaves the index at 0 and the
        // first car stays on show.
        Assert.Equal(0, GameManager.Car_Index);
        Assert.Contains("Car 1: Street Coupe", Host.Show());

        PlayerPrefs.SetInt("Cars", 2);
        string shown = Play("click Car2", "show");
        Assert.Equal(1, GameManager.Car_Index);
        Assert.Contains("Car 2: Muscle Car", shown);
        Assert.DoesNotContain("Car 1: Street Coupe", shown);

        // Back from a race, the menu opens on car selection with the car that raced.
        MainMenuController.DirectLS = true;
        // Car_Index keeps its value across the scene load, so the reopened selection still shows
        // the second car.
        SceneManager.LoadScene(0);
        shown = Play("wait 0.04", "show");
        Assert.Contains("Car 2: Muscle Car", shown);
        Assert.DoesNotContain("Car 1: Street Coupe", shown);
    }

    [Fact]
    public void CarSelectionGoesToRivalsAndBackAndToTheMainMenu()
    {
        ToRivals(1);
        Assert.True(Shown("RivalSelection") && Shown("RivalsEnvironment"));
        // The main camera is hidden while the rival view is up and returns with the car panel.
        Assert.False(Shown("Main Camera"));
        Play("click Back", "wait 1.1");
        Assert.True(Shown("CarSelectPanel") && Shown("Main Camera"));
        Assert.False(Shown("RivalSelection"));
        Assert.Contains("buttons: Play, More, Rate, Privacy, Exit", Play("click Back", "wait 2.6", "show"));
    }

    [Fact]
    public void RivalListFollowsProgressAndPickingARivalShowsItsCar()
    {
        ToRivals(3);
        // With three levels unlocked the third challenge is open and the fourth locked, and Row2
        // is marked defeated while Row3 is not.
        Assert.True(Clickable("Challenge3"));
        Assert.False(Clickable("Challenge4"));
        Assert.True(Find("Row2").transform.Find("Defeated").gameObject.activeSelf);
        Assert.False(Find("Row3").transform.Find("Defeated").gameObject.activeSelf);
        Assert.False(Find("Challenge3").transform.Find("Lock").gameObject.activeSelf);
        Assert.True(Find("Challenge4").transform.Find("Lock").gameObject.activeSelf);

        Play("click Rival2");
        Assert.Equal("Dusty Dan", MainMenuController.opponentName);
        Assert.True(Shown("Rival car 2"));
        Assert.False(Shown("Rival car 1") || Shown("Rival car 3"));
    }

    [Fact]
    public void ChallengeLoadsItsLevelWithThatRival()
    {
        ToRivals(2);
        Play("click Challenge2", "wait 5.1");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(2, GameManager.Enemy_Index);
        // Challenge2 sets the same rival, Dusty Dan, that picking Rival2 selects.
        Assert.Equal("Dusty Dan", GameManager.GM.opponentValues.player_Name);
        Assert.Contains("interstitial ad 2", output.ToString());
    }

    [Fact]
    public void RewardedVideoUnlocksTheNextLevelOnlyWhenWatched()
    {
        ToRivals(2);
        // A skipped video leaves the count at 2; only a finished one raises it by one, refreshes
        // the list and shows Page2.
        Advertisement.result = ShowResult.Skipped;
        Play("click WatchVideo");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));

        Advertisement.result = ShowResult.Finished;
        Play("click WatchVideo");
        Assert.Equal(3, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.True(Clickable("Challenge3"));
        Assert.False(Clickable("Challenge4"));
        Assert.True(Shown("Page2"));
        Assert.True(Find("Row2").transform.Find("Defeated").gameObject.activeSelf);
    }

    [Fact]
    public void UnlockAllOpensEveryLevel()
    {
        ToRivals(1);
        Play("click UnlockAll");
        Assert.Equal(10, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.True(Clickable("Challenge10"));
        // After UnlockAll, another watched video and a fresh trip to the rival list keep the count
        // at 10 instead of raising it further.
        Play("click WatchVideo", "click Back", "wait 1.1", "click Next", "wait 4.1");
        Assert.Equal(10, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.True(Clickable("Challenge10"));
    }

    [Fact]
    public void LinksOpenTheStoreRatePageAndPrivacyPolicy()
    {
        Host.Start();
        Play(Menu, "click More", "click Rate", "click Privacy");
        // Opened links are written to the console output, so the test reads them there.
        Assert.Contains("open URL https://example.com/more-games", output.ToString());
        Assert.Contains("open URL https://play.google.com/store/apps/details?id=com.example.dragracing", output.ToString());
        Assert.Contains("open URL https://example.com/privacy", output.ToString());
    }

    [Fact]
    public void ExitPanelPausesAndResumesOrQuits()
    {
        Host.Start();
        Play(Menu, "key Escape");
        Assert.Contains("Do you want to exit?", Host.Show());
        // The exit panel stops time while open; ExitNo restores a time scale of 1, and ExitYes
        // sets the engine's quit flag.
        Assert.Equal(0f, Time.timeScale);
        Play("click ExitNo");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("ExitPanel"));
        Play("click Exit", "click ExitYes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void RatePanelClosesPutsOffOrRates()
    {
        Host.Start();
        var menu = Object.FindObjectOfType<MainMenuController>();
        // Setting the counter to 3 and calling the checker directly brings up the rate panel
        // without playing through the menu.
        void Pop() { GameManager.RatePopUpCounter = 3; menu.Rate_Pop_Checker(); }
        Pop();
        Play("click RateClose", "wait 0.8");
        Assert.False(Shown("RatePanel"));
        Pop();
        Play("click RateNow");
        Assert.Equal(1, PlayerPrefs.GetInt("RateClicked"));
        Assert.False(Shown("RatePanel"));
        PlayerPrefs.SetInt("RateClicked", 0);
        Pop();
        Play("click RateLater", "wait 0.8");
        Assert.True(GameManager.DontShowPop);
        // Once RateLater has set DontShowPop, a further pop leaves the panel hidden.
        Pop();
        Assert.False(Shown("RatePanel"));
    }

    [Fact]
    public void InterstitialsShowAtTheMenuLoadingScreensAndPause()
    {
        ToRivals(1);
        Play("click Challenge1", "wait 5.1", "click Pause", "wait 0.1");
        // The pattern requires ads 0, 1, 2 and 3 to appear in that order; (.|\n) lets each gap
        // span lines, since a dot alone does not match a newline.
        Assert.Matches("ad 0 shown(.|\n)*ad 1 shown(.|\n)*ad 2 shown(.|\n)*ad 3 shown", output.ToString());
    }

    [Fact]
    public void RankingPlacesThePlayerByWinsAndItsChallengesLoadTheirRowsRivals()
    {
        PlayerPrefs.SetInt("Player_Position", 1);
        ToRivals(2);
        string shown = Play("wait 5", "show");
        // With Player_Position 1 and two levels unlocked, the player is listed between the rivals
        // ranked 8 and 10.
        Assert.Contains("Turbo Tess\n  [rank 8]\n  You\n  [player badge]\n  Dusty Dan\n  [rank 10]", shown);
        // The buttons line ends with a newline, so the last split element is empty and [^2] picks
        // the buttons line itself.
        Assert.EndsWith("Back, RankChallenge8, RankChallenge9", shown.Split('\n')[^2]);
        // Back to the cars and on to the rivals again builds the same ranking.
        Assert.Equal(shown, Play("click Back", "wait 3", "click Next", "wait 9.1", "show"));
        // The row's button is found under Rank9 and clicked by its own name; it loads level 2
        // against Dusty Dan.
        Play("click " + Find("Rank9").GetComponentInChildren<UnityEngine.UI.Button>().gameObject.name, "wait 0.02");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(2, GameManager.Enemy_Index);
        Assert.Equal("Dusty Dan", MainMenuController.opponentName);
    }

    [Fact]
    public void LoadingScreenShowsAHintAndTurnsItsSpinner()
    {
        PlayerPrefs.SetInt("Tutorial_", 1);
        Host.Start();
        Play(Menu, "click Play", "wait 2.1");
        Assert.True(Shown("LoadingPanel"));
        // The hint is still empty 2.1 s after Play and filled, with the spinner turned, 3 s later.
        Assert.Equal("", Caption("Hint"));
        float angle = Find("Spinner").transform.localEulerAngles.z;
        Play("wait 3");
        Assert.StartsWith("Hint: ", Caption("Hint"));
        Assert.NotEqual(angle, Find("Spinner").transform.localEulerAngles.z);

        // A later loading screen shows a hint of its own.
        Find("Hint").GetComponent<UnityEngine.UI.Text>().text = "";
        // The hint text was emptied just above, so the check below can pass only if this later
        // loading screen writes a hint again.
        Play("wait 2", "click Next", "wait 4.1", "click Challenge1", "wait 4.1");
        Assert.StartsWith("Hint: ", Caption("Hint"));
    }
}
