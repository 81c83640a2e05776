// Stand-in for Unity IAP (UnityEngine.Purchasing): only what the game calls. See the README.
using System.Linq;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; }

        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }
}
