/*
 * Holds a user name and password as two lower-case serialized members.
 */
using System.Runtime.Serialization;

namespace BelraVio.OutlookConnectUp.Dtos
{
    [DataContract]
    public class LoginDataDto
    {
        [DataMember]
        public string username { get; set; }
        [DataMember]
        public string password { get; set; }
    }
}
