/*
 * Runs the startup sequence that reveals the main menu. A normal start plays a long splash with
 * the disclaimer on first launch, or a short one on later loads. It then activates and starts the
 * menu, shows the menu interstitial, replays the menu items' tweens and turns itself off. When
 * MainMenuController.DirectLS is set, it skips the splash and opens car selection directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class loading : MonoBehaviour
{

    public GameObject Mainmenu;
    public GameObject fadePanel;
    public GameObject disclaimer;
    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.SetResolution(1024, 576, true);
        // A race may end with time stopped, and the menu's transitions run on scaled time.
        Time.timeScale = 1f;
        if (!MainMenuController.DirectLS)
        {
           
            StartCoroutine(PlaySplash());
        }
        else
        {
            DirectLS();
        }
        // This fade run happens on both paths; the splash coroutine's later fade runs happen on
        // later frames.
        fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
    }
    IEnumerator PlaySplash()
    {
        if (!MainMenuController.isSecondLoad)
        {
            yield return new WaitForSeconds(5f);
            fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
            yield return new WaitForSeconds(1f);
            fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
            disclaimer.SetActive(false);
            yield return new WaitForSeconds(4f);
            fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
            yield return new WaitForSeconds(2f);
           
            Mainmenu.GetComponent<MainMenuController>().MMPanel.SetActive(true);
            // Activating the menu object runs MainMenuController.OnEnable, which sets MMC, so this
            // must happen before the MMC calls below.
            Mainmenu.SetActive(true);
            MainMenuController.isSecondLoad = true;
            MainMenuController.MMC.Start_MainMenu();
            MainMenuController.MMC.CallMainMenuAd();

            for (int i = 0; i < MainMenuController.MMC.MMItems.Length; i++)
            {
                MainMenuController.MMC.MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MainMenuController.MMC.MMItems[i].GetComponent<PlayUIAnim>().delay);
            }

            fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
            gameObject.SetActive(false);
        }
        else
        {
            yield return new WaitForSeconds(0f);

            // Return visits hide only the disclaimer's text at first, then the whole disclaimer
            // and this object's image one second later.
            disclaimer.transform.Find("Text").gameObject.SetActive(false);
            fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
            yield return new WaitForSeconds(1f);
            disclaimer.SetActive(false);
            GetComponent<Image>().enabled = false;
            fadePanel.GetComponent<PlayUIAnim>().PlayAnim();
            Mainmenu.GetComponent<MainMenuController>().MMPanel.SetActive(true);
            Mainmenu.SetActive(true);
            MainMenuController.MMC.Start_MainMenu();
            MainMenuController.MMC.CallMainMenuAd();
            for (int i = 0; i < MainMenuController.MMC.MMItems.Length; i++)
            {
                MainMenuController.MMC.MMItems[i].GetComponent<PlayUIAnim>().Invoke("PlayAnim", MainMenuController.MMC.MMItems[i].GetComponent<PlayUIAnim>().delay);
            }
            gameObject.SetActive(false);
        }
    }
    void DirectLS()
    {
        disclaimer.SetActive(false);
        GetComponent<Image>().enabled = false;
        // Unlike the splash paths, this does not activate Mainmenu, so MMC must already have been
        // set by an earlier enable.
        MainMenuController.MMC.Start_MainMenu();
        MainMenuController.MMC.CarSelectPanel.SetActive(true);
        MainMenuController.MMC.CarsSelectionEnvironment.SetActive(true);
        Mainmenu.GetComponent<MainMenuController>().MMPanel.SetActive(false);
        // Cleared so that only this one load skips the splash.
        MainMenuController.DirectLS = false;
    }
}
