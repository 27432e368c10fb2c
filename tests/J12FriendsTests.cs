/*
 * Makes f1 a friend of fred from a row of the all players list, then removes f1 again from f1's
 * profile. Between the two steps the friend must appear in the friends content, in the private
 * messages window's second tab and in the friends window. Names reads the user names a list shows.
 */
using System.Linq;
using Host;
using SeldaLor;
using Xunit;
using static SeldaLor.Constants;
using static Tests.Game;

namespace Tests
{
    /// <summary>J12: all players, friends in their three places, a friend added from a row and removed from a profile.</summary>
    public class J12FriendsTests
    {
        static string[] Names(ProListViewComponent list)
        {
            return Social.Shown<ProUserItemModel>(list, r => r.textUsername.text);
        }

        [Fact]
        public void AddFromRowRemoveFromProfile()
        {
            Start();
            Social.Register(2, "f");
            GeneralWindowController general = Player("fred");
            general.SetContent(ICAllPlayers);
            ProAllPlayersListView all = Inspector.Find<ProAllPlayersListView>();
            // The two registered users and fred himself make three names.
            Until(() => Names(all).Length == 3);
            ProUserItemModel f1 = all.GetComponentsInChildren<ProUserItemModel>().First(r => r.textUsername.text == "f1");
            f1.OnClickAppendButton();
            Assert.True(Flashed(Tr("id.str.friend.added")));
            // After the add, the append button is turned to 45 degrees, checked to one decimal
            // place.
            Assert.Equal(45f, f1.imageAppendBtn.transform.localRotation.eulerAngles.z, 1);

            general.SetContent(ICFriends);
            Until(() => Names(general.GetContent(ICFriends).GetComponent<ContentFriends>().friendsListView).SequenceEqual(new[] { "f1" }));
            Hlp.Scene.OpenWindow(IWPrivateMessages);
            Window<PrivateMessagesWindowController>(IWPrivateMessages).OnClickTabButton(1);
            Until(() => Names(Window<PrivateMessagesWindowController>(IWPrivateMessages).tabLists[1]).SequenceEqual(new[] { "f1" }));
            CloseTop();

            Hlp.Scene.OpenWindow(IWFriends);
            ProFriendsListView popup = Window<FriendsWindowController>(IWFriends).friendsListView;
            Until(() => Names(popup).SequenceEqual(new[] { "f1" }));
            popup.GetComponentsInChildren<ProUserItemModel>()[0].OnClickItemButton();
            ProProfileView profile = Window<ProfileBoxWindowController>(IWProfileBox).profileView;
            Until(() => profile.playerCard.textUsername.text == "f1");
            // The minus sign marks f1 as a friend already, so clicking it removes him and the sign
            // turns to plus.
            Assert.Equal("-", profile.textAppendSign.text);
            profile.OnClickAppend();
            Assert.Equal("+", profile.textAppendSign.text);
            profile.OnClickBackButton();
            // The friends window is set up again by hand so that the list is read after the
            // removal, which leaves only the empty-list placeholder.
            Window<FriendsWindowController>(IWFriends).Init();
            Until(() => Names(popup).SequenceEqual(new[] { "[" + Tr(R_LIST_EMPTY) + "]" }));
        }
    }
}
