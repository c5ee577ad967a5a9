using System.Linq;
using BelraVio.OutlookConnectUp.ApiRepositories;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BelraVio.Tests
{
    /// <summary>The request building and reply handling that every service call rests on.</summary>
    [Collection("AddIn")]
    public class ServiceRulesTests
    {
        private readonly AddIn _addIn;

        public ServiceRulesTests(AddIn addIn)
        {
            _addIn = addIn;
        }

        [Fact]
        public void Request_carries_the_token_and_its_data_fragments_as_one_JSON_object()
        {
            var request = new RequestBuilder("GetItemsByFilter")
                .Resource("appointments")
                .DataStringParameter("customProperties", "id,name")
                .DataIntegerParameter("clientMasterId", 7)
                .DataBooleanParameter("returnRecursive", true)
                .DataIntegerArrayParameter("ids", new[] { 3, 4 })
                .EndRequest().Request;

            string Param(string name) => (string)request.Parameters.Single(p => p.Name == name).Value;
            Assert.Equal(ConfigContext.ReadConfiguration().CurrentToken, Param(ApiRequest.Token));
            Assert.Equal("appointments", Param(ApiRequest.Resource));
            var data = JObject.Parse(Param(ApiRequest.Data));
            Assert.Equal("id,name", (string)data["customProperties"]);
            Assert.Equal(7, (int)data["clientMasterId"]);
            Assert.True((bool)data["returnRecursive"]);
            Assert.Equal(new[] { 3, 4 }, data["ids"].Select(i => (int)i));
            Assert.DoesNotContain(new RequestBuilder("KeepAlive").EndRequest().Request.Parameters, p => p.Name == ApiRequest.Data);
        }

        [Fact]
        public void Reply_to_a_bad_token_is_a_failure_with_the_service_error_text()
        {
            var config = ConfigContext.ReadConfiguration();
            var token = config.CurrentToken;
            try
            {
                config.CurrentToken = "expired";
                ConfigContext.SaveConfiguration(config);
                var refused = new AppointmentsRepository().GetApiAppt(301);
                Assert.Null(refused.ResponseObject);
                Assert.NotEqual((int)ResponseCodes.Successfull, refused.ResponseStatusId);
                Assert.Contains("token", refused.ResponseMessage);
            }
            finally
            {
                config.CurrentToken = token;
                ConfigContext.SaveConfiguration(config);
            }

            var found = new AppointmentsRepository().GetApiAppt(301);
            Assert.Equal((int)ResponseCodes.Successfull, found.ResponseStatusId);
            Assert.Equal(301, found.ResponseObject.Id);
        }
    }
}
