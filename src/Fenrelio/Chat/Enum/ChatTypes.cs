namespace Fenrelio.Chat.Enum
{
	/// <summary>
	/// Типы чатов (константы)
	/// </summary>
	static class ChatTypes
	{
		/// <summary>
		/// Общий чат
		/// </summary>
		public const int Global = 1;

		/// <summary>
		/// Групповой чат
		/// </summary>
		public const int Group = 2;

		/// <summary>
		/// Приватный чат
		/// </summary>
		public const int Private = 3;
	}
}
