/*
 * Links an application to an item with user-default and optional system-default flags.
 */
namespace Framework.Web.Types.Library
{
    public class LibraryDefaultItemModel
    {
        public string ApplicationId { get; set; }

        public string ItemId { get; set; }

        public bool IsUserDefault { get; set; }

        public bool? IsSystemDefault { get; set; }
    }
}
