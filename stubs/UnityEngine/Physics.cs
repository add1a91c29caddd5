// Stand-in for Unity's physics: rigidbodies that move by their velocity and lose speed to drag,
// box colliders, and the trigger and collision messages sent on the first step of an overlap.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        bool kinematic;

        /// <summary>As in Unity, a body that is made kinematic stops and keeps no velocity.</summary>
        public bool isKinematic { get { return kinematic; } set { kinematic = value; if (value) velocity = new Vector3(0, 0, 0); } }
    }

    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            // These are axis-aligned boxes from size alone, and the transform's rotation and scale
            // are ignored; Unity's BoxCollider follows both.
            return System.Math.Abs(a.x - b.x) * 2 < size.x + other.size.x
                && System.Math.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && System.Math.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static partial class Engine
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static void StepPhysics()
        {
            var active = All().Where(go => go.activeInHierarchy).ToList();
            foreach (var body in active.Select(go => go.GetComponent<Rigidbody>()).Where(rb => rb != null && !rb.isKinematic))
            {
                body.velocity = body.velocity * Mathf.Clamp01(1 - body.drag * Time.deltaTime);
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            }
            var colliders = active.Select(go => go.GetComponent<Collider>()).Where(c => c != null).ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.Overlaps(b) || a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null)
                        touching.Remove((a, b));
                    else if (touching.Add((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    {
                        // Only Enter messages are sent here; Unity also sends Stay and Exit
                        // messages.
                        if (a.isTrigger || b.isTrigger)
                        {
                            if (a.isTrigger) Message(a.gameObject, "OnTriggerEnter", b);
                            if (b.isTrigger) Message(b.gameObject, "OnTriggerEnter", a);
                        }
                        else
                        {
                            Message(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                            Message(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                        }
                    }
                }
        }

        internal static void Message(GameObject go, string message, object arg)
        {
            foreach (var script in go.components.OfType<MonoBehaviour>().ToArray()) Send(script, message, arg);
        }
    }
}
