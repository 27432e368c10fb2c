/*
 * Shows a proposed game to both sides and tracks each side's accept or cancel. Populate fills the
 * opponent and game cards, resets both state indicators and registers for chess.confirm.response.
 * The accept and cancel buttons send the player's choice, and each confirm event updates the
 * indicator of the side it names. A cancel from either side closes the window after a short delay.
 */
using System.Collections;
using Fenrelio.Event;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class JoinConfirmWindowController : WindowController, IEventListener
    {
        public ProGameCardView gameCardView;
        public ProPlayerCardView enemyCardView;

        public ProThreeStateView enemyStateView;
        public ProThreeStateView playerStateView;

        public Text textTitle;

        public void Populate(
            string username,
            string idCountry,
            string urlAvatar,
            string urlFlag,
            string rank,
            int reputation,
            int rating,
            int level,
            int time,
            int bet,
            int betType,
            int age,
            bool isVip
            )
        {
            enemyCardView.Init(username, rank, idCountry, urlAvatar, urlFlag, age, rating, level, reputation, isVip);
            gameCardView.Init(bet, betType, time);

            enemyStateView.Init();
            playerStateView.Init();

            Hlp.Request.ListenConfirmAction(this);
        }

        /// <summary>
        /// An order type that matches none of the three constants leaves the previous title text in
        /// place.
        /// </summary>
        public void ChangeTitle(int orderType)
        {
            if (orderType == Constants.OTNormal)
            {
                textTitle.text = Hlp.i18n("id.str.normal.attack");
            }
            else if (orderType == Constants.OTOffer)
            {
                textTitle.text = Hlp.i18n("id.str.offer");
            }
            else if (orderType == Constants.OTRevenge)
            {
                textTitle.text = Hlp.i18n("id.str.revenge");
            }
        }

        public void ClickAcceptButton()
        {
            Hlp.Request.DoConfirm(this, Constants.CTAccept);
        }

        public void ClickCancelButton()
        {
            Hlp.Request.DoConfirm(this, Constants.CTCancel);
        }

        public IEnumerator CancelPlayer(ProThreeStateView stateView)
        {
            stateView.DoCancel();
            // The cancelled state stays visible for 1.5 seconds of scaled game time before the
            // window closes.
            yield return new WaitForSeconds(1.5f);
            CloseWindow();

            // It switches back to id.content.game only when the general window is showing gameplay
            // and a game session is active.
            if (Hlp.GeneralContentEquals("id.content.gameplay") && Hlp.Chess.IsGame())
            {
                var controller = Hlp.GetController("id.window.general");
                controller.SetContent("id.content.game");
            }
        }

        public void Receive(string action, JObject args)
        {
            // Confirm responses are handled without an Errors.Detect check.
            if (action == "chess.confirm.response")
            {
                Hlp.RunSafe(EventConfirm(args));
            }
        }

        protected IEnumerator EventConfirm(JObject args)
        {
            var myId = Hlp.Session.GetId();
            var userId = (int) args["id_user"];
            var status = (int) args["status"];

            // The enemy view is the default; only an id_user equal to the session id selects the
            // player's own view.
            var tmpState = enemyStateView;
            if (userId == myId)
            {
                tmpState = playerStateView;
            }

            if (status == Constants.CTAccept)
            {
                tmpState.DoApply();
            }
            else if (status == Constants.CTCancel)
            {
                // The cancel runs as a separate coroutine on this window, so the 1.5 second wait
                // does not hold up this handler.
                StartCoroutine(CancelPlayer(tmpState));
            }

            yield return null;
        }
    }
}
