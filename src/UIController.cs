/*
 * Holds the race UI references and handles its buttons: pause and resume, restart, next level, and
 * accelerator and gear buttons that pass their calls to GameManager. LevelComplete and LevelFail
 * show the end panels, then after half a real-time second show an interstitial ad and log
 * analytics, and LevelComplete also advances the saved progress. Awake publishes the instance as
 * the static UC so TriggerSystem can reach it. Scene changes use real-time waits, since pausing
 * and the finish line set timeScale to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class UIController : MonoBehaviour {


    /// <summary>
    /// Set in Awake; TriggerSystem uses it to hide the in-game UI at the finish.
    /// </summary>
    public static UIController UC;

    public GameManager GM;

    [Header ("Game Panels", order = 1)]
    public GameObject Level_Start, Level_Complete, Level_Fail, Level_Load, Level_Pause;

    public GameObject Toturial_level;

    [Header ("Buttons", order = 2)]
    public GameObject Btn_Pause;

	[Header ("Texts", order = 3)]
    public Text Txt_Level_Failed, Txt_Task, Txt_Chapter, Txt_LvlDescription;
    public Text Txt_AsyncProgress, Txt_AmmoCount, Txt_Money;
    public Text Txt_RPMCount, Txt_TimerText, Txt_Position, Txt_Suffix;

	[Header ("Sprites", order = 4)]
    public Sprite Crouch, Stand, Run, Walk;

	[Header ("Prompts", order = 5)]
    public GameObject Prompt_Crouch;
    public GameObject Prompt_Sneak, Prompt_Shackle, Prompt_Ammo, RestrictPrompt;
    public GameObject Shift_Early_Prompt, Shift_Perfect_Prompt, Shift_Late_Prompt, Gear_Prompt;

	[Header ("Image", order = 6)]
    public Image AsyncImage;
    public Image Health_Fill_Image, Stamina_Fill_Image, Attack_Image, Player_Distance, Enemy_Distance;
    public Image needle;
    public Sprite needle_blue, needle_green, needle_red;

	[Header ("Random", order = 7)]
    public GameObject Rpm_Needle, Acceleromter_Needle;
    public GameObject Rpm_Meter, Acceleromter_Meter, PerfectPatch, Start_Bar;
    public GameObject Dialogues, InGame, MiniMap, FocusPanel, Steering_Wheel;
    public GameObject Perfect_Obj, Early_Obj, Late_Obj, Meter, FadePanel;

    private void Awake()
    {
        UC = GetComponent<UIController>();
    }

    public void LevelComplete()
    {
        StartCoroutine(LevelCompleteAd());

        // Progress advances only when the finished level is the highest one unlocked and that
        // value is below 10, so replaying an earlier level changes nothing. For example,
        // LevelsUnlocked 3 in build index 3 becomes 4, and Player_Position and Cars each go up by
        // one.
        if (PlayerPrefs.GetInt("LevelsUnlocked", 1) == SceneManager.GetActiveScene().buildIndex && PlayerPrefs.GetInt("LevelsUnlocked", 1) < 10)
        {
            PlayerPrefs.SetInt("LevelsUnlocked", SceneManager.GetActiveScene().buildIndex + 1);
            PlayerPrefs.SetInt("Player_Position", (PlayerPrefs.GetInt("Player_Position") + 1));
            PlayerPrefs.SetInt("Cars", (PlayerPrefs.GetInt("Cars", 1) + 1));
        }

        Level_Complete.SetActive(true);
    }

    public IEnumerator LevelCompleteAd()
    {
        // Real-time delay, so the ad still shows after the finish trigger has frozen time.
        yield return new WaitForSecondsRealtime(0.5f);
        ConsoliAds.Instance.ShowInterstitial(4);//id=4
        FirebaseAnalytics.LogEvent("LevelProgression", "Completed", "Level" + SceneManager.GetActiveScene().buildIndex);
        Debug.Log("Gameplay Ad");
    }

    public void LevelFail()
    {
        TriggerSystem.Timer = false;
        Level_Fail.SetActive(true);
        StartCoroutine(LevelFailedAd());
    }

    public IEnumerator LevelFailedAd()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        ConsoliAds.Instance.ShowInterstitial(4);//id=4
        FirebaseAnalytics.LogEvent("LevelProgression", "Failed", "Level" + SceneManager.GetActiveScene().buildIndex);
        Debug.Log("Gameplay Ad");
    }

    public void Btn_LevelStart () {
        Level_Start.SetActive(false);
    }

    IEnumerator Co_LevelStart()
    {
        yield return new WaitForSeconds(1f);
        Dialogues.SetActive(true);
    }

    public void Btn_Resume () {
        StartCoroutine("Co_Resume");
        FirebaseAnalytics.LogEvent("Level"+SceneManager.GetActiveScene().buildIndex+": Resumeclicked");
    }

    IEnumerator Co_Resume()
    {
        yield return new WaitForSecondsRealtime(0f);
        // Undoes the frozen time set by Pause_Btn.
        Time.timeScale = 1;
        if (Meter != null)
        {
            Meter.SetActive(true);
        }
        InGame.SetActive(true);
        Btn_Pause.SetActive(true);
        Level_Pause.SetActive(false);
    }

    public void Pause_Btn () {
        // Meter is null-checked here and on resume, so scenes without it can still pause.
        if(Meter != null)
        {
            Meter.SetActive(false);
        }

        StartCoroutine("PauseAd");
        InGame.SetActive(false);
        Btn_Pause.SetActive(false);
        // Time is frozen after the ad coroutine starts, and Co_Resume restores it.
        Time.timeScale = 0;
        Level_Pause.SetActive(true);
        FirebaseAnalytics.LogEvent("LevelLevel"+SceneManager.GetActiveScene().buildIndex+": PauseClicked");
    }

    public IEnumerator PauseAd()
    {
        yield return new WaitForSeconds(0f);
        ConsoliAds.Instance.ShowInterstitial(3);    //id=3
        Debug.Log("Pause Ad");
    }

    /// <summary>
    /// Static state is reset and time unfrozen first, so the reloaded scene starts clean. The 3 s
    /// wait is in real time, because the finish trigger may still stop time.
    /// </summary>
    public void Btn_Restart () {
        TriggerSystem.Timer = false;
        GameManager.Reset();
        Time.timeScale = 1;
        StartCoroutine("_WaitRestart");
        FirebaseAnalytics.LogEvent("Level"+SceneManager.GetActiveScene().buildIndex+": RestartClicked");
    }

    IEnumerator _WaitRestart()
    {
        // Shown before the real-time wait, because the scene reload is held back for 3 s.
        Level_Load.SetActive(true);
        yield return new WaitForSecondsRealtime(3f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadNextLevel () {
        // Index 10 is the last level, which matches the unlock cap of 10.
        if (SceneManager.GetActiveScene().buildIndex == 10)
        {
            StartCoroutine("GameFinishLoading");
        }
        else
        {
            // The non-final path returns to scene 0 with DirectLS set.
            StartCoroutine("Loading");
        }
        FirebaseAnalytics.LogEvent("LevelLevel "+SceneManager.GetActiveScene().buildIndex+": LoadNextLevel");
    }

    public IEnumerator loading1Ad()
    {
        yield return new WaitForSeconds(0f);
        ConsoliAds.Instance.ShowInterstitial(1);//id=1
        Debug.Log("Loading 1");
    }

    /// <summary>
    /// Fades the panel, shows the loading panel, shows an ad after 2 s, and after 2 more seconds
    /// loads scene 0, about 5 s in all.
    /// </summary>
    public IEnumerator Loading () {

        // Unscaled tweening keeps the fade running even if time is frozen.
        FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
        FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        yield return new WaitForSecondsRealtime(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        Level_Load.SetActive(true);
        yield return new WaitForSecondsRealtime (2f);
        StartCoroutine(loading1Ad());
        yield return new WaitForSecondsRealtime(2f);
        MainMenuController.DirectLS = true;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Same fade as Loading, but with no ad; it clears isSecondLoad and loads scene 0 after 3 s,
    /// about 4 s in all.
    /// </summary>
    public IEnumerator GameFinishLoading ()
    {
        FadePanel.GetComponent<EasyTween>().SetUnscaledTimeAnimation(true);
        FadePanel.GetComponent<EasyTween>().SetAnimatioDuration(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        yield return new WaitForSecondsRealtime(1f);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        Level_Load.SetActive(true);
        MainMenuController.isSecondLoad = false;
        yield return new WaitForSecondsRealtime(3f);
        SceneManager.LoadScene(0);
    }

    public void GoToMainMenu () {
        SceneManager.LoadScene(0);
    }

	public void RemoveFoucus (GameObject Obj) {
		if (FocusPanel.activeInHierarchy) {
			GameManager.RemoveFocus (Obj);
		}
	}

    public void Restrict_ () {
        // The hide timer is stopped and started again, so repeated hits keep the prompt up until 2
        // scaled seconds after the last one.
        StopCoroutine("_Wait");
        RestrictPrompt.SetActive(true);
        StartCoroutine("_Wait");
    }

    IEnumerator _Wait()
    {
        yield return new WaitForSeconds(2f);
        RestrictPrompt.SetActive(false);
    }

    public void Btn_Start_Input()
    {
        GM.Start_Input();
    }

    public void Btn_GearUp()
    {
        GM.GearUp();
    }

    public void Btn_GearDown()
    {
        GM.GearDown();
    }

    /// <summary>
    /// The button shrinks to 0.8 while held and returns to 1 on release. GameManager's FixedUpdate
    /// reads Accelerate_Pressed.
    /// </summary>
    public void Btn_Accelerate_Down(GameObject Btn)
    {
        GM.Accelerate_Pressed = true;
        Btn.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    public void Btn_Accelerate_Up(GameObject Btn)
    {
        GM.Accelerate_Pressed = false;
        Btn.transform.localScale = new Vector3(1, 1, 1);
    }
}
