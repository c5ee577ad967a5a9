namespace BelraVio.OutlookConnectUp.Views
{
    using MetroFramework;
    using MetroFramework.Forms;
    
    public partial class ModifyAppointment : MetroForm
    {
        private delegate void InvokeDelegate();
    }
}
