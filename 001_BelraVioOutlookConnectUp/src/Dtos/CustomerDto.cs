/*
 * Pairs a customer id and a detail-type string with its nested CustomerDetailsDto record.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    public class CustomerDto
    {
        public int Id { get; set; }
        public string DetailType { set; get; }
        public CustomerDetailsDto CustomerDetails { get; set; }
    }
}
