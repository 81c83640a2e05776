/*
 * Shows a unit count and tints its icon by how far the count is from the level's average.
 */
using scene;
using drataVio.models.profiles;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class ChallengeUnit : MonoBehaviour
    {
        public Text unitNumText;
        public Image unitIconImage;

        public void SetData(int num, float avg)
        {
            unitNumText.text = "" + num;
            var ratio = num / avg;
            // Within 2.5 percent of the average the icon stays white. Below it, color goes from
            // green toward yellow by the ratio (0.5 is halfway); above it, from yellow toward red
            // by the excess, which Lerp clamps at 1, so ratio 2 or more is fully red.
            if (ratio < 0.975f)
            {
                unitIconImage.color = Color.Lerp(Color.green, Color.yellow, ratio);
            }
            else if (ratio > 1.025f)
            {
                unitIconImage.color = Color.Lerp(Color.yellow, Color.red, ratio - 1);
            }
            else {
                unitIconImage.color = Color.white;
            }
        }
    }
}
