using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelraVio.OutlookConnectUp.Contexts;
using RestSharp;

namespace BelraVio.OutlookConnectUp.Common
{

    /// <summary>
    /// Fluent builder for a RestSharp request. It stores the call type and the token when
    /// constructed, and collects JSON fragments for the "data" parameter.
    /// </summary>
    public class RequestBuilder
    {
        public List<string> DataCollection;
      
        public RestRequest Request { get; set; }

        public RequestBuilder Resource(string resource)
        {
            Request.AddParameter(ApiRequest.Resource, resource);
            return this;
        }

        /// <summary>
        /// The configuration is read on every construction, so the token is whatever is current at
        /// that moment. The default timeout of 1000000 ms is about 16.7 minutes.
        /// </summary>
        public RequestBuilder(string uri, Method method = Method.GET, int timeOut = 1000000)
        {
            var config = ConfigContext.ReadConfiguration();
            Request = new RestRequest(uri, method) { Timeout = timeOut };
            Request.AddParameter(ApiRequest.CallType, ApiRequest.JsonCallType);
            Request.AddParameter(ApiRequest.Token, config.CurrentToken);
            DataCollection = new List<string>();
        }

        public RequestBuilder DataStringParameter(string parameter, string value)
        {
            // Values are inserted as they are, without escaping. A quote or backslash in a value
            // ends up in the JSON unchanged.
            DataCollection.Add(string.Format("\"{0}\":\"{1}\"", parameter, value));
            return this;
        }

        public RequestBuilder DataFullObjectParameter(string value)
        {
            // Strips every brace from the object text, including nested ones and any inside string
            // values, so that its members can be merged into the outer object.
            DataCollection.Add(value.Replace("{", "").Replace("}", ""));
            return this;
        }
        
        public RequestBuilder DataBooleanParameter(string parameter, bool value)
        {
            // bool.ToString gives "True", so it is lowercased to form the JSON literals true and
            // false.
            DataCollection.Add(string.Format("\"{0}\":{1}", parameter, value.ToString().ToLower()));
            return this;
        }

        public RequestBuilder DataIntegerParameter(string parameter, int value)
        {
            DataCollection.Add(string.Format("\"{0}\":{1}", parameter, value));
            return this;
        }

        public RequestBuilder DataIntegerArrayParameter(string parameter, int[] value)
        {
            DataCollection.Add(string.Format("\"{0}\":[{1}]", parameter, string.Join(",", value)));
            return this;
        }

        /// <summary>
        /// Must be called last. It joins the fragments into one object, for example
        /// {"id":5,"flag":true}. Calling it twice adds a second "data" parameter.
        /// </summary>
        public RequestBuilder EndRequest()
        {
            // With no fragments, no "data" parameter is sent at all.
            if (!DataCollection.Any()) return this;
            var final = new StringBuilder();
            final.Append("{");
            for (int i = 0; i < DataCollection.Count; i++)
                final.Append(DataCollection[i] + ((i != DataCollection.Count - 1) ? "," : "}"));
            Request.AddParameter(ApiRequest.Data, final.ToString());
            return this;
        }
    }
}
