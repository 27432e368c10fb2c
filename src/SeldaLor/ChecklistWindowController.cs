namespace SeldaLor
{
    // Анкета
    /// <summary>
    /// The player's own questionnaire: card, statistics and personal details, read fresh from
    /// the server each time the window opens.
    /// </summary>
    public class ChecklistWindowController : WindowController
    {
        public ProProfileView profileView;

        public void Init()
        {
            profileView.Init(Hlp.Session.GetId(), Constants.IRProfileOwn);
        }
    }
}
