/*
 * Shows one hint three seconds after each enable, picked either in order or at random.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class hintLoading : MonoBehaviour
{
    public string[] hints;
    public GameObject hint_text;

    public int hintsIndex;
    public bool isLinear;

    void OnEnable()
    {
        StartCoroutine(ShowHints());
    }


    public IEnumerator ShowHints()
    {
        if (isLinear)
        {
            hintsIndex += 1;
        }
        else
           hintsIndex = Random.Range(0, hints.Length);

        // Uses a realtime wait while paused, since a scaled wait would never end at time scale 0.
        if (Time.timeScale == 0)
        {
            yield return new WaitForSecondsRealtime(3f);
        }
        else
        {
            yield return new WaitForSeconds(3f);
        }
        if (hintsIndex < hints.Length)
        {
            hint_text.GetComponent<Text>().text = hints[hintsIndex];
        }
        else
        {
            // Past the end, no hint is shown this time, and -1 makes the next in-order step land
            // on 0.
            hintsIndex = -1;
        }
    }
}
