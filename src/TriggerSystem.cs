/*
 * Acts as the finish line. Any car tagged Player or AI that enters gets a rising drag ramp, and
 * the listed objects are switched on or off. The first Player entry ends the game: outside the
 * tutorial the result depends on whether the AI has already crossed, and in the tutorial the
 * tutorial panel is shown. Once both playerReached and aiReached are set, time freezes a second
 * later. The static Timer drives GameManager's race clock and is cleared when the player crosses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class TriggerSystem : MonoBehaviour {

    public GameObject[] ObjectsToActivate;
    public GameObject[] ObjectsToDeactivate;
    public bool isToturial;
    public GameManager GM;
    public bool playerReached, aiReached;
    public static bool Timer = false;

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "AI")
        {
            // The collider is a child of the car, so the parent gets the drag.
            StartCoroutine("IncreaseDrag", col.transform.parent.gameObject);

            for (int i = 0; i < ObjectsToActivate.Length; i++)
            {
                ObjectsToActivate[i].SetActive(true);
            }
            for (int i = 0; i < ObjectsToDeactivate.Length; i++)
            {
                ObjectsToDeactivate[i].SetActive(false);
            }
        }

        if (col.gameObject.tag == "Player")
        {
            // GameOver is static and stays set until reset, so only the first Player entry shows a
            // result.
            if (!GameManager.GameOver)
            {
                GameManager.GameOver = true;

                UIController.UC.InGame.SetActive(false);
                UIController.UC.Meter.SetActive(false);

                if (!isToturial)
                {
                    Award_Winner(col.gameObject);
                }
                else
                {
                    StartCoroutine("Toturial_End");
                }
            }

            col.transform.parent.gameObject.GetComponent<CustomFollowAI>().enabled = false;
            playerReached = true;
            CheckCompletion();

            Timer = false;
        }
        else if(col.gameObject.tag == "AI")
        {
            // AI_Won is recorded before the player arrives, and Award_Winner then uses it to
            // choose fail.
            GameManager.GM.AI_Won = true;

            col.transform.parent.gameObject.GetComponent<FollowAI>().enabled = false;
            col.transform.parent.gameObject.GetComponent<AI_Controller>().raceCompleted = true;
            aiReached = true;
            CheckCompletion();
        }

    }

    void CheckCompletion()
    {
        // Both flags must be set, whichever car crosses second.
        if(playerReached && aiReached)
        {
            StartCoroutine(_wait());          
        }
    }

    IEnumerator _wait()
    {
        yield return new WaitForSeconds(1f);

        // With timeScale at 0, scaled waits stop, so UIController's restart and loading coroutines
        // wait in real time.
        Time.timeScale = 0;
    }

    IEnumerator Toturial_End()
    {
        // Tutorial completion is saved before the 2 s wait.
        PlayerPrefs.SetInt("Tutorial_", 1);
        yield return new WaitForSeconds(2f);
        GM.uicontroller.Toturial_level.SetActive(true);
        Time.timeScale = 0;
    }

    void Award_Winner(GameObject col)
    {
        // The player wins only if the AI has not yet been recorded as crossing.
        if(GameManager.GM.AI_Won == false)
        {
            GameManager.GM.levelComplete(0f);
        }else if(GameManager.GM.AI_Won == true)
        {
            GameManager.GM.levelFail(0f);
        }
    }

    IEnumerator IncreaseDrag(GameObject car)
    {
        Rigidbody _rigidbody = car.GetComponent<Rigidbody>();

        GameManager.GM.TireScreech.GetComponent<AudioSource>().Play();
        GameManager.GM.Current_Car.GetComponent<Car_Inputs_Custom>().StartCoroutine("_tireScreech");

        // Drag rises by one every 0.75 s from 0 to 19, so the car reaches full drag about 14 s
        // after crossing.
        for (int i = 0; i < 20; i++)
        {
            _rigidbody.drag = i;
            yield return new WaitForSeconds(0.75f);
        }
    }
}
