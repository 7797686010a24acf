using UnityEngine;
using UnityEngine.Audio;

namespace Common.Managers.Audio
{
	/// <summary>
	/// A one-shot sound. Play puts a source at the given place, takes its volume and stereo pan
	/// from where it stands to the camera when asked to, and removes the source when the clip ends.
	/// </summary>
	public class Sound
	{
		public enum EVolumeFrom
		{
			MANUAL,
			POSITION
		}

		public enum EPanStereoFrom
		{
			MANUAL,
			POSITION
		}

		/// <summary>
		/// Beyond this distance from the camera a positioned sound is silent.
		/// </summary>
		private const float HEARING_DISTANCE = 60f;

		public AudioClip clip;
		public AudioMixerGroup mixerGroup;
		public float volume = 1f;
		public EVolumeFrom volumeFrom = EVolumeFrom.MANUAL;
		public EPanStereoFrom panStereoFrom = EPanStereoFrom.MANUAL;

		public void Play(Transform at = null)
		{
			GameObject soundObject = new GameObject("Sound");
			if (at != null)
			{
				soundObject.transform.position = at.position;
			}

			AudioSource source = soundObject.AddComponent<AudioSource>();
			source.clip = clip;
			source.outputAudioMixerGroup = mixerGroup;
			source.volume = volume;

			Camera camera = Camera.main;
			if (at != null && camera != null)
			{
				Vector3 fromCamera = camera.transform.InverseTransformPoint(at.position);
				if (volumeFrom == EVolumeFrom.POSITION)
				{
					source.volume = volume * Mathf.Clamp01(1f - fromCamera.magnitude / HEARING_DISTANCE);
				}
				if (panStereoFrom == EPanStereoFrom.POSITION && fromCamera.magnitude > 0f)
				{
					source.panStereo = Mathf.Clamp(fromCamera.x / fromCamera.magnitude, -1f, 1f);
				}
			}

			source.Play();
			Object.Destroy(soundObject, clip != null ? clip.length : 0f);
		}
	}
}
