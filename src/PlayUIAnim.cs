/*
 * Lets a UI item run its EasyTween on demand; callers pass delay to Invoke.
 */
using UnityEngine;

public class PlayUIAnim : MonoBehaviour
{
    public float delay;
    void Start()
    {
        
    }

    public void PlayAnim()
    {
        gameObject.GetComponent<EasyTween>().OpenCloseObjectAnimation();
    }
}
