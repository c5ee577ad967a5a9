namespace BelraVio.OutlookConnectUp.Dtos
{
    /// <summary>
    /// Payment type lookup of a client. Every field here is checked by AreEquals.
    /// </summary>
    public class ClientPaymentTypesDto
    {
        public int Id { get; set; }
        public int ClientId { get; set; }
        public string Description { get; set; }
        public int SortOrder { get; set; }
        public int Display { get; set; }
        public int TypeId { get; set; }
    }
}
