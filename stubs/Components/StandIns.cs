// Driver hook for the stand-ins outside the core (render settings, random numbers, IMGUI clicks, the games service, the ad SDK): puts their static state back to a fresh run.
namespace UnityEngine
{
    public static class StandIns
    {
        // For a fresh world (Engine.Reset): default render settings, Random
        // seeded with 0, no queued GUI clicks, a signed-out local user, a fresh ad SDK.
        public static void Reset()
        {
            RenderSettings.Reset();
            Random.InitState(0);
            GUI.Reset();
            Social.Reset();
            Heyzap.HeyzapAds.Reset();
        }
    }
}
