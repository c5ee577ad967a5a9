namespace BelraVio.OutlookConnectUp.Dtos
{
    /// <summary>
    /// A staff member. Only the names are stored locally; Status comes from the service, which the
    /// repository filters on "Active".
    /// </summary>
    public class EmployeesDto
    {
        public int Id { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Status { get; set; }

        public string FullName
        {
            get { return string.Format("{0} {1}", FirstName, LastName); }
        }
    }
}
