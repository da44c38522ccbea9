// Stand-in for the MiniJSON library: Json.Deserialize, here handed on to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, whole numbers long, other numbers double;
        // strings, booleans and null as they are. Text that is not JSON gives null.
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    JToken token = JToken.ReadFrom(reader);
                    if (reader.Read())
                        return null; // text after the value
                    return ToObject(token);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToObject(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                        dictionary[property.Name] = ToObject(property.Value);
                    return dictionary;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token)
                        list.Add(ToObject(item));
                    return list;
                case JTokenType.Integer:
                    object value = ((JValue)token).Value;
                    return value is long ? value : (object)(double)token; // past the range of long
                case JTokenType.Float:
                    return (double)token;
                case JTokenType.String:
                    return (string)token;
                case JTokenType.Boolean:
                    return (bool)token;
                default:
                    return null;
            }
        }
    }
}
