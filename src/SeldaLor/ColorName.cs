/*
 * Lists 22 named color slots, numbered 0 to 21 in order, which ColorInfo pairs with Unity Colors;
 * inserting a member renumbers all later ones.
 */
namespace SeldaLor
{
	public enum ColorName
	{
		White,
		Apply,
		Cancel,
		DefaultButton,
		PopupBackground,
		OwnBubble,
		FriendBubble,
		AvatarBackground,
		HistoryNew,
		HistoryProccess,
		HistoryAccepted,
		HistorySuccess,
		HistoryFail,
		DayColorBgEmpty,
		DayColorBgStandart,
		DayColorBgActive,
		DayColorTxtEmpty,
		DayColorTxtStandart,
		DayColorTxtActive,
		DayColorBgWeek,
		DayColorTxtWeek,
		SelectedFooterText,
	}

}
