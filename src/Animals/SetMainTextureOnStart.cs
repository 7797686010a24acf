/*
 * On Start, sets mainTexture on every material of each Renderer on this GameObject.
 */
using UnityEngine;

namespace Animals
{
	public class SetMainTextureOnStart : MonoBehaviour
	{
		public Texture mainTexture;

		private void Start()
		{
			foreach(Renderer r in GetComponents<Renderer>())
			{
				foreach(Material m in r.materials)
				{
					m.mainTexture = mainTexture;
				}
			}
		}
	}
}
