/*
 * Jitters a UI element around originalPosition every frame. The amplitude falls linearly toward
 * zero at shakeStrength / 2 per second. For example, a shake of 3 with a strength of 6 settles in
 * 1 s, and a strength of 0 never settles.
 */
using UnityEngine;

public class UI_Shaker : MonoBehaviour {

	public float shake = 3f;
    public float shakeStrength;
    public Vector3 originalPosition;
	public RectTransform _thisRect;

	void Start () {
		_thisRect = GetComponent<RectTransform>();
	}

	void LateUpdate () {
		_thisRect.localPosition = originalPosition + Random.insideUnitSphere * shake;
		shake = Mathf.MoveTowards(shake, 0f, Time.deltaTime * (shakeStrength / 2f) );
		if(shake == 0) _thisRect.localPosition = originalPosition;
	}
}
