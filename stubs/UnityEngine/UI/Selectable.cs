// Stand-in for uGUI's interactive widgets: Selectable, Button, Toggle/ToggleGroup, Slider, Scrollbar, ScrollRect,
// InputField, Dropdown, with Navigation and ColorBlock. Holds only what src calls. Widgets keep their values and
// raise their events when changed or clicked (a click is OnPointerClick with the left button); nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
    }

    public class Selectable : UIBehaviour, IDeselectHandler
    {
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; }
        public Navigation navigation { get; set; } = new Navigation { mode = Navigation.Mode.Automatic };
        public Graphic targetGraphic { get; set; }

        // As uGUI: interactable, and no enclosing CanvasGroup turns interaction off.
        internal bool IsInteractable()
        {
            if (!interactable) return false;
            // Unlike uGUI, this walk never stops at a group that ignores its parent groups,
            // because this stub's CanvasGroup has no such flag.
            for (Transform t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }

        internal bool CanUse => isActiveAndEnabled && IsInteractable();

        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es != null) es.SetSelectedGameObject(gameObject);
        }

        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !CanUse) return;
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;
        ToggleGroup m_Group;

        public Graphic graphic { get; set; }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group?.m_Toggles.Remove(this);
                m_Group = value;
                if (value == null) return;
                if (!value.m_Toggles.Contains(this)) value.m_Toggles.Add(this);
                if (m_IsOn) value.NotifyToggleOn(this, true);
            }
        }

        public bool isOn { get => m_IsOn; set => Set(value, true); }

        internal void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            if (!value && m_Group != null && m_Group.isActiveAndEnabled && !m_Group.allowSwitchOff && m_Group.ActiveCount == 1) return;
            m_IsOn = value;
            if (value) m_Group?.NotifyToggleOn(this, sendCallback);
            if (sendCallback) onValueChanged.Invoke(value);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !CanUse) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }

        internal int ActiveCount => m_Toggles.FindAll(t => t != null && t.isOn).Count;

        internal void NotifyToggleOn(Toggle on, bool sendCallback)
        {
            foreach (var t in m_Toggles.ToArray())
                if (t != on && t != null && t.isOn) t.Set(false, sendCallback);
        }

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (var t in m_Toggles.ToArray()) if (t != null) t.Set(false, sendCallback);
            allowSwitchOff = old;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float m_Value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, Mathf.Min(minValue, maxValue), Mathf.Max(minValue, maxValue));
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public RectTransform handleRect { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        Vector2 m_Position = new Vector2(0f, 1f);
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        /// <summary>
        /// Here the position is a stored value, clamped to 0..1 and starting at (0, 1); uGUI
        /// instead works it out from where the content sits inside the viewport.
        /// </summary>
        public Vector2 normalizedPosition { get => m_Position; set => m_Position = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y)); }
        public float verticalNormalizedPosition { get => m_Position.y; set => m_Position = new Vector2(m_Position.x, Mathf.Clamp01(value)); }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        string m_Text = "";
        internal bool m_Focused;
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        // Set by a view; the text, typed or set, keeps no more letters than this (0: no limit).
        public int characterLimit { get; set; }

        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (value == m_Text) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// Here focus is taken at once, and a call while the field cannot be used clears it; uGUI
        /// instead waits until the next update to activate the field and leaves focus as it is when
        /// the field cannot be used.
        /// </summary>
        public void ActivateInputField() => m_Focused = CanUse;
    }

    public class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        int m_Value;
        public Text captionText { get; set; }
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get => m_Value;
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (v == m_Value) return;
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Value < options.Count ? options[m_Value].text ?? "" : "";
        }

        public void AddOptions(List<string> optionList)
        {
            foreach (var s in optionList) options.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }
}
