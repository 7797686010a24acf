using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
	/// <summary>
	/// Shows a number in its Text and counts it from one value to another over duration seconds.
	/// It runs on real time, so it still counts while the game is paused.
	/// </summary>
	public class AnimatedTextCounter : MonoBehaviour
	{
		public Text text;
		public float duration = 1f;

		private int fromValue;
		private int toValue;
		private float startTime;
		private bool animating;
		private int shownValue;

		/// <summary>
		/// Counts from the value shown now; immediate shows the new value at once.
		/// </summary>
		public void AnimateTo(int value, bool immediate)
		{
			if (immediate)
			{
				animating = false;
				Show(value);
			}
			else
			{
				Animate(shownValue, value);
			}
		}

		public void Animate(int from, int to)
		{
			fromValue = from;
			toValue = to;
			startTime = Time.realtimeSinceStartup;
			animating = true;
			Show(from);
		}

		private void Update()
		{
			if (!animating)
			{
				return;
			}

			float t = duration > 0f ? (Time.realtimeSinceStartup - startTime) / duration : 1f;
			if (t >= 1f)
			{
				animating = false;
				Show(toValue);
			}
			else
			{
				Show(Mathf.RoundToInt(Mathf.Lerp(fromValue, toValue, t)));
			}
		}

		private void Show(int value)
		{
			shownValue = value;
			text.text = value.ToString();
		}
	}
}
