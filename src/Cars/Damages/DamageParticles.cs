/*
 * Describes one damage stage's particle effect: Spawn creates it from the prefab under a parent,
 * ApplyFactor tints it by stage progress, and Despawn removes its GameObject.
 */
using UnityEngine;
using System;

namespace Cars.Damages
{
    [Serializable]
    public class DamageParticles
    {
        public ParticleSystem particlesPrefab;

        public bool explodesCar;

        public bool lerpStartColor;
        public Color lerpedStartColorFrom = Color.white;
        public Color lerpedStartColorTo = Color.white;

        public ParticleSystem Spawn(Transform parent)
        {
            GameObject instance = GameObject.Instantiate(particlesPrefab.gameObject);
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // parent.
            instance.transform.SetParent(parent, false);
            return instance.GetComponent<ParticleSystem>();
        }

        public void ApplyFactor(ParticleSystem system, float factor)
        {
            if (lerpStartColor && system != null)
            {
                // Color.Lerp clamps the factor to 0..1, so values outside the stage give an end
                // color.
                system.startColor = Color.Lerp(lerpedStartColorFrom, lerpedStartColorTo, factor);
            }
        }

        public void Despawn(ParticleSystem system)
        {
            if (system != null)
            {
                GameObject.Destroy(system.gameObject);
            }
        }
    }
}
