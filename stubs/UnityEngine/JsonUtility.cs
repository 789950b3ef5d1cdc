// Stand-in for UnityEngine's JsonUtility, mapping public fields with System.Text.Json (the Unity engine is not here).
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonSerializer.Deserialize<T>(json, Options);
        }

        public static string ToJson(object obj)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), Options);
        }
    }
}
