/*
 * Two scene singletons connect the UI to the game server and the screen. RequestManager turns UI
 * requests into network commands: most Do* methods first register the caller's listener with the
 * application's event manager under the reply's action name, then fetch the named command object
 * and send the request. SceneManager drives the window stack, flash notices, reward animations,
 * the developer log and connection recovery. Each class exposes itself through a static Instance
 * that Awake sets. After a reconnect, SceneManager.Connected repeats the login through
 * Hlp.Request, using the login method and credentials that the DoLogin* methods stored in the
 * session.
 */
using System;
using System.Collections;
using Fenrelio;
using UnityEngine;
using UnityEngine.UI;
using Fenrelio.Net.Command;
using Fenrelio.Event;

namespace SeldaLor {
    /// <summary>
    /// Holds no request state of its own; the event manager stores each listener and the command
    /// object sends each request.
    /// </summary>
    public class RequestManager : MonoBehaviour {
        /// <summary>
        /// Set in Awake. When a second instance wakes, an error is logged but the newer instance
        /// still replaces the older one.
        /// </summary>
        public static RequestManager Instance;

        /// <summary>
        /// Looked up on every access rather than cached, so it always reflects the current
        /// BioApplication.Instance().
        /// </summary>
        protected BioApplication app {
            get {
                return BioApplication.Instance();
            }
        }

        void Start() {

        }

        /// <summary>
        /// Awake runs before any Start in the scene, so other components can use Instance from
        /// their Start methods.
        /// </summary>
        void Awake() {
            if (Instance != null) {
                Debuger.LogError("Multiple instances of RequestManager!");
            }

            Instance = this;
        }

        /// <summary>
        /// A null listener is skipped, so a Do* method called with null still sends its request and
        /// only the subscription is left out.
        /// </summary>
        public void Listen(string action, IEventListener listener) {
            if (listener != null) {
                app.GetEventManager().Add(action, listener);
            }
        }

        /// <summary>
        /// Unlike Listen, there is no null check here; the arguments go straight to the event
        /// manager.
        /// </summary>
        public void RemoveListener(string action, IEventListener listener) {
            app.GetEventManager().Remove(action, listener);
        }

        /// <summary>
        /// The listener is registered before the send, so it is already in place for the watchers
        /// reply; requestId defaults to 0 and is forwarded unchanged.
        /// </summary>
        public void DoGetWatchers(IEventListener listener, int gameId, int requestId = 0) {
            ListenWatchers(listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendWatchers(gameId, requestId);
        }

        public void ListenWatchers(IEventListener listener) {
            Listen("chess.watchers.response", listener);
        }

        /// <summary>
        /// Listens on "chess.result", not on the "chess.getgame.response" that the other getgame
        /// requests use, and asks for the result view with a request tag of 0.
        /// </summary>
        public void DoGetFinishInfo(IEventListener listener, int gameId) {
            Listen("chess.result", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendGetgame(gameId, Constants.ACGameResult, 0);
        }

        public void DoGetMissions(IEventListener listener) {
            Listen("chess.missions.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendMissions();
        }

        /// <summary>
        /// Uses the same getgame command as DoGetFinishInfo, but with the replay action and the
        /// IRGameReplayView tag.
        /// </summary>
        public void DoGetReplayInfo(IEventListener listener, int gameId) {
            Listen("chess.getgame.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendGetgame(gameId, Constants.ACGameReplay, Constants.IRGameReplayView);
        }
        
        /// <summary>
        /// Shares "chess.getgame.response" with DoGetReplayInfo; the IRGameOnlineView tag is sent
        /// with the subscribe request.
        /// </summary>
        public void DoGetSpectatorView(IEventListener listener, int gameId) {
            Listen("chess.getgame.response", listener);
            
            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendOnlineSpectatorSubscribe(gameId, Constants.IRGameOnlineView);
        }
        
        /// <summary>
        /// Registers no listener, and also removes none that DoGetSpectatorView added.
        /// </summary>
        public void DoGetSpectatorUnsubscribe() {            
            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendOnlineSpectatorUnsubscribe();
        }

        /// <summary>
        /// The draw, abort and resign requests register nothing; their replies reach whoever called
        /// ListenDrawRequest, ListenAbortRequest or ListenResignRequest.
        /// </summary>
        public void DoDrawRequest(int status) {
            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendDraw(status);
        }

        public void DoAbortRequest(int status) {
            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendAbort(status);
        }

        public void DoResignRequest() {
            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendResign();
        }

        public void DoRegister(IEventListener listener, string username, string password, string email) {
            Listen("user.register.response", listener);

            CommandUser command = (CommandUser)app.GetCommand("User");
            command.SendRegister(username, password, email);
        }

        /// <summary>
        /// After sending, stores the credentials and LMStandart in the session;
        /// SceneManager.Connected reads the method back to repeat this login after a reconnect.
        /// </summary>
        public void DoLogin(IEventListener listener, string username, string password) {
            Listen("user.login.response", listener);

            CommandUser command = (CommandUser)app.GetCommand("User");
            command.SendLogin(username, password);

            Hlp.Session.SetLastPassword(password);
            Hlp.Session.SetLastUsername(username);

            Hlp.Session.SetLoginMethod(Constants.LMStandart);
        }

        /// <summary>
        /// Identifies the client by the session's device id, with no credentials.
        /// </summary>
        public void DoLoginAnonym(IEventListener listener) {
            Listen("user.login.response", listener);

            CommandUser command = (CommandUser)app.GetCommand("User");
            command.SendLoginAnonym(Hlp.Session.DeviceId());

            Hlp.Session.SetLoginMethod(Constants.LMAnonym);
        }

        /// <summary>
        /// The social uid goes through the same SendLoginAnonym call as the device id. The uid and
        /// LMSocial are stored so that Connected can replay the login with GetLastSocial.
        /// </summary>
        public void DoLoginSocial(IEventListener listener, string uid) {
            Listen("user.login.response", listener);

            CommandUser command = (CommandUser)app.GetCommand("User");
            command.SendLoginAnonym(uid);

            Hlp.Session.SetLastSocial(uid);
            Hlp.Session.SetLoginMethod(Constants.LMSocial);
        }

        public void DoLogout(IEventListener listener) {
            Listen("user.logout.response", listener);

            CommandUser command = (CommandUser)app.GetCommand("User");
            command.SendLogout();
        }

        /// <summary>
        /// Listens on both the create request and the create response actions. The trailing
        /// forceStart constant fills the last argument of SendCreate with 0.
        /// </summary>
        public void DoCreateGame(IEventListener listener, int bet, int betType, int minTime, int maxTime, int minRating, int maxRating, int idUser = 0) {
            Listen("chess.create.request", listener);
            Listen("chess.create.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            const int forceStart = 0;
            command.SendCreate(bet, betType, minTime, maxTime, minRating, maxRating, idUser, forceStart);
        }

        /// <summary>
        /// Every order parameter is zero, and idGame goes into the last argument slot, the one
        /// DoCreateGame fills with forceStart.
        /// </summary>
        public void DoCreateRevengeGame(IEventListener listener, int idGame) {
            Listen("chess.create.request", listener);
            Listen("chess.create.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendCreate(0, 0, 0, 0, 0, 0, 0, idGame);
        }

        public void DoCancelOrder(IEventListener listener) {
            Listen("chess.cancel.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendCancel();
        }

        public void DoGetBets(IEventListener listener) {
            Listen("chess.getbets.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendGetbets();
        }

        public void DoGetOrders(IEventListener listener) {
            Listen("chess.orders.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendOrders();
        }

        public void DoSendCashOrder(IEventListener listener, int amount, string info) {
            Listen("cash.order.response", listener);

            CommandCash command = (CommandCash)app.GetCommand("Cash");
            command.SendOrder(amount, info);
        }

        public void DoJoin(IEventListener listener, int orderId) {
            Listen("chess.join.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendJoin(orderId);
        }

        /// <summary>
        /// Registers on "chess.confirm.response" through ListenConfirmAction before sending.
        /// </summary>
        public void DoConfirm(IEventListener listener, int status) {
            ListenConfirmAction(listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendConfirm(status);
        }

        /// <summary>
        /// Sends only; any reply goes to listeners already added through ListenConfirmAction.
        /// </summary>
        public void DoConfirm(int status) {
            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendConfirm(status);
        }

        /// <summary>
        /// Always listens for the listen reply. When status equals ACListenOn it also adds the
        /// listener to the order feed; any other status removes it from the feed, so turning the
        /// subscription off stops order updates to this listener.
        /// </summary>
        public void DoSubcribe(IEventListener listener, int status) {
            Listen("chess.listen.response", listener);

            if (status == Constants.ACListenOn) {
                Listen("chess.orders.response", listener);
            } else {
                RemoveListener("chess.orders.response", listener);
            }

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendListen(status);
        }

        /// <summary>
        /// Subscribes through ListenMoveAction first; the promotion value is forwarded as given.
        /// </summary>
        public void DoMove(IEventListener listener, int originX, int originY, int newX, int newY, int promotion) {
            ListenMoveAction(listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendMove(originX, originY, newX, newY, promotion);
        }

        /// <summary>
        /// Sends only, with no listener.
        /// </summary>
        public void DoSetReputation(int gameId, int userId, int value) {
            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendSetReputation(gameId, userId, value);
        }

        public void DoGetReputation(IEventListener listener, int userId) {
            Listen("chess.getrep.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendGetReputation(userId);
        }

        public void DoFeedback(string theme, string message) {
            CommandFeedback command = (CommandFeedback)app.GetCommand("Feedback");
            command.SendAppend(theme, message);
        }

        /// <summary>
        /// With a null listener the option is still set, and no reply handler is added.
        /// </summary>
        public void DoOptionSet(IEventListener listener, string key, string value) {
            if (listener != null) {
                Listen("option.set.response", listener);
            }

            CommandOption command = (CommandOption)app.GetCommand("Option");
            command.SendSet(key, value);
        }

        public void DoOptionGet(IEventListener listener, string key) {
            Listen("option.get.response", listener);

            CommandOption command = (CommandOption)app.GetCommand("Option");
            command.SendGet(key);
        }

        public void DoFriendList(IEventListener listener, int page, string searchText, int requestId = 0) {
            Listen("friends.list.response", listener);

            CommandFriends command = (CommandFriends)app.GetCommand("Friends");
            command.SendList(page, searchText, requestId);
        }

        public void DoCashList(IEventListener listener, int page) {
            Listen("cash.list.response", listener);

            CommandCash command = (CommandCash)app.GetCommand("Cash");
            command.SendList(page);
        }

        /// <summary>
        /// Both list requests listen on "chess.list.response"; each forwards its own requestId with
        /// the request.
        /// </summary>
        public void DoGetReplayList(IEventListener listener, int userId, int page, string searchText, int requestId = 0) {
            Listen("chess.list.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendList(userId, page, searchText, requestId);
        }

        public void DoGetOnlineGamesList(IEventListener listener, int page, string searchText, int requestId = 0) {
            Listen("chess.list.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendOnlineList(page, searchText, requestId);
        }

        public void DoFriendAppend(int userId, int status) {
            CommandFriends command = (CommandFriends)app.GetCommand("Friends");
            command.SendAppend(userId, status);
        }

        public void DoGetProfile(IEventListener listener, int userId, int requestId = 0) {
            Listen("user.profile.response", listener);

            CommandUser command = (CommandUser)app.GetCommand("User");
            command.SendProfile(userId, requestId);
        }

        /// <summary>
        /// The user id comes from the session, not from a parameter. The reply arrives on the same
        /// action as DoGetProfile, and the IRProfileSave tag goes with it.
        /// </summary>
        public void DoSaveProfile(IEventListener listener, string avatar, string about, string name, string surename, string birthDay, int isMale, int idCountry) {
            int id = Hlp.Session.GetId();

            Listen("user.profile.response", listener);

            CommandUser command = (CommandUser)app.GetCommand("User");
            command.SendSave(id, avatar, about, name, surename, birthDay, isMale, idCountry, Constants.IRProfileSave);
        }

        /// <summary>
        /// Same reply action as DoSaveProfile, with the IRProfileSaveAvatarOnly tag.
        /// </summary>
        public void DoSaveAvatar(IEventListener listener, string avatar) {
            int id = Hlp.Session.GetId();

            Listen("user.profile.response", listener);

            CommandUser command = (CommandUser)app.GetCommand("User");
            command.SendSaveAvatar(id, avatar, Constants.IRProfileSaveAvatarOnly);
        }

        /// <summary>
        /// The bool is sent as an int: 1 for game chat, 0 for a private message.
        /// </summary>
        public void DoMessageSendPM(IEventListener listener, int receiverId, bool forGameChat, string message, int requestId) {
            Listen("chat.send.response", listener);

            CommandChat command = (CommandChat)app.GetCommand("Chat");

            command.SendSend(receiverId, forGameChat ? 1 : 0, message, requestId);
        }

        /// <summary>
        /// Here requestId is the second parameter, but SendMessages receives it last.
        /// </summary>
        public void DoGetMessagesPM(IEventListener listener, int requestId, int receiverId, int gameId, int page) {
            Listen("chat.messages.response", listener);

            CommandChat command = (CommandChat)app.GetCommand("Chat");
            command.SendMessages(receiverId, gameId, page, requestId);
        }

        public void DoGetDialoguesPM(IEventListener listener, int page) {
            Listen("chat.list.response", listener);

            CommandChat command = (CommandChat)app.GetCommand("Chat");
            command.SendList(page);
        }

        public void DoClearPM(IEventListener listener, int receiverId, int gameId) {
            Listen("chat.clear.response", listener);

            CommandChat command = (CommandChat)app.GetCommand("Chat");
            command.SendClear(receiverId, gameId);
        }

        public void DoGetCommunity(IEventListener listener) {
            Listen("chess.community.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendCommunity();
        }

        /// <summary>
        /// The defaults ask for the first page with no search or filters; isOnline defaults to -1
        /// rather than 0.
        /// </summary>
        public void DoGetRating(IEventListener listener, int page = 0, string search = "", int status = 0, int countryId = 0, int isOnline = -1, int requestId = 0) {
            Listen("chess.rating.response", listener);

            CommandChess command = (CommandChess)app.GetCommand("Chess");
            command.SendRating(page, search, status, countryId, isOnline, requestId);
        }

        public void DoShopProducts(IEventListener listener) {
            Listen("shop.products.response", listener);

            CommandShop command = (CommandShop)app.GetCommand("Shop");
            command.SendProducts();
        }

        public void DoShopPurchase(IEventListener listener, int id) {
            Listen("shop.purchase.response", listener);

            CommandShop command = (CommandShop)app.GetCommand("Shop");
            command.SendPurchase(id);
        }

        /// <summary>
        /// The Listen* helpers only register the listener. They let a screen wait for server-pushed
        /// or later replies without sending anything.
        /// </summary>
        public void ListenConfirmAction(IEventListener listener) {
            Listen("chess.confirm.response", listener);
        }

        public void ListenJoinResponseAction(IEventListener listener) {
            Listen("chess.join.response", listener);
        }

        public void ListenStartAction(IEventListener listener) {
            Listen("chess.start", listener);
        }

        public void ListenMoveAction(IEventListener listener) {
            Listen("chess.move.response", listener);
        }

        public void ListenFinishAction(IEventListener listener) {
            Listen("chess.finish", listener);
        }

        public void ListenAbortRequest(IEventListener listener) {
            Listen("chess.abort.response", listener);
        }

        public void ListenResignRequest(IEventListener listener) {
            Listen("chess.resign.response", listener);
        }

        public void ListenDrawRequest(IEventListener listener) {
            Listen("chess.draw.response", listener);
        }

        /// <summary>
        /// Must run as a coroutine; yielding the WWW resumes once the download ends. The sprite
        /// uses the size webImage reports. If webImage is null, or either reported dimension is 0,
        /// the full texture size is used instead. For example, a reported 128 by 0 on a 256 by 256
        /// texture gives a 256 by 256 sprite.
        /// </summary>
        public IEnumerator DownloadWebImage(string url, IDownloadableSprite webImage) {
            WWW www = new WWW(url);

            yield return www;

            if (string.IsNullOrEmpty(www.error) && www.texture != null) {
                Sprite sprite = new Sprite();

                float spriteHeight = webImage != null ? webImage.GetSpriteHeight() : 0;
                float spriteWidth = webImage != null ? webImage.GetSpriteWidth() : 0;

                if (spriteHeight == 0 || spriteWidth == 0) {
                    spriteHeight = www.texture.height;
                    spriteWidth = www.texture.width;
                }

                // The rect starts at the texture's bottom-left corner, and Vector2.zero places the
                // pivot there.
                sprite = Sprite.Create(www.texture, new Rect(0, 0, spriteWidth, spriteHeight), Vector2.zero);

                // Unity throws MissingReferenceException when the receiving object was destroyed
                // while the download was running; this is logged as a warning instead of stopping
                // the coroutine.
                try {
                    if (webImage != null) {
                        webImage.DownloadComplete(sprite);
                    }
                }
                catch (MissingReferenceException e) {
                    Debug.LogWarning("RequestManager: " + e.Message);
                }
            } else {
                Debug.LogError(www.error);

                try {
                    if (webImage != null) {
                        // Null tells the receiver that the download failed, so it can stop
                        // waiting.
                        webImage.DownloadComplete(null);
                    }
                }
                catch (MissingReferenceException e) {
                    Debug.LogWarning("RequestManager: " + e.Message);
                }
            }
            // Runs after both branches, so the WWW is disposed whether or not a sprite was made.
            www.Dispose();
        }
    }


    /// <summary>
    /// Owns the scene-wide UI and the connection-recovery flow. Its state is the two protected
    /// counters and flags plus the inspector references below.
    /// </summary>
    public class SceneManager : MonoBehaviour {
        /// <summary>
        /// Opened by StartApplication, which skips it when empty, and by ResetScene, which does not
        /// check.
        /// </summary>
        public string rootWindowID;
        /// <summary>
        /// When false, DeveloperData returns without queuing anything.
        /// </summary>
        public bool EnabledDebugMode;
        public bool LocalServer;
        public Text textDevMsg;

        /// <summary>
        /// Increases once for each developer message and numbers the entries in textDevMsg.
        /// </summary>
        protected int debugInfoCnt = 0;
        /// <summary>
        /// True from the first Reconnect, which opens the auto-enter window, until Connected closes
        /// it. This keeps repeated reconnect attempts from pushing the window more than once.
        /// </summary>
        protected bool inConnectionResume = false;

        public GameObject layerFXParent;
        public GameObject layerFlashList;
        public GameObject boxFlashMsg;
        public GameObject boxFlashPrivateMsg;
        public GameObject goodsAnimator;
        public GameObject splashScreen;
        public GameObject prefabListLoadingProgress;
        public GameObject prefabListBadger;
        public GameObject downloadBar;
        public Text downloadBarText;
        public GameObject connectionProblemsSection;
        public Button buttonTryConnectAgain;


        public static SceneManager Instance;

        void Awake() {
            if (Instance != null) {
                Debuger.LogError("Multiple instances of SceneManager!");
            }
            
            Instance = this;
        }

        void Start() {
            // Hides the mobile keyboard's input field and starts the initial download.
            TouchScreenKeyboard.hideInput = true;
            Hlp.Callback.StartDownloading();
        }

        void Update() {
            if(Input.GetKeyDown(KeyCode.Escape)) {
                // Opens the exit window only when it is not already active, so repeated Escape
                // presses do not stack copies.
                if(!Hlp.GetController("id.window.exit").gameObject.activeInHierarchy) {
                    OpenWindow("id.window.exit");
                }
            }
        }

        /// <summary>
        /// The splash is destroyed one second later by a coroutine, while the root window opens
        /// immediately beneath it.
        /// </summary>
        public void StartApplication() {
            StartCoroutine(HideSplashScreen());

            if (!rootWindowID.Equals(string.Empty)) {
                OpenWindow(rootWindowID);
            }
        }

        IEnumerator HideSplashScreen() {
            yield return new WaitForSeconds(1.0f);

            Destroy(splashScreen);
        }

        public void ShowDownloadBar(string text = "") {
            downloadBarText.text = text;
            downloadBar.SetActive(true);
        }

        public void HideDownloadBar() {
            downloadBar.SetActive(false);
        }

        /// <summary>
        /// Re-enables the retry button that TryDownloadAgain disabled, so only one retry can be
        /// started per failure.
        /// </summary>
        public void FailInternetConnection() {
            connectionProblemsSection.SetActive(true);
            buttonTryConnectAgain.interactable = true;
        }

        public void TryDownloadAgain() {
            Hlp.Callback.StartDownloading();
            buttonTryConnectAgain.interactable = false;
        }

        /// <summary>
        /// SetRoot replaces the stack's base window, while OpenWindow pushes on top. An unknown id
        /// only logs an error.
        /// </summary>
        public void SetWindow(string id) {
            GameObject source = WindowsManager.Instance.Factory(id);
            
            if (source != null) {
                WindowsManager.Instance.SetRoot(source);
            } else {
                Debuger.LogError("Window "+ id + " has not be found! Check [WindowsManager: Prefab windows]");
            }
        }

        public void OpenWindow(string id) {
            GameObject source = WindowsManager.Instance.Factory(id);

            if (source != null) {
                WindowsManager.Instance.Push(source);
            } else {
                Debuger.LogError("Window " + id + " has not be found! Check [WindowsManager: Prefab windows]");
            }
        }

        /// <summary>
        /// Pops whichever window is on top of the stack.
        /// </summary>
        public void CloseWindow() {
            WindowsManager.Instance.Pop();
        }

        /// <summary>
        /// The controller is filled before the window is pushed, so the confirm window shows the
        /// new title, message and callbacks when it appears.
        /// </summary>
        public void Confirm(string title, string message, Action agree, Action disagree = null) {           
            ConfirmWindowController windowController = (ConfirmWindowController)Hlp.GetController("id.window.confirm.action");
            windowController.Populate(title, message, agree, disagree);

            GameObject confirmWindow = Hlp.Windows.Factory("id.window.confirm.action");
            Hlp.Windows.Push(confirmWindow);
        }

        public void Popup(string title, string message, Action action = null) {
            PopupWindowController windowController = (PopupWindowController)Hlp.GetController("id.window.popup");
            windowController.Populate(title, message, action);

            GameObject confirmWindow = Hlp.Windows.Factory("id.window.popup");
            Hlp.Windows.Push(confirmWindow);
        }

        /// <summary>
        /// The bonus window's message is set before the push, and the coin effect plays at the same
        /// time.
        /// </summary>
        public void Bonus(int count) {
            PopupWindowController windowController = (PopupWindowController)Hlp.GetController("id.window.money.bonus");
            windowController.SetMessage(UIStr.Bonus(count));

            GameObject confirmWindow = Hlp.Windows.Factory("id.window.money.bonus");
            Hlp.Windows.Push(confirmWindow);

            Hlp.VFX.EmitCoinsFromBottomToHUD();
        }

        public void Flash(string message) {
            GameObject notyIstance = Instantiate(boxFlashMsg);
            // Passing false keeps the prefab's local layout under the list. Sibling index 0 places
            // the newest notice first.
            notyIstance.transform.SetParent(layerFlashList.transform, false);
            notyIstance.transform.SetSiblingIndex(0);

            FlashMessage noty = notyIstance.GetComponent<FlashMessage>();
            noty.Init(message);
        }

        /// <summary>
        /// Uses the same list and ordering as Flash, but with the private-message prefab and the
        /// sender's data.
        /// </summary>
        public void Private(Newtonsoft.Json.Linq.JObject model, string avatar, string message) {
            GameObject notyIstance = Instantiate(boxFlashPrivateMsg);
            notyIstance.transform.SetParent(layerFlashList.transform, false);
            notyIstance.transform.SetSiblingIndex(0);

            FlashPrivateMessage noty = notyIstance.GetComponent<FlashPrivateMessage>();
            noty.Init(model, avatar, message);
        }

        public void ClearUnreadChatPM() {
            GeneralWindowController windowController = (GeneralWindowController)Hlp.GetController("id.window.general");
            windowController.unreadPmCounter.Clear();
        }

        /// <summary>
        /// Reaches the gameplay content through the general window and clears its own counter,
        /// separate from the chat counter.
        /// </summary>
        public void ClearUnreadGamePM() {
            GeneralWindowController generalWindow = (GeneralWindowController)Hlp.GetController("id.window.general");
            ContentGamePlay gameplayContentGame = (ContentGamePlay)generalWindow.GetContent("id.content.gameplay");
            gameplayContentGame.unreadPMCounter.Clear();
        }

        /// <summary>
        /// Adds exactly one to the general window's PM counter.
        /// </summary>
        public void AddUnreadChatPM(Newtonsoft.Json.Linq.JObject args = null) {
            GeneralWindowController windowController = (GeneralWindowController)Hlp.GetController("id.window.general");
            windowController.unreadPmCounter.Add(1);
        }

        public void AddUnreadGamePM(Newtonsoft.Json.Linq.JObject args = null) {
            GeneralWindowController generalWindow = (GeneralWindowController)Hlp.GetController("id.window.general");
            ContentGamePlay gameplayContentGame = (ContentGamePlay)generalWindow.GetContent("id.content.gameplay");
            gameplayContentGame.unreadPMCounter.Add(1);
        }

        /// <summary>
        /// Int overload of the chat counter, for adding several unread messages at once.
        /// </summary>
        public void AddUnreadChatPM(int count) {
            GeneralWindowController windowController = (GeneralWindowController)Hlp.GetController("id.window.general");
            windowController.unreadPmCounter.Add(count);
        }

        public void AddUnreadMissions(int count) {
            GeneralWindowController windowController = (GeneralWindowController)Hlp.GetController("id.window.general");
            windowController.unreadMissionCounter.Add(count);
        }

        /// <summary>
        /// The session balance changes at once, while the HUD counter changes only when the
        /// transfer animation calls its finish action. For example, gold at 300 with amount -50
        /// sets the session to 250, plays the coin drop and shows the signed text, and the HUD is
        /// updated at the end.
        /// </summary>
        public void Goods(int type, int amount) {
            GeneralWindowController controller = (GeneralWindowController)Hlp.GetController("id.window.general");
            string amountStr = UIStr.SignedInt(amount);

            if (type == Constants.MTGold) {
                Sprite goldSprite = Hlp.Sprite(SpriteName.IconGold);

                Hlp.Session.SetGolds(Hlp.Session.GetGoldCount() + amount);

                if (amount > 0) {
                    Hlp.VFX.EmitCoinsFromBottomToHUD();
                } else {
                    Hlp.VFX.PlayCoinDownDrop();
                }

                Goods(goldSprite, amountStr, () => {
                    controller.AddGolds(amount);
                });
            } else if (type == Constants.MTDiamond) {
                Sprite emeraldSprite = Hlp.Sprite(SpriteName.IconEmerald);

                Hlp.Session.SetDiamonds(Hlp.Session.GetDiamondCount() + amount);

                // Emeralds play an effect only for a positive amount; a negative one plays
                // nothing.
                if (amount > 0) {
                    Hlp.VFX.EmitEmeraldsFromBottomToHUD();
                }

                Goods(emeraldSprite, amountStr, () => {
                    controller.AddEmeralds(amount);
                });
            } else if (type == Constants.MTSubscribe) {
                Hlp.Session.SetVIP(true);

                Sprite vipSprite = Hlp.Sprite(SpriteName.IconVIP);

                string msgTpl = Hlp.Plural(amount, "id.str_5.mounth");

                amountStr = Hlp.i18n(msgTpl, amount.ToString());

                Goods(vipSprite, amountStr, null);
            }
        }

        /// <summary>
        /// Each call creates its own animator under the FX layer, so several transfers can run at
        /// once.
        /// </summary>
        public void Goods(Sprite sprite, string msg, Action finishAction) {
            GameObject goods = Instantiate(goodsAnimator);
            goods.transform.SetParent(layerFXParent.transform, false);

            TransferAnimator transfer = goods.GetComponent<TransferAnimator>();
            transfer.Init(sprite, msg, finishAction);
        }

        /// <summary>
        /// Wraps Popup in a coroutine so it can be queued through RunSafe.
        /// </summary>
        public IEnumerator TS_Popup(string title, string message) {
            Popup(title, message, null);

            yield return null;
        }

        /// <summary>
        /// Hands the coroutine to UnityMainThreadDispatcher's queue, so code running outside
        /// Unity's main thread can still update scene objects.
        /// </summary>
        public void RunSafe(IEnumerator action) {
            UnityMainThreadDispatcher.Instance().Enqueue(action);
        }

        /// <summary>
        /// Resets the event manager, window caches and session before reopening the root window, so
        /// the new root starts with a fresh session and no old listeners.
        /// </summary>
        public void ResetScene() {
            Hlp.BioApp.GetEventManager().Reset();
            Hlp.Windows.ClearCaches();
            Hlp.Session.Clean();

            OpenWindow(rootWindowID);
            Hlp.Callback.StartGameEvent();
        }

        void OnApplicationQuit() {
            // Disconnects only when the application object already exists.
            if (BioApplication.IsInstantiated()) {
                BioApplication.Instance().GetNetwork().Disconnect();
            }
        }

        /// <summary>
        /// Only the first attempt opens the auto-enter window; each call, including repeats, asks
        /// the network to connect.
        /// </summary>
        public IEnumerator Reconnect() {
            Debug.Log("Try to RECONNECT");

            if (inConnectionResume == false) {
                inConnectionResume = true;

                OpenWindow("id.window.auto.enter");
            }

            Fenrelio.Net.Network network = BioApplication.Instance().GetNetwork();
            network.Connect();

            yield return null;
        }

        /// <summary>
        /// Does nothing unless a Reconnect is pending. It then pops the top window, which is the
        /// auto-enter window if nothing was pushed since, and logs in again with the stored method,
        /// using the login window controller as the listener. The standard method reads
        /// GetUsername, while DoLogin stores SetLastUsername.
        /// </summary>
        public IEnumerator Connected() {
            if (inConnectionResume) {
                CloseWindow();
                inConnectionResume = false;

                if(Hlp.Session.IsLogin()) {
                    LoginWindowController windowController = (LoginWindowController)Hlp.GetController("id.window.login");

                    if(Hlp.Session.GetLoginMethod() == Constants.LMStandart) {
                        Hlp.Request.DoLogin(windowController, Hlp.Session.GetUsername(), Hlp.Session.GetLastPassword());
                    } else if(Hlp.Session.GetLoginMethod() == Constants.LMAnonym) {
                        Hlp.Request.DoLoginAnonym(windowController);
                    } else if (Hlp.Session.GetLoginMethod() == Constants.LMSocial) {
                        Hlp.Request.DoLoginSocial(windowController, Hlp.Session.GetLastSocial());
                    }
                }
            }

            yield return null;
        }

        public bool IsInConnection() {
            return inConnectionResume;
        }

        /// <summary>
        /// Adds the newest entry at the top, then keeps only the first 2000 characters, so the
        /// oldest text is cut from the bottom.
        /// </summary>
        protected IEnumerator AddDevData(string msg) {
            debugInfoCnt++;
            
            textDevMsg.text = debugInfoCnt + ") " + msg.Trim() + "\n" + textDevMsg.text;
            int charCount = Mathf.Min(2000, textDevMsg.text.Length);
            textDevMsg.text = textDevMsg.text.Substring(0, charCount);

            yield return null;
        }
        
        /// <summary>
        /// Routed through RunSafe so it can be called from off the main thread, since it updates a
        /// Text component.
        /// </summary>
        public void DeveloperData(string msg) {
            if (EnabledDebugMode == false) {
                return;
            }

            RunSafe(AddDevData(msg));
        }

        /// <summary>
        /// Destroy is deferred to the end of the frame, so looping over the transform while calling
        /// it is fine, but the children still exist until then.
        /// </summary>
        public void ClearChilds(GameObject parentGameObject) {
            foreach (Transform child in parentGameObject.transform) {
                Destroy(child.gameObject);
            }
        }
    }
}
