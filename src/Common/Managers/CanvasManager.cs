using UnityEngine;

namespace Common.Managers
{
	/// <summary>
	/// Holds the scene's main UI canvas, for UI created at run time.
	/// </summary>
	public class CanvasManager : Manager
	{
		public Canvas canvas;
	}
}
