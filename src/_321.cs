/*
 * Sets the static GameManager.GameStart flag when AnimEnd runs or when Return is pressed.
 */
using UnityEngine;

public class _321 : MonoBehaviour { 

	void AnimEnd(){
		GameManager.GameStart = true;
	}
	private void Update() {
		if (Input.GetKeyDown(KeyCode.Return))
		{
			GameManager.GameStart = true;
		}
	}
}
