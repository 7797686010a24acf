using UnityEngine;

namespace Common.Managers.States.UI
{
	/// <summary>
	/// Base of the views that states drive.
	/// </summary>
	public abstract class UIConnector : MonoBehaviour
	{
		/// <summary>
		/// Logs an error for every reference the scene left empty.
		/// </summary>
		protected void AssertNotNull(Object[] objects)
		{
			for (int i = 0; i < objects.Length; i++)
			{
				if (objects[i] == null)
				{
					Debug.LogError(GetType().Name + ": reference " + i + " is not set");
				}
			}
		}
	}
}
