/*
 * When a Player-tagged object collides here, shows the restricted-area prompt through GameManager.
 */
using UnityEngine;

public class RestrictTrigger : MonoBehaviour {

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            GameManager.AreaUnAvailable();
        }
    }
}
