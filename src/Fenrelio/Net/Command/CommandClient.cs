using UnityEngine;
using Newtonsoft.Json.Linq;


namespace Fenrelio.Net.Command
{
    /// <summary>
    /// Команда client, отправляет запросы и обрабатывает ответы для действий с клиентом.
    /// </summary>
    public class CommandClient : CommandGeneral
    {

        public CommandClient()
        {
        }

        /// <summary>
        /// Отправить запрос авторизации приложения.
        /// </summary>
        /// <param name="login">Имя пользователя</param>
        /// <param name="password">Пароль пользователя</param>
        public void SendAuth(string login, string password)
        {

            JObject request = new JObject();
            request.Add("command", "client.auth");
            request.Add("login", login);
            request.Add("password", password);

            app.GetNetwork().Send(request);
            // The auth event uses the bare name "client.auth" with no ".request" suffix, and it
            // carries the plain password to every listener.
            app.GetEventManager().Send("client.auth", request);
        }

        /// <summary>
        /// Обработка ответа на авторизацию.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionToken(JObject args)
        {
            // The reply to client.auth is routed as client.token, not client.auth.
            app.GetEventManager().Send("client.token", args);
        }
    }
}
