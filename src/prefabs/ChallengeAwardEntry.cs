/*
 * Shows one challenge award as an icon plus a short-formatted amount, where an amount of -1
 * appears as "?".
 */
using models;
using drataVio.core;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class ChallengeAwardEntry : MonoBehaviour
    {
        public Image iconImage;
        public Text amountText;

        public void SetData(string type, int amount)
        {
            amountText.text = amount == -1 ? "?" : Utilities.ShortNum(amount, false);
            iconImage.sprite = GetRewardSprite(type);
        }

        /// <summary>
        /// "exp" maps to the rankpoints icon and "coins" to the coin icon; the six booster types
        /// share the quest-reward table under their own key. Unknown types log an error and get the
        /// empty sprite, so the entry still renders.
        /// </summary>
        Sprite GetRewardSprite(string clazz)
        {
            switch (clazz)
            {
                case "exp":
                    return scene.ResourceHolder.resourcesNamed["rankpoints"];
                case "money":
                    return scene.ResourceHolder.resourcesNamed["money"];
                case "coins":
                    return scene.ResourceHolder.resourcesNamed["coin"];
                case "healthOffensive":
                case "healthDefensive":
                case "powerOffensive":
                case "powerDefensive":
                case "medEvac":
                case "lootBonus":
                    return scene.ResourceHolder.questRewardsNamed[clazz];
                default:
                    Debug.LogError("clazz = " + clazz + " isn't currenctly supported as map reward");
                    return scene.ResourceHolder.emptySprite;
            }
        }
    }
}
