/*
 * Shows the Prompt object when a Player-tagged object collides with this one, unless the prompt is
 * already active.
 */
using UnityEngine;

public class OnCollision : MonoBehaviour {

    public GameObject Prompt;

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            if(!Prompt.activeInHierarchy)
                Prompt.SetActive(true);
        }
    }
}
