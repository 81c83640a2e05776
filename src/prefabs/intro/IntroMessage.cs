using UnityEngine;
using UnityEngine.UI;
using drataVio.core;

namespace prefabs.intro
{
    // A speech bubble of the intro guide, placed at one position of the screen
    public class IntroMessage : MonoBehaviour
    {
        public enum MsgPosition { Bottom, Left, Center, Right }

        [SerializeField] private MsgPosition _position;
        [SerializeField] private Text _text;

        public MsgPosition Position
        {
            get { return _position; }
        }

        public void Show(string text)
        {
            _text.text = text;
            this.SetActive(true);
        }
    }
}
