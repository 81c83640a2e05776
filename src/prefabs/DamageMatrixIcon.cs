/*
 * Colors a unit icon and writes a ratio label. Below 1 the color runs red to yellow, above 1
 * yellow to green, and exactly 1 is white.
 */
#region

using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs
{
    public class DamageMatrixIcon : MonoBehaviour
    {
        public string unitType;
        public Image unitIcon;
        public Text ratioText;

        public void SetRatio(float ratio, float min, float max)
        {
            if (ratio < 1f)
            {
                // The color is scaled within min..1. For example, min 0.25 and ratio 0.5 give
                // (0.25)/(0.75) ≈ 0.33.
                unitIcon.color = Color.Lerp(Color.red, Color.yellow, (ratio - min)/(1f - min));
                // The label is inverted so the larger side is on the right, e.g. 0.5 shows "1 :
                // 2.0".
                ratioText.text = "1 : " + (1f/ratio).ToString("N1");
            }
            else if (ratio > 1f)
            {
                unitIcon.color = Color.Lerp(Color.yellow, Color.green, (ratio - 1f)/(max - 1f));
                ratioText.text = ratio.ToString("N1") + " : 1";
            }
            else
            {
                unitIcon.color = Color.white;
                ratioText.text = "1 : 1";
            }
        }
    }
}
