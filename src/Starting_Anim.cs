/*
 * Moves the cutscene object to the vehicle menu's world position and rotation each time this
 * component is enabled.
 */
using UnityEngine;

public class Starting_Anim : MonoBehaviour { 
	public GameObject CutScene;
	public VehicleMenu _VehicleMenu;
	public GameObject FadePanel;

	void OnEnable () {
		CutScene.transform.position = _VehicleMenu.transform.position;
		CutScene.transform.eulerAngles = _VehicleMenu.transform.eulerAngles;
	}
}
