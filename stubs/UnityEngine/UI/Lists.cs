// Stand-in for UnityEngine.UI ScrollRect, Dropdown and InputField (Unity UI): values and events real, nothing is drawn or scrolled by touch.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        /// <summary>
        /// Unity also has Unrestricted (0) and Clamped (2); only Elastic exists here.
        /// </summary>
        public enum MovementType
        {
            Elastic = 1
        }

        /// <summary>
        /// Unity also has Permanent (0) and AutoHide (1); the two visibility fields start at 0,
        /// which has no name in this stub.
        /// </summary>
        public enum ScrollbarVisibility
        {
            AutoHideAndExpandViewport = 2
        }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public MovementType movementType = MovementType.Elastic;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        public float scrollSensitivity = 1f;
        public Scrollbar horizontalScrollbar;
        public Scrollbar verticalScrollbar;
        public ScrollbarVisibility horizontalScrollbarVisibility;
        public ScrollbarVisibility verticalScrollbarVisibility;
        public float horizontalScrollbarSpacing;
        public float verticalScrollbarSpacing;
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public OptionData(string text, Sprite image)
            {
                this.text = text;
                this.image = image;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public RectTransform template;
        public Text captionText;
        public Text itemText;
        public DropdownEvent onValueChanged = new DropdownEvent();
        private List<OptionData> m_Options = new List<OptionData>();
        private int m_Value;

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); }
        }

        // Clamped to the options; raises onValueChanged when it changes.
        public int value
        {
            get { return m_Value; }
            set
            {
                int v = Math.Max(0, Math.Min(value, m_Options.Count - 1));
                if (v == m_Value)
                {
                    return;
                }
                m_Value = v;
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            OptionData data = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (captionText != null)
            {
                captionText.text = data != null ? data.text ?? string.Empty : string.Empty;
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public Text textComponent;
        private string m_Text = string.Empty;

        // Raises onValueChanged when it changes and shows the text in textComponent.
        public string text
        {
            get { return m_Text; }
            set
            {
                // Unity's setter also strips newlines and tabs from a single-line field and
                // applies characterLimit and character validation; this stub keeps the string as
                // given.
                string v = value ?? string.Empty;
                if (v == m_Text)
                {
                    return;
                }
                m_Text = v;
                if (textComponent != null)
                {
                    textComponent.text = m_Text;
                }
                onValueChanged.Invoke(m_Text);
            }
        }
    }
}
