using System;
using System.Collections.Generic;
using System.Reflection;

using Fenrelio.Net.Command;
using Newtonsoft.Json.Linq;

namespace Fenrelio.Net.Routing
{
	/// <summary>
	/// Маршрут для обработки сообщений.
	/// </summary>
	public class Route
	{

        /// <summary>
        ///  Список действий.
        /// </summary>
        private Dictionary<string, MethodInfo> actions;

        /// <summary>
        ///  Тип обработчика сообщений.
        /// </summary>
        private Type type;

        /// <summary>
        ///  Экземпляр обработчика сообщений.
        /// </summary>
        private object instance;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="command">Имя команды</param>
        public Route(string command) 
        {
            // The class is found by name, so a command "chess" resolves to
            // Fenrelio.Net.Command.CommandChess; renaming a Command class or moving it out of this
            // namespace breaks its route.
            this.type = Type.GetType("Fenrelio.Net.Command.Command"  + command);
            // One handler instance is created per command and is shared by every action routed to
            // it.
            this.instance = Activator.CreateInstance(this.type);

            this.actions = new Dictionary<string, MethodInfo> ();
        }


        /// <summary>
        /// Добавить действие к маршруту.
        /// </summary>
        /// <param name="action">Имя действия</param>
        public void Add(string action) 
        {
            // Registering the same action twice is ignored, so the first lookup result is kept.
            if (!this.actions.ContainsKey (action)) 
            {
                // An action "Move" binds to the public method ActionMove; if no such method
                // exists, null is stored here and the failure only shows up when that action is
                // invoked.
                MethodInfo methodInfo = this.type.GetMethod ("Action" + action);
                this.actions.Add (action, methodInfo);
            }
        }


        /// <summary>
        /// Получить ссыдку на метод.
        /// </summary>
        /// <param name="action">Имя действия</param>
        /// <returns>Ссылка на метод</returns>
        public MethodInfo GetMethod (string action) 
        {
            // Only actions registered through Router.Register are known; a reply with any other
            // action throws here.
            if (!this.actions.ContainsKey (action))
                throw new Exception ("Unknown action " + action);
            return this.actions [action];
        }

        /// <summary>
        /// Получить ссылку на объект обработчика.
        /// </summary>
        /// <returns>Обработчик сообщений</returns>
        public object GetInstance() 
        {
            return this.instance;
        }
    }
}
