/*
 * Flags for the view, edit, delete, copy, move and share actions on a library item.
 */
namespace Framework.Web.Types.Library
{
    public class LibraryItemPermissions
    {
        public bool View { get; set; }

        public bool Edit { get; set; }

        public bool Delete { get; set; }

        public bool Copy { get; set; }

        public bool Move { get; set; }

        public bool Share { get; set; }
    }
}
