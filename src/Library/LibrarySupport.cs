/*
 * Validates, normalizes, searches and authorizes library item trees, backed by a lazily resolved
 * IWebLibraryProvider. ModelIsValid and ShareRequestIsValid return false and log an informational
 * message at the first failing rule, throwing only for missing arguments; CleanUpModel trims text
 * and fills defaults on a model in place. SetLibraryItemTags and SetLibraryItemShareDetails expand
 * tag rows into the model, and need that order, because share details read model.Tags. The Can*
 * methods build privilege names from the application's name and combine them with ownership and
 * authentication.
 */
using Framework.Dependencies;
using Framework.Web.Types.Authorization;
using Framework.Web.Types.Logging;
using Framework.Web.Types.Teams;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web;
namespace Framework.Web.Types.Library
{
    public static class LibrarySupport
    {
        public const string Location = "LibrarySupport";
        public const string LoggingCategory = "Library";
        /// <summary>
        /// Tag kinds read by SetLibraryItemShareDetails: one holds a team id, the other the shared
        /// display name.
        /// </summary>
        public const string SharedWithTeamKind = "SharedWithTeam";
        public const string NameOfSharedItemKind = "NameWhenShared";

        /// <summary>
        /// ShareRequestIsValid accepts 100 characters and rejects 101.
        /// </summary>
        private const int MaxSharedNameLength = 100;

        public static readonly Guid SharedWithTeamGuid = new Guid("A11A11FD-BA8B-4A48-9842-595FF0BB66FB");
        private static readonly object Sync = new object();
        private static IWebLibraryProvider _libraryProvider;
        private static Logger _webLogger;

        /// <summary>
        /// Resolved once from ObjectFactory with double-checked locking on Sync; a failed
        /// resolution is logged, rethrown and retried on the next read.
        /// </summary>
        public static IWebLibraryProvider LibraryProvider
        {
            get
            {
                if (_libraryProvider == null)
                {
                    lock (Sync)
                    {
                        if (_libraryProvider == null)
                        {
                            try
                            {
                                _libraryProvider = ObjectFactory.Resolve<IWebLibraryProvider>();
                            }
                            catch (ResolutionFailedException rfe)
                            {
                                Logger.LogError(Location, nameof(IWebLibraryProvider), "Cannot resolve implementation.", rfe);
                                throw;
                            }
                        }
                    }
                }

                return _libraryProvider;
            }
        }

        /// <summary>
        /// Created on first use and reused for every informational message.
        /// </summary>
        private static Logger WebLogger
        {
            get
            {
                if (_webLogger == null)
                {
                    _webLogger = new Logger(Location);
                }

                return _webLogger;
            }
        }

        /// <summary>
        /// Field checks run first, then provider lookups of the item itself and its parent, then
        /// checks over the whole subtree in model.Children; checkLicenses is passed through to each
        /// provider lookup. Only a null model throws.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static bool ModelIsValid(LibraryContentItemModel model, bool checkLicenses)
        {
            // Parameter validation
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // General validation
            if (string.IsNullOrWhiteSpace(model.DisplayName))
            {
                LogInformationalMessage("Invalid model.DisplayName. It is Null or Whitespace.");
                return false;
            }

            if (model.ContentType == Guid.Empty)
            {
                LogInformationalMessage("Invalid ContentType. The value cannot be Guid.Empty.");
                return false;
            }

            if (model.ItemId == Guid.Empty)
            {
                LogInformationalMessage("Invalid ItemId. The value cannot be Guid.Empty.");
                return false;
            }

            if (!AuthorizationSupport.IsValidIdentityId(model.OwnerId))
            {
                LogInformationalMessage($"Invalid OwnerId. The value ({model.OwnerId}) is not a valid PmeIdentity.");
                return false;
            }

            if (model.TeamId == Guid.Empty)
            {
                LogInformationalMessage("Invalid TeamId. The value cannot be Guid.Empty.");
                return false;
            }

            // ParentId may be null for a top-level item, but not Guid.Empty.
            if (model.ParentId.HasValue && model.ParentId.Value == Guid.Empty)
            {
                LogInformationalMessage("Invalid TeamId. The value cannot be Guid.Empty. It must be null or non-Empty.");
                return false;
            }

            // Lifted Guid? comparison: a null ParentId never equals ItemId, so top-level items
            // pass.
            if (model.ParentId == model.ItemId)
            {
                LogInformationalMessage($"Invalid ParentId. An item cannot have the same value for ParentId and ItemId ({model.ItemId}).");
                return false;
            }

            // Only Content and Folder items may be saved.
            if (model.ItemType != LibraryContentItemType.Content && model.ItemType != LibraryContentItemType.Folder)
            {
                LogInformationalMessage($"Invalid ItemType. The value specified ({model.ItemType}) does not support being saved.");
                return false;
            }

            // When the provider already holds an item with this ItemId, ContentType and ItemType
            // must stay as stored; an unknown id skips these checks.
            var possibleConflict = LibraryProvider.GetSingleLibraryItem(model.ItemId, null, checkLicenses);
            if (possibleConflict != null)
            {
                if (model.ContentType != possibleConflict.ContentType)
                {
                    LogInformationalMessage("Invalid ContentType. You cannot change the ContentType of an existing item.");
                    return false;
                }

                if (model.ItemType != possibleConflict.ItemType)
                {
                    LogInformationalMessage("Invalid ItemType. You cannot change the ItemType of an existing item.");
                    return false;
                }
            }

            // Parent validation
            if (model.ParentId.HasValue)
            {
                // The parent must exist, be a folder, and share this item's ContentType and
                // TeamId.
                LibraryContentItemModel possibleParent = LibraryProvider.GetSingleLibraryItem(model.ParentId.Value, null, checkLicenses);
                if (possibleParent == null)
                {
                    LogInformationalMessage($"Invalid parentId. The specified parentId ({model.ParentId.Value}) does not exist.");
                    return false;
                }

                if (possibleParent.ContentType != model.ContentType)
                {
                    LogInformationalMessage($"Invalid ContentType. The specified type ({model.ContentType}) does not match the parent's ContentType.");
                    return false;
                }

                if (possibleParent.ItemType != LibraryContentItemType.Folder)
                {
                    LogInformationalMessage($"Invalid parentId. The specified parentId ({model.ParentId.Value}) is not a folder.");
                    return false;
                }

                if (model.TeamId != possibleParent.TeamId)
                {
                    LogInformationalMessage($"Invalid parentId. The specified parentId ({model.ParentId.Value}) is not on the same team as this item.");
                    return false;
                }
            }

            // Child validation
            var allDescendants = GetAllDescendantsAsFlatList(model);
            // Descendants are read from the model as supplied, not from the provider, and every
            // one must match ContentType and TeamId.
            if (allDescendants.Any(d => d.ContentType != model.ContentType))
            {
                LogInformationalMessage("At least one of the children on this item has a different ContentType than this item. This is not allowed.");
                return false;
            }

            if (allDescendants.Any(d => d.TeamId != model.TeamId))
            {
                LogInformationalMessage("At least one of the children on this item has a different TeamId than this item. This is not allowed.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mutates the model in place. DisplayName must be non-null, since it is trimmed
        /// unconditionally; a whitespace ContentHref becomes null. Running this before ModelIsValid
        /// matters, as it can fill the OwnerId that check requires.
        /// </summary>
        public static void CleanUpModel(LibraryContentItemModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            model.DisplayName = model.DisplayName.Trim();
            model.ContentHref = string.IsNullOrWhiteSpace(model.ContentHref) ? null : model.ContentHref.Trim();

            if (string.IsNullOrWhiteSpace(model.OwnerId))
            {
                // Outside an HTTP request, or with no user or identity, this yields null.
                model.OwnerId = HttpContext.Current?.User?.Identity?.Name;
            }

            // Folders are always public, whatever the caller sent.
            if (model.ItemType == LibraryContentItemType.Folder)
            {
                model.IsPrivate = false;
            }

            if (model.Tags != null)
            {
                foreach (LibraryContentItemTag tag in model.Tags)
                {
                    // Whitespace-only kinds and values are left untrimmed.
                    if (!string.IsNullOrWhiteSpace(tag.Kind))
                    {
                        tag.Kind = tag.Kind.Trim();
                    }

                    if (!string.IsNullOrWhiteSpace(tag.Value))
                    {
                        tag.Value = tag.Value.Trim();
                    }
                }
            }

            // After this call Children is never null.
            if (model.Children == null)
            {
                model.Children = new List<LibraryContentItemModel>();
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null teamsSharedWith and also for a null or
        /// unauthenticated user; every other failure returns false with a log entry. An empty team
        /// list passes the membership loop.
        /// </summary>
        public static bool ShareRequestIsValid(Guid itemId, IWebUser webUser, string nameWhenShared, IEnumerable<Guid> teamsSharedWith, bool checkLicenses)
        {
            if (teamsSharedWith == null)
            {
                throw new ArgumentNullException(nameof(teamsSharedWith));
            }

            // Validate the user can share to each selected team.
            if (webUser == null || !AuthorizationSupport.IsAuthenticated(webUser))
            {
                throw new ArgumentNullException(nameof(webUser));
            }

            foreach (Guid teamId in teamsSharedWith)
            {
                // Each target team must be among the user's own teams; sharing to {A, C} by a
                // member of {A, B} fails at C.
                if (webUser.Teams.All(t => t.Id != teamId))
                {
                    LogInformationalMessage($"Trying to share library item {itemId} to team {teamId}, but current user ({AuthorizationSupport.IdentityId(webUser)}) is not a member of that team.");
                    return false;
                }
            }

            // Validate the Shared Name.
            if (nameWhenShared != null)
            {
                // A null name means no shared name and skips both checks; empty or whitespace
                // fails, as does more than MaxSharedNameLength characters.
                if (string.IsNullOrWhiteSpace(nameWhenShared))
                {
                    LogInformationalMessage($"The 'shared name' cannot be only whitespace. ItemId={itemId}.");
                    return false;
                }

                if (nameWhenShared.Length > MaxSharedNameLength)
                {
                    LogInformationalMessage($"The 'shared name' is longer than {MaxSharedNameLength} characters. ItemId={itemId}. Name={nameWhenShared}.");
                    return false;
                }
            }

            // Checked last, so the provider is only queried once the cheaper checks have passed.
            var foundItem = LibraryProvider.GetSingleLibraryItem(itemId, null, checkLicenses);
            if (foundItem == null)
            {
                LogInformationalMessage($"The item ({itemId}) does not exist or cannot be retrieved.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Assigns the dictionary's own list instance, not a copy, so later changes to model.Tags
        /// also change that entry; a missing key or a null dictionary gives a new empty list. A
        /// null model is ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static void SetLibraryItemTags(LibraryContentItemModel model, Dictionary<Guid, List<LibraryContentItemTag>> tagsForAllLibraryItems)
        {
            if (model == null)
            {
                return;
            }

            List<LibraryContentItemTag> tags = new List<LibraryContentItemTag>();

            if (tagsForAllLibraryItems != null && tagsForAllLibraryItems.ContainsKey(model.ItemId))
            {
                tags = tagsForAllLibraryItems[model.ItemId];
            }

            model.Tags = tags;
        }

        /// <summary>
        /// model.Tags must be non-null, as SetLibraryItemTags leaves it. Team ids are parsed with
        /// Guid.Parse, which throws FormatException on a malformed value.
        /// </summary>
        public static void SetLibraryItemShareDetails(LibraryContentItemModel model)
        {
            if (model == null)
            {
                return;
            }

            List<Guid> sharedWithTeamIds = new List<Guid>();

            foreach (LibraryContentItemTag tag in model.Tags)
            {
                switch (tag.Kind)
                {
                    case NameOfSharedItemKind:
                        // If several name tags exist, the last one wins; with none, NameWhenShared
                        // keeps its earlier value.
                        model.NameWhenShared = tag.Value;
                        break;

                    case SharedWithTeamKind:
                        Guid teamId = Guid.Parse(tag.Value);
                        sharedWithTeamIds.Add(teamId);
                        break;
                }
            }

            // Teams are fetched only when at least one team tag exists, and deleted teams are
            // dropped: tags for A, A and a deleted B give [A].
            if (sharedWithTeamIds.Any())
            {
                // If the team no longer exists, do not show it in the library item model.
                IEnumerable<Guid> allTeamGuids = TeamSupport.TeamProvider.GetTeams().Select(team => team.Id);
                sharedWithTeamIds = sharedWithTeamIds.Distinct().Intersect(allTeamGuids).ToList();
            }

            // Always a non-null array, empty when nothing is shared.
            model.SharedWithTeamIds = sharedWithTeamIds.ToArray();
        }

        /// <summary>
        /// Depth-first search that checks a node before its children and returns the first match,
        /// or null; a null Children is treated as empty.
        /// </summary>
        public static LibraryContentItemModel FindContentItem(Guid itemId, LibraryContentItemModel rootItem)
        {
            if (rootItem == null)
            {
                throw new ArgumentNullException(nameof(rootItem));
            }

            if (rootItem.ItemId == itemId)
            {
                return rootItem;
            }

            foreach (LibraryContentItemModel child in rootItem.Children ?? Enumerable.Empty<LibraryContentItemModel>())
            {
                LibraryContentItemModel found = FindContentItem(itemId, child);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Excludes the model itself and lists each child after its own descendants: root→[A→[A1],
        /// B] gives [A1, A, B]. Recursion depth equals tree depth.
        /// </summary>
        public static IReadOnlyList<LibraryContentItemModel> GetAllDescendantsAsFlatList(LibraryContentItemModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            List<LibraryContentItemModel> flat = new List<LibraryContentItemModel>();

            if (model.Children != null && model.Children.Any())
            {
                foreach (LibraryContentItemModel child in model.Children)
                {
                    flat.AddRange(GetAllDescendantsAsFlatList(child));
                    flat.Add(child);
                }
            }

            return flat;
        }

        /// <summary>
        /// Needs the "&lt;application name&gt;.Own" privilege, e.g. "Reports.Own" for an
        /// application named Reports. The provider is asked for the name before webUser is checked,
        /// so a null user still causes that lookup.
        /// </summary>
        public static bool CanOwnItem(Guid applicationId, IWebUser webUser)
        {
            string applicationName = LibraryProvider.GetApplicationName(applicationId);
            string specificPrivilege = $"{applicationName}.Own";

            return webUser != null && AuthorizationSupport.IsAuthenticated(webUser) && webUser.HasPrivilege(specificPrivilege);
        }

        /// <summary>
        /// Owner, or any authenticated user with "&lt;application name&gt;.EditAny".
        /// </summary>
        public static bool CanEditItem(Guid applicationId, IWebUser webUser, string ownerIdentityId)
        {
            string applicationName = LibraryProvider.GetApplicationName(applicationId);
            string specificPrivilege = $"{applicationName}.EditAny";

            return webUser != null && AuthorizationSupport.IsAuthenticated(webUser) && (AuthorizationSupport.IsCurrentUser(webUser, ownerIdentityId) || webUser.HasPrivilege(specificPrivilege));
        }

        /// <summary>
        /// Owner, or any authenticated user with "&lt;application name&gt;.DeleteAny".
        /// </summary>
        public static bool CanDeleteItem(Guid applicationId, IWebUser webUser, string ownerIdentityId)
        {
            string applicationName = LibraryProvider.GetApplicationName(applicationId);
            string specificPrivilege = $"{applicationName}.DeleteAny";

            return webUser != null && AuthorizationSupport.IsAuthenticated(webUser) && (AuthorizationSupport.IsCurrentUser(webUser, ownerIdentityId) || webUser.HasPrivilege(specificPrivilege));
        }

        /// <summary>
        /// Requires authentication, the Own privilege and team mode; otherwise false. Then an owner
        /// in more than one team gets true at once, and every other case falls to CanEditItem,
        /// which also accepts the owner, so an owner in one team also gets true.
        /// </summary>
        public static bool CanShareItem(Guid applicationId, IWebUser webUser, string ownerIdentityId, bool teamModeIsEnabled)
        {
            if (webUser == null || !AuthorizationSupport.IsAuthenticated(webUser))
            {
                return false;
            }

            if (CanOwnItem(applicationId, webUser) && teamModeIsEnabled)
            {
                // Teams?.Count on a null Teams gives null, and null > 1 is false.
                if (AuthorizationSupport.IsCurrentUser(webUser, ownerIdentityId) && webUser.Teams?.Count > 1)
                {
                    return true;
                }

                return CanEditItem(applicationId, webUser, ownerIdentityId);
            }

            return false;
        }

        /// <summary>
        /// Writes at information level under the Library category.
        /// </summary>
        private static void LogInformationalMessage(string details)
        {
            WebLogger.Instance.LogInformation(LoggingCategory, details);
        }
    }
}
