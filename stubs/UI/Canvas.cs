// Stand-in for UnityEngine's Canvas, CanvasGroup and RectOffset: settings kept as set; CanvasGroup.interactable gates the Selectables under it.
namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public bool interactable = true;
    }

    [System.Serializable]
    public class RectOffset
    {
        public int top;
    }
}
