using System;
using System.Collections.Generic;
using static Hlp;


namespace Fenrelio.Net.Routing
{
    /// <summary>
    /// Маршрутизатор запросов.
    /// </summary>
	public class Router
	{
        /// <summary>
        /// Маршруты для запросов.
        /// </summary>
        public Dictionary<string, Route> routes;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
		public Router() 
        {
            this.routes = new Dictionary<string, Route> ();
        }
            
        /// <summary>
        /// Получить обработчик по имени команды.
        /// </summary>
        /// <param name="command">Имя комманды (chess, client, user и тд).</param>
        /// <returns>Класс/обработчик комманды.</returns>
        public object GetCommand(string command) 
        {
            Route route = this.GetRoute (command);
            return route.GetInstance ();
        }

        /// <summary>
        /// Получить маршрут по имени команды.
        /// </summary>
        /// <param name="command">Имя комманды (chess, client, user и тд).</param>
        /// <returns>Маршрут комманды.</returns>
        public Route GetRoute(string command) 
        {
            Route route;
            if (!this.routes.TryGetValue (command, out route))
                throw new Exception("Unknown command!");
            return route;
        }
            
        /// <summary>
        /// Зарегистрировать маршрут.
        /// </summary>
        /// <param name="routeString">Имя запроса</param>
        public void Register(string routeString) 
        {
            string[] parsed = Parse(routeString);

            string command = parsed[0];
            string action = parsed[1];

            Route route;

            // A Route is created once per command, on the first action registered for it; later
            // actions reuse that same instance.
            if (!this.routes.TryGetValue (command, out route)) {
                route = new Route (command);
                this.routes.Add (command, route);
            }

			route.Add(action);
        }
            
        /// <summary>
        /// Разобрать полученный маршрут.
        /// </summary>
        /// <param name="routeString">Маршрут</param>
        /// <returns>Маршрут разощранный</returns>
        public string[] Parse(string routeString) 
        {
            // A route string must have at least a command and an action separated by a dot, as in
            // "chess.move"; any parts after the second are returned but not used for routing.
            string[] parts = routeString.Split('.');
            if (parts.Length < 2)
                throw new Exception("Parsing error. Courrupted command line.");
            string command = parts [0];
            string action = parts [1];

            // The first letter is capitalised to match class and method names: "chess.getgame"
            // becomes "Chess" and "Getgame", which resolve to CommandChess.ActionGetgame. An empty
            // part, as in "chess.", makes Substring throw.
            command = command.Substring(0,1).ToUpper() + command.Substring(1);
            action = action.Substring(0,1).ToUpper() + action.Substring(1);

            parts[0] = command;
            parts[1] = action;

            return parts;
        }

        /// <summary>
        /// Выполнить полученный маршрут.
        /// </summary>
        /// <param name="routeString">Маршрут</param>
        /// <param name="args">Аргументы</param>
        public void Execute(string routeString, object[] args) 
        {
            string[] commands = this.Parse(routeString);

            string command = commands[0];
            string action = commands[1];

            // An unregistered command is only logged and dropped, but an unknown action on a known
            // command throws from GetMethod.
            if (!this.routes.ContainsKey(command)) 
            {
                Scene.DeveloperData("Unknown router command "+command);
                return;
            }

            var route = this.routes [command];
            var commandInstance = route.GetInstance();

            var info = route.GetMethod (action);
            // The args array must match the handler's signature; every Action method takes exactly
            // one JObject.
            info.Invoke (commandInstance, args);
        }
    }
}
