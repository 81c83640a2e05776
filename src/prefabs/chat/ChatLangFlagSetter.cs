/*
 * On Awake both images get the flag sprite whose name equals the app culture's two-letter language
 * code; FirstOrDefault yields null when no flag matches.
 */
using System.Linq;
using drataVio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.chat
{
    public class ChatLangFlagSetter : MonoBehaviour
    {
        public Image enabledImage;
        public Image disabledImage;
        public Sprite[] flags;

        void Awake()
        {
            var img = enabledImage;
            var disabled = flags.FirstOrDefault(x => x.name == App.Culture.TwoLetterISOLanguageName);
            disabledImage.sprite = disabled;
            img.sprite = disabled;
        }
    }
}
