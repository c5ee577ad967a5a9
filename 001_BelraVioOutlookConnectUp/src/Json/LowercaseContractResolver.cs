using Newtonsoft.Json.Serialization;

namespace BelraVio.OutlookConnectUp.Json
{
    /// <summary>
    /// Serializes every property name in lower case, so a property such as StartDate is written and
    /// matched as "startdate".
    /// </summary>
    public class LowercaseContractResolver : DefaultContractResolver
    {
        protected override string ResolvePropertyName(string propertyName)
        {
            // ToLower uses the current culture, so the result can differ between machine locales.
            return propertyName.ToLower();
        }
    }
}
