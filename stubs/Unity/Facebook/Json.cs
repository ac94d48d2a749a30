// Stand-in for Facebook SDK 6's Facebook.MiniJSON: hands the text on to Newtonsoft.Json and returns MiniJSON's shapes.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    /// <summary>
    /// JSON text to plain objects as MiniJSON gives them: object → Dictionary&lt;string, object&gt;,
    /// array → List&lt;object&gt;, whole number → long, other number → double, string, bool, null.
    /// </summary>
    public static class Json
    {
        /// <summary>The value of the JSON text, or null when there is none or it is not JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    return ToPlain(JToken.ReadFrom(reader));
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties())
                    {
                        dict[p.Name] = ToPlain(p.Value);
                    }
                    return dict;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                case JTokenType.Integer:
                    return System.Convert.ToInt64(((JValue)token).Value);
                case JTokenType.Float:
                    return System.Convert.ToDouble(((JValue)token).Value);
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.String:
                    return (string)token;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    object value = ((JValue)token).Value;
                    return value == null ? null : value.ToString();
            }
        }
    }
}
