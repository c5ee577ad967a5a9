namespace BelraVio.OutlookConnectUp.Dtos
{
    /// <summary>
    /// Customer type lookup. Every field here is checked by AreEquals.
    /// </summary>
    public class CustomerTypesDto
    {
        public int Id { get; set; }
        public int ClientId { get; set; }
        public string Description { get; set; }
        public int SortOrder { get; set; }
    }
}
