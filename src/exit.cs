/*
 * Keeps one exit dialog alive across scenes: the first instance survives scene loads, and later
 * copies destroy themselves. Escape or a button call opens the panel and freezes time; exitclose
 * closes it and restores time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class exit : MonoBehaviour
{


    public GameObject ExitPanel;
    public bool exitcall;
    public GameObject Player;
    public bool closepanel;

    public static GameObject instance;

    void Start()
    {



        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = gameObject;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Update()
    {
        // Using Android/Mobile Back Button
        if (Input.GetKeyDown(KeyCode.Escape) && !exitcall)
            Exit();

    }
    public void Exit()
    {
        // exitcall and closepanel stop opening or closing from running twice in a row, since both
        // run the same panel tween.
        if (!exitcall) {
            ExitPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            exitcall = true;
            // A time scale of 0 also halts every WaitForSeconds in the menus until the panel is
            // closed.
            Time.timeScale = 0;
            closepanel = false;
            StartCoroutine(ExitAd());
        }
    }

    public void exitclose()
    {
        if (!closepanel) {
            exitcall = false;
            closepanel = true;
            ExitPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            Time.timeScale = 1;
        }
    }

    public void Quit()
    {
        Application.Quit();
    }
    IEnumerator ExitAd()
    {
        yield return new WaitForSeconds(0f);
        Debug.Log("Exit AD");
    }
}
