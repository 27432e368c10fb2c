using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

namespace SeldaLor
{
    /// <summary>
    /// Обработчик событий связанных с Errors
    /// </summary>
    public class Errors
    {
        /// <summary>
        /// Снимок результата запроса и вывод ошибки в случае наличия таковой.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static int Detect(JObject args)
        {
            // Any non-zero result shows a popup before the code is returned; the caller still gets
            // the raw code, with ECNone (0) meaning success.
            if((int)args[Constants.RKResult] != Constants.ECNone)
                ProccessError((int)args[Constants.RKResult]);

            return (int)args[Constants.RKResult];
        }

        public static void Render(string title, List<string> errors)
        {
            string str = string.Empty;
            foreach (string error in errors)
            {
                // Each message is translated and ends with a newline; an empty list still opens a
                // popup with an empty body.
                str += Hlp.i18n(error) + "\n";
            }
            Errors.ErrorPopup(Hlp.i18n(title), str);
        }

        /// <summary>
        /// Отобразить соответствующее окно с сообщением.
        /// </summary>
        /// <param name="result"></param>
        protected static void ProccessError(int result)
        {
            switch (result)
            {
                case Constants.ECRegistrationNotUnique:
                    Errors.ErrorPopup(Hlp.i18n(Constants.ETRegistration), Hlp.i18n(Constants.EDRegistrationNotUnique));
                    break;

                case Constants.ECLoginNotFound:
                    Errors.ErrorPopup(Hlp.i18n(Constants.ETLogin), Hlp.i18n(Constants.EDLoginNotFound));
                    break;

                case Constants.ECNotEnoughFunds:
                case Constants.ECNotEnoughFundsPurchase:
                    Errors.ErrorPopup(Hlp.i18n(Constants.ETBadBalance), Hlp.i18n(Constants.EDBadBalance));
                    break;

                case Constants.ECUserBusy:
                    Errors.ErrorPopup(Hlp.i18n(Constants.ETUserBusy), Hlp.i18n(Constants.EDUserBusy));
                    break;

                // Codes without a case, such as ECDatabaseError and ECNoData, show the unknown
                // error texts.
                default:
                    Errors.ErrorPopup(Hlp.i18n(Constants.ETUnknown), Hlp.i18n(Constants.EDUnknown));
                    break;
            }

        }

        /// <summary>
        /// Проверяет совпадение двух значений.
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <param name="errorMessage"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        public static void ValidateMatch(string value1, string value2, string errorMessage, List<string> errors)
        {
            // Compared after Trim, so "abc " matches "abc"; a null value throws.
            if (value1.Trim() != value2.Trim())
                errors.Add(errorMessage);
        }

        /// <summary>
        /// Проверяет значение на пустоту (только пробелы).
        /// </summary>
        /// <param name="value"></param>
        /// <param name="errorMessage"></param>
        /// <param name="errors"></param>
        public static void ValidateEmpty(string value, string errorMessage, List<string> errors)
        {
            // Whitespace-only text counts as empty; a null value throws on Trim.
            if (value.Trim() == String.Empty)
                errors.Add(errorMessage);
        }

        /// <summary>
        /// Показать окно с ошибкой.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public static void ErrorPopup(string title, string message)
        {
            Hlp.RunSafe(Hlp.Scene.TS_Popup(title, message));
        }
    }
}
