// Stand-in for Unity IAP (UnityEngine.Purchasing): only what the game calls. See the README.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    // Product ids by store name.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) _byStore[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => _byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
