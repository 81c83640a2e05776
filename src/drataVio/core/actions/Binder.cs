/*
 * A SerializationBinder that resolves types only through its own dictionary and ignores the
 * assembly name. The dictionary is kept by reference, not copied. A name it lacks makes BindToType
 * throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace drataVio.core.actions
{
    public class Binder : SerializationBinder
    {
        private readonly Dictionary<string, Type> _mappings;

        /// <summary>
        /// With this constructor the map is a new empty dictionary that nothing else can reach, so
        /// every lookup throws.
        /// </summary>
        public Binder()
            : this(new Dictionary<string, Type>())
        {
        }

        public Binder(Dictionary<string, Type> mappings)
        {
            _mappings = mappings;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            return _mappings[typeName];
        }
    }
}
