/*
 * Shakes a camera by offsetting its local position around originalPosition. Shake sets the
 * amplitude, and LateUpdate jitters the position randomly within a sphere of that radius. The
 * radius shrinks by decreaseFactor per second, and the position snaps back once it reaches zero.
 * Noise gives smooth values from Perlin noise along a moving diagonal seed.
 */
using UnityEngine;

internal class Noise{
    private Vector2 seed;
    private float speed;

    public Noise(float speed)
    {
        seed = new Vector2(Random.value, Random.value);
        this.speed = speed;
    }

    public float Update()
    {
        seed += Vector2.one * speed * Time.deltaTime;
        // Maps the roughly 0..1 Perlin output to about -1..1.
        return (Mathf.PerlinNoise(seed.x, seed.y) * 2.0f) - 1.0f;
    }

}

public class HDK_CameraShake : MonoBehaviour
{
	public float decreaseFactor = 1.0F;
    public float shake ;
    /// <summary>
    /// LateUpdate writes this position back whenever shake is zero or below, so it must hold the
    /// camera's resting local position.
    /// </summary>
    public Vector3 originalPosition;

    Camera cam;
    float shakeStrength;

	public bool continousShake;
	public float continousShakeValue;

    void Start()
    {
        cam = GetComponent<Camera>();
    }

    public void Shake(float value)
    {
        shake = value;
        shakeStrength = value;
    }

    void LateUpdate()
    {
		if(shake > 0){
			// With shake = 0.1 and decreaseFactor = 1 this lasts about 0.1 s, and the offset never
			// exceeds 0.1 units.
			transform.localPosition = originalPosition + Random.insideUnitSphere * shake;
			shake -= Time.deltaTime * decreaseFactor;
		}  else {
				shake = 0f;
				transform.localPosition = originalPosition;
		}

    }
}
