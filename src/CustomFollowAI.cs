using UnityEngine;

/// <summary>
/// Keeps the player's car heading for GameManager._target while enabled.
/// </summary>
public class CustomFollowAI : MonoBehaviour {

    void FixedUpdate()
    {
        transform.LookAt(GameManager._target);
    }
}
