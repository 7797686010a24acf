/*
 * Plays an AudioClip attached to an animation event through the shared soundConfig.
 */
using UnityEngine;
using Common.Managers.Audio;

namespace Gameplay.Audio
{	
	public class AnimationSoundPlayer : MonoBehaviour
	{
		public Sound soundConfig;
		
		/// <summary>
		/// Ignores events whose object parameter is missing or is not an AudioClip.
		/// </summary>
		public void Play (AnimationEvent animationEvent)
		{
			if (animationEvent.objectReferenceParameter != null)
			{
				AudioClip clip = animationEvent.objectReferenceParameter as AudioClip;
				
				if (clip != null)
				{
					// Overwrites the config's clip, so the last event's clip stays assigned.
					this.soundConfig.clip = clip;
					this.soundConfig.Play (null);
				}
			}
		}
	}
}
