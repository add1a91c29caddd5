/*
 * Plays a boost animation in place of the parent camera: enabling this object restarts the
 * animator and switches the parent camera off. AnimEnd freezes the animator, turns the camera back
 * on and hides this object.
 */
using UnityEngine;

public class Boost_Anim : MonoBehaviour {
	public GameObject ParentCamera;
	public Animator _animator;

	void OnEnable () {
		_animator.speed = 1f;
		ParentCamera.GetComponent<Camera>().enabled = false;
	}
	
	void AnimEnd(){
		_animator.speed = 0f;
		ParentCamera.GetComponent<Camera>().enabled = true;
		// Deactivating this object means the next SetActive(true) runs OnEnable again and replays
		// the sequence.
		this.gameObject.SetActive(false);
	}
}
