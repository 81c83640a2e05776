using System;

namespace drataVio.attribute {
    /// <summary>
    /// Annotation which marks action properties to be ignored on sanity check
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class IgnoreOnCheck : Attribute {
    }
}
