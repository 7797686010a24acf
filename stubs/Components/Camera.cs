// Stand-in for UnityEngine.Camera: field of view, clip planes and the point projections; Camera.main finds the live camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        float aspectValue = -1f;

        // Every camera made, in order; destroyed ones are dropped when next looked through.
        static readonly List<Camera> made = new List<Camera>();

        public Camera() { made.Add(this); }

        static List<Camera> Live()
        {
            made.RemoveAll(c => !c);
            return made.FindAll(c => c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy);
        }

        // Width over height of the screen unless set; ResetAspect goes back to the screen's.
        public float aspect
        {
            get
            {
                if (aspectValue > 0f) return aspectValue;
                return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            }
            set { aspectValue = value; }
        }

        public void ResetAspect() { aspectValue = -1f; }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // The enabled camera of an active object tagged "MainCamera"; else the first enabled one.
        public static Camera main
        {
            get
            {
                List<Camera> live = Live();
                Camera tagged = live.Find(c => c.CompareTag("MainCamera"));
                return tagged != null ? tagged : live.Count > 0 ? live[0] : null;
            }
        }

        public static Camera[] allCameras
        {
            get { return Live().ToArray(); }
        }

        public static int allCamerasCount { get { return allCameras.Length; } }

        // x and y from 0 to 1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Math.Abs(local.z) < 1e-6f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + 0.5f * local.x / (local.z * tanHalf * aspect), 0.5f + 0.5f * local.y / (local.z * tanHalf), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * position.z * tanHalf * aspect, (position.y - 0.5f) * 2f * position.z * tanHalf, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Math.Max(1, pixelWidth), position.y / Math.Max(1, pixelHeight), position.z));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Math.Max(1, pixelWidth), position.y / Math.Max(1, pixelHeight), position.z);
        }

        // Whether a world point falls inside this camera's view between the clip planes.
        internal bool Sees(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }
    }
}
