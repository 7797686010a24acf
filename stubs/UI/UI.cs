// Stand-in for UnityEngine.UI: graphics (Text, Image), selectables (Button, Toggle with ToggleGroup, InputField) and the layout components, keeping what the game sets and raising their events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public enum Type { Simple = 0, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Radial360 = 4 }

        public Sprite sprite;
        public Type type = Type.Simple;
        public FillMethod fillMethod = FillMethod.Radial360;

        float fillAmountValue = 1f;

        // Kept between 0 and 1, as in the engine.
        public float fillAmount { get { return fillAmountValue; } set { fillAmountValue = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // A tap: raises onClick unless the button is inactive or not interactable.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.toggles.Remove(this);
                m_Group = value;
                if (value == null) return;
                value.Register(this);
                if (m_IsOn && IsActive()) value.NotifyToggleOn(this);
            }
        }

        // Setting a new value raises onValueChanged. Turning on inside a group turns the group's
        // other toggles off; the last one on can't be turned off.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (m_Group != null && IsActive() && (m_IsOn || !m_Group.AnyTogglesOn()))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        // A tap flips isOn unless the toggle is inactive or not interactable.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }

        void OnEnable()
        {
            if (m_Group != null) m_Group.Register(this);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void Register(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }

        // Turns every other toggle of the group off (a toggle not yet in the group joins it).
        public void NotifyToggleOn(Toggle toggle)
        {
            Register(toggle);
            foreach (Toggle other in toggles.ToArray())
                if (other != toggle && other != null) other.isOn = false;
        }

        public bool AnyTogglesOn() { return toggles.Exists(t => t != null && t.isOn); }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class LayoutElement : UIBehaviour
    {
        public float minHeight = -1f;
    }
}
