/*
 * Each time the object is enabled, toggles the fade panel, waits one scaled second, fires
 * fadeEvent, then toggles the panel back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fade_Call : MonoBehaviour {

    public EasyTween FadePanel;
    public CustomEvents fadeEvent;

	void OnEnable () {
        StartCoroutine(callFade());
    }

    IEnumerator callFade()
    {
        FadePanel.OpenCloseObjectAnimation();
        yield return new WaitForSeconds(1f);
        fadeEvent.Invoke();
        FadePanel.OpenCloseObjectAnimation();
    }
}
