/*
 * Window content that reinitializes the all-players list each time it is shown.
 */
namespace SeldaLor
{
    public class ContentAllPlayers : WindowContent
    {
        public ProAllPlayersListView playersListView;

        public override void OnShow()
        {
            playersListView.Init();
        }
    }
}
