/*
 * Snaps positions to a 25-unit grid on X and Z, leaving Y alone; for example x 37.4 becomes 25.
 */
using UnityEngine;

namespace Maps
{
	public static class Grid
	{
		public const	int blockGroupWidth = 2;
		public const	int blockGroupHeight = 2;
		public const	float WIDTH = 25.0f;
		public const	float HEIGHT = 25.0f;

		public static Vector3 Snap (Vector3 pos)
		{
			pos.x = Mathf.Round(pos.x / WIDTH) * WIDTH;
			pos.z = Mathf.Round(pos.z / HEIGHT) * HEIGHT;
			return (pos);
		}
	}
}
