/*
 * Keeps inspector pairs of names and clips, one per GameSound member, in enum order. UpdateEnum
 * renames or appends entries to match the enum. GetValueFor looks up clips by the enum's integer
 * value.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Gameplay.Audio
{
	public class EnumToClip : MonoBehaviour
	{
		[System.Serializable]
		public class NameAndClip
		{
			public string name;
			public AudioClip clip;
		}

		public List<NameAndClip> pairs = new List<NameAndClip>();

		private System.Type GetEnumType()
		{
			return typeof(GameSound);
		}

		public void UpdateEnum()
		{
			System.Type enumType = GetEnumType();
			string[] valueNames = System.Enum.GetNames(enumType);

			if (valueNames != null && valueNames.Length > 0)
			{
				for (int i = 0; i < valueNames.Length; i++)
				{
					// Appends only when the list is short, and existing clips keep their index.
					// Extra trailing entries are never removed.
					if (i == pairs.Count)
					{
						pairs.Add(new NameAndClip{name = valueNames[i], clip = null});
					}
					else
					{
						pairs[i].name = valueNames[i];
					}
				}
			}
		}

		public AudioClip GetValueFor(GameSound gameSound)
		{
			// Assumes enum values run 0, 1, 2 in declaration order.
			int index = (int) gameSound;

			if (index < 0 || index >= pairs.Count)
			{
				Debug.LogWarning("Invalid enum value key in " + GetType() + "!");
				return null;
			}

			return pairs[index].clip;
		}
	}
}
