/*
 * A library item, content or folder, forming a tree through Children and ParentId, with tags,
 * permissions and share details. Clone copies it, optionally with its subtree, and AddChild
 * attaches a child and points the child's ParentId at this item.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
namespace Framework.Web.Types.Library
{
    public class LibraryContentItemModel
    {
        public Guid ItemId { get; set; }

        public string OwnerId { get; set; }

        public bool IsPrivate { get; set; }

        public Guid ContentType { get; set; }

        public string ContentHref { get; set; }

        public string DisplayName { get; set; }

        public Guid? ParentId { get; set; }

        public Guid TeamId { get; set; }

        public string FeatureId { get; set; }

        public Guid OriginalItemId { get; set; }

        public IEnumerable<LibraryContentItemModel> Children { get; set; }

        public LibraryContentItemType ItemType { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public List<LibraryContentItemTag> Tags { get; set; }

        public LibraryItemPermissions Permissions { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public Guid[] SharedWithTeamIds { get; set; }

        public string NameWhenShared { get; set; }

        /// <summary>
        /// Scalar values are copied, but Tags, Permissions and SharedWithTeamIds are the same
        /// instances as the source's. Without deepClone, Children is null; with it, Children is
        /// always a new list, empty if the source had none, of recursively cloned children.
        /// </summary>
        public LibraryContentItemModel Clone(bool deepClone, bool includePrivateDescendants)
        {
            LibraryContentItemModel newModel = new LibraryContentItemModel()
            {
                Children = null,
                ContentHref = ContentHref,
                ContentType = ContentType,
                DisplayName = DisplayName,
                IsPrivate = IsPrivate,
                ItemId = ItemId,
                ItemType = ItemType,
                NameWhenShared = NameWhenShared,
                OriginalItemId = OriginalItemId,
                OwnerId = OwnerId,
                ParentId = ParentId,
                Permissions = Permissions,
                TeamId = TeamId,
                FeatureId = FeatureId,
                SharedWithTeamIds = SharedWithTeamIds,
                Tags = Tags
            };

            if (deepClone)
            {
                List<LibraryContentItemModel> newChildren = new List<LibraryContentItemModel>();
                foreach (LibraryContentItemModel child in Children ?? Enumerable.Empty<LibraryContentItemModel>())
                {
                    // A private child is dropped with its whole subtree unless
                    // includePrivateDescendants is set; e.g. root→[A private→[A1], B] clones to
                    // root→[B].
                    if (includePrivateDescendants || !child.IsPrivate)
                    {
                        newChildren.Add(child?.Clone(deepClone, includePrivateDescendants));
                    }
                }
                newModel.Children = newChildren;
            }

            return newModel;
        }

        /// <summary>
        /// A null child is ignored. Children is copied into a new list before appending, so any
        /// enumerable previously read from Children is not changed; the child's TeamId and
        /// ContentType are left as they are.
        /// </summary>
        public void AddChild(LibraryContentItemModel child)
        {
            if (child == null)
            {
                return;
            }

            if (Children == null)
            {
                Children = new List<LibraryContentItemModel> { child };
            }
            else
            {
                List<LibraryContentItemModel> kids = Children.ToList();
                kids.Add(child);
                Children = kids;
            }

            child.ParentId = ItemId;
        }
    }
}
