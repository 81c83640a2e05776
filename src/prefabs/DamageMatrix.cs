/*
 * Gives each icon the power ratio of one unit against each opposing unit type. Battle units are
 * compared with defense units, and any other unit with battle units. Each ratio is the unit's
 * power against the other type divided by that type's power back. The smallest and largest ratios
 * are passed along so every icon can scale its color.
 */
#region

using System.Collections.Generic;
using drataVio.models;
using static drataVio.models.Constants;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace prefabs
{
    public class DamageMatrix : MonoBehaviour
    {
        public DamageMatrixIcon[] icons;

        public void ShowWith(Unit unit)
        {
            Dictionary<string, float> unit2Ratio = new Dictionary<string, float>();

            Unit[] otherUnits = unit.clazz == "battle" ? Models.con.defenseUnits : Models.con.battleUnits;
            // Starting both at 1 keeps the even ratio inside the range that SetRatio uses as its
            // midpoint.
            float min = 1f;
            float max = 1f;
            foreach (Unit ou in otherUnits)
            {
                int power = unit.power[ou.type];
                int otherPower = ou.power[unit.type];
                // The float cast avoids integer division: power 6 against 4 gives 1.5, not 1.
                float stretch = power/(float) otherPower;
                // Add throws if two opposing units share a type.
                unit2Ratio.Add(ou.type, stretch);

                if (stretch < min)
                {
                    min = stretch;
                }
                if (stretch > max)
                {
                    max = stretch;
                }
            }

            foreach (DamageMatrixIcon icon in icons)
            {
                // For a battle unit the dictionary is keyed by defense types, so the icon's type
                // is mapped first.
                string ut = unit.clazz == "battle" ? Models.con.battleUnit2defenseUnit[icon.unitType] : icon.unitType;
                icon.SetRatio(unit2Ratio[ut], min, max);
            }
        }
    }
}
