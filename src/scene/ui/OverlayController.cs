/*
 * Opens the full-screen shop on its coins page and, when asked, also shows a tutorial feedback
 * step for low coins.
 */
using System;
using drataVio.tutorial;
using prefabs;
using prefabs.shop;
using UnityEngine;
using static drataVio.core.Utilities;

namespace scene.ui {
    public class OverlayController : MonoBehaviour {
        
        public void ShowCoinShop(Boolean showLowCoins = false) {
            Fullscreen.Show<Shop>(p => p.ShowPage("coins"));
            if(showLowCoins) Feedback.AddTutorialStep(Tutorial.ShopStep()).Show();
        }
    }
}
