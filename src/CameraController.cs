using System;
using UnityEngine;

/// <summary>
/// The game's camera rig. Its transform is placed by the animal and garage cameras; the camera is
/// its child, and the shake effects turn the camera within the rig.
/// </summary>
public class CameraController : MonoBehaviourSingleton<CameraController>
{
    public Camera camera;
    public Material skyboxMaterial;

    public DamageShakeEffect damageShakeRotationEffect = new DamageShakeEffect();
    public LerpRotationEffect speedShakeRotationEffect = new LerpRotationEffect();

    private void LateUpdate()
    {
        camera.transform.localRotation = speedShakeRotationEffect.Evaluate() * damageShakeRotationEffect.Evaluate();
    }

    /// <summary>
    /// A short random shake that fades out; intensity 1 turns the camera up to maxAngle degrees.
    /// </summary>
    [Serializable]
    public class DamageShakeEffect
    {
        public float intensity;
        public float duration = 0.4f;
        public float maxAngle = 10f;

        private float endTime = float.MinValue;

        public void StartShake()
        {
            endTime = Time.time + duration;
        }

        public Quaternion Evaluate()
        {
            float left = (endTime - Time.time) / duration;
            if (left <= 0f)
            {
                return Quaternion.identity;
            }
            float angle = maxAngle * intensity * left;
            return Quaternion.Euler(UnityEngine.Random.Range(-angle, angle), UnityEngine.Random.Range(-angle, angle), 0f);
        }
    }

    /// <summary>
    /// Turns from the last target to a new one over duration seconds.
    /// </summary>
    [Serializable]
    public class LerpRotationEffect
    {
        public float duration = 0.1f;

        private Quaternion from = Quaternion.identity;
        private Quaternion target = Quaternion.identity;
        private float startTime = float.MinValue;

        public bool HasEnded()
        {
            return Time.time >= startTime + duration;
        }

        public void StartLerpFromLastTargetTo(Quaternion newTarget)
        {
            from = target;
            target = newTarget;
            startTime = Time.time;
        }

        public Quaternion Evaluate()
        {
            return Quaternion.Lerp(from, target, Mathf.Clamp01((Time.time - startTime) / duration));
        }
    }
}
