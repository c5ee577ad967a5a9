/*
 * Deserializes a JSON string into a reference type T, using the shared
 * AppEnviroment.JsonIgnoreMissingMembers serializer settings.
 */
using BelraVio.OutlookConnectUp.Session;
using Newtonsoft.Json;

namespace BelraVio.OutlookConnectUp.Extensions
{
    public static class JsonExtensions
    {
        public static T GetObjectFromJson<T>(this string jsonObject)
            where T : class
        {
            return JsonConvert.DeserializeObject<T>(jsonObject, AppEnviroment.JsonIgnoreMissingMembers);
        }
    }
}
