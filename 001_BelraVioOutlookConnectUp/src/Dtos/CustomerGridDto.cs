/*
 * Holds one customer row's id, full name, email and company, visible only inside this assembly.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    internal class CustomerGridDto
    {
        public int Id { get; set; }
        public string FullName { get; set; }
        public string Email1Address { get; set; }
        public string CompanyName { get; set; }

    }
}
