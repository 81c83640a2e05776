/*
 * Shows one reward amount with thousands separators, or hides the item when the amount is zero.
 * The caller matches the type field to decide which amount to pass.
 */
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    using drataVio.core;
    using drataVio.models;

    public class LiberationRewardItem : MonoBehaviour
    {
        public Text amount;
        public string type;

        public void Init(int newAmount)
        {
            if (newAmount == 0)
            {
                gameObject.SetActive(false);
                return;
            }

            amount.text = newAmount.ToString("N0");
            gameObject.SetActive(true);
        }
    }
}
