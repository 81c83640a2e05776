/*
 * Wraps a set of Unity UI Buttons or UpgradeButton2 controls, so an action can switch their
 * interactable flag together. Each constructor fills one array and sets the other to an empty
 * array. This way both loops in DisableButton and EnableButton can run without null checks. The
 * parameterless form gives a wrapper whose calls change nothing.
 */
using prefabs;
using UnityEngine.UI;

namespace drataVio.core.actions
{
    public class ActionButton
    {
        private readonly Button[] _buttons;
        private readonly UpgradeButton2[] _upgradeButton2s;

        public ActionButton(params Button[] buttons)
        {
            _buttons = buttons;
            _upgradeButton2s = new UpgradeButton2[0];
        }

        public ActionButton(params UpgradeButton2[] upgradeButton2s)
        {
            _upgradeButton2s = upgradeButton2s;
            _buttons = new Button[0];
        }

        public ActionButton()
        {
            _upgradeButton2s = new UpgradeButton2[0];
            _buttons = new Button[0];
        }

        public void DisableButton()
        {
            foreach (var b in _buttons) b.interactable = false;
            foreach (var u in _upgradeButton2s) u.interactable = false;
        }

        public void EnableButton()
        {
            foreach (var b in _buttons) b.interactable = true;
            foreach (var u in _upgradeButton2s) u.interactable = true;
        }
    }
}
