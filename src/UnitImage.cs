/*
 * Dims or restores unit icons depending on whether a unit count holds any units of each icon's
 * type, and reports the total unit count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnitImage : MonoBehaviour {
    public Image image;
    public string type;
    
    public static int SetAvailability(UnitImage[] unitImages, Dictionary<string, int> unitNums) {
        int count;
        
        int total = 0;
        foreach (var unitImage in unitImages) {
            // A missing type leaves count at 0, so that icon is dimmed and adds nothing. With
            // counts {"a":3} and icons a and b, a is opaque, b is faded, and 3 is returned.
            unitNums.TryGetValue(unitImage.type, out count);
            unitImage.SetAvailability(count > 0);
            total += count;
        }

        return total;
    }
    
    private void SetAvailability(bool available) {
        var newColor = (Color32) image.color;
        // Alpha 255 is fully opaque; 50 leaves the icon faint.
        newColor.a = (byte) (available ? 255 : 50);
        image.color = newColor;
    }
}
