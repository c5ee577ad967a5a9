/*
 * Ties an employee to a service for a client, with the nested service object, a float cost and an
 * integer duration; visible only inside this assembly.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    internal class EmployeeServicesDto
    {
        public int id { get; set; }
        public int clientId { get; set; }
        public int employeeId { get; set; }
        public int serviceId { get; set; }
        public ServiceWrapperDto serviceObject { get; set; }
        public float cost { get; set; }
        public int duration { get; set; }
    }
}
