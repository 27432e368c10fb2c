using Newtonsoft.Json.Linq;
using UnityEngine;

namespace SeldaLor
{
    // Кабинет Игрока
    /// <summary>
    /// The player's missions with progress, reward and countdown. Opening it reads the unread
    /// missions, so their counter is cleared.
    /// </summary>
    public class AchievesWindowController : WindowController, Fenrelio.Event.IEventListener
    {
        public UniversalListView missionsListView;

        public void Init()
        {
            missionsListView.HideEndOfListIndicator();
            missionsListView.ShowLoadingIndicator();
            Hlp.Request.DoGetMissions(this);

            GeneralWindowController general = (GeneralWindowController)Hlp.GetController(Constants.IWGeneral);
            general.unreadMissionCounter.Clear();
        }

        public void Receive(string action, JObject args)
        {
            if (action == "chess.missions.response")
            {
                Hlp.Callback.Run(() => { Populate(args); });
            }
        }

        /// <summary>
        /// Rows are new each time, so no countdown of an earlier list keeps running. A window
        /// closed meanwhile is left as it is; opening it requests anew.
        /// </summary>
        protected void Populate(JObject args)
        {
            if (!missionsListView.gameObject.activeInHierarchy)
            {
                return;
            }

            JArray data = args[Constants.RKData] as JArray ?? new JArray();

            missionsListView.HideLoadingIndicator();
            foreach (Transform child in missionsListView.transform)
            {
                if (child.GetComponent<UniversalListItemView>() != null)
                {
                    Destroy(child.gameObject);
                }
            }

            missionsListView.Populate(data);
            if (data.Count == 0)
            {
                missionsListView.ShowEndOfListIndicator(Hlp.i18n(Constants.R_LIST_EMPTY));
            }
        }
    }
}
