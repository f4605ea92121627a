/*
 * Pairs a language specifier with its display name.
 */
namespace Framework.Web.Types.Internationalization
{
    public class LanguageIdentifier
    {
        public string LanguageSpecifier { get; set; }

        public string LanguageDisplayName { get; set; }
    }
}
