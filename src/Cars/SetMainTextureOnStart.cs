/*
 * Sets the main texture on every material of each Renderer on this GameObject, not its children,
 * at start.
 */
using UnityEngine;

namespace Cars
{
    public class SetMainTextureOnStart : MonoBehaviour
    {
        public Texture mainTexture;

        void Start()
        {
            Renderer[] renderers = GetComponents<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                foreach (Material material in renderer.materials)
                    material.mainTexture = mainTexture;
            }
        }
    }
}
