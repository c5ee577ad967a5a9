using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.DbRepositories;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using Microsoft.Office.Interop.Outlook;

namespace BelraVio.OutlookConnectUp.OutlookRespositories
{
    public partial class OlkAppointmentsRepository : OlkBaseRepository
    {
        /// <summary>
        /// Parameterless constructor; the appointment members live in the other parts of this
        /// partial class.
        /// </summary>
        public OlkAppointmentsRepository() { }
    }
}
