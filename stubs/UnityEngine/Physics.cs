// Stand-in for UnityEngine's plain physics: bodies, colliders, queries (Unity is not available here).
// Bodies move by their velocity with drag; no gravity, spin dynamics or penetration solving.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        /// <summary>
        /// Step never reads freezeRotation here, while Unity's stops the physics from rotating the
        /// body.
        /// </summary>
        public bool freezeRotation;

        // Velocity change waiting for the next physics step, as Unity applies forces there.
        Vector3 pendingAcceleration;
        Vector3 pendingVelocityChange;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: pendingVelocityChange += force / mass; break;
                default: pendingVelocityChange += force; break;
            }
        }

        internal void Step(float dt)
        {
            velocity += pendingAcceleration * dt + pendingVelocityChange;
            pendingAcceleration = Vector3.zero;
            pendingVelocityChange = Vector3.zero;
            velocity *= 1f / (1f + dt * drag);
            if (velocity.sqrMagnitude > 0f)
            {
                transform.position += velocity * dt;
            }
        }
    }

    // Spins its transform about the world z axis; angularVelocity in degrees per second.
    public class Rigidbody2D : Component
    {
        public float angularVelocity;
        public float angularDrag = 0.05f;

        float pendingTorque;

        // Torque in the default force mode, on a body of unit inertia.
        public void AddTorque(float torque)
        {
            pendingTorque += torque;
        }

        internal void Step(float dt)
        {
            angularVelocity += pendingTorque * dt * (float)(180.0 / Math.PI);
            pendingTorque = 0f;
            angularVelocity *= 1f / (1f + dt * angularDrag);
            if (angularVelocity != 0f)
            {
                transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
            }
        }
    }

    // A Behaviour here, so that Engine.Live and Behaviour.enabled cover it.
    // A bare Collider has no shape and touches nothing.
    public class Collider : Behaviour
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual Shape GetShape()
        {
            return new Shape();
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Shape GetShape()
        {
            Vector3 scale = transform.lossyScale;
            float largest = Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            return new Shape { kind = 1, center = transform.TransformPoint(center), radius = radius * largest };
        }
    }

    // Axis-aligned: the object's rotation is ignored for its extent.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Shape GetShape()
        {
            Vector3 scale = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) * 0.5f;
            return new Shape { kind = 2, center = transform.TransformPoint(center), half = half };
        }
    }

    // A collider's world-space shape: kind 0 none, 1 sphere, 2 axis-aligned box.
    internal struct Shape
    {
        internal int kind;
        internal Vector3 center;
        internal float radius;
        internal Vector3 half;

        internal Vector3 Min { get { return center - half; } }
        internal Vector3 Max { get { return center + half; } }

        internal Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 lo = Min, hi = Max;
            return new Vector3(Math.Clamp(p.x, lo.x, hi.x), Math.Clamp(p.y, lo.y, hi.y), Math.Clamp(p.z, lo.z, hi.z));
        }

        internal bool Contains(Vector3 p)
        {
            if (kind == 1)
            {
                return (p - center).sqrMagnitude < radius * radius;
            }
            return kind == 2 && (ClosestPoint(p) - p).sqrMagnitude == 0f;
        }

        // Whether the two shapes overlap, and a contact point between them.
        internal static bool Overlap(Shape a, Shape b, out Vector3 contact)
        {
            contact = Vector3.zero;
            if (a.kind == 0 || b.kind == 0)
            {
                return false;
            }
            if (a.kind == 2 && b.kind == 1)
            {
                return Overlap(b, a, out contact);
            }
            if (a.kind == 1 && b.kind == 1)
            {
                Vector3 d = b.center - a.center;
                float dist = d.magnitude;
                if (dist >= a.radius + b.radius)
                {
                    return false;
                }
                Vector3 n = dist > 0f ? d / dist : Vector3.up;
                contact = ((a.center + n * a.radius) + (b.center - n * b.radius)) * 0.5f;
                return true;
            }
            if (a.kind == 1)
            {
                contact = b.ClosestPoint(a.center);
                return (contact - a.center).sqrMagnitude < a.radius * a.radius;
            }
            Vector3 lo = Max3(a.Min, b.Min), hi = Min3(a.Max, b.Max);
            contact = (lo + hi) * 0.5f;
            return lo.x < hi.x && lo.y < hi.y && lo.z < hi.z;
        }

        static Vector3 Min3(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        static Vector3 Max3(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }

        // Distance along a unit direction to where the ray enters the shape, or -1.
        internal float Raycast(Vector3 origin, Vector3 dir)
        {
            if (kind == 1)
            {
                Vector3 oc = origin - center;
                float b = Vector3.Dot(oc, dir);
                float c = oc.sqrMagnitude - radius * radius;
                float disc = b * b - c;
                if (disc < 0f)
                {
                    return -1f;
                }
                float t = -b - (float)Math.Sqrt(disc);
                return t >= 0f ? t : -1f;
            }
            if (kind != 2)
            {
                return -1f;
            }
            float near = 0f, far = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
            float[] lo = { Min.x, Min.y, Min.z }, hi = { Max.x, Max.y, Max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1f;
        }
    }

    /// <summary>
    /// Only point here, while Unity's ContactPoint also carries the normal and both colliders.
    /// </summary>
    public struct ContactPoint
    {
        public Vector3 point;
    }

    // What one object learns of a collision: the other collider and where they touch.
    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;

        // The other body's object when the collider belongs to one, else the collider's object.
        public GameObject gameObject
        {
            get
            {
                Rigidbody rb = collider.attachedRigidbody;
                return rb != null ? rb.gameObject : collider.gameObject;
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    /// <summary>
    /// Only point is filled here, while Unity's RaycastHit also gives the hit collider, the
    /// distance and the normal.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        const int IgnoreRaycastLayer = 2;

        /// <summary>
        /// Read-only here, and no Rigidbody step applies it. Unity lets gravity be set and adds it
        /// to each body that uses gravity.
        /// </summary>
        public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        // Nearest collider along the ray, triggers included; a collider the ray starts in is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in PhysicsWorld.Colliders())
            {
                if (c.gameObject.layer == IgnoreRaycastLayer)
                {
                    continue;
                }
                Shape s = c.GetShape();
                if (s.Contains(origin))
                {
                    continue;
                }
                float t = s.Raycast(origin, dir);
                if (t >= 0f && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo.point = origin + dir * t;
                }
            }
            return best <= maxDistance;
        }

        // Colliders (triggers included) on the mask's layers that touch the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            Shape probe = new Shape { kind = 1, center = position, radius = radius };
            List<Collider> hits = new List<Collider>();
            foreach (Collider c in PhysicsWorld.Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Shape.Overlap(probe, c.GetShape(), out _))
                {
                    hits.Add(c);
                }
            }
            return hits.ToArray();
        }
    }
}
