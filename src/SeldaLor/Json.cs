/*
 * Wraps Newtonsoft.Json. Encode writes a JObject as indented text, Decode parses text into a
 * JObject, and Pretty reparses any JSON text and writes it back indented for easier reading.
 */
using System;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace SeldaLor
{
    /// <summary>
    /// Класс для управления Json
    /// </summary>
    public class Json : Singleton<Json>
    {
        #region ENCODE | DECODE

        public static String Encode(JObject json) {

            return JsonConvert.SerializeObject(json, Formatting.Indented);
        }

        public static JObject Decode(String str) {

            return JsonConvert.DeserializeObject<JObject>(str);
        }

        public static String Pretty(String str)
        {
            return JsonConvert.SerializeObject(JsonConvert.DeserializeObject(str), Formatting.Indented);
        }

        #endregion ENCODE | DECODE
    }
}
