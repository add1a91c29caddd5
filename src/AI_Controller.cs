using UnityEngine;

/// <summary>
/// On each rival car: from the launch until its finish it keeps the opponent's race time and top
/// speed (km/h) on GameManager up to date.
/// </summary>
public class AI_Controller : MonoBehaviour {
    public bool raceCompleted = true;

    void Update()
    {
        if (raceCompleted) return;
        GameManager.GM.opponentValues.race_Time += Time.deltaTime;
        float speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
        if (speed > GameManager.GM.opponentValues.top_Speed)
        {
            GameManager.GM.opponentValues.top_Speed = speed;
        }
    }
}
