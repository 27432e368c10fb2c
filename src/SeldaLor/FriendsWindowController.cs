/*
 * Opens the friends list in its popup mode; SetParams must come before Init so the list loads in
 * that mode.
 */
namespace SeldaLor
{
    public class FriendsWindowController : WindowController
    {
        public ProFriendsListView friendsListView;

        public void Init()
        {
            friendsListView.SetParams(Constants.IRFriendsPopup);
            friendsListView.Init();
        }
    }
}
