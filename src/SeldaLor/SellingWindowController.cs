using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

namespace SeldaLor
{

    // Окно вывода средств
    public class SellingWindowController : WindowController, Fenrelio.Event.IEventListener
    {
        public InputField inputCount;
        public InputField inputContactName;
        public InputField inputAccountData;

        // Отображаем сумму, которая имеется в наличии
        public void Init()
        {
            Hlp.Analytic.TriggerEventPayoutOpen();
            // The field is prefilled only with a positive balance; with zero or less it is empty.
            int diamonds = Hlp.Session.GetDiamondCount();
            if(diamonds > 0)
            {
                this.inputCount.text = diamonds.ToString();
            }
            else
            {
                this.inputCount.text = string.Empty;
            }
        }

        // Создаем заявку в Backfoffice на вывод средств
        public void OnClickSubmit()
        {
            // Name and account data are joined by a newline into one contacts string for the
            // order.
            string contacts = this.inputContactName.text + "\n" + this.inputAccountData.text;
            int sum = 0;
            // If parsing fails, sum stays 0 and the request is refused below with the invalid
            // amount error.
            int.TryParse(this.inputCount.text, out sum);

            // The smallest payout is 250; for example 249 shows an error and 250 sends the order.
            if(sum >= 250)
            {
                Hlp.Request.DoSendCashOrder(this, sum, contacts);
            }
            else
            {
                // Не верная сумма вывода средств
                var errors = new List<string>();
                errors.Add("id.error.invalid.amount");
                Errors.Render("id.error.title.error", errors);
            }
        }

        // Реагирует на ответ сервера после создания заявки в Backoffice на вывод средств
        public void Receive(string action, JObject args)
        {
            // Only an accepted order clears the form; a refused one shows its error.
            if (action.Equals("cash.order.response") && Errors.Detect(args) == Constants.ECNone)
            {
                Hlp.Callback.Run(this.EventAccepted);
            }
        }

        public void EventAccepted()
        {
            // очищаем поля формы
            this.inputCount.text = string.Empty;
            this.inputContactName.text = string.Empty;
            this.inputAccountData.text = string.Empty;

            Hlp.Scene.Flash(Hlp.i18n("id.str.accepted"));
        }
    }

}
