/*
 * Base for UI components that show a brief signed resource change: zero is skipped, positive
 * values are green and negative values red.
 */
using UnityEngine;
using UnityEngine.UI;
using models;
using static drataVio.core.Extensions;
using static drataVio.core.Utilities;

namespace drataVio.scene.ui {
    public abstract class AResourceAnimator : MonoBehaviour {
        
        protected void AnimateResourceFlyer(ResourceFlyer flyer, int value) {
            if(value == 0) return;
            // The flyer is hidden while its text and colour change, then shown again, so each
            // value gets a fresh activation.
            flyer.SetActive(false);
            var t = flyer.flyerText;
            t.text = ShortNum(value, true);
            t.color = value > 0 ? BraretiaColor.GREEN : BraretiaColor.RED;
            flyer.SetActive(true);
        }
    }
}
