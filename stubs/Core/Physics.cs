// Stand-in for the Unity engine's physics: Rigidbody moved by its velocities each fixed step, colliders, Collision data, raycasts that hit nothing.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public Vector3 centerOfMass;
        public bool isKinematic;
        public bool useGravity = true;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode); }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(torque, mode); }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }

        public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeTorque(new Vector3(x, y, z), mode); }

        Vector3 Change(Vector3 amount, ForceMode mode)
        {
            if (isKinematic) return Vector3.zero;
            switch (mode)
            {
                case ForceMode.Impulse: return amount / mass;
                case ForceMode.VelocityChange: return amount;
                case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
                default: return amount / mass * Time.fixedDeltaTime;
            }
        }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            Transform t = transform;
            t.position += velocity * dt;
            float radians = angularVelocity.magnitude * dt;
            if (radians > 0f) t.rotation = Quaternion.AngleAxis(radians * Mathf.Rad2Deg, angularVelocity.normalized) * t.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
    }

    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        readonly ContactPoint[] contactPoints;

        internal Collision(GameObject other, Collider otherCollider, Collider thisCollider, Vector3 relativeVelocity, Vector3 impulse, Vector3 point, Vector3 normal)
        {
            gameObject = other;
            collider = otherCollider;
            rigidbody = other.GetComponentInParent<Rigidbody>();
            this.relativeVelocity = relativeVelocity;
            this.impulse = impulse;
            contactPoints = new[] { new ContactPoint { point = point, normal = normal, thisCollider = thisCollider, otherCollider = otherCollider } };
        }

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public Collider collider { get; private set; }
        public Rigidbody rigidbody { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
        public Vector3 impulse { get; private set; }
        public ContactPoint[] contacts { get { return (ContactPoint[])contactPoints.Clone(); } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        // No colliders are simulated, so rays hit nothing.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return new RaycastHit[0];
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.bodies.ToArray())
                if (!body.isDestroyed && body.gameObject.worldActive) body.Step(dt);
        }
    }
}
