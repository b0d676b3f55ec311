using System.Collections.Generic;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// JSON text to and from the save classes, for the local saves and the server messages.
    /// </summary>
    public class JsonHelper
    {
        public static string Serialize(object value)
        {
            return JsonMapper.ToJson(value);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonMapper.ToObject<T>(json);
        }

        /// <summary>
        /// Reads a JSON array into a list of T.
        /// </summary>
        public static List<T> JsonToClasses<T>(string json)
        {
            return JsonMapper.ToObject<List<T>>(json);
        }
    }
}
