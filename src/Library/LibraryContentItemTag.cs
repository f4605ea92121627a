/*
 * A kind/value pair attached to a library item, such as share details.
 */
using System;
namespace Framework.Web.Types.Library
{
    public class LibraryContentItemTag
    {
        public Guid ItemId { get; set; }

        public string Kind { get; set; }

        public string Value { get; set; }
    }
}
