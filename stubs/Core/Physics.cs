// Stand-in for the Unity engine's physics: Rigidbody given the step's gathered forces and moved by its velocities each fixed step, colliders, Collision data, raycasts that hit nothing.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1 }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public Vector3 centerOfMass;
        // The velocity changes of the forces added since the last physics step, applied by that step.
        Vector3 addedVelocity, addedAngularVelocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { addedVelocity += Change(force, mode); }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { addedAngularVelocity += Change(torque, mode); }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }

        public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeTorque(new Vector3(x, y, z), mode); }

        Vector3 Change(Vector3 amount, ForceMode mode)
        {
            return mode == ForceMode.Impulse ? amount / mass : amount / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// Gravity is never added here, so a body with no forces keeps its velocity, while in Unity
        /// a Rigidbody falls by default.
        /// </summary>
        internal void Step(float dt)
        {
            velocity += addedVelocity;
            angularVelocity += addedAngularVelocity;
            addedVelocity = addedAngularVelocity = Vector3.zero;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            Transform t = transform;
            t.position += velocity * dt;
            float radians = angularVelocity.magnitude * dt;
            if (radians > 0f) t.rotation = Quaternion.AngleAxis(radians * Mathf.Rad2Deg, angularVelocity.normalized) * t.rotation;
        }
    }

    public class Collider : Component { }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        readonly ContactPoint[] contactPoints;

        internal Collision(GameObject other, Collider otherCollider, Vector3 relativeVelocity, Vector3 impulse, Vector3 point)
        {
            gameObject = other;
            collider = otherCollider;
            this.relativeVelocity = relativeVelocity;
            this.impulse = impulse;
            contactPoints = new[] { new ContactPoint { point = point } };
        }

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
        public Collider collider { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
        public Vector3 impulse { get; private set; }
        public ContactPoint[] contacts { get { return (ContactPoint[])contactPoints.Clone(); } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        /// <summary>
        /// This gives the collider's own transform, while Unity gives the transform of the attached
        /// Rigidbody when the collider has one.
        /// </summary>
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
