/*
 * Holds the rankings description text; SetText replaces it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.rankings
{
    public class Description : MonoBehaviour
    {
        public Text description;

        public void SetText(string text)
        {
            description.text = text;
        }
    }
}
