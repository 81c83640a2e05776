using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using RSG;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace drataVio.core
{
    public static class Extensions
    {
        // https://answers.unity.com/questions/1054114/quick-check-if-a-color-is-equal-c.html
        const float ColorEps = 1.0f / 51.0f * 0.1f;

        public static bool RoughlyEquals(this Color c1, Color c2) {
            return Mathf.Abs(c1.r - c2.r) < ColorEps &&
                   Mathf.Abs(c1.g - c2.g) < ColorEps &&
                   Mathf.Abs(c1.b - c2.b) < ColorEps && 
                   Mathf.Abs(c1.a - c2.a) < ColorEps;
        }

        public static bool CheckLength(this string s, int minLength, int maxLength) {
            // Counts text elements, so a surrogate pair or combining sequence is one character; a
            // null string throws.
            var length = new StringInfo(s).LengthInTextElements;
            return length >= minLength && length <= maxLength;
        }

        // http://stackoverflow.com/questions/6336351/c-sharp-linq-get-last-n-items-of-a-collection
        public static IEnumerable<T> TakeLast<T>(this IEnumerable<T> source, int n) {
            if (source == null) throw new ArgumentNullException("source");
            if (n <= 0) throw new ArgumentException("n = " + n + " <= 0");

            // A source with fewer than n items comes back whole.
            var last = new Queue<T>(n);
            using (var e = source.GetEnumerator()) {
                // initialize queue
                while (last.Count < n && e.MoveNext())
                    last.Enqueue(e.Current);

                // DON'T enumerate the queue to keep O(n) memory footprint
                while (e.MoveNext()) {
                    last.Dequeue();
                    last.Enqueue(e.Current);
                }
            }

            // This method is not an iterator, so argument checks and enumeration happen at call
            // time.
            return last;
        }

        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source) {
            return source.DoShuffle(new System.Random());
        }

        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source, int seed) {
            return source.DoShuffle(new System.Random(seed));
        }

        /// <summary>
        /// This is a lazy Fisher-Yates shuffle. The source is copied on first enumeration, and each
        /// element is swapped into place just before it is yielded.
        /// </summary>
        static IEnumerable<T> DoShuffle<T>(this IEnumerable<T> source, System.Random rnd) {
            var buffer = source.ToArray();
            if (buffer.Length == 0) yield break;
            for (var i = 0; i < buffer.Length - 1; i++)
            {
                var j = rnd.Next(i, buffer.Length);
                var tmp = buffer[i];
                buffer[i] = buffer[j];
                buffer[j] = tmp;
                yield return buffer[i];
            }
            yield return buffer[buffer.Length - 1];
        }

        // http://stackoverflow.com/questions/914109/how-to-use-linq-to-select-object-with-minimum-or-maximum-property-value
        public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector) {
            return source.MaxBy(selector, null);
        }
        public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector, IComparer<TKey> comparer) {
            if (source == null) throw new ArgumentNullException("source");
            if (selector == null) throw new ArgumentNullException("selector");
            comparer = comparer ?? Comparer<TKey>.Default;

            using (var sourceIterator = source.GetEnumerator()) {
                if (!sourceIterator.MoveNext()) {
                    throw new InvalidOperationException("Sequence contains no elements");
                }
                var max = sourceIterator.Current;
                var maxKey = selector(max);
                while (sourceIterator.MoveNext()) {
                    var candidate = sourceIterator.Current;
                    var candidateProjected = selector(candidate);
                    // Strictly greater, so on ties the first maximum is kept.
                    if (comparer.Compare(candidateProjected, maxKey) > 0) {
                        max = candidate;
                        maxKey = candidateProjected;
                    }
                }
                return max;
            }
        }

        #region GameObject
        public static GameObject AddInstance(this GameObject parent, GameObject prefab) {
            // With worldPositionStays false, the clone keeps the prefab's local transform under
            // the parent.
            return Object.Instantiate(prefab, parent.transform, false);
        }

        public static T AddInstance<T>(this GameObject parent, GameObject prefab) where T : MonoBehaviour {
            var component = prefab.GetComponent<T>();
            if (!component) {
                throw new ArgumentException("prefab " + prefab.name + " doesn't have a script of type " + typeof (T));
            }
            // Instantiating the component clones its whole GameObject and returns the clone's
            // component.
            return Object.Instantiate(component, parent.transform, false);
        }

        public static T AddInstance<T>(this Component parent, GameObject prefab) where T : MonoBehaviour {
            return AddInstance<T>(parent.gameObject, prefab);
        }

        public static T AddInstance<T>(this GameObject parent, T prefab) where T : MonoBehaviour {
            return Object.Instantiate(prefab, parent.transform, false);
        }

        public static T AddInstance<T>(this Component parent, T prefab) where T : MonoBehaviour {
            return AddInstance<T>(parent.gameObject, prefab);
        }

        public static void SetActive(this Component comp, bool active = true) {
            comp.gameObject.SetActive(active);
        }

        public static void AddAllKVPFrom<K, V>(this Dictionary<K, V> dict, Dictionary<K, V> other) {
            foreach (var kvp in other) {
                // Existing keys are overwritten by the other dictionary's values.
                dict[kvp.Key] = kvp.Value;
            }
        }

        public static string GetPath(this GameObject go) {
            var nodes = new List<string>();
            // Collects names up to the root; the result begins with a slash, for example
            // "/Root/Child".
            for (var tr = go.transform; tr; tr = tr.transform.parent) {
                nodes.Add(tr.name);
            }
            var sb = new StringBuilder();
            for (var i = nodes.Count - 1; i >= 0; i--) {
                sb.Append('/').Append(nodes[i] ?? string.Empty);
            }
            return sb.ToString();
        }

        public static string GetPath(this Component comp) {
            return comp.gameObject.GetPath();
        }
        #endregion
        
        #region Plane
        public static Vector3 GetIntersection(this Plane plane, Ray ray) {
            float hitDist;
            // The hit flag is not checked, so on a miss the point comes from whatever distance
            // Raycast reported.
            plane.Raycast(ray, out hitDist);
            return ray.GetPoint(hitDist);
        }
        #endregion

        #region IPromiseTimer
        public static Func<IPromise> WaitForFunc(this IPromiseTimer promiseTimer, float seconds) {
            // Returning a factory means the wait starts only when the function is invoked, for
            // example inside a promise chain.
            return () => promiseTimer.WaitFor(seconds);
        }

        public static Func<IPromise> WaitWhileFunc(this IPromiseTimer promiseTimer, Func<TimeData, bool> predicate) {
            return () => promiseTimer.WaitWhile(predicate);
        }

        public static Func<IPromise> WaitUntilFunc(this IPromiseTimer promiseTimer, Func<TimeData, bool> predicate) {
            return () => promiseTimer.WaitUntil(predicate);
        }
        #endregion

        public static Dictionary<string, string> DecodeQueryParameters(this Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            // A URI with no query gives an empty dictionary.
            if (uri.Query.Length == 0)
                return new Dictionary<string, string>();

            return Utilities.DecodeQueryParameters(uri.Query);
        }
    }
}
