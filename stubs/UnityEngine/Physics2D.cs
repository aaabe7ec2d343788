// Stand-in for the Unity engine (not Unity's code): 2D trigger contacts, found by overlapping the boxes of the enabled 2D colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // After each FixedUpdate: two enabled colliders on active objects whose boxes overlap (one of them moved by a
    // Rigidbody2D on its object or above) are touching; each object is sent OnTriggerEnter2D with the other collider
    // when they start to touch, and OnTriggerExit2D when they stop.
    static class Physics2DTriggers
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static bool Overlap(Bounds a, Bounds b)
        {
            return Mathf.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x && Mathf.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y;
        }

        internal static void Step()
        {
            List<Collider2D> colliders = EngineLoop.AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();
            List<bool> moved = colliders.Select(c => c.GetComponentInParent<Rigidbody2D>() != null).ToList();
            List<Bounds> boxes = colliders.Select(c => c.bounds).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if ((moved[i] || moved[j]) && colliders[i].gameObject != colliders[j].gameObject && Overlap(boxes[i], boxes[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList())
            {
                touching.Remove((a, b));
                Send(a, b, "OnTriggerExit2D");
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                {
                    touching.Add((a, b));
                    Send(a, b, "OnTriggerEnter2D");
                }
            }
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            if (a != null && b != null)
            {
                a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
