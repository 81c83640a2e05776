/*
 * Shows one unit's icon and level label. Awake looks up the unit's constants by the inspector-set
 * type, so type must be assigned before then. Each enable picks the normal or red icon set by
 * unlock state and fades the label when the unit is locked.
 */
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

public class BuildingUpgradeUnit : MonoBehaviour {

    public string type;
    public Image icon;
    public Text level;

    Constants.Unit _con;

    void Awake() {
        _con = Models.con.units[type];
    }

    void OnEnable() {

        var dict = _con.IsUnlocked() ? scene.ResourceHolder.unitIconsNamed : scene.ResourceHolder.unitIconsRedNamed;
        icon.sprite = dict[type];

        Color c = level.color;
        // Locked units get a half-transparent level label, while unlocked ones are fully opaque.
        c.a = _con.IsUnlocked() ? 1.0f : 0.5f;
        level.color = c;

        level.text = Models.i18n.Get("levelShort") + " " + _con.mainLevel;
    }
}
