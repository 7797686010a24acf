/*
 * A Scheme subclass whose constructor and game-mode instance preparation both do nothing, leaving
 * prepared instances unchanged.
 */
using UnityEngine;
using Common.Managers;
using Common.Managers.Audio;
using Common.Managers.States;
using GameUI;

namespace Maps.Schemes
{
    public class TileScheme : Scheme
    {
        public TileScheme()
        {
			
        }

        protected override void PrepareGameModeInstance(GameObject instance)
        {
        }
    }
}
