/*
 * Shows one unit type's icon and a "remaining/initial" count, tinting both by state: dimmed white
 * when the initial count is zero, red when none remain, and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;

public class RemainingUnit : MonoBehaviour
{
    public Image unitIcon;
    public Text unitNumbers;

    public void SetData(string unitType, int initial, int remaining)
    {

        var color = GetUsedColor(initial, remaining);

        unitIcon.sprite = Models.con.units[unitType].typeIcon;
        unitIcon.color = color;

        // The count is hidden when initial is zero. For example, initial 10 and remaining 3 shows
        // "3/10" in white, and remaining 0 shows "0/10" in red.
        unitNumbers.gameObject.SetActive(initial > 0);
        unitNumbers.text = remaining.ToString("N0") + "/" + initial.ToString("N0");
        unitNumbers.color = color;
    }

    private Color32 GetUsedColor(int initial, int remaining)
    {
        return initial == 0
            ? models.BraretiaColor.WHITE_A64
            : remaining == 0 
                ? models.BraretiaColor.RED 
                : models.BraretiaColor.WHITE;
    }
}
