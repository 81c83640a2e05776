/*
 * Reuses instances of a prefab across rebuilds of a container's contents instead of creating and
 * destroying them each time. A rebuild is bracketed by Mark and Trim. Mark saves the in-use count
 * and resets it to zero, then AddTo hands out pooled objects in order and creates new ones only
 * when the pool runs out. Trim then detaches and deactivates the objects left over from the
 * previous round. Count and enumeration cover only the objects handed out since the last Mark.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace drataVio.core
{
    public static class GOPool
    {
        /// <summary>
        /// Lets T be inferred from the prefab argument.
        /// </summary>
        public static GOPool<T> Create<T>(T prefab) where T : MonoBehaviour {
            return new GOPool<T>(prefab);
        }
    }

    public sealed class GOPool<T> : IEnumerable<T> where T : MonoBehaviour
    {
        readonly T _prefab;
        readonly List<T> _objects;
        /// <summary>
        /// _numInUse is the next index AddTo hands out; _prevNumInUse is -1 whenever no Mark is
        /// waiting for its Trim.
        /// </summary>
        int _numInUse, _prevNumInUse;

        public GOPool(T prefab) {
            _prefab = prefab;
            _objects = new List<T>();
            _numInUse = 0;
            _prevNumInUse = -1;
        }

        public T AddTo(GameObject container) {
            T t;
            // Reused objects are reparented with worldPositionStays false, so their local layout
            // is kept, and moved to the end of the sibling list so their order matches the AddTo
            // call order.
            if (_numInUse < _objects.Count) {
                t = _objects[_numInUse];
                t.transform.SetParent(container.transform, false);
                t.transform.SetAsLastSibling();
                t.SetActive(true);
            } else if (_numInUse == _objects.Count) {
                t = container.AddInstance(_prefab);
                t.transform.SetAsLastSibling();
                _objects.Add(t);
            } else {
                throw new System.InvalidOperationException("numInUse = " + _numInUse + ", _objects.Count = " + _objects.Count);
            }
            _numInUse++;
            return t;
        }

        public T AddTo(Component container) {
            return AddTo(container.gameObject);
        }

        //Mark last used index
        public void Mark() {
            // A second Mark without a Trim only warns, and the count it saves replaces the one
            // from the first Mark.
            if (_prevNumInUse != -1) {
                Debug.LogWarning("Mark() w/o Trim()");
            }
            _prevNumInUse = _numInUse;
            _numInUse = 0;
        }

        //Deactivate extra objects and clear _prevNumInUse
        public void Trim() {
            if (_prevNumInUse == -1) {
                throw new System.InvalidOperationException("Trim() w/o Mark()");
            }
            // Example: with 5 objects used last round and 3 AddTo calls since Mark, indices 3 and
            // 4 are detached and hidden; if 7 were added instead, the loop does not run.
            for (var i = _numInUse; i < _prevNumInUse; i++) {
                _objects[i].transform.SetParent(null, false);
                _objects[i].SetActive(false);
            }
            _prevNumInUse = -1;
        }

        public int Count {
            get { return _numInUse; }
        }

        public IEnumerator<T> GetEnumerator() {
            // The enumerator captures the in-use count at creation, so objects added by later
            // AddTo calls are not visited by it.
            return new GOPoolEnumerator(_objects, _numInUse);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return new GOPoolEnumerator(_objects, _numInUse);
        }

        sealed class GOPoolEnumerator : IEnumerator<T>
        {
            readonly List<T> _objects;
            readonly int _numInUse;
            int _index;

            public GOPoolEnumerator(List<T> objects, int numInUse) {
                _objects = objects;
                _numInUse = numInUse;
                _index = -1;
            }

            public bool MoveNext() {
                return ++_index < _numInUse;
            }

            public void Reset() {
                _index = -1;
            }

            void System.IDisposable.Dispose() {}

            public T Current {
                get { return _objects[_index]; }
            }

            object IEnumerator.Current {
                get { return _objects[_index]; }
            }
        }
    }
}
