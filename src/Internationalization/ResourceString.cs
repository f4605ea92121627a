/*
 * One resource entry: a lookup key and its text.
 */
namespace Framework.Web.Types.Internationalization
{
    public class ResourceString
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
