using UnityEngine.EventSystems;
using Newtonsoft.Json.Linq;
using Fenrelio;

namespace Fenrelio.Net.Command
{
    /// <summary>
    /// Команда option, отправляет запросы и обрабатывает ответы для настроек приложения.
    /// </summary>
    public class CommandOption : CommandGeneral
    {
        public CommandOption()
        {

        }

        /// <summary>
        /// Отправить запрос значения настройки.
        /// </summary>
        /// <param name="key">Имя настройки</param>
        public void SendGet(string key)
        {

            JObject request = new JObject();
            request.Add("command", "option.get");
            // Keys are free strings and are not checked on the client.
            request.Add("key", key);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("option.get.request", request);
        }

        /// <summary>
        /// Отправить запрос для сохранения настроек
        /// </summary>
        /// <param name="key">Имя настройки</param>
        /// <param name="value">Значения настройки</param>
        public void SendSet(string key, string value)
        {

            JObject request = new JObject();
            // Values are always sent as strings, so callers convert numbers or flags to text
            // themselves.
            request.Add("command", "option.set");
            request.Add("key", key);
            request.Add("value", value);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("option.set.request", request);
        }

        /// <summary>
        /// Обработка запроса получения значения настройки.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionGet(JObject args)
        {

            app.GetEventManager().Send("option.get.response", args);
        }

        /// <summary>
        /// Обработка запроса на установку значения настройки.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionSet(JObject args)
        {

            app.GetEventManager().Send("option.set.response", args);
        }
    }
}
