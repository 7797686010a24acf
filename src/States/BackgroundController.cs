/*
 * A MonoBehaviour whose Awake method is empty, so it runs no code.
 */
using UnityEngine;
using UnityEngine.UI;

namespace States
{
	public class BackgroundController : MonoBehaviour
	{
		private void Awake()
		{
		}
	}
}
