using UnityEngine;

/// <summary>
/// Once started, sways this object gently to random points around where it stood.
/// </summary>
public class RandomLerp : MonoBehaviour {
    public float radius = 0.05f;
    public float speed = 2f;
    Vector3 origin, target;
    bool isLerping;

    public void startLerp()
    {
        origin = transform.localPosition;
        target = origin;
        isLerping = true;
    }

    void Update()
    {
        if (!isLerping) return;
        if (Vector3.Distance(transform.localPosition, target) < radius * 0.1f)
        {
            target = origin + Random.insideUnitSphere * radius;
        }
        transform.localPosition = Vector3.Lerp(transform.localPosition, target, speed * Time.deltaTime);
    }
}
