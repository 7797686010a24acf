/*
 * Manager that resolves GameSound values to clips through the EnumToClip component required on the
 * same object.
 */
using UnityEngine;
using Common.Managers;

namespace Gameplay.Audio
{
	[RequireComponent(typeof(EnumToClip))]
	public class ClipsManager : Manager
	{
		private EnumToClip enumToClip;

		public override void Init()
		{
			enumToClip = GetComponent<EnumToClip>();
		}

		/// <summary>
		/// Returns null before Init runs.
		/// </summary>
		public AudioClip GetClipFor(GameSound soundType)
		{
			return enumToClip.GetValueFor(soundType);
		}
	}
}
