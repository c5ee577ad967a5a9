/*
 * Wraps an employee's list of access-control groups, each reduced to an id and a name.
 */
using System.Collections.Generic;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class EmployeeAclGroup
    {
        public List<EmployeeAclGroups> AclGroups { get; set; }
    }

    public class EmployeeAclGroups
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
