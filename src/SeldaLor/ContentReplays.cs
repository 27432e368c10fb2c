namespace SeldaLor
{
    /// <summary>
    /// A player's past games: the own ones unless SetParams chose another player before showing.
    /// </summary>
    public class ContentReplays : WindowContent
    {
        public ProReplaysListView replaysListView;

        protected int userId;

        public void SetParams(int userId)
        {
            this.userId = userId;
        }

        public override void OnShow()
        {
            base.OnShow();
            replaysListView.SetParams(userId > 0 ? userId : Hlp.Session.GetId());
            replaysListView.Init();
        }

        /// <summary>
        /// The next show without SetParams lists the own games again.
        /// </summary>
        public override void OnHide()
        {
            base.OnHide();
            userId = 0;
        }
    }
}
