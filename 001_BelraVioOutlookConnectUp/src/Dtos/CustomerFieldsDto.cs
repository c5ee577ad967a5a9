namespace BelraVio.OutlookConnectUp.Dtos
{
    /// <summary>
    /// One customer (or appointment) field as the service defines it: its name, label, how it is
    /// shown in each screen ("hidden", "viewOnly", ...) and its position.
    /// </summary>
    public class CustomerFieldsDto
    {
        public int Id { get; set; }
        public string FieldName { get; set; }
        public string DisplayName { get; set; }
        public string CustomerViewRegistration { get; set; }
        public string AdminCustomerView { get; set; }
        public string AdminCreateAppointment { get; set; }
        public string FieldType { get; set; }
        public int SortOrder { get; set; }
    }
}
