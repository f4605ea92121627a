/*
 * Checks LibrarySupport, covering its validation of library items, the clean-up done before
 * saving, share requests, share details read from tags, tree helpers and permission checks. Item
 * builds a model that passes validation, owned by "alice" in the Ops team, and each test changes
 * only what it is testing. TestLibraryProvider supplies stored items and TestAuthorizationProvider
 * decides which owner ids are valid. The current request user comes from BeginRequest where a test
 * needs one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Web.Types.Library;
using Framework.Web.Types.Teams;
using Xunit;

namespace Framework.Web.Types.Tests
{
    public class LibraryTests : WebTestBase
    {
        /// <summary>
        /// A random content type. TestLibraryProvider names every application "Reports", which
        /// matches the prefix of the privilege strings used in the permission test.
        /// </summary>
        private static readonly Guid Reports = Guid.NewGuid();
        private static readonly WebTeam Ops = new WebTeam(Guid.NewGuid(), "Ops");
        private static readonly WebTeam Sales = new WebTeam(Guid.NewGuid(), "Sales");

        /// <summary>
        /// Gives a new ItemId on each call. ParentId defaults to null, meaning a top-level item.
        /// </summary>
        private static LibraryContentItemModel Item(LibraryContentItemType type = LibraryContentItemType.Content, Guid? parentId = null) =>
            new LibraryContentItemModel { ItemId = Guid.NewGuid(), DisplayName = "Monthly", ContentType = Reports, OwnerId = "alice", TeamId = Ops.Id, ItemType = type, ParentId = parentId };

        [Fact]
        public void ModelIsValid_AcceptsAValidItem_AndRejectsEachBrokenRule()
        {
            // These validations run inside a request as "alice", who is also the owner Item sets.
            BeginRequest(new TestUser("alice"));
            Assert.True(LibrarySupport.ModelIsValid(Item(), false));
            Assert.True(LibrarySupport.ModelIsValid(Item(LibraryContentItemType.Folder), false));

            // Each action breaks one rule: a blank name, an empty content type or item id, an
            // owner the authorization provider does not know, an empty team, an empty parent id or
            // a parent that is the item itself, the SharedFolder type, or a child whose team or
            // content type differs from the parent's.
            var brokenRules = new Action<LibraryContentItemModel>[]
            {
                m => m.DisplayName = " ",
                m => m.ContentType = Guid.Empty,
                m => m.ItemId = Guid.Empty,
                m => m.OwnerId = "mallory",
                m => m.TeamId = Guid.Empty,
                m => m.ParentId = Guid.Empty,
                m => m.ParentId = m.ItemId,
                m => m.ItemType = LibraryContentItemType.SharedFolder,
                m => m.Children = new[] { new LibraryContentItemModel { ContentType = Reports, TeamId = Sales.Id } },
                m => m.Children = new[] { new LibraryContentItemModel { ContentType = Guid.NewGuid(), TeamId = Ops.Id } }
            };
            foreach (var breakRule in brokenRules)
            {
                // A new valid item for each rule, so any failure comes from that one rule alone.
                var model = Item();
                breakRule(model);
                Assert.False(LibrarySupport.ModelIsValid(model, false));
            }

            // The "mallory" rule must log this exact message at Information level under the
            // LibrarySupport location.
            Assert.Contains("Information|LibrarySupport|Library|Invalid OwnerId. The value (mallory) is not a valid PmeIdentity.", TestLogger.Entries);
            Assert.Throws<ArgumentNullException>(() => LibrarySupport.ModelIsValid(null, false));
        }

        [Fact]
        public void ModelIsValid_ChecksTheExistingItemAndParentFromTheProvider()
        {
            BeginRequest(new TestUser("alice"));
            var folder = Item(LibraryContentItemType.Folder);
            // Stored items let validation look up the parent and any existing copy of the item
            // being checked.
            TestLibraryProvider.Items[folder.ItemId] = folder;
            var existing = Item();
            TestLibraryProvider.Items[existing.ItemId] = existing;

            Assert.True(LibrarySupport.ModelIsValid(Item(parentId: folder.ItemId), false));
            Assert.False(LibrarySupport.ModelIsValid(Item(parentId: Guid.NewGuid()), false));
            Assert.False(LibrarySupport.ModelIsValid(Item(parentId: existing.ItemId), false));

            // The copy keeps the stored ItemId. Giving it a different ItemType makes it invalid
            // against the provider's copy.
            var retyped = existing.Clone(false, false);
            retyped.ItemType = LibraryContentItemType.Folder;
            Assert.False(LibrarySupport.ModelIsValid(retyped, false));

            var otherTeam = Item(parentId: folder.ItemId);
            otherTeam.TeamId = Sales.Id;
            // A child in a different team from its folder is refused.
            Assert.False(LibrarySupport.ModelIsValid(otherTeam, false));
        }

        [Fact]
        public void CleanUpModel_NormalisesBeforeSaving()
        {
            // CleanUpModel takes the owner from the current request, so the owner here becomes
            // "bob".
            BeginRequest(new TestUser("bob"));
            var model = new LibraryContentItemModel
            {
                DisplayName = "  Monthly ", ContentHref = "  ", ItemType = LibraryContentItemType.Folder, IsPrivate = true,
                Tags = new List<LibraryContentItemTag> { new LibraryContentItemTag { Kind = " Topic ", Value = " kWh " } }
            };

            LibrarySupport.CleanUpModel(model);

            // Whitespace is trimmed from names and tags, and a blank href becomes null. A folder
            // cannot stay private, and Children ends up as an empty list rather than null.
            Assert.Equal("Monthly", model.DisplayName);
            Assert.Null(model.ContentHref);
            Assert.Equal("bob", model.OwnerId);
            Assert.False(model.IsPrivate);
            Assert.Equal(new[] { "Topic", "kWh" }, new[] { model.Tags[0].Kind, model.Tags[0].Value });
            Assert.Empty(model.Children);
        }

        [Fact]
        public void ShareRequestIsValid_ChecksTeamsNameAndItem()
        {
            var item = Item();
            TestLibraryProvider.Items[item.ItemId] = item;
            // alice belongs to both teams, so sharing with both of them is allowed.
            var alice = new TestUser("alice", null, Ops, Sales);

            Assert.True(LibrarySupport.ShareRequestIsValid(item.ItemId, alice, "Shared monthly", new[] { Ops.Id, Sales.Id }, false));
            Assert.True(LibrarySupport.ShareRequestIsValid(item.ItemId, alice, null, new Guid[0], false));
            Assert.False(LibrarySupport.ShareRequestIsValid(item.ItemId, alice, null, new[] { Guid.NewGuid() }, false));
            Assert.False(LibrarySupport.ShareRequestIsValid(item.ItemId, alice, "  ", new Guid[0], false));
            Assert.False(LibrarySupport.ShareRequestIsValid(item.ItemId, alice, new string('n', 101), new Guid[0], false));
            Assert.False(LibrarySupport.ShareRequestIsValid(Guid.NewGuid(), alice, null, new Guid[0], false));
            // A null team array or a user with an empty name throws, unlike the other checks,
            // which return false.
            Assert.Throws<ArgumentNullException>(() => LibrarySupport.ShareRequestIsValid(item.ItemId, alice, null, null, false));
            Assert.Throws<ArgumentNullException>(() => LibrarySupport.ShareRequestIsValid(item.ItemId, new TestUser(""), null, new Guid[0], false));
        }

        [Fact]
        public void ShareDetails_AreReadFromTheItemsTags_DroppingTeamsThatNoLongerExist()
        {
            // Only Ops and Sales exist, so the tag holding a random team id points to no team.
            TestTeamProvider.Teams.AddRange(new[] { Ops, Sales });
            var item = Item();
            var tags = new Dictionary<Guid, List<LibraryContentItemTag>>
            {
                [item.ItemId] = new List<LibraryContentItemTag>
                {
                    new LibraryContentItemTag { Kind = LibrarySupport.NameOfSharedItemKind, Value = "Ops monthly" },
                    new LibraryContentItemTag { Kind = LibrarySupport.SharedWithTeamKind, Value = Ops.Id.ToString() },
                    new LibraryContentItemTag { Kind = LibrarySupport.SharedWithTeamKind, Value = Ops.Id.ToString() },
                    new LibraryContentItemTag { Kind = LibrarySupport.SharedWithTeamKind, Value = Guid.NewGuid().ToString() }
                }
            };

            LibrarySupport.SetLibraryItemTags(item, tags);
            LibrarySupport.SetLibraryItemShareDetails(item);

            Assert.Equal(4, item.Tags.Count);
            Assert.Equal("Ops monthly", item.NameWhenShared);
            Assert.Equal(new[] { Ops.Id }, item.SharedWithTeamIds);

            var untagged = Item();
            // This item's id is not a key, so it gets empty collections rather than null.
            LibrarySupport.SetLibraryItemTags(untagged, tags);
            LibrarySupport.SetLibraryItemShareDetails(untagged);
            Assert.Empty(untagged.Tags);
            Assert.Empty(untagged.SharedWithTeamIds);
        }

        [Fact]
        public void Tree_IsSearchedFlattenedClonedAndExtended()
        {
            var root = Item(LibraryContentItemType.Folder);
            var folder = Item(LibraryContentItemType.Folder);
            var secret = Item();
            secret.IsPrivate = true;
            var report = Item();
            root.AddChild(folder);
            folder.AddChild(secret);
            root.AddChild(report);
            root.AddChild(null);

            Assert.Equal(root.ItemId, folder.ParentId);
            Assert.Same(secret, LibrarySupport.FindContentItem(secret.ItemId, root));
            Assert.Null(LibrarySupport.FindContentItem(Guid.NewGuid(), root));
            // Each child's own descendants come before the child: folder's child secret comes
            // first, then folder, then report.
            Assert.Equal(new[] { secret, folder, report }, LibrarySupport.GetAllDescendantsAsFlatList(root));

            // With the arguments (true, false), the copy leaves out the private item. With (true,
            // true) it keeps all three descendants, and with (false, true) it has no Children at
            // all.
            var publicCopy = root.Clone(true, false);
            Assert.Equal(new[] { folder.ItemId, report.ItemId }, LibrarySupport.GetAllDescendantsAsFlatList(publicCopy).Select(i => i.ItemId));
            // The cloned children are new objects, not shared with the original tree.
            Assert.NotSame(folder, publicCopy.Children.First());
            Assert.Equal(3, LibrarySupport.GetAllDescendantsAsFlatList(root.Clone(true, true)).Count);
            Assert.Null(root.Clone(false, true).Children);
        }

        [Fact]
        public void Permissions_FollowOwnershipAndPrivileges()
        {
            // bob can only own items. carol can also edit and delete items that other users own.
            var bob = new TestUser("bob", new[] { "Reports.Own" }, Ops, Sales);
            var editor = new TestUser("carol", new[] { "Reports.Own", "Reports.EditAny", "Reports.DeleteAny" }, Ops);

            Assert.True(LibrarySupport.CanOwnItem(Reports, bob));
            Assert.False(LibrarySupport.CanOwnItem(Reports, new TestUser("alice")));
            Assert.False(LibrarySupport.CanOwnItem(Reports, null));

            // Owner names are compared through TestAuthorizationProvider.AreEqual, which ignores
            // case, so "BOB" matches bob.
            Assert.True(LibrarySupport.CanEditItem(Reports, bob, "BOB"));
            Assert.False(LibrarySupport.CanEditItem(Reports, bob, "alice"));
            Assert.True(LibrarySupport.CanEditItem(Reports, editor, "alice"));
            Assert.True(LibrarySupport.CanDeleteItem(Reports, bob, "bob"));
            Assert.False(LibrarySupport.CanDeleteItem(Reports, bob, "alice"));
            Assert.True(LibrarySupport.CanDeleteItem(Reports, editor, "alice"));

            // Sharing needs the final flag to be true, and it needs ownership or carol's wider
            // privileges. alice has no privileges, so she cannot share even her own item.
            Assert.True(LibrarySupport.CanShareItem(Reports, bob, "bob", true));
            Assert.False(LibrarySupport.CanShareItem(Reports, bob, "bob", false));
            Assert.False(LibrarySupport.CanShareItem(Reports, bob, "alice", true));
            Assert.True(LibrarySupport.CanShareItem(Reports, editor, "alice", true));
            Assert.False(LibrarySupport.CanShareItem(Reports, new TestUser("alice", null, Ops, Sales), "alice", true));
        }
    }
}
