// Stand-in for the org.json-style JsonObject of the Android SDK bridge, on LitJson.
using LitJson;

namespace JsonOrg
{
    public class JsonObject
    {
        readonly JsonData data;

        public JsonObject()
        {
            data = new JsonData();
            data.SetJsonType(JsonType.Object);
        }

        public JsonObject(string json)
        {
            data = JsonMapper.ToObject(json);
        }

        public JsonObject Put(string name, object value)
        {
            // Null is stored as null, where Android's JSONObject removes the key; other objects,
            // nested JsonObjects too, are stored as strings.
            if (value is int) data[name] = (int)value;
            else if (value is long) data[name] = (long)value;
            else if (value is double) data[name] = (double)value;
            else if (value is float) data[name] = (double)(float)value;
            else if (value is bool) data[name] = (bool)value;
            else data[name] = value == null ? null : value.ToString();
            return this;
        }

        public string GetString(string name)
        {
            return data[name].ToString();
        }

        public bool GetBoolean(string name)
        {
            JsonData value = data[name];
            return value.IsBoolean ? (bool)value : bool.Parse(value.ToString());
        }

        public long GetLong(string name)
        {
            JsonData value = data[name];
            if (value.IsLong) return (long)value;
            if (value.IsInt) return (int)value;
            return long.Parse(value.ToString());
        }

        public override string ToString()
        {
            return data.ToJson();
        }
    }
}
