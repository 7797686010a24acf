using UnityEngine;

namespace Common.Managers
{
	/// <summary>
	/// Holds the scene's main UI canvas, for UI created at run time.
	/// </summary>
	public class CanvasManager : Manager
	{
		public Canvas canvas;

		/// <summary>
		/// Without a canvas set in the scene, the one on or under this object is used.
		/// </summary>
		public override void Init()
		{
			if (canvas == null)
			{
				canvas = GetComponentInChildren<Canvas>();
			}
		}
	}
}
