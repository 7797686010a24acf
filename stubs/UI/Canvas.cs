// Stand-in for UnityEngine's Canvas, CanvasGroup and RectOffset: settings kept as set; CanvasGroup.interactable gates the Selectables under it.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    [System.Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
    }
}
