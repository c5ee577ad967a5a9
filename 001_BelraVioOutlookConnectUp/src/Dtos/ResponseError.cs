/*
 * Holds an error reply: numeric status, a message, and Details whose Errors array carries message
 * strings.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    public class ResponseError
    {
        public int Status { get; set; }

        public string StatusMessage { get; set; }

        public ResponseErrorDetails Details { get; set; }
    }

    public class ResponseErrorDetails
    {
        public string[] Errors { get; set; }
    }
}
