/*
 * Holds the translation texts for the current UI language, keyed by string. TryReadFromFile first
 * loads a cached data file whose name carries the two-letter language code and the app version. If
 * that fails, it falls back to an embedded JSON resource, and then to an empty map with version 0.
 * Lookups that find no text return "#" plus the key. The argument overloads replace &&name&&
 * placeholders with name/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using drataVio.core;
using Newtonsoft.Json;
using UnityEngine;
using Object = UnityEngine.Object;

namespace drataVio.models
{
    public sealed class Localization : ChangeEventSource<Localization>
    {
        // the .i18n file name version should be adjusted if the serialized model changes in an incompatible way
        private static readonly string SERIALIZATION_FILE = "i18n_{0}-" + App.APP_VERSION + ".data";
        /// <summary>
        /// A wildcard pattern passed to SaveOne next to the concrete file name; it matches the i18n
        /// data files of every language and version.
        /// </summary>
        private static readonly string ALL_SERIALIZATION_FILES = "i18n*.data";

        [JsonConstructor]
        public Localization(Dictionary<string, string> texts, int version)
        {
            this.texts = texts;
            this.version = version;
        }

        public override Models.Types type
        {
            get { return Models.Types.i18n; }
        }

        public Dictionary<string, string> texts;

        public static Localization TryReadFromFile()
        {
            // The culture's two-letter code fills {0}, so a German culture gives "i18n_de-"
            // followed by the app version and ".data".
            string fileName = string.Format(SERIALIZATION_FILE, App.Culture.TwoLetterISOLanguageName);
            Localization model = new FileSerializer<Localization>().Load(fileName);
            if (model == null)
            {
                TextAsset embeddedI18N = Resources.Load<TextAsset>("Localization/i18n_" + App.Culture.TwoLetterISOLanguageName);
                // A missing embedded resource yields an empty dictionary, so every later Get
                // returns "#key" instead of throwing.
                Dictionary<string, string> texts = embeddedI18N == null ? new Dictionary<string, string>() : JsonConvert.DeserializeObject<Dictionary<string, string>>(embeddedI18N.text);
                model = new Localization(texts, 0);
            }
            return model;
        }

        public void SaveToFile()
        {
            string fileName = string.Format(SERIALIZATION_FILE, App.Culture.TwoLetterISOLanguageName);
            new FileSerializer<Localization>().SaveOne(fileName, ALL_SERIALIZATION_FILES, this);
        }

        public string Get(string key)
        {
            // A missing key such as "map.region.4" comes back as "#map.region.4", which keeps
            // untranslated keys visible in the UI.
            return TryGet(key) ?? "#" + key;
        }

        // call me with: Get("abc.def", "key", value, "akey", avalue, ...)
        public string Get(string key, params object[] args)
        {
            return TryGet(key, args) ?? "#" + key;
        }

        public string TryGet(string key)
        {
            string ret;
            return texts.TryGetValue(key, out ret) ? ret : null;
        }

        // call me with: Get("abc.def", "key", value, "akey", avalue, ...)
        public string TryGet(string key, params object[] args)
        {
            string ret;
            if (!texts.TryGetValue(key, out ret)) return null;
            // Arguments must come in name/value pairs, so an odd count is rejected with the
            // "#ERROR#" marker. Because that marker is not null, Get returns it as is.
            if ((args.Length & 1) == 1)
            {
                Debug.LogError("Get(" + key + ") w/ invalid args = " + JsonConvert.SerializeObject(args));
                return "#ERROR#" + key;
            }
            StringBuilder sb = new StringBuilder(ret);
            for (int i = 0, l = args.Length; i < l; i += 2)
            {
                // Each name must be a string and each value non-null; a single bad pair aborts the
                // whole substitution.
                if (!(args[i] is string) ||
                    args[i + 1] == null)
                {
                    Debug.LogError("Get(" + key + ") w/ invalid args = " + JsonConvert.SerializeObject(args));
                    return "#ERROR#" + key;
                }
                // Replaces every occurrence of the placeholder: the text "Hi &&who&&" with args
                // ("who", 3) becomes "Hi 3". Placeholders without a matching pair stay in the text
                // literally.
                sb.Replace("&&" + args[i] + "&&", args[i + 1].ToString());
            }
            return sb.ToString();
        }
    }
}
