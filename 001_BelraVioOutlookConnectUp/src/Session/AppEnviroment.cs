/*
 * Central read-only settings for the add-in: shared Newtonsoft.Json serializer settings, relative
 * endpoint paths, server and update addresses, product texts, keys and a local data folder. Nearly
 * every member is a constant, but the server, test server, update server and connectivity-check
 * host first read one shared environment variable and use their built-in address only when it is
 * unset. The class keeps no state between calls. The JSON settings getters return their backing
 * field when it is set and otherwise build a fresh settings object on each call.
 */
using BelraVio.OutlookConnectUp.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.IO;

namespace BelraVio.OutlookConnectUp.Session
{
    public static class AppEnviroment
    {
        private static JsonSerializerSettings _jsonIgnoreMissingMembers;
        private static JsonSerializerSettings _jsonNotIgnoreMissingMembers;
        private static JsonSerializerSettings _jsonLowerCaseProperties;

        /// <summary>
        /// Camel-case names, so a member UserName maps to "userName". JSON properties with no
        /// matching member are skipped, and null members are left out when writing. The fallback
        /// object is built per call and is not stored in the field.
        /// </summary>
        public static JsonSerializerSettings JsonIgnoreMissingMembers
        {
            get
            {
                return _jsonIgnoreMissingMembers ?? 
                    new JsonSerializerSettings
                    {
                        ContractResolver = new CamelCasePropertyNamesContractResolver(),
                        MissingMemberHandling = MissingMemberHandling.Ignore,
                        NullValueHandling = NullValueHandling.Ignore
                    };
            }
        }

        /// <summary>
        /// Same camel-case naming, but any incoming property with no matching member makes
        /// deserialization throw. Null members are still written. Use this when an unexpected field
        /// should stop processing.
        /// </summary>
        public static JsonSerializerSettings JsonDoNotIgnoreMissingMembers
        {
            get
            {
                return _jsonNotIgnoreMissingMembers ?? 
                    new JsonSerializerSettings
                    {
                        ContractResolver = new CamelCasePropertyNamesContractResolver(),
                        MissingMemberHandling = MissingMemberHandling.Error
                    };
            }
        }

        /// <summary>
        /// The naming rule comes entirely from the project's own LowercaseContractResolver. No
        /// missing-member or null handling is set, so the serializer defaults apply.
        /// </summary>
        public static JsonSerializerSettings JsonLowerCaseProperties
        {
            get
            {
                return _jsonLowerCaseProperties ?? 
                    new JsonSerializerSettings
                    {
                        ContractResolver = new LowercaseContractResolver()
                    };
            }
        }

        /// <summary>
        /// GetAuthenticationTokenURL and GetAuthenticationToken return the same path, so either can
        /// be used. Each endpoint path begins with a slash and is meant to be joined to a server
        /// address.
        /// </summary>
        public static string GetAuthenticationTokenURL
        {
            get
            {
                return "/GetAuthenticationToken";
            }
        }

        public static string UpdateSeries
        {
            get
            {
                return "/UpdateSeries";
            }
        }

        public static string UpdateItem
        {
            get
            {
                return "/UpdateItem";
            }
        }

        public static string KeepAlive
        {
            get
            {
                return "/KeepAlive";
            }
        }

        public static string GetItemsByFilter
        {
            get
            {
                return "/GetItemsByFilter";
            }
        }

        public static string GetItem
        {
            get
            {
                return "/GetItem";
            }
        }

        public static string GetAuthenticationToken
        {
            get
            {
                return "/GetAuthenticationToken";
            }
        }

        public static string Get
        {
            get
            {
                return "/Get";
            }
        }

        public static string DeleteSeries
        {
            get
            {
                return "/DeleteSeries";
            }
        }

        public static string CreateItem
        {
            get
            {
                return "/CreateItem";
            }
        }

        public static string Add
        {
            get
            {
                return "/Add";
            }
        }

        public static string DeleteItem
        {
            get
            {
                return "/DeleteItem";
            }
        }

        /// <summary>
        /// If the environment variable is set to any non-null value, even an empty string, it
        /// replaces the built-in address. Only an unset variable falls through to the default.
        /// </summary>
        public static string Server
        {
            get
            {
                return Environment.GetEnvironmentVariable("BELRAVIO_SERVER") ?? "https://service.example/api/v2.0/Rest/";
            }
        }

        /// <summary>
        /// Reads the same environment variable as Server, so setting it points both production and
        /// test calls at one address.
        /// </summary>
        public static string TestServer
        {
            get
            {
                return Environment.GetEnvironmentVariable("BELRAVIO_SERVER") ?? "http://localhost/BelraVioMock/api/recurringappointmentsmock";
            }
        }

        /// <summary>
        /// Also driven by the shared environment variable. TestUpdateServer below ignores it and
        /// always returns its fixed address.
        /// </summary>
        public static string UpdateServer { get { return Environment.GetEnvironmentVariable("BELRAVIO_SERVER") ?? "https://updates.example"; } }

        public static string TestUpdateServer { get { return "https://updates.example"; } }

        public static string UpdatePath { get { return "/outlook.json"; } }

        public static string TestUpdatePath { get { return "/outlook.json"; } }

        public static string AuthenticationEntity
        {
            get
            {
                return "BelraVioEmployee";
            }
        }

        public static string ProductName
        {
            get
            {
                return "BelraVio Connect-Up for Outlook Calendar";
            }
        }

        public static string InterfaceId
        {
            get
            {
                return "YOUR_INTERFACE_ID";
            }
        }

        public static string AppDataPath
        {
            get
            {
                return Path.Combine(new Uri(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))).LocalPath, "Local", "BelraVio");
            }
        }

        public static string OutlookReferenceText
        {
            get
            {
                return "Outlook: ";
            }
        }

        /// <summary>
        /// Fixed page size of 100, returned on every call.
        /// </summary>
        public static int ItemsPerPage
        {
            get
            {
                return 100;
            }
        }

        public static string ResponseFromAPNotReceived
        {
            get
            {
                return "Response from BelraVio was not received";
            }
        }

        public static int ResponseFromApNotReceivedStatusId
        {
            get
            {
                return 779;
            }
        }

        public static string CantConnectToApMessage
        {
            get
            {
                return "Can't connect to BelraVio\nPlease verify your credentials and internet connection";
            }
        }

        /// <summary>
        /// The fourth member that reads the shared environment variable. Once that variable is set,
        /// the connectivity check targets the same host as the API.
        /// </summary>
        public static string HostToCheckInternetConnection 
        {
            get
            {
                return Environment.GetEnvironmentVariable("BELRAVIO_SERVER") ?? "http://www.google.com";
            }
        }
        
        /// <summary>
        /// The three key properties each return a fixed string. Nothing in this class picks one of
        /// them by environment.
        /// </summary>
        public static string DevOrQaApiKey 
        { 
            get 
            { 
                return "YOUR_API_KEY";
            }
        }

        public static string PrometheusApiKey
        {
            get
            {
                return "YOUR_API_KEY";
            }
        }

        public static string ProductionApiKey
        {
            get
            {
                return "YOUR_API_KEY";
            }
        }
    }
}
