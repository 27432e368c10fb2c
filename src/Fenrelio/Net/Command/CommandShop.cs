using UnityEngine;
using Newtonsoft.Json.Linq;

namespace Fenrelio.Net.Command
{
    /// <summary>
    /// Команда shop, отправляет запросы и обрабатывает ответы для осуществления покупок.
    /// </summary>
    public class CommandShop : CommandGeneral
    {
        public CommandShop()
        {
        }

        /// <summary>
        /// Отправить запрос для совершения покупки.
        /// </summary>
        /// <param name="id">Id интернет-магазина</param>
        public void SendPurchase(int id)
        {
            JObject request = new JObject();
            request.Add("command", "shop.purchase");
            // The id chooses the product to buy; valid ids come from the shop.products reply.
            request.Add("id", id);

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("shop.purchase.request", request);
        }

        /// <summary>
        /// Обработка ответа на покупку
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionPurchase(JObject args)
        {
            app.GetEventManager().Send("shop.purchase.response", args);
        }

        /// <summary>
        /// Отправить запрос на получение списка продуктов для покупки.
        /// </summary>
        public void SendProducts()
        {
            // Products take no filter, so the whole catalogue is requested each time.
            JObject request = new JObject();
            request.Add("command", "shop.products");

            app.GetNetwork().Send(request);
            app.GetEventManager().Send("shop.products.request", request);
        }

        /// <summary>
        /// Обработка ответа для получения списка продуктов для покупки.
        /// </summary>
        /// <param name="args">Объект ответа</param>
        public void ActionProducts(JObject args)
        {
            app.GetEventManager().Send("shop.products.response", args);
        }
    }
}
