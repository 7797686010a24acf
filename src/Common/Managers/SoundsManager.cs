using UnityEngine.Audio;
using Common.Managers.Audio;

namespace Common.Managers
{
	/// <summary>
	/// Plays one-shot sounds; masterMixerGroup is the group everything else is mixed into.
	/// </summary>
	public class SoundsManager : Manager
	{
		public AudioMixerGroup masterMixerGroup;

		public void PlaySound(Sound sound)
		{
			sound.Play();
		}
	}
}
