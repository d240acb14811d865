/*
 * Wraps Json.NET's JsonConvert so that any object can be turned into a JSON string, and a JSON
 * string back into a typed object, with one static call.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PageEditor
{
    public class JsonHelper
    {
        //将对象转换为json字符串
        public static string ToJson<T>(T t) {

            return Newtonsoft.Json.JsonConvert.SerializeObject(t);
        }

        //将json字符串转换为对象
        public static T ToObject<T>(string json)
        {

            return  Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        }
    }

}
