namespace SeldaLor
{
    public class FriendsWindowController : WindowController
    {
        public ProFriendsListView friendsListView;

        public void Init()
        {
            friendsListView.SetParams(1);
            friendsListView.Init();
        }
    }
}
