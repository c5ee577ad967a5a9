/*
 * String helpers for JSON text: they escape a string as the body of a JSON literal, serialize any
 * object with a chosen escape mode, and strip backslashes.
 */
using System.Collections.Generic;
using System.IO;
using BelraVio.OutlookConnectUp.Infraestructure.AppMessages;
using Newtonsoft.Json;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.ApiRepositories;


namespace BelraVio.OutlookConnectUp.Extensions
{
    public static class StringExtensions
    {
        public static string EncodeToJson(this string value)
        {
            if (value == null)
                return "";
            var jsonText = Serialize(value, StringEscapeHandling.Default);
            // Serializing a string wraps it in quotes. For example, input a"b serializes to "a\"b"
            // and ends as a\"b once both quotes are cut.
            jsonText = jsonText.Remove(0, 1);
            var jsonLen = jsonText.Length;
            jsonText = jsonText.Remove(jsonLen - 1, 1);
            return jsonText;
        }

        public static string Serialize(this object o, StringEscapeHandling stringEscapeHandling)
        {
            var builder = new StringWriter();
            // A new serializer with default settings is created on each call; only the escape
            // handling can be chosen.
            var writer = new JsonTextWriter(builder) { StringEscapeHandling = stringEscapeHandling };
            var serializer = new JsonSerializer();
            serializer.Serialize(writer, o);
            var json = builder.ToString();
            return json;
        }

        public static string RemoveUnValidCharacters(this string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Removes every backslash; null or empty input is returned unchanged.
                value = value.Replace("\\", "");
            }
            return value;
        }
  
    }
}
