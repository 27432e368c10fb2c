/*
 * Defines internal command-area names; lowercased, each is the first segment of matching
 * CommandActions values, e.g. "Cash" for "cash.list".
 */
namespace Fenrelio.Net.Command.Enum
{
	/// <summary>
	/// Все возможные типы команд (константы)
	/// </summary>
	static class CommandTypes
	{
		public const string Client = "Client";
		public const string Chat = "Chat";
		public const string User = "User";
		public const string Chess = "Chess";
		public const string Feedback = "Feedback";
		public const string Option = "Option";
		public const string Friends = "Friends";
		public const string Shop = "Shop";
		public const string Cash = "Cash";
	}
}
