// Stand-in for the Unity engine's UI controls (Selectable, Button, Toggle, ToggleGroup, Slider, Dropdown): they hold state and raise their events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
                    pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
                    colorMultiplier = 1f, fadeDuration = 0.1f
                };
            }
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        bool isInteractable = true;
        [NonSerialized] bool pointerDown, selected;

        public Graphic targetGraphic { get; set; }
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public Transition transition { get; set; } = Transition.ColorTint;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public bool interactable
        {
            get { return isInteractable; }
            set { if (isInteractable == value) return; isInteractable = value; Transit(); }
        }

        /// <summary>Interactable, and no enclosing CanvasGroup forbids it.</summary>
        public virtual bool IsInteractable()
        {
            if (!isInteractable) return false;
            // Every enabled CanvasGroup above counts in this stub; Unity stops climbing at a group
            // that has ignoreParentGroups set.
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group == null || !group.enabled) continue;
                if (!group.interactable) return false;
            }
            return true;
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (pointerDown) return SelectionState.Pressed;
                return selected ? SelectionState.Selected : SelectionState.Normal;
            }
        }

        void Transit() { if (IsActive()) DoStateTransition(currentSelectionState, false); }

        protected override void OnEnable() { base.OnEnable(); DoStateTransition(currentSelectionState, true); }
        protected override void OnDisable() { pointerDown = false; selected = false; base.OnDisable(); }

        /// <summary>
        /// Empty in this stub, so no tint, sprite swap or animation ever shows; Unity applies the
        /// chosen transition to targetGraphic using colors.
        /// </summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }

        /// <summary>
        /// Any pointer button counts here; Unity's Selectable returns at once unless the left
        /// button is pressed.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
            pointerDown = true;
            Transit();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            pointerDown = false;
            Transit();
        }

        public virtual void OnSelect(BaseEventData eventData) { selected = true; Transit(); }
        public virtual void OnDeselect(BaseEventData eventData) { selected = false; Transit(); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// Any mouse button clicks in this stub; Unity's Button answers only the left one.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        ToggleGroup toggleGroup;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn { get { return on; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                if (toggleGroup != null) toggleGroup.UnregisterToggle(this);
                toggleGroup = value;
                if (value != null && IsActive()) value.RegisterToggle(this);
                if (value != null && on && IsActive()) value.NotifyToggleOn(this);
            }
        }

        void Set(bool value, bool notify)
        {
            if (on == value) return;
            on = value;
            if (toggleGroup != null && IsActive())
            {
                if (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff))
                {
                    on = true;
                    toggleGroup.NotifyToggleOn(this, notify);
                }
            }
            if (notify) onValueChanged.Invoke(on);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (toggleGroup != null) { toggleGroup.RegisterToggle(this); if (on) toggleGroup.NotifyToggleOn(this); }
        }

        protected override void OnDisable()
        {
            if (toggleGroup != null) toggleGroup.UnregisterToggle(this);
            base.OnDisable();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [NonSerialized] List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        internal void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        internal void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            // No check that the toggle is registered in this stub; Unity throws an
            // ArgumentException for a toggle that is not part of the group.
            foreach (var t in toggles.ToList())
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;

        public virtual float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (current == v) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        int selectedIndex;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get { return selectedIndex; }
            set
            {
                int v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (v == selectedIndex) return;
                selectedIndex = v;
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions() { options.Clear(); selectedIndex = 0; }
        public void AddOptions(List<string> names) { options.AddRange(names.Select(n => new OptionData(n))); }
    }
}
