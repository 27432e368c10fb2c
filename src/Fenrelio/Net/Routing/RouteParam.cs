namespace Fenrelio.Net.Routing
{
	/// <summary>
	/// Все возможные параметры маршрутизации
	/// </summary>
	public enum RouteParam
	{
		/// <summary>
		/// Тип команды
		/// </summary>
		Command,

		/// <summary>
		/// Действие команды
		/// </summary>
		Action
	};
}
