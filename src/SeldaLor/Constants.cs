/*
 * Holds the client's shared literal values: locale resource ids for error, success and interface
 * text, integer codes for server results, money types and game states, JSON property names, window
 * and content ids, and a few tuning numbers. Errors turns result codes into popups by pairing
 * title and description keys. Hlp.GetController looks windows up by the IW ids, and DeveloperBar
 * builds fake transfers with the MT values. The month and weekday arrays hold resource ids indexed
 * from zero, January and Sunday first: a month number needs one subtracted, while a DayOfWeek
 * value can index the weekday arrays directly. Several groups reuse the same small integers, so a
 * value means something only next to the group it was read for.
 */
using ChessDotNet;
using UnityEngine;

namespace SeldaLor
{
    /// <summary>
    /// Most members are compile-time const. The culture arrays and the HUD, emitter and order-state
    /// fields are static fields instead, so they are set when the class is first used and can be
    /// reassigned at run time.
    /// </summary>
    public static class Constants
    {
        // constants/error_type
        public const string ETUnknown = "id.error.title.unknown";
        /// <summary>
        /// Title keys (ET) and description keys (ED) are locale ids, not display text. Errors
        /// passes each one through Hlp.i18n before showing a popup, so the popup shows whatever the
        /// locale table returns for that id.
        /// </summary>
        public const string ETRegistration = "id.error.title.registration";
        public const string ETLogin = "id.error.title.login";
        public const string ETBadBalance = "id.error.title.balance";
        public const string ETPurchase = "id.error.title.purchase";
        public const string ETPurchasePaymentDeclined = "id.error.title.payment.declined";
        public const string ETProductUnavailable = "id.error.title.product.unavail";
        public const string ETShop = "id.error.title.shop";
        public const string ETUserBusy = "id.error.title.user.busy";
        public const string ETError = "id.error.title.error";
        /// <summary>
        /// Errors.ProccessError pairs this description with ETRegistration when the result is
        /// ECRegistrationNotUnique. Several of the other ED keys pair with an ET key in the same
        /// way.
        /// </summary>
        public const string EDRegistrationNotUnique = "id.error.description.registration.not.unique";
        public const string EDLoginNotFound = "id.error.description.login.not.found";
        public const string EDUnknown = "id.error.description.unknown";
        public const string EDBadBalance = "id.error.description.balance";
        public const string EDPurchase = "id.error.description.purchase";
        public const string EDShop = "id.error.description.shop";
        public const string EDUserBusy = "id.error.description.user.busy";
        public const string EDPurchasePaymentDeclined = "id.error.description.payment.declined";
        public const string EDProductUnavailable = "id.error.description.product.unavail";
        /// <summary>
        /// The EDClient keys suit Errors.ValidateEmpty and ValidateMatch, which add the given key
        /// to a list. Errors.Render then translates each entry and joins the entries with newlines
        /// under one translated title.
        /// </summary>
        public const string EDClientRegistrationUsernameEmpty = "id.error.description.client.registration.username.empty";
        public const string EDClientRegistrationEmailEmpty = "id.error.description.client.registration.email.empty";
        public const string EDClientRegistrationPasswordEmpty = "id.error.description.client.registration.password.empty";
        public const string EDClientRegistrationPasswordConfirmEmpty = "id.error.description.client.registration.password.confirm.empty";
        public const string EDClientRegistrationPasswordConfirmNotMatch = "id.error.description.client.registration.password.confirm.not.match";
        public const string EDClientLoginUsernameEmpty = "id.error.description.client.login.username.empty";
        public const string EDClientLoginPasswordEmpty = "id.error.description.client.login.password.empty";
        public const string EDInvalidAmount = "id.error.invalid.amount";

        // constants/error_code
        public const int ECNone = 0;
        /// <summary>
        /// Errors.Detect treats any result other than ECNone as an error. ECDatabaseError and
        /// ECNoData have no case of their own in ProccessError, so they fall to the ETUnknown and
        /// EDUnknown popup.
        /// </summary>
        public const int ECDatabaseError = 10;
        public const int ECRegistrationNotUnique = 11;
        /// <summary>
        /// The values are not in numeric order. When adding a code, check every existing value in
        /// this group: two equal codes used as case labels in ProccessError would not compile.
        /// </summary>
        public const int ECLoginNotFound = 5;
        public const int ECNoData = 6;
        /// <summary>
        /// ECNotEnoughFunds and ECNotEnoughFundsPurchase share one case in ProccessError, so either
        /// 22 or 42 shows the same balance popup.
        /// </summary>
        public const int ECNotEnoughFunds = 22;
        public const int ECUserBusy = 23;
        public const int ECNotEnoughFundsPurchase = 42;

        // constants/result_code
        public const int SCSuccessCode = 0;

        // constants/response_key
        public const string RKResult = "result";
        /// <summary>
        /// RK strings are JSON property names used on JObject messages. Errors.Detect reads the
        /// result field under RKResult and casts it straight to int on every call.
        /// </summary>
        public const string RKUsersCount = "users_count";
        public const string RKData = "data";
        public const string RKMarks = "marks";
        public const string RKId = "id";
        public const string RKIdOpponent = "id_opponent";
        public const string RKIdGame = "id_game";
        public const string RKGameChat = "game_chat";
        public const string RKBet = "bet";
        /// <summary>
        /// Each RK value must match the server's property name exactly, spelling included, because
        /// JObject lookups by name are exact and case-sensitive.
        /// </summary>
        public const string RKAvailable = "is_avaible";
        public const string RKFee = "fee";
        public const string RKFeeVip = "fee_vip";
        public const string RKUserFee = "user_fee";
        public const string RKBetType = "bet_type";
        /// <summary>
        /// Several id fields differ only by prefix or suffix (id, id_user, id_opponent, id_game),
        /// so pick the constant for the field the message actually carries.
        /// </summary>
        public const string RKUserId = "id_user";
        public const string RKUsername = "username";
        public const string RKUsers = "users";
        public const string RKCreated = "created";
        public const string RKRating = "rating";
        public const string RKLevel = "level";
        public const string RKMinTime = "min_time";
        public const string RKGameTime = "game_time";
        public const string RKTime = "time";
        public const string RKTimeUser = "time_user";
        public const string RKVip = "vip";
        public const string RKGoldCount = "gold_count";
        public const string RKDiamondsCount = "diamond_count";
        public const string RKAge = "age";
        public const string RKCountryId = "id_country";
        public const string RKCountryStr = "country_str";
        public const string RKMessage = "message";
        public const string RKCount = "count";
        public const string RKCityStr = "city_str";
        public const string RKRank = "rank";
        public const string RKStatus = "status";
        public const string RKTurn = "turn";
        public const string RKSide = "side";
        public const string RKBoard = "board";
        public const string RKMove = "move";
        public const string RKMoves = "moves";
        /// <summary>
        /// RKMyTime holds the same string as RKTimeUser, so both read the same field. The
        /// opponent's clock is under RKEnemyTime.
        /// </summary>
        public const string RKMyTime = "time_user";
        public const string RKEnemyTime = "time_opp";
        public const string RKReputation = "reputation";
        public const string RKCountryFlag = "country_flag";
        public const string RKFlag = "flag";
        public const string RKAvatar = "avatar";
        public const string RKWhiteWins = "wh_wins";
        public const string RKBlackWins = "bl_wins";
        public const string RKDiffRating = "d_rating";
        public const string RKDiffXp = "d_xp";
        public const string RKWinnerBonus = "winner_bonus";
        public const string RKWinner = "winner";
        public const string RKHaveGame = "have_game";
        /// <summary>
        /// DeveloperBar writes the literal names amount and amount_type, which equal RKAmount and
        /// RKAmountType. Its fake transfer payloads therefore carry the same fields as payloads
        /// built with these constants.
        /// </summary>
        public const string RKAmountType = "amount_type";
        public const string RKAmount = "amount";
        public const string RKKey = "key";
        public const string RKValue = "value";
        public const string RKOptionSound = "sound";
        public const string RKOptionMoveClick = "move_click";
        public const string RKOptionMoveDragAndDrop = "move_drag_and_drop";
        public const string RKOptionPromotionToQueen = "promotion_to_queen";
        public const string RKOptionThemeFigure = "theme_figure";
        public const string RKOptionThemeBoard = "theme_board";
        public const string RKItemCount = "item_cnt";
        public const string RKIsFriend = "is_friend";
        public const string RKFirstName = "name";
        public const string RKSurname = "surname";
        public const string RKBirthDay = "birthday";
        public const string RKSex = "male";
        public const string RKEmail = "email";
        public const string RKAbout = "about";
        public const string RKWins = "wins";
        public const string RKLosses = "loses";
        public const string RKDraws = "draws";
        public const string RKRequestId = "request_id";
        public const string RKReceiverId = "id_receiver";
        public const string RKSenderId = "id_sender";
        public const string RKOnlineCount = "online_cnt";
        public const string RKCountryCount = "country_cnt";
        public const string RKGamesCount = "games_cnt";
        public const string RKPosition = "position";
        public const string RKVirtualPosition = "virtual_position";
        public const string RKVirtualHot = "virtual_hot";
        public const string RKImage = "image";
        public const string RKLabelCount = "label_count";
        public const string RKLabelPrice = "label_price";
        public const string RKProductId = "product_id";
        public const string RKProductType = "product_type";
        public const string RKProductCount = "product_count";
        public const string RKPriceType = "price_type";
        public const string RKPriceSum = "price_sum";
        public const string RKIsExternal = "is_external";
        public const string RKLocaleId = "cl_i18n_id";
        public const string RKLocaleCode = "cl_i18n_code";
        public const string RKCode = "code";
        public const string RKTitle = "title";
        public const string RKOrderType = "order_type";
        public const string RKEventName = "event_name";
        public const string RKUserCount = "user_count";
        public const string RKMissionCount = "mission_count";
        public const string RKTimeLeft = "time_left";
        public const string RKBonusType = "bonus_type";
        public const string RKBonusAmount = "bonus_amount";
        /// <summary>
        /// RKName holds the same string as RKFirstName, so either constant addresses the same
        /// property.
        /// </summary>
        public const string RKName = "name";
        public const string RKGoldAdded = "gold_added";
        public const string RKMsgCount = "msg_count";

        // constants/success_type
        public const string STRegistration = "id.success.title.registration";
        /// <summary>
        /// The success keys split into a title (ST) and a description (SD), the same split the
        /// error keys use.
        /// </summary>
        public const string STLogin = "id.success.title.login";

        // constants/success_type
        public const string SDRegistration = "id.success.description.registration";
        public const string SDLogin = "id.success.description.login";

        // constants/money_type
        public const int MTGold = 1;
        /// <summary>
        /// Money types are the integers written into amount_type. DeveloperBar sends MTGold with
        /// -100 and MTDiamond with +100 to simulate transfers.
        /// </summary>
        public const int MTDiamond = 2;
        public const int MTSubscribe = 3;
        public const int MTRealCash = 4;
        public const int MTExpirience = 5;

        // constants/callback_type
        public const int CTAccept = 1;
        /// <summary>
        /// CTAccept and CTCancel start at 1, so a value of 0 matches neither.
        /// </summary>
        public const int CTCancel = 2;

        // constants/order_state
        public const int OSNew = 1;
        /// <summary>
        /// Order states run from OSNew to OSDeleted as 1 to 4. OrderStateFree and OrderStateBusy at
        /// the end of the class also use 1 and 2, so compare each value only with the group it came
        /// from.
        /// </summary>
        public const int OSBlocked = 2;
        public const int OSUnblocked = 3;
        public const int OSDeleted = 4;

        // constants/order_type
        public const int OTNormal = 0;
        /// <summary>
        /// OTNormal is 0, the default for an int, so an order type that was never assigned compares
        /// equal to it.
        /// </summary>
        public const int OTOffer = 1;
        public const int OTRevenge = 2;

        // constants/online_status
        public const int RSAll = -1;
        /// <summary>
        /// RSAll is -1, outside the offline and online pair, so it equals neither single status.
        /// </summary>
        public const int RSOffline = 0;
        public const int RSOnline = 1;

        // constants/finish_state
        public const int FSCheckMate = 1;
        /// <summary>
        /// Finish states start at 1, so 0 is not one of them.
        /// </summary>
        public const int FSDraw = 2;
        public const int FSTimeOut = 3;
        public const int FSCanceled = 4;
        public const int FSResigned = 5;


        // constants/window_name
        public const string IWLogin = "id.window.login";
        public const string IWRegistration = "id.window.registration";
        /// <summary>
        /// Window ids are the keys passed to WindowsManager through Hlp.GetController.
        /// Hlp.GeneralContentEquals looks up IWGeneral this way and casts the result to
        /// GeneralWindowController.
        /// </summary>
        public const string IWGeneral = "id.window.general";
        public const string IWNewGame = "id.window.new.game";
        public const string IWPopup = "id.window.popup";
        public const string IWJoin = "id.window.join.confirm";
        public const string IWFinish = "id.window.finish";
        public const string IWAutoEnter = "id.window.auto.enter";
        public const string IWPromotion = "id.window.promotion";
        public const string IWExitGame = "id.window.exit";
        public const string IWBattleActions = "id.window.battle.actions";
        public const string IWReplayActions = "id.window.replay.actions";
        public const string IWConfirmAction = "id.window.confirm.action";
        public const string IWFeedback = "id.window.feedback";
        public const string IWSettings = "id.window.settings";
        public const string IWFriends = "id.window.friends";
        public const string IWProfileBox = "id.window.profile.box";
        public const string IWProfileBoxMini = "id.window.profile.box.mini";
        public const string IWPrivateMessages = "id.window.private.messages";
        public const string IWChat = "id.window.chat";
        public const string IWShop = "id.window.shop";
        public const string IWShopSuccess = "id.window.buy.success";
        public const string IWMoneyBonus = "id.window.money.bonus";
        public const string IWSubscription = "id.window.subscription";
        public const string IWSelling = "id.window.selling";
        public const string IWChecklist = "id.window.checklist";
        public const string IWAchieves = "id.window.achieves";

        /// <summary>
        /// Content ids name panels inside a window. Hlp.GeneralContentEquals passes one to the
        /// general window controller's GetContent and compares that panel's GameObject with the
        /// current content.
        /// </summary>
        public const string ICGame = "id.content.game";
        public const string ICNewGame = "id.content.new.game";
        public const string ICProfile = "id.content.profile";
        public const string ICCommunity = "id.content.community";
        public const string ICRatings = "id.content.ratings";
        public const string ICOwnership = "id.content.ownership";
        public const string ICGameplay = "id.content.gameplay";
        public const string ICEnemyProfile = "id.content.enemy.profile";
        public const string ICFriends = "id.content.friends";
        public const string ICAllPlayers = "id.content.all.players";
        public const string ICOnlinePlayers = "id.content.online.players";
        public const string ICReplays = "id.content.replays";
        public const string ICEditProfile = "id.content.edit.profile";
        public const string ICOnlineGames = "id.content.online.games";

        // constants/new_game
        public const int NCOrderItems = 8;
        /// <summary>
        /// The rating range from NCMinRating to NCMaxRating in steps of NCRatingIncrement gives
        /// (3000 - 1000) / 100 + 1 = 21 values.
        /// </summary>
        public const int NCMaxRating = 3000;
        public const int NCMinRating = 1000;
        public const int NCMaxTime = 60;
        public const int NCMinTime = 1;
        /// <summary>
        /// The time range in steps of NCTimeIncrement gives (60 - 1) / 1 + 1 = 60 values.
        /// </summary>
        public const int NCTimeIncrement = 1;
        public const int NCRatingIncrement = 100;

        // constants/common
        public const int NCMovesInPack = 5;

        // constants/audio_clip
        public const int ACListenOn = 1;
        /// <summary>
        /// ACListenOn is 1 and ACListenOff is 0, the usual int form of true and false.
        /// </summary>
        public const int ACListenOff = 0;

        // constants/transition_enabled
        public const bool ACTransitions = false;

        // constants/finish_delay
        public const float ACFinishDelay = 1.5f;

        // constants/request_state
        public const int ACRequestSend = 0;
        /// <summary>
        /// Request states are 0 for send, 1 for agree and 2 for cancel, so an int left at its
        /// default reads as the send state.
        /// </summary>
        public const int ACRequestAgree = 1;
        public const int ACRequestCancel = 2;

        // constants/request_owner
        public const int ACGameReplay = 0;
        /// <summary>
        /// ACGameReplay and ACGameResult reuse 0 and 1 from the request states above, so an owner
        /// value and a state value cannot be told apart by number alone.
        /// </summary>
        public const int ACGameResult = 1;

        // константы минимальных значений для вывода средств
        public const int ACMinPayout = 250;

        // constants/resource_name
        public const string R_ITEM_TIME = "id.str.item.time";
        /// <summary>
        /// If one of these ids is passed to Hlp.Plural, .0 through .4 are appended to it. For
        /// example, R_ENEMY_SEARCH is looked up as id.str_5.enemy.search.0 to
        /// id.str_5.enemy.search.4.
        /// </summary>
        public const string R_ENEMY_SEARCH = "id.str_5.enemy.search";
        public const string R_AGE = "id.str_5.age";
        public const string R_USER_BATTLE_INFO = "id.str.user.battle.info";
        public const string R_DISCONNECTED = "id.str.disconnected";
        public const string R_TOO_MANY_LOGINS = "id.str.too.many.logins";
        public const string R_PAGE_FROM_PAGES = "id.str.page.from.pages";
        public const string R_LEVEL_NUM = "id.str.level.num";
        public const string R_LEVEL_NEXT_NUM = "id.str.level.next.num";
        /// <summary>
        /// R_YEAR and R_YEAR_ONE are separate ids: the first is in the id.str_5 family, the second
        /// is a plain id.str key.
        /// </summary>
        public const string R_YEAR = "id.str_5.year";
        public const string R_MOUNTH = "id.str_5.mounth";
        public const string R_DAY = "id.str_5.day";
        public const string R_HOUR = "id.str_5.hour";
        public const string R_MINUTE = "id.str_5.minute";
        public const string R_REQUEST_DRAW = "id.str.request.draw";
        public const string R_REQUEST_DRAW_QUERY = "id.str.request.draw.query";
        public const string R_REQUEST_RESIGN = "id.str.request.resign";
        public const string R_REQUEST_RESIGN_QUERY = "id.str.request.resign.query";
        public const string R_REQUEST_ABORT = "id.str.request.abort";
        public const string R_REQUEST_ABORT_QUERY = "id.str.request.abort.query";
        /// <summary>
        /// Each request message has a plain form and a form with the cli suffix, giving six pairs
        /// across draw, abort and resign and their queries.
        /// </summary>
        public const string R_REQUEST_DRAW_CLI = "id.str.request.draw.cli";
        public const string R_REQUEST_DRAW_QUERY_CLI = "id.str.request.draw.query.cli";
        public const string R_REQUEST_ABORT_CLI = "id.str.request.abort.cli";
        public const string R_REQUEST_ABORT_QUERY_CLI = "id.str.request.abort.query.cli";
        public const string R_REQUEST_RESIGN_CLI = "id.str.request.resign.cli";
        public const string R_REQUEST_RESIGN_QUERY_CLI = "id.str.request.resign.query.cli";
        public const string R_REQUEST_REJECTED = "id.str.request.rejected";
        public const string R_REQUEST_ACCEPTED = "id.str.request.accepted";
        /// <summary>
        /// Result strings come in several forms: win or lose for the local player, white or black
        /// won by color, and resigned with separate enemy and you forms.
        /// </summary>
        public const string R_YOU_ARE_WIN = "id.str.you.are.win";
        public const string R_YOU_ARE_LOSE = "id.str.you.are.lose";
        public const string R_DRAW = "id.str.draw";
        public const string R_WHITE_WON = "id.str.white.won";
        public const string R_BLACK_WON = "id.str.black.won";
        public const string R_WHITE = "id.str.white";
        public const string R_BLACK = "id.str.black";
        public const string R_TIME_IS_LOST = "id.str.time.is.lost";
        public const string R_CHECKMATED = "id.str.checkmated";
        public const string R_RESIGNED = "id.str.resigned";
        public const string R_RESIGNED_ENEMY = "id.str.resigned.enemy";
        public const string R_RESIGNED_YOU = "id.str.resigned.you";
        public const string R_FEEDBACK_ACCEPTED = "id.str.feedback.accepted";
        public const string R_MAIL = "id.str_2.mail";
        public const string R_MALE = "id.str.male";
        public const string R_FEMALE = "id.str.female";
        public const string R_CONFIRM_PURCHASE_TITLE = "id.str.title.confirm.buy";
        public const string R_CONFIRM_PURCHASE_DESCRIPTION = "id.str.description.confirm.buy";
        public const string R_GOLD = "id.str.gold";
        public const string R_EMERALDS = "id.str.emeralds";
        public const string R_SUBSCRIPTION = "id.str.subscription";
        public const string R_BET = "id.str.bet";
        public const string R_BET_WIN = "id.str.bet.win";
        public const string R_BET_WIN_VIP = "id.str.bet.win.vip";
        public const string R_BONUS = "id.str.bonus";
        public const string R_OFFER = "id.str.offer";
        public const string R_REVENGE = "id.str.revenge";
        public const string R_NORM_ATTACK = "id.str.normal.attack";
        public const string R_ALL = "id.str.all";
        public const string R_ALL_TIME = "id.str.all.time";
        public const string R_WEEK = "id.str.week";
        public const string R_MONTH = "id.str.month";
        public const string R_YEAR_ONE = "id.str.year";
        public const string R_SAVED = "id.str.saved";
        public const string R_ACCEPTED = "id.str.accepted";
        public const string R_SELL_STATUS = "id.str_5.status";
        public const string R_DENIED = "id.str.denied";
        public const string R_ADD_FRIEND = "id.str.add.to.friends";
        public const string R_REMOVE_FRIEND = "id.str.rem.from.friends";
        public const string R_TODAY = "id.str.today";
        public const string R_YESTERDAY = "id.str.yesterday";
        public const string R_FRIEND_REMOVED = "id.str.friend.removed";
        public const string R_FRIEND_ADDED = "id.str.friend.added";
        public const string R_VOTE_ACCEPTED = "id.str.vote.accepted";
        public const string R_DIAGRAM_READY = "id.str.diagram.ready";

        public const string R_MOVE_BEST = "id.str.moves.best";
        public const string R_MOVE_GOOD = "id.str.moves.good";
        public const string R_MOVE_WEAK = "id.str.moves.weak";
        public const string R_MOVE_BAD = "id.str.moves.bad";
        public const string R_CALC_RESULT = "id.str.calc.result";
        public const string R_READY = "id.str.ready";

        public const string R_LIST_EMPTY = "id.str.list.is.empty";
        public const string R_LIST_FINISHED = "id.str.list.is.finished";
        public const string R_MISSION_END = "id.str.mission.end";
        public const string R_TIME_LEFT = "id.str.time.left";

        public const string R_MY_GAMES = "id.str.my.games";
        public const string R_GAMES = "id.str.games";
        public const string R_VIEWERS_TOTAL = "id.str.total.viewers";
        public const string R_VIEWERS_TOP = "id.str.top.viewers";


        // constants/month_name
        public static string[] cultureMonths = {
            "id.str.january",
            "id.str.february",
            "id.str.march",
            "id.str.april",
            "id.str.may",
            "id.str.june",
            "id.str.july",
            "id.str.august",
            "id.str.september",
            "id.str.october",
            "id.str.november",
            "id.str.december"
        };

        // constants/short_week_name
        public static string[] cultureShortWeekDays = {
            "id.str.sun",
            "id.str.mon",
            "id.str.tue",
            "id.str.wed",
            "id.str.thu",
            "id.str.fri",
            "id.str.sat"
        };

        // constants/week_name
        public static string[] cultureWeekDays = {
            "id.str.sunday",
            "id.str.monday",
            "id.str.tuesday",
            "id.str.wednesday",
            "id.str.thusday",
            "id.str.friday",
            "id.str.saturday"
        };

        // constants/initial_request_key
        public const int IRFriendsPopup = 1;
        /// <summary>
        /// Initial request keys reuse 1, 2 and 3 across the friends, profile, messages, rating,
        /// replays and game-view groups, so a key means something only together with the group it
        /// was chosen from.
        /// </summary>
        public const int IRFriendsContent = 2;
        public const int IRFriendsPM = 3;
        /// <summary>
        /// Profile keys run from 1 to 8. IRProfileSave and IRProfileSaveAvatarOnly are separate
        /// values, so code choosing between them compares exact numbers.
        /// </summary>
        public const int IRProfileOwn = 1;
        public const int IRProfileEnemyContent = 2;
        public const int IRProfileDialogue = 3;
        public const int IRProfileEnemyPopup = 4;
        public const int IRProfileFlash = 5;
        public const int IRProfileOwnEdit = 6;
        public const int IRProfileSave = 7;
        public const int IRProfileSaveAvatarOnly = 8;
        public const int IRMessagesChat = 1;
        public const int IRMessagesGame = 2;
        public const int IRRatingMain = 1;
        public const int IRRatingOnline = 2;
        public const int IRRatingAll = 3;
        public const int IRReplaysPast = 1;
        public const int IRReplaysOnline = 2;
        public const int IRGameReplayView = 1;
        public const int IRGameOnlineView = 2;

        // constants/url
        public const string HostName = "api-host.example";

        /// <summary>
        /// Each URL repeats the host written in HostName instead of being built from it, so
        /// changing the host means editing HostName and every URL string.
        /// </summary>
        public const string URLLocales = "https://api-host.example/api/locales";
        public const string URLCountries = "https://api-host.example/api/countries";
        public const string URLTranslation = "https://api-host.example/api/strings";
        public const string URLPurchaseValidation = "https://api-host.example/api/purchase";
        public const string URLOAuth = "https://api-host.example/api/oauth";
        public const string URLUpload = "https://api-host.example/api/upload";

        // constants/user_pref_names
        public const string UPLastUsername = "lastUsername";
        public const string UPLastPassword = "lastPassword";
        public const string UPRemember = "remember";

        // constants/platforms
        public const string PNAndroid = "Android";
        /// <summary>
        /// These platform labels are plain strings. Hlp.IsIos, IsWindowsPhone and IsAndroid test
        /// Application.platform directly and do not read them.
        /// </summary>
        public const string PNIPhone = "iOS";
        public const string PNWP8 = "WP8";

        // constants/login_mode
        public const int LMStandart = 0;
        /// <summary>
        /// Login modes start at LMStandart = 0, so an int left at its default means the standard
        /// mode.
        /// </summary>
        public const int LMAnonym = 1;
        public const int LMSocial = 2;

        // constants/social_networks
        public const string SPFacebook = "facebook";
        public const string SPVkontakte = "vkontakte";
        public const string SPMailRu = "mail.ru";

        // constants/ui_objects
        public static string HUDCoin = "HUDCoin";
        public static string HUDEmerald = "HUDEmerald";

        // constants/vfx
        public static float EmitterMoneyTime = 1.5f;
        /// <summary>
        /// The HUD names and emitter values are static fields rather than const, so any code that
        /// reads them later sees a value reassigned at run time.
        /// </summary>
        public static float EmitterMoneyArc = 20f;

        /// <summary>
        /// OrderStateFree is 1, and OrderStateBusy is derived as 1 + 1 = 2. Static fields
        /// initialize in textual order, so moving Busy above Free would compute it from Free's
        /// default 0 and give 1.
        /// </summary>
        public static int OrderStateFree = 1;
        public static int OrderStateBusy = OrderStateFree + 1;
    }
}
