/*
 * Destroys its own game object one real-time second after Start, so a timescale of zero does not
 * hold it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyMe : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(_waitDestroy());
	}

    IEnumerator _waitDestroy()
    {
        yield return new WaitForSecondsRealtime(1);
        Destroy(this.gameObject);
    }
}
