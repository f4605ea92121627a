// Stand-in for Framework.Dependencies.ResolutionFailedException of the outside library
// Framework.Dependencies, written from its callers in Framework.Web.Types.
using System;

namespace Framework.Dependencies
{
    /// <summary>
    /// Thrown when ObjectFactory cannot resolve an interface to one implementation.
    /// </summary>
    [Serializable]
    public class ResolutionFailedException : Exception
    {
        public ResolutionFailedException(string message)
            : base(message)
        {
        }
    }
}
