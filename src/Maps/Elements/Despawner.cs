/*
 * Calls Despawn on any Car found on the entering collider or its parents, and ignores all other
 * colliders.
 */
using Cars;
using Common.Managers;
using States;
using UnityEngine;

namespace Maps.Elements
{
    public class Despawner : MonoBehaviour
    {
        private void OnTriggerEnter(Collider collider)
        {
            var car = collider.GetComponentInParent<Car>();
            if (car != null)
                car.Despawn();
        }
    }
}
