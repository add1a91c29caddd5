/*
 * Drives a short speed-boost camera effect: StartBoost runs the _Wait coroutine, which sets the
 * start and end values for field of view and radial blur and calls StartLerping. FixedUpdate then
 * blends both values over timeTakenDuringLerp seconds. The first phase widens the view and raises
 * the blur over 0.75 s and starts a camera shake. One second later a second phase blends both back
 * over 1 s. All the lerp fields are shared between _Wait and FixedUpdate, so each phase simply
 * overwrites the previous targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoostCamera : MonoBehaviour {

	UnityStandardAssets.ImageEffects.MotionBlur _MotionBlur;

	public CameraFilterPack_Blur_Radial_Fast blur_Radial;

	public Camera Cam;
	HDK_CameraShake _CameraShake;


	float timeTakenDuringLerp ;
	private bool _isLerping;
	private float _timeStartedLerping;
	private float _startPosition;
	private float _endPosition;
	
	private float _startBlur;
	private float _endBlur;

	
	public float distanceToMove = 10f;
	public float BlurToMove = 0.2f;
	
	void Start () {
		// Start replaces any Inspector-assigned Cam and blur_Radial with components found on this
		// same GameObject.
		Cam = GetComponent<Camera>();
		_MotionBlur = GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>();
		_CameraShake = GetComponent<HDK_CameraShake>();
		blur_Radial = GetComponent<CameraFilterPack_Blur_Radial_Fast>();
	}
	
	public void StartBoost(){
		StartCoroutine("_Wait");
	}
	
	/// <summary>
	/// With distanceToMove = 10, the field of view goes 60 → 70 and then back 70 → 60, while blur
	/// intensity goes 0.02 → 0.14 → 0.02.
	/// </summary>
	IEnumerator _Wait(){
		timeTakenDuringLerp = 0.75f;
		_startBlur = 0.02f;
		_endBlur = 0.14f;
		_startPosition = 60f;
		_endPosition = 60f + distanceToMove;
		StartLerping();

		_CameraShake.Shake(0.1f);

		yield return new WaitForSeconds(1f);
		
		timeTakenDuringLerp = 1f;
		_startBlur = 0.14f;
		_endBlur = 0.02f;
		_startPosition = 60f + distanceToMove;
		_endPosition = 60f;
		// The first phase takes 0.75 s and the wait is 1 s, so it has finished before this second
		// phase restarts the timer.
		StartLerping();
	}
	
	void StartLerping(){
		_isLerping = true;
		_timeStartedLerping = Time.time;
	}
	private void FixedUpdate() {
		if(_isLerping)
		{
			float timeSinceStarted = Time.time - _timeStartedLerping;
			// Mathf.Lerp clamps its factor to 0..1, so a percentage slightly over 1 on the last
			// step lands exactly on the end values.
			float percentageComplete = timeSinceStarted / timeTakenDuringLerp;

			Cam.fieldOfView = Mathf.Lerp(_startPosition, _endPosition, percentageComplete);
			blur_Radial.Intensity = Mathf.Lerp(_startBlur, _endBlur, percentageComplete);

			if (percentageComplete >= 1f)
			{
				_isLerping = false;
			}
		}
	}

}
