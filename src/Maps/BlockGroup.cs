using System;
using UnityEngine;

namespace Maps
{
    /// <summary>
    /// One streamed piece of a level's city: its prefab's name, where its middle lies on the x/z
    /// plane, and whether it is shown or waiting for the spawner.
    /// </summary>
    [Serializable]
    public class BlockGroup
    {
        public string groupName;
        /// <summary>
        /// World x and z of the group's centre.
        /// </summary>
        public Vector2 middlePoint;

        [HideInInspector]
        public bool isVisible;
        /// <summary>
        /// Set while a spawn or despawn request for the group is queued.
        /// </summary>
        [HideInInspector]
        public bool isWaiting;
    }
}
