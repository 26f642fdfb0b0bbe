// Stand-in for TextMesh Pro (TMPro). Plain: texts hold their string and colour; TMP_Dropdown holds options and fires onValueChanged on change.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";

        public virtual string text { get => m_text; set => m_text = value ?? ""; }

        public float alpha
        {
            get => color.a;
            set { Color c = color; c.a = value; color = c; }
        }
    }

    /// A text on a UI canvas.
    public class TextMeshProUGUI : TMP_Text { }

    /// A text in the 3D world.
    public class TextMeshPro : TMP_Text { }

    public class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        public DropdownEvent onValueChanged = new DropdownEvent();

        public List<OptionData> options => m_Options;

        /// As Unity: clamped to the options; no change (or no options) does nothing, else onValueChanged fires.
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                onValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string o in options) m_Options.Add(new OptionData(o));
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
        }

        /// A click opens the list in Unity; here the choice is made with the host's `set` command.
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}
