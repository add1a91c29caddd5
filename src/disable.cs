/*
 * Half a scaled second after Start, disables the CameraControl component on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class disable : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(_wait());
	}

    IEnumerator _wait()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponent<CameraControl>().enabled = false;
    }
}
