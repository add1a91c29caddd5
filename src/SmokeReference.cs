using UnityEngine;

/// <summary>
/// Holds the tire smoke particles that Needle_Rotate plays while revving.
/// </summary>
public class SmokeReference : MonoBehaviour {
    public ParticleSystem[] smokeParticles;
}
