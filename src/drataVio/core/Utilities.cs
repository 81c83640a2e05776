/*
 * Collects stateless helpers: array appending, button color blocks, touch and pointer checks, time
 * and date formatting, email checks, abbreviated numbers, grid content sizing, stream copying with
 * gzip decompression, and query string parsing. GetNaturalTime and ShortNum read Models.i18n,
 * which must be set before they are called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using core.unityAds;
using drataVio.models;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Math = System.Math;

namespace drataVio.core
{
    public static class Utilities
    {
        public static void AddAll<T>(ref T[] t, params T[] toAdd)
        {
            Array.Resize(ref t, t.Length + toAdd.Length);
            // After the resize, t.Length is the new length, so the copy starts at the old end. For
            // example, [1,2] plus [3] resizes to 3 and copies at index 2.
            Array.Copy(toAdd, 0, t, t.Length - toAdd.Length, toAdd.Length);
        }

        public static ColorBlock SimpleColorBlock(Color normal, Color? highlighted = null, Color? pressed = null,
            Color? disabled = null)
        {
            // States left null fall back to the normal color.
            return new ColorBlock
            {
                normalColor = normal,
                highlightedColor = highlighted.HasValue ? highlighted.Value : normal,
                pressedColor = pressed.HasValue ? pressed.Value : normal,
                disabledColor = disabled.HasValue ? disabled.Value : normal,

                colorMultiplier = 1.0f,
                fadeDuration = 0.15f,
            };
        }

        public static bool IsNonUIClick()
        {
            // True only in the frame a single touch ends, while no UI object is selected and
            // nothing is under the pointer.
            return Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended &&
                   !EventSystem.current.currentSelectedGameObject && !IsPointerOverUIObject();
        }

        public static bool IsPointerOverUIObject()
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);

            // Any hit from any raycaster registered with the current EventSystem counts, not only
            // UI graphics.
            return results.Count > 0;
        }

        private static readonly string VALID_EMAIL_REGEX = "^(?(\")(\".+?(?<!\\\\)\"@)|(([0-9a-z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-z][-\\w]*[0-9a-z]*\\.)+[a-z0-9][\\-a-z0-9]{0,22}[a-z0-9]))$";

        public static string FormatTime(this TimeSpan ts)
        {
            // Zero or negative gives 00m 00s, 150 days gives 150d, 1 day 5 hours gives 01d 05h, 2
            // hours 3 minutes gives 02h 03m, and 90 seconds gives 01m 30s.
            if (ts.TotalSeconds <= 0)
                return "00m 00s";
            else if (ts.Days >= 100)
                return string.Format("{0}d", ts.Days);
            else if (ts.Days >= 1)
                return string.Format("{0:00}d {1:00}h", ts.Days, ts.Hours);
            else if (ts.Hours >= 1)
                return string.Format("{0:00}h {1:00}m", ts.Hours, ts.Minutes);
            else
                return string.Format("{0:00}m {1:00}s", ts.Minutes, ts.Seconds);
        }

        public static string FormatTime(this double seconds)
        {
            if (seconds <= 0)
                return "00m 00s";
            else
                return FormatTime(TimeSpan.FromSeconds(seconds));
        }

        public static string FormatShortDayTime(DateTime dt)
        {
            if (dt.Kind != DateTimeKind.Local)
            {
                Debug.LogWarning("dt = " + dt + " is not local, but used for output");
                // ToLocalTime treats an Unspecified kind as UTC.
                dt = dt.ToLocalTime();
            }

            var dayDelta = (DateTime.Today.Date - dt.Date).Days;
            // Any other day, past or future, shows the short date; today shows only the short
            // time.
            if (dayDelta != 0)
                return dt.ToString("d");

            return dt.ToString("t");
        }

        public static string GetNaturalTime(this DateTime dt, bool twoLined = false)
        {
            if (dt.Kind != DateTimeKind.Local)
            {
                Debug.LogWarning("dt = " + dt + " is not local, but used for output");
                dt = dt.ToLocalTime();
            }

            var dayDelta = (DateTime.Today.Date - dt.Date).Days;
            if (dayDelta == 0)
                return Models.i18n.Get("today") + (twoLined ? "\n" : " ") + dt.ToString("t");

            if (dayDelta == 1)
                return Models.i18n.Get("yesterday") + (twoLined ? "\n" : " ") + dt.ToString("t");

            // Future dates and anything two or more days back show the short date with the time.
            return dt.ToString("d") + (twoLined ? "\n" : " ") + dt.ToString("t");
        }

        public static bool ShouldValidateEmail(string email)
        {
            return email.Length > 5 && email.Contains("@");
        }

        public static bool IsValidEmail(string email)
        {
            // The length check runs first, so the regex is only tried on strings that CheckLength
            // accepts.
            return !email.CheckLength(5, 63) ? false : Regex.IsMatch(email, VALID_EMAIL_REGEX, RegexOptions.IgnoreCase);
        }

        public static string ShortNum(double num, bool signed = false)
        {
            double abs = Math.Abs(num);

            if (abs < 1000)
            {
                // Below 1000 the number is rounded to a whole number with no suffix, so 999.6
                // becomes 1,000 in cultures that group with commas.
                string str = num.ToString("N0");
                return signed && num > 0 ? "+" + str : str;
            }

            string suffix;
            double numCut = num;
            if (abs < 1000000)
            {
                numCut *= 1e-3;
                suffix = Models.i18n.Get("shortNum_thousand");
            }
            else if (abs < 1e9)
            {
                numCut *= 1e-6;
                suffix = Models.i18n.Get("shortNum_million");
            }
            else
            {
                numCut *= 1e-9;
                suffix = Models.i18n.Get("shortNum_billion");
            }

            double absNumCut = Math.Abs(numCut);
            string num2;
            // Truncates to three significant digits: 1234 gives 1.23, 45678 gives 45.6 and 123456
            // gives 123, each followed by the thousand suffix. Math.Floor moves negatives away
            // from zero, so -1234 gives -1.24.
            if (absNumCut < 10)
                num2 = (Math.Floor(numCut * 100) * 0.01).ToString("F2") + suffix;
            else if (absNumCut < 100)
                num2 = (Math.Floor(numCut * 10) * 0.1).ToString("F1") + suffix;
            else
                num2 = Math.Floor(numCut).ToString("F0") + suffix;

            // The plus sign is added only when signed is set and num is above zero.
            return signed && num > 0 ? "+" + num2 : num2;
        }

        public static float UpdateScrollableHeight<T>(LayoutGroup scrollable, ICollection<T> items)
        {
            // Empty collections return 0 and leave the transform untouched.
            if (items.Count == 0)
                return 0.0f;

            // The scrollable must be a GridLayoutGroup; any other LayoutGroup makes grid null
            // here.
            GridLayoutGroup grid = scrollable as GridLayoutGroup;
            // One cell per row: 3 items with a cell height of 100 and spacing of 10 give 3*100 +
            // 2*10 = 320.
            var height = (items.Count) * grid.cellSize.y + (items.Count - 1) * grid.spacing.y;

            var scrollableTransform = scrollable.transform as RectTransform;
            scrollableTransform.sizeDelta = new Vector2(scrollableTransform.rect.width, height);
            // Sets y to minus half the rect height, which is read after the resize above.
            scrollableTransform.anchoredPosition = new Vector2(scrollableTransform.anchoredPosition.x, -scrollableTransform.rect.height * 0.5f);
            return height;
        }

        public static float UpdateScrollableWidth<T>(LayoutGroup scrollable, ICollection<T> items)
        {
            if (items.Count == 0)
                return 0.0f;

            GridLayoutGroup grid = scrollable as GridLayoutGroup;
            var width = (items.Count) * grid.cellSize.x + (items.Count - 1) * grid.spacing.x;

            var scrollableTransform = scrollable.transform as RectTransform;
            scrollableTransform.sizeDelta = new Vector2(width, scrollableTransform.rect.height);
            scrollableTransform.anchoredPosition = new Vector2(scrollableTransform.rect.width * 0.5f, scrollableTransform.anchoredPosition.y);
            return width;
        }

        public static void CopyTo(Stream src, Stream dest)
        {
            var bytes = new byte[16384];

            int cnt;
            // Copies in 16 KB chunks from each stream's current position until Read returns 0.
            // Neither stream is rewound or flushed.
            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }

        public static string Unzip(this byte[] bytes)
        {
            // Decompresses the gzip data fully into memory and decodes it as UTF-8.
            using (var msi = new Unity.IO.Compression.GZipStream(new MemoryStream(bytes), Unity.IO.Compression.CompressionMode.Decompress))
            {
                using (var mso = new MemoryStream(Math.Max(bytes.Length, 16384)))
                {
                    CopyTo(msi, mso);
                    return Encoding.UTF8.GetString(mso.ToArray());
                }
            }
        }

        public static Dictionary<string, string> DecodeQueryParameters(string query)
        {
            // Splits on & or ;, keeps everything after the first = as the value, and joins
            // duplicate keys with commas, without URL-decoding. For example, "?a=1&b=x=y;a=3&c"
            // gives a="1,3", b="x=y", c="". Empty pieces are dropped, so "k==v" gives k="v".
            return query.TrimStart('?').Split(new[] { '&', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(parameter => parameter.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries))
                .GroupBy(parts => parts[0], parts => parts.Length > 2 ? string.Join("=", parts, 1, parts.Length - 1) : parts.Length > 1 ? parts[1] : string.Empty)
                .ToDictionary(grouping => grouping.Key, grouping => string.Join(",", grouping.ToArray()));
        }
    }
}
