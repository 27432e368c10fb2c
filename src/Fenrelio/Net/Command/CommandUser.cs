using Newtonsoft.Json.Linq;
using UnityEngine;
using Fenrelio;

namespace Fenrelio.Net.Command
{
    /// <summary>
    /// Команда user, отправляет запросы и обрабатывает ответы для действий с пользователями.
    /// </summary>
    public class CommandUser : CommandGeneral
    {
        public CommandUser()
        {
        }

        /// <summary>
        /// Отправить запрос на сохранение информации о пользователе.
        /// </summary>
        /// <param name="userId">ID пользователя</param>
        /// <param name="avatar">Текст аватар пользователя</param>
        /// <param name="about">Текст про пользователя</param>
        /// <param name="name">Имя пользователя</param>
        /// <param name="surename">Фамилия</param>
        /// <param name="birthDay">День рождения</param>
        /// <param name="isMale">Пол</param>
        /// <param name="idCountry">ID страны</param>
        /// <param name="requestId">Id запроса</param>
        public void SendSave(int userId, string avatar, string about, string name, string surename, string birthDay, int isMale, int idCountry, int requestId)
        {
            JObject request = new JObject();
            // Profile save, avatar change and profile fetch all share the user.profile command;
            // save set to 1 makes it a write, and without it the request is a read.
            request.Add("command", "user.profile");
            request.Add("save", 1);
            request.Add("avatar", avatar);
            request.Add("id_user", userId);
            request.Add("about", about);
            request.Add("name", name);
            // The parameter is named surename, but the key sent to the server is "surname".
            request.Add("surname", surename);
            request.Add("birthday", birthDay);
            // Gender is sent as an int under the key "male", not as a bool.
            request.Add("male", isMale);
            request.Add("id_country", idCountry);

            request.Add("request_id", requestId);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("user.profile.request", request);
        }

        /// <summary>
        /// Отправить запрос на изменение аватара пользователя.
        /// </summary>
        /// <param name="userId">ID пользователя</param>
        /// <param name="avatar">Текст аватар пользователя</param>
        /// <param name="requestId">Id запроса</param>
        public void SendSaveAvatar(int userId, string avatar, int requestId)
        {
            // Only the avatar field is sent, so the other profile fields are not part of this
            // request.
            JObject request = new JObject();
            request.Add("command", "user.profile");
            request.Add("save", 1);
            request.Add("avatar", avatar);
            request.Add("id_user", userId);
            request.Add("request_id", requestId);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("user.profile.request", request);
        }

        /// <summary>
        /// Отправить запрос для получения информации о пользователи.
        /// </summary>
        /// <param name="userId">ID пользователя</param>
        /// <param name="requestId">Id запроса</param>
        public void SendProfile(int userId, int requestId = 0)
        {
            JObject request = new JObject();
            request.Add("command", "user.profile");
            request.Add("id_user", userId);

            // A request_id of 0 or below is left out of the request, unlike in the save methods,
            // which always send it.
            if (requestId > 0)
            {
                request.Add("request_id", requestId);
            }

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("user.profile.request", request);
        }

        /// <summary>
        /// Отправить запрос для регистрации нового пользователя в системе.
        /// </summary>
        /// <param name="username">Имя пользователя</param>
        /// <param name="password">Пароль пользователя</param>
        /// <param name="email">Email пользователя</param>
        public void SendRegister(string username, string password, string email)
        {
            JObject request = new JObject();
            request.Add("command", "user.register");
            request.Add("username", username);
            request.Add("password", password);
            request.Add("email", email);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("user.register.request", request);
        }

        /// <summary>
        /// Отправить запрос для авторизации пользователя в системе.
        /// </summary>
        /// <param name="username">Имя пользователя</param>
        /// <param name="password">Пароль пользователя</param>
        public void SendLogin(string username, string password)
        {
            JObject request = new JObject();
            // Password login and device login share user.login and differ only by which fields are
            // present.
            request.Add("command", "user.login");
            request.Add("username", username);
            request.Add("password", password);

            app.GetNetwork().Send(request);
            // The request event carries the plain password to listeners; only the developer log
            // copy is masked.
            app.GetEventManager().Send("user.login.request", request);
        }

        /// <summary>
        /// Отправить запрос для авторизации через устройтсво(Android, iOS, KindleDevice)
        /// </summary>
        /// <param name="uid">Уникальный идентификатор устройства</param>
        public void SendLoginAnonym(string uid)
        {
            JObject request = new JObject();
            request.Add("command", "user.login");
            // Only the device uid is sent, with no password.
            request.Add("uid", uid);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("user.login.request", request);
        }

        /// <summary>
        /// Отправить запрос для выхода текущего пользователя.
        /// </summary>
        public void SendLogout()
        {
            JObject request = new JObject();
            request.Add("command", "user.logout");

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("user.logout.request", request);
        }

        /// <summary>
        /// Отправить запрос для переноса данных с учетной записи на другое устройство. 
        /// </summary>
        public void SendTransfer()
        {
            JObject request = new JObject();
            request.Add("command", "user.transfer");

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("user.transfer.request", request);
        }

        /// <summary>
        /// Обработка ответа для регистрации нового пользователя в системе.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionRegister(JObject args)
        {
            app.GetEventManager().Send("user.register.response", args);
        }

        /// <summary>
        /// Обработка ответа для авторизации пользователя в системе.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionLogin(JObject args)
        {

            app.GetEventManager().Send("user.login.response", args);
        }

        /// <summary>
        /// Обработка ответа для выхода текущего пользователя.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionLogout(JObject args)
        {
            app.GetEventManager().Send("user.logout.response", args);
        }

        /// <summary>
        /// Обработка выхода пользователя.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionExit(JObject args)
        {
            // user.exit has no matching Send method; it is raised from a server push.
            app.GetEventManager().Send("user.exit", args);
        }

        /// <summary>
        /// Обработка ответа на перенос данных с учетной записи на другое устройство.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionTransfer(JObject args)
        {
            app.GetEventManager().Send("user.transfer.response", args);
        }

        /// <summary>
        /// Обработка ответа для сохранения информации о пользователи.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionProfile(JObject args)
        {
            app.GetEventManager().Send("user.profile.response", args);
        }
    }
}
