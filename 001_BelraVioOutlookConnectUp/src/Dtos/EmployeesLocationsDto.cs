/*
 * Links an employee id to a client id under the link's own Id.
 */
namespace BelraVio.OutlookConnectUp.Dtos
{
    public class EmployeesLocationsDto
    {
        public int Id { get; set; }
        public int EmployeeID { get; set; }
        public int ClientID { get; set; }
    }
}
