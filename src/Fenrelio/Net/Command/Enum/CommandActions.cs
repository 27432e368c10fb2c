/*
 * Defines action names as internal string constants in dot-separated "area.verb" form. Most
 * actions come as a trio: a base name, then the same text with ".request" and then ".response"
 * appended. A few have only the base name, with no request or response variant: client.auth,
 * client.token, user.exit, chess.start, chess.finish and chess.result. Ignoring case, the first
 * segment of every value equals one of the CommandTypes constants, so "friends.append" pairs with
 * "Friends". No two constants share a value, so any string here maps back to exactly one constant.
 */
namespace Fenrelio.Net.Command.Enum
{
	/// <summary>
	/// Все возможные команды (константы)
	/// </summary>
	static class CommandActions
	{

		/// <summary>
		/// Worked example of the trio rule: "cash.list" plus ".request" gives "cash.list.request",
		/// and plus ".response" gives "cash.list.response".
		/// </summary>
		public const string CashList = "cash.list";
		public const string CashListRequest = "cash.list.request";
		public const string CashListResponse = "cash.list.response";

		/// <summary>
		/// Same area as the list group above; only the second segment, "order" versus "list", tells
		/// the two trios apart.
		/// </summary>
		public const string CashOrder = "cash.order";
		public const string CashOrderRequest = "cash.order.request";
		public const string CashOrderResponse = "cash.order.response";

		/// <summary>
		/// The get and set trios under "option" share their first segment, so telling them apart
		/// needs the whole string, not just the area.
		/// </summary>
		public const string OptionGet = "option.get";
		public const string OptionGetRequest = "option.get.request";
		public const string OptionGetResponse = "option.get.response";

		public const string OptionSet = "option.set";
		public const string OptionSetRequest = "option.set.request";
		public const string OptionSetResponse = "option.set.response";

		/// <summary>
		/// The only action under the "feedback" area, which pairs with CommandTypes.Feedback.
		/// </summary>
		public const string FeedbackAppend = "feedback.append";
		public const string FeedbackAppendRequest = "feedback.append.request";
		public const string FeedbackAppendResponse = "feedback.append.response";

		// Чат
		public const string ChatSend = "chat.send";
		/// <summary>
		/// The base "chat.send" sits on the line above, under the section heading; this line and
		/// the next add the suffixes to it.
		/// </summary>
		public const string ChatSendRequest = "chat.send.request";
		public const string ChatSendResponse = "chat.send.response";

		/// <summary>
		/// The verb "list" also appears under cash, chess and friends, so only the first segment
		/// separates "chat.list" from "cash.list".
		/// </summary>
		public const string ChatList = "chat.list";
		public const string ChatListRequest = "chat.list.request";
		public const string ChatListResponse = "chat.list.response";

		public const string ChatMessages = "chat.messages";
		public const string ChatMessagesRequest = "chat.messages.request";
		public const string ChatMessagesResponse = "chat.messages.response";

		/// <summary>
		/// Last trio in the chat area; all four chat trios follow the same base, request, response
		/// order.
		/// </summary>
		public const string ChatClear = "chat.clear";
		public const string ChatClearRequest = "chat.clear.request";
		public const string ChatClearResponse = "chat.clear.response";

		// Клиент
		public const string ClientAuth = "client.auth";
		/// <summary>
		/// Like client.auth above, this action has only a base value and no request or response
		/// variant.
		/// </summary>
		public const string ClientToken = "client.token";

		// Пользователь
		public const string UserRegister = "user.register";
		/// <summary>
		/// The base "user.register" is on the line above, under the heading; this and the next line
		/// extend it with the suffixes.
		/// </summary>
		public const string UserRegisterRequest = "user.register.request";
		public const string UserRegisterResponse = "user.register.response";

		public const string UserLogin = "user.login";
		public const string UserLoginRequest = "user.login.request";
		public const string UserLoginResponse = "user.login.response";

		public const string UserTransfer = "user.transfer";
		public const string UserTransferRequest = "user.transfer.request";
		public const string UserTransferResponse = "user.transfer.response";

		/// <summary>
		/// Stands alone with no suffixed variants, while "user.logout" just below has the full
		/// trio; the two values are distinct strings.
		/// </summary>
		public const string UserExit = "user.exit";

		public const string UserLogout = "user.logout";
		public const string UserLogoutRequest = "user.logout.request";
		public const string UserLogoutResponse = "user.logout.response";

		public const string UserProfile = "user.profile";
		public const string UserProfileRequest = "user.profile.request";
		public const string UserProfileResponse = "user.profile.response";

		// Шахматы
		public const string ChessCreate = "chess.create";
		/// <summary>
		/// The chess area holds the most groups; its first base value, "chess.create", is on the
		/// line above under the heading.
		/// </summary>
		public const string ChessCreateRequest = "chess.create.request";
		public const string ChessCreateResponse = "chess.create.response";

		public const string ChessAbort = "chess.abort";
		public const string ChessAbortRequest = "chess.abort.request";
		public const string ChessAbortResponse = "chess.abort.response";

		public const string ChessResign = "chess.resign";
		public const string ChessResignRequest = "chess.resign.request";
		public const string ChessResignResponse = "chess.resign.response";

		public const string ChessDraw = "chess.draw";
		public const string ChessDrawRequest = "chess.draw.request";
		public const string ChessDrawResponse = "chess.draw.response";

		public const string ChessCancel = "chess.cancel";
		public const string ChessCancelRequest = "chess.cancel.request";
		public const string ChessCancelResponse = "chess.cancel.response";

		public const string ChessOrders = "chess.orders";
		public const string ChessOrdersRequest = "chess.orders.request";
		public const string ChessOrdersResponse = "chess.orders.response";

		public const string ChessJoin = "chess.join";
		public const string ChessJoinRequest = "chess.join.request";
		public const string ChessJoinResponse = "chess.join.response";

		public const string ChessConfirm = "chess.confirm";
		public const string ChessConfirmRequest = "chess.confirm.request";
		public const string ChessConfirmResponse = "chess.confirm.response";

		public const string ChessDiagram = "chess.diagram";
		public const string ChessDiagramRequest = "chess.diagram.request";
		public const string ChessDiagramResponse = "chess.diagram.response";

		public const string ChessMove = "chess.move";
		public const string ChessMoveRequest = "chess.move.request";
		public const string ChessMoveResponse = "chess.move.response";

		/// <summary>
		/// These three chess actions have only base values, unlike the trios around them.
		/// </summary>
		public const string ChessStart = "chess.start";
		public const string ChessFinish = "chess.finish";
		public const string ChessResult = "chess.result";

		public const string ChessListen = "chess.listen";
		public const string ChessListenRequest = "chess.listen.request";
		public const string ChessListenResponse = "chess.listen.response";

		/// <summary>
		/// Same verb as "chat.list" and "cash.list" but a different area, so these strings never
		/// collide.
		/// </summary>
		public const string ChessList = "chess.list";
		public const string ChessListRequest = "chess.list.request";
		public const string ChessListResponse = "chess.list.response";

		/// <summary>
		/// The value uses "setrep", which is shorter than the constant's name, so the suffixed
		/// forms are "chess.setrep.request" and "chess.setrep.response".
		/// </summary>
		public const string ChessSetReputation = "chess.setrep";
		public const string ChessSetReputationRequest = "chess.setrep.request";
		public const string ChessSetReputationResponse = "chess.setrep.response";

		/// <summary>
		/// Built the same way as the set trio above, with "getrep" as the second segment.
		/// </summary>
		public const string ChessGetReputation = "chess.getrep";
		public const string ChessGetReputationRequest = "chess.getrep.request";
		public const string ChessGetReputationResponse = "chess.getrep.response";

		public const string ChessCommunity = "chess.community";
		public const string ChessCommunityRequest = "chess.community.request";
		public const string ChessCommunityResponse = "chess.community.response";

		public const string ChessRating = "chess.rating";  
		public const string ChessRatingRequest = "chess.rating.request";
		public const string ChessRatingResponse = "chess.rating.response";

		/// <summary>
		/// The second segment is a single word, "getbets", so the suffixed value is
		/// "chess.getbets.request".
		/// </summary>
		public const string ChessGetbets = "chess.getbets";
		public const string ChessGetbetsRequest = "chess.getbets.request";
		public const string ChessGetbetsResponse = "chess.getbets.response";

		/// <summary>
		/// Built the same way as the group above, with "getgame" as one word in the value.
		/// </summary>
		public const string ChessGetgame = "chess.getgame";
		public const string ChessGetgameRequest = "chess.getgame.request";
		public const string ChessGetgameResponse = "chess.getgame.response";

		public const string ChessWatchers = "chess.watchers";
		public const string ChessWatchersRequest = "chess.watchers.request";
		public const string ChessWatchersResponse = "chess.watchers.response";

		/// <summary>
		/// Last chess trio; after it the plural "friends" area begins.
		/// </summary>
		public const string ChessMissions = "chess.missions";
		public const string ChessMissionsRequest = "chess.missions.request";
		public const string ChessMissionsResponse = "chess.missions.response";

		// Друзья
		public const string FriendsList = "friends.list";
		/// <summary>
		/// The base "friends.list" is on the line above; the area name is plural, matching
		/// CommandTypes.Friends.
		/// </summary>
		public const string FriendsListRequest = "friends.list.request";
		public const string FriendsListResponse = "friends.list.response";

		public const string FriendsAppend = "friends.append";
		public const string FriendsAppendRequest = "friends.append.request";
		public const string FriendsAppendResponse = "friends.append.response";

		// Магазин 
		public const string ShopPurchase = "shop.purchase";
		/// <summary>
		/// The base "shop.purchase" is on the line above, under the heading, and this line extends
		/// it.
		/// </summary>
		public const string ShopPurchaseRequest = "shop.purchase.request";
		public const string ShopPurchaseResponse = "shop.purchase.response";

		/// <summary>
		/// Final trio; like every trio here, it is the base text followed by ".request" and
		/// ".response".
		/// </summary>
		public const string ShopProducts = "shop.products";
		public const string ShopProductsRequest = "shop.products.request";
		public const string ShopProductsResponse = "shop.products.response";
	}
}
