/*
 * Drives the registration form. It checks the four inputs on the client and sends a register
 * request when they pass. On the server's success reply it logs in with the same credentials and
 * empties the form. Receive is the event-listener entry point; the success step is handed to
 * Hlp.Callback.Run instead of running inside Receive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

namespace SeldaLor
{

    // Регистрация игрока
    public class RegistrationWindowController : WindowController, Fenrelio.Event.IEventListener
    {
        // Поля ввода на странице регистрации
        public InputField fieldUsername;
        public InputField fieldPassword;
        public InputField fieldPasswordConfirm;
        public InputField fieldEmail;

        public LocaleSelector localeSelector;

        // Реагирует при активации окна регистрации
        public void OnShowControllerUI()
        {
            localeSelector.UpdateValue();
        }

        // Реагирует при нажатии кнопки проведения регистрации
        public void ClickButtonRegister ()
        {
            // All five checks append to one list instead of stopping at the first failure, so
            // every error found is shown together in a single render.
            List<string> errors = new List<string>();
            Errors.ValidateEmpty(fieldUsername.text, "id.error.description.client.registration.username.empty", errors);
            Errors.ValidateEmpty(fieldEmail.text, "id.error.description.client.registration.email.empty", errors);
            Errors.ValidateEmpty(fieldPassword.text, "id.error.description.client.registration.password.empty", errors);
            Errors.ValidateEmpty(fieldPasswordConfirm.text, "id.error.description.client.registration.password.confirm.empty", errors);
            Errors.ValidateMatch(fieldPassword.text, fieldPasswordConfirm.text, "id.error.description.client.registration.password.confirm.not.match", errors);

            if (errors.Count > 0)
            {
                Errors.Render("id.error.title.registration", errors);
            }
            else
            {
                // The request is made only when no check added an error, and all three values are
                // trimmed before sending.
                Hlp.Request.DoRegister(this, fieldUsername.text.Trim(), fieldPassword.text.Trim(), fieldEmail.text.Trim());
            }
        }

        // Реагируем на ответ сервера после регистрации игрока
        public void Receive(string action, JObject args)
        {
            // Other actions and replies carrying an error code are ignored here.
            if (action == "user.register.response" && Errors.Detect(args) == Constants.ECNone)
            {
                Hlp.Callback.Run(this.AutoLogin);
            }
        }

        // Автоматически входим в кабинет после регистрации
        public void AutoLogin()
        {
            LoginWindowController loginController = (LoginWindowController)Hlp.GetController("id.window.login");
            // The credentials are read before the form is cleared below; in the reverse order the
            // login would be sent with empty strings.
            Hlp.Request.DoLogin(loginController, fieldUsername.text.Trim(), fieldPassword.text.Trim());

            // очищаем форму
            fieldUsername.text = string.Empty;
            fieldEmail.text = string.Empty;
            fieldPassword.text = string.Empty;
            fieldPasswordConfirm.text = string.Empty;
        }
    }
}
