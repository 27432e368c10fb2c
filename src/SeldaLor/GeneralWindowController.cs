/*
 * Runs the main window: the footer tabs, the gold and diamond counters, the opponent-search bar
 * and the switch into a game. Receive turns server events into coroutines started through
 * Hlp.RunSafe. A join response opens the join confirmation window, a create response shows the
 * search bar, a cancel hides it, and chess.start moves the content to gameplay. The search bar and
 * the new-game button always change together, so the button stays disabled while the bar shows.
 */
using System.Collections;
using Fenrelio.Event;
using VelveLia;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{
    public class GeneralWindowController : WindowController, IEventListener
    {
        public Button btnNewGame;
        public GameObject opponentSerachBar;
        public Text opponentSearchBarText;

        public DigitAnimator digitAnimDiamonds; // Text label for diamonds
        public DigitAnimator digitAnimGolds; // Text label for gold

        public Text[] footerItems;

        public ProNotifyCounterView unreadPmCounter;
        public ProNotifyCounterView unreadMissionCounter;

        /// <summary>
        /// Every footer label is reset to white before the chosen one is highlighted, so exactly
        /// one stays selected.
        /// </summary>
        public void SelectButton(Text button)
        {
            for (int i = 0; i < footerItems.Length; i++)
            {
                footerItems[i].color = Color.white;
            }

            button.color = Hlp.Color(ColorName.SelectedFooterText);
        }

        public void Init(int golds, int diamonds)
        {
            EndSearchEnemy();
            SetMoney(golds, diamonds);
            // footerItems must hold at least one entry, or this indexing throws.
            SelectButton(footerItems[0]);
        }

        public void StartGame(JObject args)
        {
            EndSearchEnemy();
            // InitGame runs before SetContent, so the gameplay content is set up for an online
            // game before it is shown.
            var gameController = (ContentGamePlay) GetContent("id.content.gameplay");
            gameController.InitGame(args, ChessBoardState.OnlineGame);
            SetContent("id.content.gameplay");
        }

        protected void SetMoney(int golds, int diamonds)
        {
            digitAnimGolds.SetValue(golds);
            digitAnimDiamonds.SetValue(diamonds);
        }

        public void AddGolds(int golds)
        {
            // The counter is set to the session's gold total.
            digitAnimGolds.SetValue(Hlp.Session.GetGoldCount());
        }

        public void AddEmeralds(int emeralds)
        {
            digitAnimDiamonds.SetValue(Hlp.Session.GetDiamondCount());
        }

        public void Receive(string action, JObject args)
        {
            // The three response actions are handled only when Errors.Detect finds no error;
            // chess.start is handled without that check.
            if (action == "chess.join.response" && Errors.Detect(args) == Constants.ECNone)
            {
                Hlp.RunSafe(EventConfirmationDialogue(args));
            }

            if (action == "chess.cancel.response" && Errors.Detect(args) == Constants.ECNone)
            {
                Hlp.RunSafe(EventCancelOrder());
            }

            if (action == "chess.create.response" && Errors.Detect(args) == Constants.ECNone)
            {
                Hlp.RunSafe(EventOrderCreated(args));
            }

            if (action == "chess.start")
            {
                Hlp.RunSafe(EventStartGame(args));
            }
        }

        protected IEnumerator EventStartGame(JObject args)
        {
            var confirmDialogue = Hlp.GetController("id.window.join.confirm");
            // CloseWindow runs only while the join confirmation is showing; the game starts in
            // either case.
            if (confirmDialogue.gameObject.activeInHierarchy)
            {
                CloseWindow();
            }

            StartGame(args);
            yield return null;
        }

        public IEnumerator EventConfirmationDialogue(JObject args)
        {
            var controller = (JoinConfirmWindowController) Hlp.GetController("id.window.join.confirm");

            // The int and bool casts throw if their key is missing, because a null token cannot
            // convert to a value type. The string keys may be absent and come back as null.
            var orderType = (int) args["order_type"];
            var username = (string) args["username"];
            var rating = (int) args["rating"];
            var level = (int) args["level"];
            var time = (int) args["time"];
            var age = (int) args["age"];
            var bet = (int) args["bet"];
            var betType = (int) args["bet_type"];
            var reputation = (int) args["reputation"];
            var isVip = (bool) args["vip"];
            var idCountry = (string) args["country_str"];
            var rank = (string) args["rank"];

            var urlFlag = (string) args["country_flag"];
            var urlAvatar = (string) args["avatar"];

            controller.Populate(username, idCountry, urlAvatar, urlFlag, rank, reputation, rating, level, time, bet,
                                betType, age, isVip);
            // The title is set after Populate and before the window opens, and the join sound
            // plays last.
            controller.ChangeTitle(orderType);
            OpenWindow("id.window.join.confirm");

            Hlp.VFX.PlayJoinSound();

            yield return null;
        }

        public IEnumerator EventOrderCreated(JObject args)
        {
            CloseWindow();

            var idGame = args.Property("id_game");
            // When no id_game comes back, the search bar is shown with the user count. In either
            // case the join-response listener is registered.
            if (idGame == null)
            {
                BeginSearchEnemy((int) args["users_count"]);
            }

            Hlp.Request.ListenJoinResponseAction(this);
            yield return null;
        }

        public IEnumerator EventCancelOrder()
        {
            EndSearchEnemy();
            yield return null;
        }

        public void BeginSearchEnemy(int countEnemies)
        {
            // One is subtracted from users_count before display; for example, 5 shows a count of
            // 4.
            var enemies = countEnemies - 1;
            opponentSearchBarText.text = UIStr.EnemySearch(enemies);
            opponentSerachBar.SetActive(true);
            btnNewGame.interactable = false;
        }

        public void EndSearchEnemy()
        {
            opponentSerachBar.SetActive(false);
            btnNewGame.interactable = true;
        }

        public void OnClickGameChat()
        {
            Hlp.Scene.OpenWindow("id.window.chat");
            var chatController = (ChatWindowController) Hlp.GetController("id.window.chat");
            chatController.Init(Hlp.Chess.GetEnemyId(), Hlp.Chess.GetGameId());
        }

        public void OnClickCreateGame()
        {
            var controller = (NewGameWindowController) Hlp.GetController("id.window.new.game");
            // The enemy id is reset to 0 before the window opens, so no target from an earlier
            // call is sent with the new order.
            controller.SetEnemyId(0);

            Hlp.Scene.OpenWindow("id.window.new.game");
        }

        public void AnimateHeaderButtons(Image icon)
        {
            Hlp.VFX.IconBounce(icon, 0.8f, 0.14f);
        }

        public void AnimateFooterTab(Image icon)
        {
            // Footer taps also play the click sound; header buttons only bounce.
            Hlp.VFX.PlayClickSound();
            Hlp.VFX.IconBounce(icon, 0.7f, 0.14f);
        }
    }
}
