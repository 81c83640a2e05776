/*
 * Holds the name, icon and value UI references for one skin effect row and has no behaviour of its
 * own.
 */
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.item
{
    public class ShopItemSkinEffect : MonoBehaviour
    {
        public Text effectName;
        public Image effectIcon;
        public Text effectValue;
    }
}
