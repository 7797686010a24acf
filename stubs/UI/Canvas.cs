// Stand-in for UnityEngine's Canvas and RectOffset: settings kept as set.
namespace UnityEngine
{
    public class Canvas : Behaviour { }

    [System.Serializable]
    public class RectOffset
    {
        public int top;
    }
}
