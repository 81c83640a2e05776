/*
 * Bobs the icon along local z by ±0.05 on a sine wave, one cycle about every 1.46 seconds.
 */
using UnityEngine;

namespace drataVio.town
{
    public sealed class ForSaleIcon : MonoBehaviour
    {
        private void Update()
        {
            transform.localPosition = new Vector3(0f, 0f, (Mathf.Sin(Time.time * 4.3f) * 0.05f));
        }
    }
}
