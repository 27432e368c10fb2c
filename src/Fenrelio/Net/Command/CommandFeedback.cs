using UnityEngine.EventSystems;
using Newtonsoft.Json.Linq;
using Fenrelio;

namespace Fenrelio.Net.Command
{
    /// <summary>
    /// Команда feedback, отправляет запросы и обрабатывает ответы для действий с обратной связи.
    /// </summary>
    public class CommandFeedback : CommandGeneral
    {
        public CommandFeedback()
        {
        }

        /// <summary>
        /// Отправить сообщение обратной связи.
        /// </summary>
        /// <param name="theme">Тема обращения</param>
        /// <param name="message">Сообщение</param>
        public void SendAppend(string theme, string message)
        {

            JObject request = new JObject();
            request.Add("command", "feedback.append");
            // Theme and message are sent as given, and a null string becomes a JSON null.
            request.Add("theme", theme);
            request.Add("message", message);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("feedback.append.request", request);
        }

        /// <summary>
        /// Обработка ответа на добавления сообщения.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionAppend(JObject args)
        {
            app.GetEventManager().Send("feedback.append.response", args);
        }
    }
}
