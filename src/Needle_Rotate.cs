/*
 * Animates a rev needle from accelerator state and drives engine pitch, smoke, camera shake and
 * the shift indicator from the resulting angle. While the accelerator is held, the target angle
 * steps 0.5 per frame down to -75. When it is released, the target steps back to 0. The needle's
 * world z angle, read back in 0..360, then selects the audio pitch, the sprites and the perfect
 * flags on GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Needle_Rotate : MonoBehaviour {
	private GameManager GM;
	private float CurrentValue;
	private Vector3 currentAngle;
	public float Accelerate_Value;

	public float Speed = 1f;
	public int Accelerate_Lower_Limit = 230;
	public int Accelerate_Higher_Limit = 260;
	public AudioSource _AS;

	public HDK_CameraShake cameraFallow;
	public float initialShakeValue;
	public ParticleSystem[] smokeParticles;

	public Image indicator;
	public Sprite early_indicator;
	public Sprite perfect_indicator;
	public Sprite late_indicator;


	public Image needle;
	public Sprite needleRed;
	public Sprite needleBlue;
	public Sprite needleGreen;

	public void Start() { 

		GM = GameManager.GM;

		_AS.Play();

		currentAngle = transform.eulerAngles;
		cameraFallow = GM.MainCamera.GetComponent<HDK_CameraShake>();
		// Captures the shake amplitude at startup as the base that later angles scale.
		initialShakeValue = cameraFallow.shake;

		if( GM.tireSmoke != null)
			smokeParticles = GM.tireSmoke.GetComponent<SmokeReference>().smokeParticles;
	}

	public void Update() { 
		if (GM.Accelerate_Pressed)
		{
			CurrentValue -= 0.5f;
			if (CurrentValue < -75) { CurrentValue = -75; }

			// With Speed at 1, LerpAngle snaps z straight to the target, while x and y ease toward
			// 0.
			currentAngle = new Vector3(Mathf.LerpAngle(currentAngle.x, 0, Time.deltaTime), Mathf.LerpAngle(currentAngle.y, 0, Time.deltaTime), Mathf.LerpAngle(currentAngle.z, CurrentValue, Speed));

			transform.eulerAngles = currentAngle;
		}
		else if (!GM.Accelerate_Pressed)
		{
			CurrentValue += 0.5f;
			if (CurrentValue > 0) { CurrentValue = 0; }

			currentAngle = new Vector3(Mathf.LerpAngle(currentAngle.x, 0, Time.deltaTime), Mathf.LerpAngle(currentAngle.y, 0, Time.deltaTime), Mathf.LerpAngle(currentAngle.z, CurrentValue, Speed));


			transform.eulerAngles = currentAngle;
		}

		// Unity reports the angle in 0..360, so a target of -75 reads back as 285.
		Accelerate_Value = transform.eulerAngles.z;

		if(Accelerate_Value == 0)
		{
			_AS.pitch = (Accelerate_Value / 75) + 0.75f;
		}
		else
		{
			// For example, 285 gives (360 - 285) / 75 + 0.75 = 1.75, and 0 gives 0.75.
			_AS.pitch = ((360 - Accelerate_Value) / 75) + 0.75f;
		}

		if(Accelerate_Value > Accelerate_Lower_Limit && Accelerate_Value < Accelerate_Higher_Limit)
		{
			needle.sprite = needleGreen;
			indicator.sprite = perfect_indicator;
			GameManager.Perfect_Prompt = true;
			GM.Perfect_Accelerate = true;
		} else {
			GameManager.Perfect_Prompt = false;
			GM.Perfect_Accelerate = false;
		}

		if(Accelerate_Value > 0)
		{
			for(int i = 0; i < smokeParticles.Length; i++)
				smokeParticles[i].Play();

			// For example, an angle of 300 gives 7.5 times the starting shake.
			cameraFallow.shake = initialShakeValue * (Accelerate_Value / 40f);
			if(Accelerate_Value < Accelerate_Lower_Limit){
				needle.sprite = needleRed;
				indicator.sprite = late_indicator;
			}else if(Accelerate_Value > Accelerate_Higher_Limit && Accelerate_Value < (Accelerate_Higher_Limit + 10) ){
				needle.sprite = needleBlue;
				indicator.sprite = early_indicator;
				indicator.gameObject.SetActive(true);
			}else if(Accelerate_Value >= (Accelerate_Higher_Limit + 10) ){
				indicator.sprite = null;
			}
		}
		else 
		{
			for(int i = 0; i < smokeParticles.Length; i++)
				smokeParticles[i].Stop();
		}

		// The indicator is shown only while it has a sprite, so clearing the sprite above also
		// hides it.
		if(indicator.sprite == null)
		{
			indicator.gameObject.SetActive(false);
		} else {
			indicator.gameObject.SetActive(true);
		}

		
	}
}
