/*
 * Dropdown of ranking periods. SetCallback replaces the change handler, which receives the
 * selected option index. SetData turns each "yyyy-MM" string into the full month name and year in
 * the current culture, keeping input order, and ParseExact throws on any string not in that form.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace prefabs.rankings
{
    public class YearMonthSelector : MonoBehaviour
    {
        public Dropdown dropdown;

        public void SetCallback(UnityAction<int> callback)
        {
            dropdown.onValueChanged.RemoveAllListeners();
            dropdown.onValueChanged.AddListener(callback);
        }

        public void SetData(string[] options)
        {
            dropdown.options = options
                .Select(v => new Dropdown.OptionData(DateTime.ParseExact(v, "yyyy-MM", CultureInfo.InvariantCulture).ToString("MMMM yyyy")))
                .ToList();

            // Hide dropdown to reset 'selected' appearence
            dropdown.Hide();
        }
    }
}
