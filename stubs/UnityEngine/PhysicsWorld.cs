// Stand-in for Unity's physics step: moves bodies, finds touching colliders and sends the
// collision and trigger messages (Unity is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each step advances every live 3D and 2D body. It then tests each pair of enabled colliders
    /// where at least one has a body and the two bodies differ, keying touching pairs by their
    /// sorted instance ids. Comparing that set with the previous step's gives the enter, stay and
    /// exit messages, and an engine reset clears the set.
    /// </summary>
    internal static class PhysicsWorld
    {
        class Pair
        {
            internal Collider a;
            internal Collider b;
            internal bool trigger;
        }

        // Pairs touching after the last step, by the two colliders' instance ids.
        static Dictionary<(int, int), Pair> touching = new Dictionary<(int, int), Pair>();

        static PhysicsWorld()
        {
            Engine.Resetting += () => touching.Clear();
        }

        internal static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Engine.Live<Collider>())
            {
                if (c.enabled)
                {
                    list.Add(c);
                }
            }
            return list;
        }

        // Called by the engine each frame after FixedUpdate.
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in new List<Rigidbody>(Engine.Live<Rigidbody>()))
            {
                rb.Step(dt);
            }
            foreach (Rigidbody2D rb in new List<Rigidbody2D>(Engine.Live<Rigidbody2D>()))
            {
                rb.Step(dt);
            }

            List<Collider> colliders = Colliders();
            int n = colliders.Count;
            Shape[] shapes = new Shape[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                shapes[i] = colliders[i].GetShape();
                bodies[i] = colliders[i].attachedRigidbody;
            }

            // Pairs that touch now; Unity only reports pairs with a body, and never a body with itself.
            var now = new Dictionary<(int, int), Pair>();
            var enters = new List<(Pair, Vector3)>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    if ((bodies[i] == null && bodies[j] == null) || ReferenceEquals(bodies[i], bodies[j]))
                    {
                        continue;
                    }
                    if (!Shape.Overlap(shapes[i], shapes[j], out Vector3 contact))
                    {
                        continue;
                    }
                    Collider a = colliders[i], b = colliders[j];
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    var key = ia < ib ? (ia, ib) : (ib, ia);
                    Pair pair;
                    if (!touching.TryGetValue(key, out pair))
                    {
                        pair = new Pair { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                        enters.Add((pair, contact));
                    }
                    now[key] = pair;
                }
            }

            // Pairs that stopped touching while both colliders are still live get an exit;
            // a disabled or destroyed collider just drops its pairs, as in Unity.
            var exits = new List<Pair>();
            HashSet<int> live = new HashSet<int>();
            foreach (Collider c in colliders)
            {
                live.Add(c.GetInstanceID());
            }
            foreach (var kv in touching)
            {
                if (!now.ContainsKey(kv.Key) && live.Contains(kv.Key.Item1) && live.Contains(kv.Key.Item2))
                {
                    exits.Add(kv.Value);
                }
            }
            var stays = new List<Pair>();
            foreach (var kv in now)
            {
                if (touching.ContainsKey(kv.Key))
                {
                    stays.Add(kv.Value);
                }
            }
            touching = now;

            foreach (var (pair, contact) in enters)
            {
                if (pair.trigger)
                {
                    SendTrigger(pair, "OnTriggerEnter");
                }
                else
                {
                    SendCollision(pair.a, pair.b, contact);
                    SendCollision(pair.b, pair.a, contact);
                }
            }
            // Solid pairs get only OnCollisionEnter here; Unity also sends OnCollisionStay each
            // step and OnCollisionExit when they part, while this stub sends stay and exit
            // messages only for trigger pairs.
            foreach (Pair pair in stays)
            {
                if (pair.trigger)
                {
                    SendTrigger(pair, "OnTriggerStay");
                }
            }
            foreach (Pair pair in exits)
            {
                if (pair.trigger)
                {
                    SendTrigger(pair, "OnTriggerExit");
                }
            }
        }

        static void SendTrigger(Pair pair, string message)
        {
            SendTo(pair.a, message, pair.b);
            SendTo(pair.b, message, pair.a);
        }

        static void SendCollision(Collider self, Collider other, Vector3 contact)
        {
            Collision collision = new Collision
            {
                collider = other,
                contacts = new[] { new ContactPoint { point = contact } }
            };
            SendTo(self, "OnCollisionEnter", collision);
        }

        // To the collider's object, and to its body's object when that is another one.
        static void SendTo(Collider self, string message, object arg)
        {
            if (!self)
            {
                return;
            }
            GameObject go = self.gameObject;
            Engine.Send(go, message, arg);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go)
            {
                Engine.Send(rb.gameObject, message, arg);
            }
        }
    }
}
