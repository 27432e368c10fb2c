using System;
using System.Security.Cryptography;
using System.Text;

using Newtonsoft.Json.Linq;

namespace Fenrelio.Net
{
	/// <summary>
	/// Пакет данных отправляемый на сервер.
	/// </summary>
	public class Packet 
	{
        /// <summary>
        /// Хэш пакета.
        /// </summary>
        public string id;

        /// <summary>
        /// Массив данных.
        /// </summary>
        public JObject data;

        /// <summary>
        /// Был ли пакет отправлен.
        /// </summary>
        protected bool sended;

        /// <summary>
        /// Когда пакет был отправлен.
        /// </summary>
        protected long sendTime;

        /// <summary>
        /// Был ли пакет получен.
        /// </summary>
        protected bool delivered;


        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public Packet () 
        {
            // A packet built this way has no data, and AsJObject returns null for it, so it cannot
            // be passed to Network.Send(Packet).
            data = null;
            id = GenerateId ();
        }


        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public Packet(JObject data) 
        {
            this.data = data;
            id = GenerateId ();
        }
        

        /// <summary>
        /// Генерируем id пакета.
        /// </summary>
        /// <returns>Сгенерированный id пакета</returns>
        protected string GenerateId ()
        {
            // The input combines a random GUID hash with the current time, so ids differ between
            // packets created at the same moment.
            string unchached = System.Guid.NewGuid ().GetHashCode () + System.DateTime.Now.ToString ();
            byte[] hash = System.Text.Encoding.UTF8.GetBytes (unchached);
            MD5 md5 = MD5.Create ();
            byte[] hashed = md5.ComputeHash (hash);
            var sb = new StringBuilder ();
            // Only the first 4 MD5 bytes are kept, so the id is always 8 hex characters (for
            // example "3fa9c01e"); with just 32 bits of space, two packets can get the same id.
            for (int i = 0; i < 4; i++) {
                sb.Append (hashed [i].ToString ("x2"));
            }
            return sb.ToString ();
        }
        

        /// <summary>
        /// Получить id пакета.
        /// </summary>
        /// <returns>ID пакета</returns>
        public string GetId () 
        {
            return id;
        }
        

        /// <summary>
        /// Узнать был ли пакет отправлен.
        /// </summary>
        /// <returns>Был пакет отправлен?</returns>
        public bool IsSended () 
        {
            return sended;
        }

        /// <summary>
        /// Узнать был ли пакет получен.
        /// </summary>
        /// <returns>Был ли пакет получен?</returns>
        public bool IsDelivered () 
        {
            return delivered;
        }

        /// <summary>
        /// Проверить завершен ли пакет.
        /// </summary>
        /// <returns>True - все важные события произошли</returns>
        public bool IsCompleted () 
        {
            // A packet counts as completed only after both Send and Delivered have been called;
            // nothing else sets these flags.
            return IsSended () && IsDelivered ();
        }

        /// <summary>
        /// Отправить пакет.
        /// </summary>
        public void Send () 
        {
            sended = true;
            sendTime = GetTime ();
        }


        /// <summary>
        /// Получить пакет.
        /// </summary>
        public void Delivered () 
        {
            delivered = true;
        }

        /// <summary>
        /// Получить время задержки респонса на отправленный реквест.
        /// </summary>
        /// <returns>Задержка</returns>
        public long GetSendDelay () 
        {
            // This value is meaningful only after Send has run; before that, sendTime is 0 and the
            // result is the whole current time.
            return GetTime () - sendTime;
        }


        /// <summary>
        /// Получить текущее время в милисикундах.
        /// </summary>
        /// <returns>Милисикунды</returns>
        protected long GetTime ()
        {
            return Utils.GetTime ();
        }


        /// <summary>
        /// Получить объект JSON от запроса.
        /// </summary>
        /// <returns>JSon объект</returns>
        public JObject AsJObject () 
        {
            return this.data;
        }
    }
}
