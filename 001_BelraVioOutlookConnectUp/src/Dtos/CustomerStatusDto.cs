/*
 * Plain customer status record; CustomerExtensions.AreEquals treats two as equal only when all
 * five fields match.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    public class CustomerStatusDto
    {
        public int Id { get; set; }
        public int ClientId { get; set; }
        public string Description { get; set; }
        public int SortOrder { get; set; }
        public int StatusType { get; set; }
    }
}
