// Stand-in for UnityEngine.Camera: field of view, aspect and clip planes, what is in view; Camera.main finds the live camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        // Every camera made, in order; destroyed ones are dropped when next looked through.
        static readonly List<Camera> made = new List<Camera>();

        public Camera() { made.Add(this); }

        // The enabled camera of an active object tagged "MainCamera"; else the first enabled one.
        public static Camera main
        {
            get
            {
                Camera[] live = allCameras;
                Camera tagged = Array.Find(live, c => c.CompareTag("MainCamera"));
                return tagged != null ? tagged : live.Length > 0 ? live[0] : null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                made.RemoveAll(c => !c);
                return made.FindAll(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
            }
        }

        // Width over height of the screen.
        public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

        // x and y from 0 to 1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Math.Abs(local.z) < 1e-6f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + 0.5f * local.x / (local.z * tanHalf * aspect), 0.5f + 0.5f * local.y / (local.z * tanHalf), local.z);
        }

        // Whether a world point falls inside this camera's view between the clip planes.
        internal bool Sees(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }
    }
}
