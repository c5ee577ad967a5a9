/*
 * Presents an unsynced action for display and picks an icon by searching the action type text.
 */
using System;
using System.Drawing;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class UnsyncedAdapter
    {
        public string Id { get; set; }
        public string ActionType { get; set; }
        public string Description { get; set; }
        public string ErrorDescription { get; set; }
        public Bitmap Image
        {
            get
            {
                // The checks ignore case and run in order, so a type containing both "customer"
                // and "appointment" gets the customer icon. ActionType must be non-null, because
                // ToLower is called on it.
                if (ActionType.ToLower().Contains("customer"))
                {
                    return Properties.Resources.CustomerIcon;
                }
                if (ActionType.ToLower().Contains("appointment"))
                {
                    return Properties.Resources.AppointmentIcon;
                }
                if (ActionType.ToLower().Contains("reserve"))
                {
                    return Properties.Resources.ReserveIcon;
                }

                // Any other action type text falls back to the about icon.
                return Properties.Resources.about;
            }
        }
    }
}
