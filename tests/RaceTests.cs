/*
 * Loads race levels straight into play, setting the statics a menu challenge would set, and drives
 * them with typed commands and single frames to check the countdown and launch, shifting, the
 * dashboard, results, saved progress and the panels around a race. Times count from the level
 * load, and the countdown ends at 5 s, so most tests wait about 5.1 s before acting. Drive and
 * Until step frame by frame under a frame cap, so a race that never ends fails an assertion
 * instead of hanging.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RaceTests : GameTest
{
    /// <summary>
    /// GM, Car and Rival go through the current GameManager on every access, so they follow a
    /// reloaded level's new instance.
    /// </summary>
    static GameManager GM => GameManager.GM;
    static GameObject Car => GM.VM.newVehicle;
    static Rigidbody Rival => GM.Enemy_Car.GetComponent<Rigidbody>();

    /// <summary>Loads a race level (0 for the tutorial) as a challenge from the menu does.</summary>
    static void Race(int level, int car = 0)
    {
        // The opponent name follows the level number, as in "Rival 1", which the loss results
        // check for.
        MainMenuController.opponentName = "Rival " + level;
        GameManager.Car_Index = car;
        GameManager.Enemy_Index = level;
        Host.Start();
        // Level 0 maps to the tutorial's build index; every other level uses its own number as the
        // build index.
        SceneManager.LoadScene(level == 0 ? Host.Tutorial : level);
        Engine.Frame();
    }

    /// <summary>Revs into the perfect window as the countdown ends at 5 s, then holds the pedal.</summary>
    static void PerfectLaunch() { Play("wait 2.6", "hold", "wait 2.5"); }

    /// <summary>Races to the end with the pedal held, shifting up at each "Shift now!" or never.</summary>
    static void Drive(bool shift)
    {
        // The cap of 2000 frames ends the loop if no result panel appears, and the test's panel
        // assertion then fails.
        for (int i = 0; i < 2000 && !Shown("CompletePanel") && !Shown("FailPanel") && !Shown("TutorialPanel"); i++)
        {
            // GearUp is clicked only while the perfect prompt shows, which the perfect-shift test
            // shows counts as a perfect shift.
            if (shift && Shown("PerfectPrompt")) Play("click GearUp");
            Engine.Frame();
        }
    }

    /// <summary>Runs frames until done, or for at most that many frames.</summary>
    static void Until(Func<bool> done, int frames = 1000) { for (int i = 0; i < frames && !done(); i++) Engine.Frame(); }

    static void Until(string prompt) { Until(() => Shown(prompt), 200); }

    [Fact]
    public void SetUpSpawnsTheChosenCarAndTheLevelsRivalAndHoldsThemUntilTheStart()
    {
        Race(3, 1);
        // Holding the pedal for 4.5 s still leaves both bodies kinematic and the car at z 0,
        // because the cars are held until the countdown ends at 5 s.
        string shown = Play("hold", "wait 4.5", "show");
        Assert.Contains("Chapter 3", shown);
        Assert.Contains("Task: shift in the green and win.", shown);
        Assert.Contains("Your car: Muscle Car", shown);
        // Only the level's own rival, index 3 here, is used; the others, such as index 2, stay
        // inactive.
        Assert.Same(GM.Enemy_Cars[3], GM.Enemy_Car);
        Assert.False(GM.Enemy_Cars[2].activeSelf);
        Assert.True(Car.GetComponent<Rigidbody>().isKinematic && Rival.isKinematic);
        Assert.Equal(0f, Car.transform.position.z);
    }

    [Fact]
    public void RevvingIntoThePerfectWindowAndReturnLaunchWithABoost()
    {
        Race(1);
        // Revving from 1 s to 3.2 s reaches the perfect launch window before the countdown ends.
        Assert.Contains("[launch: perfect!]", Play("wait 1", "hold", "wait 2.2", "show"));
        // Return launches at once: the timer starts, the car gets the boost power and the rival
        // the extra drag, and 1.1 s later both are returning to normal.
        Play("key Return", "wait 0.04");
        Assert.True(TriggerSystem.Timer);
        Assert.Equal(GM.Boost_Value, Car.GetComponentInChildren<GasMotor>().power);
        Assert.Equal(GM.Drag_Value, Rival.drag);
        Play("wait 1.1");
        Assert.Equal(GM.initialEnginePower, Car.GetComponentInChildren<GasMotor>().power);
        Assert.True(Rival.drag < GM.Drag_Value);
    }

    [Fact]
    public void CountdownEndLaunchesWithoutABoostWhenNotRevved()
    {
        Race(1);
        var cutScene = Find("CutSceneCamera").transform;
        Assert.Equal(0f, cutScene.parent.position.z);
        Play("wait 1.5");
        // The third argument rounds both values to whole degrees before they are compared.
        Assert.Equal(292.5f, cutScene.eulerAngles.y, 0);
        Play("wait 1.6");
        Assert.False(Shown("CutScene") || Find("CameraRig").GetComponent<CameraControl>().enabled);
        Play("wait 1.8");
        // At 4.9 s the timer has not started; by 5.1 s it runs without any pedal input, so the
        // countdown alone launches the car.
        Assert.False(TriggerSystem.Timer);
        Play("wait 0.2");
        Assert.True(TriggerSystem.Timer && Shown("RpmMeter") && !Shown("StartBar"));
        Assert.True(Find("CameraRig").GetComponent<CameraControl>().enabled);
        Assert.Equal(0f, Rival.drag);
        // Without a perfect rev the car launches with the plain power of 0.2 and the rival gets no
        // drag.
        Assert.Equal(0.2f, Car.GetComponentInChildren<GasMotor>().power);
        var sway = Find("CameraParent").transform.localPosition;
        Play("wait 1");
        Assert.NotEqual(sway, Find("CameraParent").transform.localPosition);
        // The camera parent sways: it moves within a second but stays between 0.001 and 0.05 from
        // its rest point.
        Assert.InRange(Find("CameraParent").transform.localPosition.magnitude, 0.001f, 0.05f);
    }

    [Fact]
    public void PedalDrivesTheCarWithNeedleAndBlurFollowing()
    {
        Race(1);
        Play("wait 5.1", "hold", "wait 1");
        float speed = GM.VM.currentSpeed;
        // currentSpeed is the body's speed in m/s times 3.6, so 20 km/h here is about 5.6 m/s
        // after one second on the pedal.
        Assert.True(speed > 20);
        // The blur amount is the speed in km/h divided by 300, compared to two decimals.
        Assert.Equal(speed / 300f, GM.motionBlur.blurAmount, 2);
        float pitch = Car.GetComponentInChildren<GasMotor>().targetPitch;
        // The needle angle is 360 minus 80 degrees per unit of pitch, with up to 10 degrees of
        // slack; at pitch 0.5 it must read 320 to 330.
        Assert.InRange(UIController.UC.Rpm_Needle.transform.eulerAngles.z, 360 - 80 * pitch, 370 - 80 * pitch);
        // The perfect patch sits at the angle for pitch 0.7: 360 − 56 = 304 degrees.
        Assert.Equal(360 - 80 * 0.7f, UIController.UC.PerfectPatch.transform.eulerAngles.z, 1);
        Play("release", "wait 0.1");
        speed = GM.VM.currentSpeed;
        Play("wait 0.5");
        // VehicleParent adds speed only while the pedal input is above zero, and the test expects
        // the speed to hold unchanged for 0.5 s after the release.
        Assert.Equal(speed, GM.VM.currentSpeed);
    }

    [Fact]
    public void EarlyAndLateShiftsAddDragThatDecays()
    {
        Race(1);
        Play("wait 5.1", "hold", "wait 0.5", "click GearUp");
        var body = Car.GetComponent<Rigidbody>();
        Assert.Contains("Early shift", Play("wait 0.02", "show"));
        // An early shift adds 0.5 drag, which falls to 0.3 after 0.55 s and to 0 about a second
        // later; a late shift adds 0.2.
        Assert.Equal(0.5f, body.drag, 2);
        Play("wait 0.55");
        Assert.Equal(0.3f, body.drag, 2);
        Play("wait 1");
        Assert.Equal(0f, body.drag);
        Until("LatePrompt");
        Play("click GearUp");
        Assert.Contains("Late shift", Play("wait 0.02", "show"));
        Assert.Equal(0.2f, body.drag, 2);
    }

    [Fact]
    public void PerfectShiftBoostsTheCarAndSlowsTheRival()
    {
        Race(1);
        // The boost camera's move distance is set here so that its offset can be checked as
        // nonzero right after the shift.
        GM.MainCamera.GetComponent<BoostCamera>().distanceToMove = 20;
        Play("wait 5.1", "hold");
        Until("PerfectPrompt");
        Assert.Contains("[rpm needle green]", Host.Show());
        Play("click GearUp", "wait 0.04");
        Assert.Contains("Perfect shift!", Host.Show());
        // A perfect shift gives the rival the extra drag and the car none, and the car's power
        // then becomes the boost value.
        Assert.Equal(GM.Drag_Value, Rival.drag);
        Assert.Equal(0f, Car.GetComponent<Rigidbody>().drag);
        Assert.True(Shown("TireMarks") && GM.MainCamera.transform.localPosition.magnitude > 0);
        Play("wait 0.8");
        // The field of view widens past 75 during the boost and is back at 60 about 0.04 + 0.8 +
        // 0.3 + 1 = 2.14 s after the shift.
        Assert.True(GM.MainCamera.GetComponent<Camera>().fieldOfView > 75);
        Assert.Equal(0f, GM.MainCamera.transform.localPosition.magnitude);
        Assert.Equal(GM.Boost_Value, Car.GetComponentInChildren<GasMotor>().power);
        Play("wait 0.3");
        Assert.False(Shown("TireMarks") || Shown("PerfectShift"));
        Play("wait 1");
        Assert.Equal(60f, GM.MainCamera.GetComponent<Camera>().fieldOfView);
    }

    [Fact]
    public void GearButtonsShowAtTheLaunchAndReachTheTopGearAfterADownshift()
    {
        Race(1);
        // Gear buttons are hidden at 4.9 s and usable 0.2 s later, once the countdown has ended.
        Assert.DoesNotContain("GearUp", Play("wait 4.9", "show"));
        Play("wait 0.2");
        var gearbox = Car.GetComponentInChildren<GearboxTransmission>();
        Play("click GearUp", "click GearUp", "click GearUp", "click GearDown", "click GearUp", "click GearUp", "click GearUp");
        // Gears run from 0 to 4, and Shift clamps at both ends: the clicks give 1, 2, 3, 2, 3, 4,
        // and the last one stays at 4.
        Assert.Equal(4, gearbox.currentGear);
        // The expected drag is 2.5, five times the 0.5 that one early shift adds.
        Assert.Equal(5 * 0.5f, Car.GetComponent<Rigidbody>().drag, 2);
    }

    [Fact]
    public void TimerProgressAndPlaceFollowTheRace()
    {
        Race(1);
        string shown = Play("wait 5.1", "hold", "wait 2", "show");
        // The timer reads "02 : " two seconds after the launch, and the place shows as a number
        // and a suffix on separate lines.
        Assert.Contains("02 : ", shown);
        Assert.Contains("1\n  st", shown);
        Assert.True(UIController.UC.Player_Distance.fillAmount > 0.02f);
        // Releasing the pedal for 3 s lets the rival pass, which drops the player to second.
        Assert.Contains("2\n  nd", Play("release", "wait 3", "show"));
        // Two perfect shifts and no more: the rival crosses first and brakes as the player comes in.
        Play("hold");
        for (int shifts = 0; shifts < 2; shifts++) { Until("PerfectPrompt"); Play("click GearUp", "wait 0.1"); }
        Until(() => Car.transform.position.z >= Find("FinishLine").transform.position.z - 10);
        // aiReached is true once the rival has reached the finish line, checked here with the
        // player 10 units short of it.
        Assert.True(Find("FinishLine").GetComponent<TriggerSystem>().aiReached);
        Assert.Contains("2\n  nd", Host.Show());
    }

    [Fact]
    public void WinUnlocksTheNextLevelACarAndARankThenBothCarsBrakeAndTimeStops()
    {
        Race(1);
        PerfectLaunch();
        Drive(true);
        Assert.True(Shown("CompletePanel"));
        // A win raises the unlocked level and car counts to 2, sets Player_Position to 1 and saves
        // the race time under the level number followed by "race_Time".
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
        Assert.Equal(2, PlayerPrefs.GetInt("Cars"));
        Assert.Equal(1, PlayerPrefs.GetInt("Player_Position"));
        Assert.Equal(GM.playerValues.race_Time, PlayerPrefs.GetFloat("1 race_Time"));
        Assert.Equal(1f, Time.timeScale);
        // The main camera is off at the finish and back on 1.6 s later; time stops 2.4 s after
        // that, with both cars braking under extra drag.
        Assert.False(GM.MainCamera.GetComponent<Camera>().enabled);
        Play("wait 1.6");
        Assert.True(GM.MainCamera.GetComponent<Camera>().enabled && !Shown("FinishCam"));
        Play("wait 2.4");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Car.GetComponent<Rigidbody>().drag > 1 && Rival.drag >= 1);
        Assert.Contains("interstitial ad 4", output.ToString());
    }

    [Fact]
    public void LossShowsTheResultsWithTimesTopSpeedsAndTheBestTime()
    {
        Race(1);
        Play("wait 5.1", "hold", "wait 0.5", "release", "wait 5", "hold");
        Drive(false);
        Assert.True(Shown("FailPanel"));
        // The default of 1 covers a missing key, so the assertion holds whether or not the loss
        // wrote the count.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsUnlocked", 1));
        Play("wait 1");
        string Result(string name) => Find("FailPanel").transform.Find(name).GetComponent<UnityEngine.UI.Text>().text;
        string time = Result("YouTime");
        Assert.Equal("Player", Result("YouName"));
        Assert.Equal("Rival 1", Result("RivalName"));
        // The player never shifts, so the car stays at the first gear's top of 15 m/s, shown as 15
        // × 3.6 = 54 km/h; the rival's 198 km/h is 55 m/s, the last gear's top.
        Assert.Equal("54 KM/H", Result("YouSpeed"));
        Assert.Equal("198 KM/H", Result("RivalSpeed"));
        Assert.StartsWith("31 : ", time);
        Assert.StartsWith("11 : ", Result("RivalTime"));
        Assert.Equal("30 : 00 sec", Result("Best"));
        // A loss saves no race time for the level.
        Assert.False(PlayerPrefs.HasKey("1 race_Time"));
    }

    [Fact]
    public void TutorialEndIsSavedAndItsPanelShown()
    {
        Race(0);
        Assert.Contains("[launch: perfect!]", Play("wait 1", "hold", "wait 2.2", "show"));
        // Return launches the tutorial car from the perfect rev, as in a race; Drive then stops
        // once the tutorial panel shows.
        Play("key Return");
        Drive(true);
        Assert.True(Find("GearPrompt").activeSelf);
        // The tutorial's end saves Tutorial_ as 1, the flag the menu reads to send Play to car
        // selection.
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Tutorial complete!", Host.Show());
        Assert.True(Car.GetComponent<Rigidbody>().drag >= 2 && !GameManager.GameStart);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        Race(1);
        // Pausing at 5.1 s, after the launch, sets the time scale to 0 and swaps InGame for
        // PausePanel.
        Play("wait 5.1", "click Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PausePanel") && !Shown("InGame"));
        Play("click Resume", "wait 0.04");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("InGame") && !Shown("PausePanel"));
    }

    [Fact]
    public void RestartFromTheResultsClearsTheRaceStateAndReloadsTheLevel()
    {
        Race(2);
        PerfectLaunch();
        Drive(true);
        // The rival comes in, and time stops a second later, within the wait for the reload.
        Until(() => Find("FinishLine").GetComponent<TriggerSystem>().aiReached);
        // Early_Prompt is set by hand so that the assertion can show Restart clearing it along
        // with the race timer.
        GameManager.Early_Prompt = true;
        Play("click Restart");
        Assert.False(GameManager.Early_Prompt || TriggerSystem.Timer);
        var before = GM;
        // Within 3.1 s the level reloads as a fresh scene with a new GameManager instance.
        Play("wait 3.1");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(before, GM);
    }

    [Fact]
    public void NextLeadsToCarSelectionOrAfterTheLastLevelToTheFullSplashAndMenuToTheMainMenu()
    {
        Race(1);
        // isSecondLoad makes the menu skip its splash, so the full buttons show 1.6 s after Menu.
        MainMenuController.isSecondLoad = true;
        Play("wait 5.1", "click Pause", "click Menu", "wait 1.6");
        Assert.Contains("buttons: Play, More, Rate, Privacy, Exit", Host.Show());

        Race(9);
        // levelComplete(0) is called directly to reach the results without racing; after level 9,
        // Next goes to car selection.
        GM.levelComplete(0);
        Assert.Contains("buttons: Back, Next, Car1", Play("wait 0.1", "click Next", "wait 5.1", "show"));

        Race(10);
        GM.levelComplete(0);
        Play("wait 0.1", "click Next", "wait 4.1");
        // After level 10, the last one, Next clears isSecondLoad, so the full splash plays again.
        Assert.False(MainMenuController.isSecondLoad);
        Assert.Contains("Disclaimer", Host.Show());
    }

    [Fact]
    public void BarrierAndObstacleShowTheirPrompts()
    {
        Race(1);
        Play("wait 5.1");
        // Placing the car on the barrier triggers its prompt without driving there.
        Car.transform.position = Find("Barrier").transform.position;
        Assert.Contains("Restricted area!", Play("wait 0.04", "show"));
        Assert.NotEqual(0f, Find("RestrictPrompt").transform.localPosition.magnitude);
        Car.transform.position = Find("Obstacle").transform.position;
        Play("wait 1.1");
        // The restricted prompt slides back to its rest position within 1.1 s and is hidden a
        // second later, and the obstacle prompt shows then.
        Assert.Equal(0f, Find("RestrictPrompt").transform.localPosition.magnitude);
        Play("wait 1");
        Assert.False(Shown("RestrictPrompt"));
        Assert.True(Shown("ObstaclePrompt"));
    }

    [Fact]
    public void FocusPanelHoldsItsObjectUntilDismissedAndTheTaskChanges()
    {
        Race(1);
        var gearUp = Find("GearUp");
        // ChangeFoucs moves the given object under the focus panel, as the parent check shows, and
        // GotIt closes the panel.
        GameManager.ChangeFoucs(gearUp);
        Assert.True(Shown("FocusPanel"));
        Assert.Same(UIController.UC.FocusPanel.transform, gearUp.transform.parent);
        Play("click GotIt");
        Assert.False(Shown("FocusPanel"));
        GameManager.Change_Task("Task: win by a car length.");
        Assert.Contains("Task: win by a car length.", Host.Show());
    }

    [Fact]
    public void LevelStartPanelShowsTheChapterUntilDismissed()
    {
        Race(4);
        string shown = Host.Show();
        // The start panel shows the chapter number and the level's goal, naming level 4's rival.
        Assert.Contains("Chapter 4\n  Beat Nitro Nick over a quarter mile.", shown);
        Play("click LevelStart");
        Assert.False(Shown("LevelStartPanel"));
    }
}
