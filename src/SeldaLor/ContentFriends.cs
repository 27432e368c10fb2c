/*
 * Friends content: each time it is shown, the friends list is set up with this content's request
 * id and initialized again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class ContentFriends : WindowContent
    {
        public ProFriendsListView friendsListView;

        public override void OnShow()
        {
            friendsListView.SetParams(Constants.IRFriendsContent);
            friendsListView.Init();
        }
    }
}
