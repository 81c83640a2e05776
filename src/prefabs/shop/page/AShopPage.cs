/*
 * Shows a shop page only when the given key equals the key set in the inspector. Calling
 * SetStatusByCurrentKey on every page with the same key leaves only the matching pages active.
 */
using System;
using drataVio;
using drataVio.core;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;
using prefabs.shop.item;
using Random = System.Random;
using UnityEngine.Purchasing;
using Sound = scene.audio.Sound;

namespace prefabs.shop.page
{
    public class AShopPage : MonoBehaviour
    {
        [SerializeField]
        private string _key;

        public void SetStatusByCurrentKey(string currentKey)
        {
            gameObject.SetActive(currentKey == _key);
        }
    }
}
