/*
 * Turns UI button presses into vehicle input and grades each upshift by engine pitch. Update
 * publishes prompt flags to static GameManager fields every frame. GearUp shifts and then calls
 * CheckShift, which picks early, late or perfect. Early and late shifts add Rigidbody drag, and
 * the Drag_Decrease coroutine bleeds it off. A perfect shift clears the drag, stops the decay and
 * spawns tire marks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Car_Inputs_Custom : MonoBehaviour {
	VehicleParent VP;
	GearboxTransmission _GT;

	public Motor Engine;

	public GameObject tireMarks;
	
	Rigidbody _rigidbody;

	public float Early_Shift_Value = 0.7f;
	public float Late_Shift_Value = 0.85f;
	public float Curren_Shift_Value;

	
	void Start () {
		Engine = GetComponentInChildren<GasMotor>();
		_rigidbody = GetComponent<Rigidbody>();
		_GT = GetComponentInChildren<GearboxTransmission>();
		VP = GetComponent<VehicleParent>();
	}

	public GameObject headLight;
	public GameObject glow_Object;

	// Update is called once per frame
	void Update () {

		Curren_Shift_Value = Engine.targetPitch;

		// With the defaults, a pitch between 0.7 and 0.85 exclusive lights the perfect prompt,
		// 0.65 to 0.7 the early prompt, and anything above 0.85 the late prompt. ChangeGear is
		// only ever set to true here.
		if (Engine.targetPitch > Early_Shift_Value && Engine.targetPitch < Late_Shift_Value)
		{
			GameManager.ChangeGear = true;
			GameManager.Perfect_Prompt = true;
		}
		else
		{
			GameManager.Perfect_Prompt = false;
		}

		if (Engine.targetPitch < Early_Shift_Value && Engine.targetPitch > Early_Shift_Value - 0.05f)
		{
			GameManager.Early_Prompt = true;
		}
		else
		{
			GameManager.Early_Prompt = false;
		}

		if (Engine.targetPitch > Late_Shift_Value)
		{
			GameManager.Late_Prompt = true;
		}
		else
		{
			GameManager.Late_Prompt = false;
		}
	}

	 public void SetBoost(bool Condition){
        VP.SetBoost(Condition);
     }

	public IEnumerator _tireScreech(){

			// Spawning the marks as a child lets the local offset place them at the car, and
			// detaching them afterwards leaves them in place in the world.
			GameObject mark = Instantiate(tireMarks , this.gameObject.transform);

			mark.transform.localPosition = new Vector3(0f, 0.4f, 0f);
			mark.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			mark.transform.parent = null;
			yield return new WaitForSeconds(0.5f);
	}

	#region buttons
	
	public void Acc_Up(){ // Button onUp
		VP.SetAccel(0);
	}

	public void Acc_Down(){ // Button onDown
		VP.SetAccel(1f);
	}

	public void GearUp(){ // Button onClick
		_GT.Shift(1);
		CheckShift();
	}

	public void GearDown(){ // Button onClick
		_GT.Shift(-1);
	}

	public void CheckShift(){
		// The boundaries count as perfect: exactly 0.7 or exactly 0.85 falls to PerfectShift.
		if(Engine.targetPitch < Early_Shift_Value){
			EarlyShift();
		} else if (Engine.targetPitch > Late_Shift_Value) {
			LateShift();
		} else {
			PerfectShift();
		}
	}
	#endregion

	public void PerfectShift(){ // Button onClick
		GameManager.Perfect_Shift = true;
		GameManager.Give_Boost = true;

		_rigidbody.drag = 0;

		// This works because Drag_Decrease is always started by its string name.
		StopCoroutine("Drag_Decrease");
		isDragging = false;

		//Tire Screech 
		StartCoroutine(_tireScreech());

	}

	

	public void EarlyShift(){
		GameManager.Early_Shift = true;
		// isDragging keeps just one decay chain running, however many early or late shifts stack
		// up drag.
		_rigidbody.drag += 0.5f;

		if(!isDragging)
		{
			StartCoroutine("Drag_Decrease");
			isDragging = true;
		}
	}

	public void LateShift(){
		GameManager.Late_Shift = true;
		_rigidbody.drag += 0.2f;

		if(!isDragging)
		{
			StartCoroutine("Drag_Decrease");
			isDragging = true;
		}
	}

	bool isDragging;

	/// <summary>
	/// Removes 0.1 drag every 0.25 s, clamping at 0, by restarting itself. For example, one early
	/// shift of 0.5 drag clears in about 1.25 s.
	/// </summary>
	IEnumerator Drag_Decrease(){
		isDragging = true;
		yield return new WaitForSeconds(0.25f);
		if(_rigidbody.drag > 0)
		{
			_rigidbody.drag -= 0.1f;
			if(_rigidbody.drag < 0)
				_rigidbody.drag = 0;
			StartCoroutine("Drag_Decrease");
		}
		else
		{
			isDragging = false;
			StopCoroutine("Drag_Decrease");
		}
	}

	public IEnumerator Give_Boost(){
		VP.SetBoost(true);
		yield return new WaitForSeconds(1f);
		// Restores engine power from GameManager after one second of boost.
		Engine.power = GameManager.GM.initialEnginePower;
		VP.SetBoost(false);
		StopCoroutine("Give_Boost");
	}
}
