/*
 * Extends StartParameter with a pivot transform and a garage GameObject.
 */
using Common.Managers.States;
using UnityEngine;

namespace States
{
    public class GarageStateStartParameter : StartParameter
    {
        public Transform animalPivot;
        public GameObject garageGameObject;
    }
}
