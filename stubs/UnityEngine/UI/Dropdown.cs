// Stand-in for the Unity engine (UnityEngine): only what the game calls. See the README.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
            public Sprite image { get; set; }
        }

        private int m_Value;

        public Image captionImage;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public UnityEvent<int> onValueChanged { get; set; } = new UnityEvent<int>();

        // An index into options; announced when it changes.
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Math.Max(0, Math.Min(value, options.Count - 1));
                onValueChanged.Invoke(m_Value);
            }
        }

        // Closes the open option list; no list is opened here, so there is none to close.
        public void Hide()
        {
        }
    }
}
