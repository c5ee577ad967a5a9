/*
 * Links an employee id to a client id, one pair per row.
 */
namespace BelraVio.OutlookConnectUp.DbModel
{
    public class TrackedEmployeeLocations
    {
        public int Id { get; set; }

        public int EmployeeId { get; set; }

        public int ClientId { get; set; }
    }
}
