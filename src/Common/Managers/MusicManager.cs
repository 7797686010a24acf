using UnityEngine;

namespace Common.Managers
{
	/// <summary>
	/// The looping music of the menus.
	/// </summary>
	public class MusicManager : Manager
	{
		public AudioSource musicSource;

		public void Play()
		{
			if (!musicSource.isPlaying)
			{
				musicSource.loop = true;
				musicSource.Play();
			}
		}

		public void Stop()
		{
			musicSource.Stop();
		}
	}
}
