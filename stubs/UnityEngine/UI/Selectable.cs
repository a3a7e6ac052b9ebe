// Stand-in for Unity's UnityEngine.UI.Selectable, Button, Toggle, Slider, Dropdown and InputField: they hold the values set on them; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        protected enum SelectionState
        {
            Normal,
            Selected,
            Disabled,
        }

        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        // Unity tints or swaps the target graphic here; nothing is drawn, so nothing changes.
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Toggle : Selectable
    {
        [SerializeField] private bool m_IsOn;

        public bool isOn => m_IsOn;
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_Value;

        [SerializeField] private UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();

        public UnityEvent<float> onValueChanged => m_OnValueChanged;

        // A change of value tells the listeners; setting the same value does not.
        public float value
        {
            get => m_Value;
            set
            {
                if (m_Value == value)
                {
                    return;
                }

                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; }
        }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();

        [SerializeField] private int m_Value;

        [SerializeField] private UnityEvent<int> m_OnValueChanged = new UnityEvent<int>();

        public List<OptionData> options => m_Options;

        public UnityEvent<int> onValueChanged => m_OnValueChanged;

        // As in Unity: ignored with no options, kept within the options, and a change tells the listeners.
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0)
                {
                    return;
                }

                m_Value = Math.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (var option in options)
            {
                this.options.Add(new OptionData(option));
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] private Text m_TextComponent;

        [SerializeField] private string m_Text = string.Empty;

        [SerializeField] private UnityEvent<string> m_OnEndEdit = new UnityEvent<string>();

        [SerializeField] private UnityEvent<string> m_OnValueChanged = new UnityEvent<string>();

        // Made on first use when the scene gave none.
        public Text textComponent => m_TextComponent != null ? m_TextComponent : (m_TextComponent = CreateChild<Text>("Text"));

        public UnityEvent<string> onEndEdit => m_OnEndEdit;

        public UnityEvent<string> onValueChanged => m_OnValueChanged;

        // A change of text tells the onValueChanged listeners; onEndEdit is for whoever ends the edit.
        public string text
        {
            get => m_Text;
            set
            {
                value ??= string.Empty;
                if (m_Text == value)
                {
                    return;
                }

                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
