using System;
using System.Diagnostics.CodeAnalysis;

namespace Framework.Web.Types.Data
{
    /// <summary>
    /// Represents the quality of a value being pulled from the source.
    /// </summary>
    [Flags]
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "There is a zero value. But it is called Unknown.")]
    [SuppressMessage("Microsoft.Design", "CA1714:FlagsShouldHavePluralNames", Justification = "Legacy code.")]
    public enum DataResponseQuality
    {
        /// <summary>
        /// The quality is unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The data received is good.
        /// </summary>
        Good = 1,

        /// <summary>
        /// The data received is bad.
        /// </summary>
        Bad = 2,

        /// <summary>
        /// The data is not applicable.
        /// </summary>
        NotApplicable = 4,

        /// <summary>
        /// The data has been disabled
        /// </summary>
        Disabled = 8
    }
}
