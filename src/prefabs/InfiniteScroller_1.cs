/*
 * Keeps the entries in step with the data array. Every change goes through SetData, whose
 * ShowEntries reuses existing entries, instantiates missing ones and destroys surplus ones.
 * AddData builds a new, longer array rather than changing the old one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace prefabs {
    // Shows one entry, instantiated from entryPrefab, per item of data
    public abstract class InfiniteScroller<T> : InfiniteScroller {
        /// <summary>
        /// An entry is created once and then reused for whatever item lands at its index, so
        /// SetData has to overwrite everything the entry shows.
        /// </summary>
        public abstract class Entry : MonoBehaviour {
            // once, when created for its scroller: entries that need the scroller keep it
            public virtual void Init(InfiniteScroller scroller) {
            }

            public abstract void SetData(T data);
        }

        public Entry entryPrefab;

        protected T[] data = new T[0];

        private readonly List<Entry> _entries = new List<Entry>();

        public bool IsEmpty() {
            return data.Length == 0;
        }

        public void SetData(T[] data) {
            // A null array becomes an empty one, so IsEmpty, AddData and ShowEntries can read
            // Length.
            this.data = data ?? new T[0];
            ShowEntries();
        }

        public void SetDataAndReset(T[] data) {
            SetData(data);
            ScrollToStart();
        }

        public void AddData(T[] more) {
            var all = new T[data.Length + more.Length];
            Array.Copy(data, all, data.Length);
            Array.Copy(more, 0, all, data.Length, more.Length);
            SetData(all);
        }

        public void AddData(T item) {
            AddData(new[] { item });
        }

        // binds the entries to data: creates the missing ones, drops the extra ones
        protected override void ShowEntries() {
            // Surplus entries go from the back; for example, 5 entries for 3 items destroy indices
            // 4 and 3.
            for (var i = _entries.Count - 1; i >= data.Length; i--) {
                Destroy(_entries[i].gameObject);
                _entries.RemoveAt(i);
            }
            // Without a content rect, the entries go under this object itself.
            var container = scrollRect.content ? scrollRect.content : transform;
            for (var i = 0; i < data.Length; i++) {
                if (i == _entries.Count) {
                    var entry = Instantiate(entryPrefab, container, false);
                    entry.gameObject.SetActive(true);
                    entry.Init(this);
                    _entries.Add(entry);
                }
                _entries[i].SetData(data[i]);
            }
        }
    }
}
