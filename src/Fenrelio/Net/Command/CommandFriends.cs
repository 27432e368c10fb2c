using Newtonsoft.Json.Linq;
using UnityEngine;
using Fenrelio;

namespace Fenrelio.Net.Command
{
    /// <summary>
    /// Команда friends, отправляет запросы и обрабатывает ответы для работы с друзьями.
    /// </summary>
    public class CommandFriends : CommandGeneral
    {
        public CommandFriends()
        {
        }

        /// <summary>
        /// Отправить запрос листа друзей
        /// </summary>
        /// <param name="page">Номер страницы (указать 0 чтобы получить все)</param>
        /// <param name="searchText">Фильтр</param>
        /// <param name="requestId">Id запроса</param>
        public void SendList(int page, string searchText, int requestId)
        {
            // A page of 0 asks for the whole list rather than the first page.
            JObject request = new JObject();
            request.Add("command", "friends.list");
            request.Add("page", page);
            request.Add("text", searchText);
            request.Add("request_id", requestId);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("friends.list.request", request);
        }

        /// <summary>
        /// Отправить запрос на добавление в друзья или отмены отправленного запроса на добавление в друзья
        /// </summary>
        /// <param name="userId">ID пользователя</param>
        /// <param name="status">Статус заявки</param>
        public void SendAppend(int userId, int status)
        {
            JObject request = new JObject();
            request.Add("command", "friends.append");
            // The same command both sends a friend request and cancels one; status tells the
            // server which.
            request.Add("id_friend", userId);
            request.Add("status", status);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("friends.append.request", request);
        }

        /// <summary>
        /// Обработка запроса на получение листа друзей
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionList(JObject args)
        {
            app.GetEventManager().Send("friends.list.response", args);
        }

        /// <summary>
        /// Обработка ответа на отправку или отмену заявки на добавления в друзья
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionAppend(JObject args)
        {
            app.GetEventManager().Send("friends.append.response", args);
        }
    }
}
