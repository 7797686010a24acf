using UnityEngine.Audio;
using Common.Managers;

namespace Gameplay.Audio
{
	/// <summary>
	/// The mixer groups the game's sounds are routed to.
	/// </summary>
	public class MixersManager : Manager
	{
		public AudioMixerGroup uiMixerGroup;
		public AudioMixerGroup carMixerGroup;
		public AudioMixerGroup playerCarMixerGroup;
	}
}
