// Stand-in for UnityEngine's Light, LensFlare and RenderSettings: the lighting, fog and sky values the game sets, kept and read back.
namespace UnityEngine
{
    public enum FogMode { Linear = 1, ExponentialSquared = 3 }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class LensFlare : Behaviour
    {
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Rendering.AmbientMode ambientMode;
        public static Color ambientSkyColor;
        public static float ambientIntensity;
        public static bool fog;
        public static FogMode fogMode;
        public static Color fogColor;
        public static float fogStartDistance;
        public static float fogEndDistance;

        static RenderSettings() { Reset(); }

        // Back to the settings of a new scene.
        internal static void Reset()
        {
            skybox = null;
            ambientMode = Rendering.AmbientMode.Skybox;
            ambientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
            ambientIntensity = 1f;
            fog = false;
            fogMode = FogMode.ExponentialSquared;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }
}
