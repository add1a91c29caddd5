/*
 * Fades the Image on this object between transparent and opaque over 0.5 s. fadeIn and fadeOut
 * only set the direction and reset the timer, and Update changes the alpha each frame until the
 * fade completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeImage : MonoBehaviour {

	private float initialAlpha = 0f;
	private float finalAlpha = 1f;
	private float currentTime = 0f;
	private float durationOfLerp = 0.5f;
	private bool isLerping = false;

	public void fadeIn(){ 
		// The fade always restarts from the full start alpha, so calling this partway through a
		// fade makes the image jump.
		this.initialAlpha = 0f;
		this.finalAlpha = 1f;
		this.currentTime = 0f;
		this.isLerping = true;
	}

	public void fadeOut(){ 
		this.initialAlpha = 1f;
		this.finalAlpha = 0f;
		this.currentTime = 0f;
		this.isLerping = true;
	}
	// Update is called once per frame
	void Update () {
		if(isLerping){
			this.currentTime += Time.deltaTime;
			var t = this.currentTime / durationOfLerp;
			
			var color = GetComponent<Image>().color;
			color.a = Mathf.Lerp(initialAlpha, finalAlpha, t);
			GetComponent<Image>().color = color;

			// Lerp has already clamped alpha to the final value by the time t reaches 1.
			if(t >= 1f)
				isLerping = false;
		}
	}


}
