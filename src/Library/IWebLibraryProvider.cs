using System;
using System.Collections.Generic;
using Framework.Dependencies;
using Framework.Web.Types.Authorization;

namespace Framework.Web.Types.Library
{
    /// <summary>
    /// Provides library content items, their sharing with teams and deletion. Marked to allow only
    /// one target, like the other provider contracts.
    /// </summary>
    [FactoryInterface(AllowMultipleTargets = false)]
    public interface IWebLibraryProvider
    {
        /// <summary>
        /// Gets the name of the application based on the ID.
        /// </summary>
        /// <param name="applicationId">The application ID.</param>
        /// <returns>The name of the application for the given ID.</returns>
        string GetApplicationName(Guid applicationId);

        /// <summary>
        /// Gets the single library item.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        /// <param name="asUser">If not null, look up a single library item available to that user.  If null, retrieve the item using administrator mode and bypassing any restrictions.</param>
        /// <param name="checkLicenses">if set to <c>true</c> [check licenses].</param>
        /// <returns>null if the provided parameter is null, or the provider is unable to find a single library item based on that ID.</returns>
        LibraryContentItemModel GetSingleLibraryItem(Guid itemId, IWebUser asUser, bool checkLicenses);

        /// <summary>
        /// Returns a list of Library Content Item Models based on the desired content type and which user you wish to look up content for.
        /// </summary>
        /// <param name="contentType">This can either be a specific item id to see any of its children or a predefined item type.</param>
        /// <param name="asUser">If not null, look up a single library item available to that user. If null, retrieve the item using administrator mode and bypassing any restrictions.</param>
        /// <param name="includeSharedItems">if set to <c>true</c>, shared items should be included.</param>
        /// <param name="checkLicenses">if set to <c>true</c> check licenses.</param>
        /// <returns></returns>
        IEnumerable<LibraryContentItemModel> GetLibraryItemList(Guid contentType, IWebUser asUser, Boolean includeSharedItems, Boolean checkLicenses);

        /// <summary>
        /// Saves the single library items.  This will overwite any children of libraries with the same data as the children within the supplied item if the models are different in any way.
        /// </summary>
        /// <param name="model">The Library Content Item Model to save.</param>
        /// <returns></returns>
        Boolean SaveSingleLibraryItemAndChildren(LibraryContentItemModel model);

        /// <summary>
        /// Deletes a single library item.  Works recursively to delete children.  The supplied item will check to ensure it is a valid, editable library element, but the model will be deleted from the database is valid and editable.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        /// <returns></returns>
        Boolean DeleteSingleLibraryItem(Guid itemId);

        /// <summary>
        /// Updates the share with name and teams for a single library content item.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        /// <param name="nameWhenShared">The alternate name.</param>
        /// <param name="teamsSharedWith">The list of teams to share this item to.</param>
        void UpdateShareInformation(Guid itemId, String nameWhenShared, Guid[] teamsSharedWith);
    }

    /// <summary>
    /// Kinds of library content item. Only Content has an explicit value; the rest count up from it
    /// in declaration order (Folder 1 to SharedWithMeFolder 7), so inserting or reordering members
    /// changes the number of every later member.
    /// </summary>
    public enum LibraryContentItemType
    {
        /// <summary>
        /// The zero value, and so the default for an unset field of this type.
        /// </summary>
        Content = 0,

        /// <summary>
        /// Numbered 1 only because it directly follows Content.
        /// </summary>
        Folder,

        /// <summary>
        /// Numbered 2 by position.
        /// </summary>
        SharedFolder,

        /// <summary>
        /// Numbered 3 by position.
        /// </summary>
        FavoriteFolder,

        /// <summary>
        /// Numbered 4 by position.
        /// </summary>
        FavoriteContent,

        /// <summary>
        /// Numbered 5 by position.
        /// </summary>
        TeamFolder,

        /// <summary>
        /// Numbered 6 by position.
        /// </summary>
        SharedContent,

        /// <summary>
        /// Numbered 7 by position; new members are safest added after this one.
        /// </summary>
        SharedWithMeFolder
    }
}
