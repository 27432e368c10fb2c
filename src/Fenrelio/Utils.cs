/*
 * Static helpers for the network layer: the Unix time in whole seconds, the device identifier, and
 * conversion of packets to compact JSON text and back. Compress and Decompress only convert
 * between a string and its UTF-8 bytes, so no size reduction happens and the byte count equals the
 * UTF-8 length.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;
using System.Text;

using Fenrelio.Net;

namespace Fenrelio
{
    public class Utils
    {
        public static long GetTime()
        {
            DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            TimeSpan diff = DateTime.UtcNow.Subtract(origin);
            // The cast truncates toward zero, so 1.9 seconds past the epoch gives 1.
            return (long)diff.TotalSeconds;
        }

        public static string GetGUID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        // Serialization packet and JSON
        public static string Serialize(Packet packet)
        {
            string serialized = packet.AsJObject().ToString(Formatting.None);

            return serialized;
        }

        // Deserialize to JSON
        public static Newtonsoft.Json.Linq.JObject Deserialize(string data)
        {
            return JsonConvert.DeserializeObject<JObject>(data);
        }

        // Compress packet before sending
        public static byte[] Compress(string data)
        {
            byte[] result = Encoding.UTF8.GetBytes(data);
            return result;
        }

        // Decompress packet after receiving
        public static string Decompress(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
