// Stand-in for Framework.Dependencies.FactoryInterfaceAttribute of the outside library
// Framework.Dependencies, written from its callers in Framework.Web.Types.
using System;

namespace Framework.Dependencies
{
    /// <summary>
    /// Marks an interface that ObjectFactory resolves to an implementation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public sealed class FactoryInterfaceAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets a value indicating whether several implementations may exist, the first
        /// found being taken; otherwise more than one fails the resolution.
        /// </summary>
        public bool AllowMultipleTargets { get; set; }
    }
}
