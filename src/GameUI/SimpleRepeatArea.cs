using UnityEngine;
using UnityEngine.EventSystems;

namespace GameUI
{
	/// <summary>
	/// A screen area held like a pedal: pressed while a pointer is down on it.
	/// </summary>
	public class SimpleRepeatArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public bool pressed { get; private set; }

		public void OnPointerDown(PointerEventData eventData)
		{
			pressed = true;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			pressed = false;
		}

		/// <summary>
		/// A hidden area gets no pointer up, so hiding it lets go.
		/// </summary>
		private void OnDisable()
		{
			pressed = false;
		}
	}
}
