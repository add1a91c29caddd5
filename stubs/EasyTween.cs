// Stand-in for the EasyTween UI animation package: opening and closing is shown at once, open as
// active and closed as inactive.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public bool unscaledTime;
    public float duration = 1f;

    /// <summary>Each call toggles the object between open and closed.</summary>
    public void OpenCloseObjectAnimation() { gameObject.SetActive(!gameObject.activeSelf); }

    public void SetUnscaledTimeAnimation(bool unscaled) { unscaledTime = unscaled; }

    public void SetAnimatioDuration(float newDuration) { duration = newDuration; }
}
