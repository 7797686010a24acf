using UnityEngine;
using UnityEngine.EventSystems;

namespace GameUI
{
	/// <summary>
	/// A button that is held rather than clicked: pressed while a pointer is down on it, with the
	/// id of that finger so drags can follow it.
	/// </summary>
	public class SimpleRepeatButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public bool pressed { get; private set; }
		public int fingerId { get; private set; }

		public void OnPointerDown(PointerEventData eventData)
		{
			pressed = true;
			fingerId = eventData.pointerId;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			pressed = false;
		}

		/// <summary>
		/// A hidden button gets no pointer up, so hiding it lets go.
		/// </summary>
		private void OnDisable()
		{
			pressed = false;
		}
	}
}
