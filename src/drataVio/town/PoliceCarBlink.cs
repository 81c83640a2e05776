/*
 * Alternates a red and a blue light. Red starts off and blue on, then both flip every half second.
 */
using UnityEngine;

namespace drataVio.town
{
    public class PoliceCarBlink : MonoBehaviour
    {
        public Light redLight;
        public Light blueLight;

        // Start is called before the first frame update
        void Start()
        {
            redLight.enabled = false;
            blueLight.enabled = true;
            // InvokeRepeating finds the method by this name string, so renaming BlinkingRed means
            // changing the string too.
            InvokeRepeating("BlinkingRed", 0.0f, 0.5f);
        }

        void BlinkingRed()
        {
            redLight.enabled = !redLight.enabled;
            blueLight.enabled = !blueLight.enabled;
        }
    }
}
