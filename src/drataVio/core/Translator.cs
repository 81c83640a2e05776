/*
 * Keeps a Text component's string in sync with the localized value for _key, optionally
 * upper-cased. It subscribes only while enabled and refreshes only when Localization.Changed
 * fires, so enabling alone doesn't set the text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.core
{
    public class Translator : MonoBehaviour
    {
        public string _key;
        public bool _upperCase;

        private void OnEnable()
        {
            Localization.Changed += OnLocalizationChanged;
        }

        private void OnDisable()
        {
            Localization.Changed -= OnLocalizationChanged;
        }

        private void OnLocalizationChanged()
        {
            Refresh();
        }

        private void Refresh()
        {
            // Throws rather than leaving a stale string when i18n or _key is missing.
            if (Models.i18n == null)
                throw new InvalidOperationException("Models.i18n not set on Localization.Changed");

            if (string.IsNullOrEmpty(_key))
            {
                throw new ArgumentNullException("_key isn't set for " + gameObject.GetPath());
            }
            
            Text text = GetComponent<Text>();
            if (text != null)
                text.text = _upperCase ? Models.i18n.Get(_key).ToUpper() : Models.i18n.Get(_key);
        }
    }
}
