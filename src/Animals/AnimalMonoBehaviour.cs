/*
 * Base class for animal behaviours: in Start it caches the Animal on the same object and its two
 * configs. These fields stay null until then, so overrides of Start call base.Start before using
 * them.
 */
using UnityEngine;

namespace Animals {
    [RequireComponent(typeof(Animal))]
    public abstract class AnimalMonoBehaviour : MonoBehaviour {
        protected Animal animal;
        protected AnimalCommonConfig skeletonConfig;
        protected AnimalInstanceConfig animalConfig;

        protected virtual void Start() {
            animal = GetComponent<Animal>();
            skeletonConfig = animal.skeletonConfig;
            animalConfig = animal.animalConfig;
        }
    }
}
