using System;
using System.Collections.Generic;
using Fenrelio.Event;
using Newtonsoft.Json.Linq;
using UnityEngine;
using VelveLia;

namespace SeldaLor
{
    /// <summary>
    /// App-wide hub: the main-thread queue behind Run, the start-up downloads, the global game
    /// listeners and the pushes they bring (replay/live views, finish, analysis, transfers, session
    /// end, private messages, shop purchases). Receive may run on the socket thread, so its UI work
    /// goes through Run.
    /// </summary>
    public class CallbackManager : MonoBehaviour, IEventListener
    {
        public static CallbackManager Instance;

        protected const int DownloadsCount = 3;
        protected readonly Queue<Action> actions = new Queue<Action>();
        protected bool starting;
        protected int downloaded;

        void Awake()
        {
            if (Instance != null)
            {
                Debuger.LogError("Multiple instances of CallbackManager!");
            }
            Instance = this;
        }

        /// <summary>
        /// Queues the action for the next Update on the main thread; safe from any thread.
        /// </summary>
        public void Run(Action action)
        {
            if (action == null)
            {
                return;
            }
            lock (actions)
            {
                actions.Enqueue(action);
            }
        }

        void Update()
        {
            Action[] due;
            lock (actions)
            {
                due = actions.ToArray();
                actions.Clear();
            }
            foreach (Action action in due)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        /* [[ Start-up downloads: locales, then the chosen locale's translations, then countries ]] */

        public void StartDownloading()
        {
            starting = true;
            downloaded = 0;
            Hlp.Locales.StartDownloadingLocales();
        }

        /// <summary>
        /// Counts the start-up downloads; after the last one the application starts. Later calls
        /// (translations again after a language change) only log.
        /// </summary>
        public void DownloadingComplete()
        {
            if (!starting)
            {
                Debuger.Log("Download complete");
                return;
            }
            downloaded++;
            if (downloaded < DownloadsCount)
            {
                return;
            }
            starting = false;
            if (Hlp.Scene.connectionProblemsSection != null)
            {
                Hlp.Scene.connectionProblemsSection.SetActive(false);
            }
            Hlp.Scene.StartApplication();
        }

        /// <summary>
        /// A failed start-up download stops the chain and shows the retry panel, whose button calls
        /// StartDownloading again.
        /// </summary>
        public void DownloadingFail()
        {
            if (!starting)
            {
                Debuger.LogError("Download failed");
                return;
            }
            starting = false;
            Hlp.Scene.FailInternetConnection();
        }

        public void EventLocalesDownloaded()
        {
            if (starting)
            {
                Hlp.Locales.StartDownloadingTranslations();
            }
        }

        public void EventTranslationsDownloaded()
        {
            if (starting)
            {
                Hlp.Locales.StartDownloadingCountries();
            }
        }

        public void EventCountriesDownloaded()
        {
            Debuger.Log("Countries downloaded");
        }

        /* [[ Game events ]] */

        /// <summary>
        /// Registers the global listeners; called at the login window and again after ResetScene.
        /// </summary>
        public void StartGameEvent()
        {
            IEventListener general = (IEventListener)Hlp.GetController(Constants.IWGeneral);
            Hlp.Request.ListenStartAction(general);
            Hlp.Request.ListenJoinResponseAction(general);
            Hlp.Request.ListenFinishAction(this);
            Hlp.Request.Listen("chess.diagram.response", this);
            Hlp.Request.Listen("chat.send.response", this);
            Hlp.Request.Listen("user.transfer.response", this);
            Hlp.Request.Listen("user.exit", this);
            Hlp.Request.Listen("shop.purchase.response", this);
        }

        public void Receive(string action, JObject args)
        {
            switch (action)
            {
                case "chess.getgame.response":
                    int requestId = args.Value<int?>(Constants.RKRequestId).GetValueOrDefault();
                    if (requestId == Constants.IRGameReplayView)
                    {
                        Run(() => ShowGame(args, ChessBoardState.ReplayView));
                    }
                    else if (requestId == Constants.IRGameOnlineView)
                    {
                        Run(() => ShowGame(args, ChessBoardState.LiveStream));
                    }
                    break;
                case "chess.finish":
                    Run(() => GamePlay().FinishGame(args));
                    break;
                case "chess.diagram.response":
                    Run(() => Hlp.Scene.Flash(Hlp.i18n(Constants.R_DIAGRAM_READY)));
                    break;
                case "user.transfer.response":
                    Run(() => Hlp.Scene.Goods((int)args[Constants.RKAmountType], (int)args[Constants.RKAmount]));
                    break;
                case "user.exit":
                    Run(SessionEnded);
                    break;
                case "chat.send.response":
                    if (args[Constants.RKSenderId] != null && (int)args[Constants.RKSenderId] != Hlp.Session.GetId())
                    {
                        Run(() => IncomingMessage(args));
                    }
                    break;
                case "shop.purchase.response":
                    if (Errors.Detect(args) == Constants.ECNone)
                    {
                        Run(() => Purchased(args));
                    }
                    break;
            }
        }

        protected ContentGamePlay GamePlay()
        {
            GeneralWindowController general = (GeneralWindowController)Hlp.GetController(Constants.IWGeneral);
            return (ContentGamePlay)general.GetContent(Constants.ICGameplay);
        }

        protected void ShowGame(JObject args, ChessBoardState state)
        {
            GeneralWindowController general = (GeneralWindowController)Hlp.GetController(Constants.IWGeneral);
            GamePlay().InitGame(args, state);
            general.SetContent(Constants.ICGameplay);
        }

        protected void SessionEnded()
        {
            Hlp.Scene.ResetScene();
            Hlp.Scene.Popup(Hlp.i18n(Constants.R_DISCONNECTED), Hlp.i18n(Constants.R_TOO_MANY_LOGINS));
        }

        /// <summary>
        /// A message from another player: the notice, and one more unread in the game chat or the
        /// private messages. Nothing when the open chat window is that conversation: it shows it itself.
        /// </summary>
        protected void IncomingMessage(JObject args)
        {
            ChatWindowController chat = (ChatWindowController)Hlp.GetController(Constants.IWChat);
            if (chat.gameObject.activeInHierarchy && chat.IsChatOf(args))
            {
                return;
            }
            Hlp.Scene.Private(args, (string)args[Constants.RKAvatar], (string)args[Constants.RKMessage]);
            if (args.Value<int?>(Constants.RKGameChat).GetValueOrDefault() != 0)
            {
                Hlp.Scene.AddUnreadGamePM(args);
            }
            else
            {
                Hlp.Scene.AddUnreadChatPM(args);
            }
        }

        /// <summary>
        /// The balances move to the totals the server sends (gold_count, diamond_count) with the
        /// goods animation; without them the goods bought are added. The product is product_type and
        /// product_count of the answer, else the last purchase. A subscription turns VIP on. Then
        /// the success window names what was bought.
        /// </summary>
        protected void Purchased(JObject args)
        {
            ProductModel product = Hlp.IAP.GetLastPurchase();
            int type = args.Value<int?>(Constants.RKProductType) ?? (product == null ? 0 : product.GetProductType());
            int count = args.Value<int?>(Constants.RKProductCount) ?? (product == null ? 0 : product.GetCount());

            int golds = Change(args, Constants.RKGoldCount, Hlp.Session.GetGoldCount(), type == Constants.MTGold ? count : 0);
            int diamonds = Change(args, Constants.RKDiamondsCount, Hlp.Session.GetDiamondCount(), type == Constants.MTDiamond ? count : 0);
            if (golds != 0)
            {
                Hlp.Scene.Goods(Constants.MTGold, golds);
            }
            if (diamonds != 0)
            {
                Hlp.Scene.Goods(Constants.MTDiamond, diamonds);
            }
            if (type == Constants.MTSubscribe)
            {
                Hlp.Scene.Goods(Constants.MTSubscribe, count);
            }

            string goods = Constants.R_GOLD;
            if (type == Constants.MTDiamond)
            {
                goods = Constants.R_EMERALDS;
            }
            else if (type == Constants.MTSubscribe)
            {
                goods = Constants.R_SUBSCRIPTION;
            }
            PopupWindowController success = (PopupWindowController)Hlp.GetController(Constants.IWShopSuccess);
            success.SetMessage(Hlp.i18n(goods) + (count > 0 ? ": " + count : string.Empty));
            Hlp.Scene.OpenWindow(Constants.IWShopSuccess);
        }

        // The server's new total minus the current one, or the fallback when the total is absent.
        protected int Change(JObject args, string key, int current, int fallback)
        {
            int? total = args.Value<int?>(key);
            return total.HasValue ? total.Value - current : fallback;
        }
    }
}
