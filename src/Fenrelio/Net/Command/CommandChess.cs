using UnityEngine;
using Newtonsoft.Json.Linq;

namespace Fenrelio.Net.Command
{
    /// <summary>
    /// Команда chess, отправляет запросы и обрабатывает ответы для всех действий с шахматами.
    /// </summary>
    public class CommandChess : CommandGeneral
    {
        public CommandChess()
        {
        }

        /// <summary>
        /// Отправить запрос на список зрителей онлаин партии.
        /// </summary>
        /// <param name="gameId">Id партии</param>
        /// <param name="requestId">Id запроса</param>
        public void SendWatchers(int gameId, int requestId)
        {
            // The request_id is sent back to the caller through the request event so that a screen
            // can match its own response.
            JObject request = new JObject();
            request.Add("command", "chess.watchers");
            request.Add("id_game", gameId);
            request.Add("request_id", requestId);

            // Each Send method transmits first and then raises the ".request" event with the same
            // object, so listeners see exactly what was sent.
            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.watchers.request", request);
        }

        /// <summary>
        /// Обработка ответа на получение списка зрителелей онлайн партии.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionWatchers(JObject args)
        {
            app.GetEventManager().Send("chess.watchers.response", args);
        }

        /// <summary>
        /// Отправить запрос на получение миссий вебиатора.
        /// </summary>
        public void SendMissions()
        {
            JObject request = new JObject();
            request.Add("command", "chess.missions");

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.missions.request", request);
        }

        /// <summary>
        /// Отправить запрос для отписки от трансляции шахматной партии(прекратить наблюдение).
        /// </summary>
        public void SendOnlineSpectatorUnsubscribe()
        {
            // Unsubscribe uses the same chess.getgame command with listen set to 0 and no game id,
            // and, unlike subscribe, it raises no request event.
            JObject request = new JObject();
            request.Add("command", "chess.getgame");
            request.Add("listen", 0);

            app.GetNetwork().Send(request);
        }

        /// <summary>
        /// Отправить запрос для подписки на трансляцию шахматной партии.
        /// </summary>
        /// <param name="gameId">Id партии</param>
        /// <param name="requestId">Id запроса</param>
        public void SendOnlineSpectatorSubscribe(int gameId, int requestId = 0)
        {
            JObject request = new JObject();
            request.Add("command", "chess.getgame");
            request.Add("id_game", gameId);
            // listen set to 1 subscribes to a live broadcast; SendGetgame leaves out "listen" and
            // sends "status" instead.
            request.Add("listen", 1);
            request.Add("request_id", requestId);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.getgame.request", request);
        }

        /// <summary>
        /// Отправить запрос на получение шахматной партии.
        /// </summary>
        /// <param name="gameId">Id партии</param>
        /// <param name="status">Ход/регистрацию блок поставит только если статус равен 1 (т.е. партия идет)</param>
        /// <param name="requestId">Id запроса</param>
        public void SendGetgame(int gameId, int status, int requestId = 0)
        {
            JObject request = new JObject();
            request.Add("command", "chess.getgame");
            request.Add("id_game", gameId);
            request.Add("status", status);
            request.Add("request_id", requestId);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.getgame.request", request);
        }

        /// <summary>
        /// Обработка ответа на получение шахматной партии.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionGetgame(JObject args)
        {
            app.GetEventManager().Send("chess.getgame.response", args);
        }

        /// <summary>
        /// Отправить запрос для получения списка ставок.
        /// </summary>
        public void SendGetbets()
        {
            JObject request = new JObject();
            request.Add("command", "chess.getbets");

            app.GetNetwork().Send(request);

            app.GetEventManager().Send("chess.getbets.request", request);
        }

        /// <summary>
        /// Отправить запрос для сохранения шахматного хода на сервере.
        /// </summary>
        /// <param name="originalX">Координата старта по X</param>
        /// <param name="originalY">Координата старта по Y</param>
        /// <param name="newX">Координата конца по X</param>
        /// <param name="newY">Координата конца по Y</param>
        /// <param name="promotion">фигура в которую нужно превратить пешку</param>
        public void SendMove(int originalX, int originalY, int newX, int newY, int promotion)
        {
            JObject request = new JObject();
            // The move is sent as an ordered array [fromX, fromY, toX, toY, promotion], so the
            // server reads each value by its position in the array.
            JArray move = new JArray(originalX, originalY, newX, newY, promotion);

            request.Add("command", "chess.move");
            request.Add("move", move);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.move.request", request);
        }

        /// <summary>
        /// Отправить запрос для подтвеждения регистрации ордера на игру.
        /// </summary>
        /// <param name="status">Статус подтверждения регистрации.</param>
        public void SendConfirm(int status)
        {
            JObject request = new JObject();
            request.Add("command", "chess.confirm");
            request.Add("status", status);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.confirm.request", request);
        }

        /// <summary>
        /// Отправить запрос для присоединения к ордеру на партию.
        /// </summary>
        /// <param name="orderId">id созданного ордера</param>
        public void SendJoin(int orderId)
        {
            JObject request = new JObject();
            request.Add("command", "chess.join");
            request.Add("id_order", orderId);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.join.request", request);
        }

        /// <summary>
        /// Отправить запрос для создания ордера на игру в шахматы.
        /// </summary>
        /// <param name="bet">Размер ставки</param>
        /// <param name="betType">Тип ставки</param>
        /// <param name="minTime">Минимальное время партии</param>
        /// <param name="maxTime">Максимальное время партии</param>
        /// <param name="minRating">Минимальный рейтинг Эло</param>
        /// <param name="maxRating">Максимальный рейтинг Эло</param>
        /// <param name="idUser">Id пользователя, к которому стоит обратиться за партией (реванш после партии).</param>
        /// <param name="idGame">Id партии, с которой продолжается реванш.</param>
        public void SendCreate(int bet, int betType, int minTime, int maxTime, int minRating, int maxRating, int idUser, int idGame)
        {
            JObject request = new JObject();
            request.Add("command", "chess.create");
            request.Add("bet", bet);
            request.Add("bet_type", betType);
            request.Add("min_time", minTime);
            request.Add("max_time", maxTime);
            request.Add("min_rating", minRating);
            request.Add("max_rating", maxRating);

            // id_user and id_game are mutually exclusive: when both are non-zero, only id_user is
            // sent, and 0 means the field is omitted.
            if (idUser != 0)
            {
                request.Add("id_user", idUser);
            }
            else if (idGame != 0)
            {
                request.Add("id_game", idGame);
            }

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.create.request", request);
        }

        /// <summary>
        /// Отправить запрос для отмены создания ордера на партию.
        /// </summary>
        public void SendCancel()
        {
            JObject request = new JObject();
            request.Add("command", "chess.cancel");

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.cancel.request", request);
        }

        /// <summary>
        /// Отправить запрос для получения созданных ордеров.
        /// </summary>
        public void SendOrders()
        {
            JObject request = new JObject();
            request.Add("command", "chess.orders");

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.orders.request", request);
        }

        /// <summary>
        /// Отправить запрос для получения листа с трасляциями игр.
        /// </summary>
        /// <param name="page">Номер страницы</param>
        /// <param name="text">Текст по которому нужно сделать выборку</param>
        /// <param name="requestId">Id запроса</param>
        public void SendOnlineList(int page = 0, string text = "", int requestId = 0)
        {
            JObject request = new JObject();
            request.Add("command", "chess.list");
            request.Add("page", page);
            request.Add("text", text);
            // in_action set to 1 separates the live list from the archive query in SendList, which
            // sends id_user on the same chess.list command instead.
            request.Add("in_action", 1);
            request.Add("request_id", requestId);
            // The whole request is written to the Unity log.
            Debug.Log(request);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.list.request", request);
        }

        /// <summary>
        /// Отправить запрос для получения архива партий.
        /// </summary>
        /// <param name="userId">Id пользователя</param>
        /// <param name="page">Номер страницы</param>
        /// <param name="text">Текст по которому нужно сделать выборку</param>
        /// <param name="requestId">Id запроса</param> 
        public void SendList(int userId, int page = 0, string text = "", int requestId = 0)
        {
            JObject request = new JObject();
            request.Add("command", "chess.list");
            request.Add("page", page);
            request.Add("text", text);
            request.Add("id_user", userId);
            request.Add("request_id", requestId);
            Debug.Log(request);


            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.list.request", request);
        }

        /// <summary>
        /// Отправить запрос для получения листа с созданными ордерами.
        /// </summary>
        /// <param name="status">Статус партии.</param>
        public void SendListen(int status)
        {
            JObject request = new JObject();
            request.Add("command", "chess.listen");
            request.Add("status", status);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.listen.request", request);
        }

        /// <summary>
        /// Отправить запрос для установки репутации пользователю.
        /// </summary>
        /// <param name="gameId">id игры</param>
        /// <param name="userId">id пользователя для установки репутации</param>
        /// <param name="value">баллы репутации</param>
        public void SendSetReputation(int gameId, int userId, int value)
        {
            JObject request = new JObject();
            request.Add("command", "chess.setrep");         
            request.Add("id_user", userId);
            request.Add("id_game", gameId);
            request.Add("value", value);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.setrep.request", request);
        }

        /// <summary>
        /// Отправить запрос для получения репутации пользователя.
        /// </summary>
        /// <param name="userId">id пользователя</param>
        public void SendGetReputation(int userId)
        {
            JObject request = new JObject();
            request.Add("command", "chess.getrep");
            request.Add("id_user", userId);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.getrep.request", request);
        }

        /// <summary>
        /// Отправить запрос для сдачи партии.
        /// </summary>
        public void SendResign()
        {
            JObject request = new JObject();
            request.Add("command", "chess.resign");

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.resign.request", request);
        }

        /// <summary>
        /// Отправить запрос для ничьи.
        /// </summary>
        /// <param name="status">Статус ничьей</param>
        public void SendDraw(int status)
        {
            JObject request = new JObject();
            request.Add("command", "chess.draw");
            request.Add("status", status);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.draw.request", request);
        }

        /// <summary>
        /// Отправить запрос для взятия обратно хода.
        /// </summary>
        /// <param name="status">Статус взятия обратно хода</param>
        public void SendAbort(int status)
        {
            JObject request = new JObject();
            request.Add("command", "chess.abort");
            request.Add("status", status);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.abort.request", request);
        }

        /// <summary>
        /// Отправить запрос для получения списков ближайших соперников/тренеров/спарринг партнеров.
        /// </summary>
        public void SendCommunity()
        {
            JObject request = new JObject();
            request.Add("command", "chess.community");

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.community.request", request);
        }

        /// <summary>
        /// Отправить запрос на получение списка по рейтингу (Эло) шахматистов.
        /// </summary>
        public void SendRating(int page = 0, string search = "", int status = 0, int countryId = 0, int isOnline = -1, int requestId = 0)
        {
            JObject request = new JObject();
            request.Add("command", "chess.rating");
            request.Add("status", status);
            request.Add("page", page);
            request.Add("id_country", countryId);
            // is_online defaults to -1 rather than 0 or 1, so a value outside the online flags is
            // sent when the caller does not choose one.
            request.Add("is_online", isOnline);
            request.Add("text", search);
            request.Add("request_id", requestId);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("chess.rating.request", request);
        }

        /// <summary>
        /// Обработка ответа на получение архивной или онлайн партии
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionDiagram(JObject args)
        {
            // There is no SendDiagram here, so chess.diagram replies arrive without a request from
            // this class.
            app.GetEventManager().Send("chess.diagram.response", args);
        }

        /// <summary>
        /// Обработка ответа для обработки списка по рейтингу Эло шахматистов.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionRating(JObject args)
        {
            app.GetEventManager().Send("chess.rating.response", args);
        }

        /// <summary>
        /// Обработка ответа для сдачи партии.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionResign(JObject args)
        {
            app.GetEventManager().Send("chess.resign.response", args);
        }

        /// <summary>
        /// Обработка ответа для ничьей.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionDraw(JObject args)
        {
            app.GetEventManager().Send("chess.draw.response", args);
        }

        /// <summary>
        /// Обработка ответа для взятия обратно хода.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionAbort(JObject args)
        {
            app.GetEventManager().Send("chess.abort.response", args);
        }

        /// <summary>
        /// Обработка ответа для присоединения к партии.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionJoin(JObject args)
        {
            app.GetEventManager().Send("chess.join.response", args);
        }

        /// <summary>
        /// Обработка ответа для получения созданных ордеров на игру.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionOrders(JObject args)
        {
            app.GetEventManager().Send("chess.orders.response", args);
        }

        /// <summary>
        /// Обработка ответа для создании ордера на партию.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionCreate(JObject args)
        {
            app.GetEventManager().Send("chess.create.response", args);
        }

        /// <summary>
        /// Обработка ответа для отмены создания ордера партию.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionCancel(JObject args)
        {
            app.GetEventManager().Send("chess.cancel.response", args);
        }

        /// <summary>
        /// Обработка ответа для подтвеждения регистрации ордера на игру.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionConfirm(JObject args)
        {
            app.GetEventManager().Send("chess.confirm.response", args);
        }

        /// <summary>
        /// Обработка ответа для запуска шахматной партии.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionStart(JObject args)
        {
            // Start, finish and result events have no ".response" suffix because the server pushes
            // them without a matching request.
            app.GetEventManager().Send("chess.start", args);
        }

        /// <summary>
        /// Обработка ответа для принятия хода в шахматной партии.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionMove(JObject args)
        {
            app.GetEventManager().Send("chess.move.response", args);
        }

        /// <summary>
        /// Обработка ответа для окончания шахматной партии.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionFinish(JObject args)
        {
            app.GetEventManager().Send("chess.finish", args);
        }

        /// <summary>
        /// Обработка ответа для сообщения о результате партии.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionResult(JObject args)
        {
            app.GetEventManager().Send("chess.result", args);
        }

        /// <summary>
        /// Обработка ответа для получения списка созданных ордеров.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionListen(JObject args)
        {
            app.GetEventManager().Send("chess.listen.response", args);
        }

        /// <summary>
        /// Обработка ответа для получения репутации пользователя.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionGetrep(JObject args)
        {
            app.GetEventManager().Send("chess.getrep.response", args);
        }

        /// <summary>
        /// Обработка ответа для установки репутации пользователю.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionSetrep(JObject args)
        {
            app.GetEventManager().Send("chess.setrep.response", args);
        }

        /// <summary>
        /// Обработка ответа для получения списков ближайших соперников/тренеров/спарринг партнеров.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionCommunity(JObject args)
        {
            app.GetEventManager().Send("chess.community.response", args);
        }

        /// <summary>
        /// Обработка ответа для получения списка ставок.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionGetbets(JObject args)
        {
            app.GetEventManager().Send("chess.getbets.response", args);
        }

        /// <summary>
        /// Обработка ответа на получение архива шахматных партий
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionList(JObject args)
        {
            app.GetEventManager().Send("chess.list.response", args);
        }

        /// <summary>
        /// Обработка ответа с текущими миссиями вебдиатора
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionMissions(JObject args)
        {
            app.GetEventManager().Send("chess.missions.response", args);
        }
    }
}
