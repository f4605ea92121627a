/*
 * Describes one selectable item type, its group key and default enabled state.
 */
namespace Framework.Web.Types.General
{
    public class ItemType
    {
        public string Key { get; set; }

        public string DisplayName { get; set; }

        public string GroupingKey { get; set; }
        public bool IsEnabledByDefault { get; set; }
    }
}
