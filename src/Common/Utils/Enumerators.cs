using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Utils
{
	public static class Enumerators
	{
		/// <summary>
		/// Waits in real time, so the wait also ends while the time scale is 0.
		/// </summary>
		public static IEnumerator WaitForRealSeconds(float seconds)
		{
			float endTime = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < endTime)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Endless random picks from the list, never the same element twice in a row while the list
		/// holds more than one.
		/// </summary>
		public static IEnumerator<T> RandomButNotPrevious<T>(List<T> list)
		{
			int previous = -1;
			while (true)
			{
				int index = Random.Range(0, list.Count);
				if (list.Count > 1 && index == previous)
				{
					index = (index + 1 + Random.Range(0, list.Count - 1)) % list.Count;
				}
				previous = index;
				yield return list[index];
			}
		}
	}
}
