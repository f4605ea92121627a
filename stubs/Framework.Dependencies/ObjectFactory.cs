// Stand-in for Framework.Dependencies.ObjectFactory of the outside library
// Framework.Dependencies, written from its callers in Framework.Web.Types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Framework.Dependencies
{
    /// <summary>
    /// Finds the implementation of an interface among the assemblies loaded in the current
    /// AppDomain.
    /// </summary>
    public static class ObjectFactory
    {
        /// <summary>
        /// Returns a new instance of the public, non-abstract class with a public parameterless
        /// constructor that implements T.
        /// </summary>
        /// <exception cref="ResolutionFailedException">No implementation is found, or more than one
        /// where T's FactoryInterface attribute does not allow multiple targets.</exception>
        public static T Resolve<T>()
        {
            var candidates = new List<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException exc)
                {
                    types = exc.Types.Where(t => t != null).ToArray();
                }

                candidates.AddRange(types.Where(t => t.IsClass && t.IsPublic && !t.IsAbstract
                    && typeof(T).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null));
            }

            if (candidates.Count == 0)
            {
                throw new ResolutionFailedException($"No implementation of {typeof(T).FullName} was found.");
            }

            var attribute = typeof(T).GetCustomAttribute<FactoryInterfaceAttribute>();
            if (candidates.Count > 1 && (attribute == null || !attribute.AllowMultipleTargets))
            {
                throw new ResolutionFailedException($"More than one implementation of {typeof(T).FullName} was found.");
            }

            return (T)Activator.CreateInstance(candidates[0]);
        }
    }
}
