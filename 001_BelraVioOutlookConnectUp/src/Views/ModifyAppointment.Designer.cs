using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BelraVio.OutlookConnectUp.AppLogs;
using BelraVio.OutlookConnectUp.Common;
using BelraVio.OutlookConnectUp.Common.Enums;
using BelraVio.OutlookConnectUp.Contexts;
using BelraVio.OutlookConnectUp.DbModel;
using BelraVio.OutlookConnectUp.Dtos;
using BelraVio.OutlookConnectUp.Extensions;
using BelraVio.OutlookConnectUp.Session;

namespace BelraVio.OutlookConnectUp.Views
{
    public partial class ModifyAppointment : MetroFramework.Forms.MetroForm
    {
        public void LoadAvailableTimeSlots(string additional = "")
        {
            try
            {
                cbTime.Enabled = false;

                if (cbServices.SelectedValue.ToInt32() != 0 && cbServices.SelectedValue != null && cbClients.SelectedValue != null)
                {
                    DateTime start = new DateTime(dpDate.Value.Year, dpDate.Value.Month, dpDate.Value.Day, 0, 0, 0);
                    DateTime end = new DateTime(dpDate.Value.Year, dpDate.Value.Month, dpDate.Value.Day, 23, 59, 59);
                    List<int> serviceIds = new List<int>();
                    int totalDuration = 0;
                    var selectedServices = SessionState.Services.First(x => x.id == cbServices.SelectedValue.ToInt32());
                    serviceIds.Add(selectedServices.id);
                    totalDuration += selectedServices.serviceDetails.duration;

                    foreach (ServiceWrapperDto serviceAddon in clbServicesAddons.CheckedItems)
                    {
                        totalDuration += serviceAddon.serviceDetails.duration;
                        serviceIds.Add(serviceAddon.id);
                    }

                    if (_context.AppointmentGrid.GetAvailableTimeSlots(serviceIds.ToArray(), start, end, cbLocation.SelectedValue.ToInt32()) != null)
                    {
                        
                        var timeMasterSlots = _context.AppointmentGrid.GetAvailableTimeSlots(serviceIds.ToArray(), start, end, cbLocation.SelectedValue.ToInt32()).ToList();
                        DisplayFields(true);
                        if (timeMasterSlots.Any() || additional != "")
                        {
                            _availableTimeSlots.Clear();

                            if (_timeValid)
                            {
                                if (_localRaptMaster != null)
                                {
                                    if (timeMasterSlots.Count > 0)
                                    {
                                        _availableTimeSlots.Add(additional);
                                    }
                                }
                                else if (_localTrackedAppDetails != null)
                                {
                                    _availableTimeSlots.Add(additional);
                                }                               
                            }

                            if (timeMasterSlots.Any())
                            {
                                _availableTimeSlots.AddRange(timeMasterSlots.Select(s => s.Slots).ToList().Select(s => s.Select(sx => sx.StartTimestamp.ToDateTime().ToShortTimeString())).ToList().Select(s => s.Select(sx => sx)).First().Select(s => s).ToList());
                            }


                            if (additional != "")
                            {
                                string contains = _availableTimeSlots.Find(x => x == additional);
                                if (_openType == OpenApponintmentTypes.Regular)
                                {
                                    if (_osAppt.StartTimestamp.ToDateTime().ToApiDateString() == start.ToApiDateString())
                                    {
                                        if (contains == null) _availableTimeSlots.Add(additional);
                                    }
                                    else
                                    {
                                        if (contains != null) _availableTimeSlots.Remove(additional);
                                    }
                                }
                            }

                            if (_availableTimeSlots.Count > 0)
                            {
                                _availableTimeSlots.Remove("");
                                cbTime.DataSource = _availableTimeSlots.OrderBy(x => x.ToDateTime()).ToList();


                            }
                            else
                            {
                                NoAvailableTimeSlots();
                            }


                            cbTime.Enabled = true;


                            if (_osAppt != null)
                            {
                                cbClients.SelectedValue = _osAppt.CustomerId;
                                cbClients.Enabled = false;
                            }
                        }
                        else
                        {
                            NoAvailableTimeSlots();
                        }



                    }
                    else
                    {
                        NoAvailableTimeSlots();
                    }
                }
                else
                {
                    NoAvailableTimeSlots();
                    if (cbServices.SelectedValue == null)
                    {
                        MetroFramework.MetroMessageBox.Show(this, "Please choose a service.", AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Globals.ThisAddin.Application.ActiveExplorer().Activate();
                        cbServices.Focus();
                    }


                }
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

        }

        private void NoAvailableTimeSlots()
        {
            List<string> noTimeSlot = new List<string>();

            noTimeSlot.Add(NoAvailableSlotsMessage);
            cbTime.DataSource = null;
            cbTime.DataSource = noTimeSlot;
            cbTime.Enabled = false;
        }

        private void ErrorSavingAppointment()
        {
            MetroFramework.MetroMessageBox.Show(this, "An error has happend when trying to save the appointment", AppEnviroment.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        private void UpdatePrivateAppointment()
        {
            SetMessageLabel("Updating Private Appoinment...");

            var ddd = cbTime.Text.GetTimeValue();
            var startTime = dpDate.Value.ToRangeDateTime(ddd.Item1, ddd.Item2);
            int id = cbServices.SelectedValue.ToInt32();
            var selectedServices = SessionState.Services.First(x => x.id == id);
            var durationTime = 0;
            List<ServiceWrapperDto> services = new List<ServiceWrapperDto>();
            List<ServiceWrapperDto> servicesAddons = new List<ServiceWrapperDto>();


            services.Add(selectedServices);
            durationTime += selectedServices.serviceDetails.duration;


            foreach (ServiceWrapperDto serviceWrapper in clbServicesAddons.CheckedItems)
            {
                durationTime += serviceWrapper.serviceDetails.duration;
                servicesAddons.Add(serviceWrapper);
            }

            var endTime = dpDate.Value.ToRangeDateTime(ddd.Item1, ddd.Item2, durationTime);
            var addons = new List<TrackedAddonService>();
            foreach (var t in clbServicesAddons.CheckedItems)
            {
                var srv = (ServiceWrapperDto)t;
                addons.Add(new TrackedAddonService() { ServiceId = srv.id, TrackedAppointmentId = _osAppt.Id });
            }

            var appConfig = ConfigContext.ReadConfiguration();

            var unSyncAppointment = new UnSyncAppts()
            {
                Services = cbServices.SelectedValue.ToInt32(),
                ClientId = cbLocation.SelectedValue.ToInt32(),
                CustomerId = cbClients.SelectedValue.ToInt32(),
                NumberInGroup = 1,
                Id = _apiApptId,
                StatusId = SessionState.GetScheduledStatus(),
                EmployeeId = _appConfig.EmployeeId,
                ClientMasterId = cbLocation.SelectedValue.ToInt32(),
                StartTimestamp = startTime.ToApiDateTimeString(),
                EndTimestamp = endTime.ToApiDateTimeString(),
                CustomerNotes = txCustomerNotes.CustomText,
                TrackedAddonServices = addons
            };

            if (!_osAppt.IsPrivate)
            {
               var worker = new BackgroundWorker();
                worker.DoWork += SetToPrivateAppointmentAsync;
                worker.RunWorkerCompleted += SetToPrivateAppointmentCompleted;
                List<object> arguments = new List<object>();
                arguments.Add(unSyncAppointment);
                arguments.Add(_outlookItem);
                worker.RunWorkerAsync(arguments);
                
            }
            else
            {
               
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += UpdatePrivateAppointmentAsync;
                worker.RunWorkerCompleted += UpdatePrivateAppointmentCompleted;
                List<object> arguments = new List<object>();
                arguments.Add(unSyncAppointment);
                arguments.Add(_outlookItem);
                worker.RunWorkerAsync(arguments);
            }
        }

        private void LoadLocations()
        {
            List<LocationsDto> locations = new List<Dtos.LocationsDto>();
            if (SessionState.Locations != null)
            {
                IEnumerable<LocationsDto> assigned_locations =
                               _context.Appointments.GetAssignedLocations();
                locations.AddRange(assigned_locations);
            }

            cbLocation.ValueMember = "clientId";
            cbLocation.DisplayMember = "LocationName";
            cbLocation.DataSource = locations;

            if (locations.Count < 1)
            {
                pnLocation.Visible = false;
            }
            else
            {
                pnLocation.Visible = true;
            }
            if (_osAppt != null)
            {
                cbLocation.SelectedValue = _osAppt.ClientId;

            }

        }

        private void UpdatePrivateAppointmentCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SessionState.AllowOutlookEventsPropagation();
            if (e.Error != null)
            {
                ErrorLog.LogTheError(e.Error);
                SetMessageLabel("");
                ActivateSpiner(false);
                ShowResponseMessage("Error updating Appointment", false);
                return;
            }
            bool success = _responseUpdatePrivateAppointments.ResponseObject != null;
            var message = success ? Infraestructure.AppMessages.SucceedMessages.PrivateAppointments.ModifyPrivateAppointment : _responseUpdatePrivateAppointments.ResponseMessage;
            SetMessageLabel("");
            ActivateSpiner(false);
            ShowResponseMessage(message, success);
            
        }

        private void UpdatePrivateAppointmentAsync(object sender, DoWorkEventArgs e)
        {
            SessionState.PreventOutlookEventsPropagation();
            List<object> obj = (List<object>)e.Argument;
            UnSyncAppts unSyncAppointment = (UnSyncAppts)obj[0] ;
            Microsoft.Office.Interop.Outlook.AppointmentItem item = (Microsoft.Office.Interop.Outlook.AppointmentItem)obj[1];

             _responseUpdatePrivateAppointments = _context.PrivateAppointments.UpdatePrivateAppointent(unSyncAppointment, item, true);
        }

        private void UpdateRegularAppointment()
        {
            try
            {
                SetMessageLabel("Updating appointment...");

                var ddd = cbTime.Text.GetTimeValue();
                var startTime = dpDate.Value.ToRangeDateTime(ddd.Item1, ddd.Item2);
                int id = cbServices.SelectedValue.ToInt32();
                var selectedServices = SessionState.Services.First(x => x.id == id);
                var durationTime = 0;
                List<ServiceWrapperDto> services = new List<ServiceWrapperDto>();
                List<ServiceWrapperDto> servicesAddons = new List<ServiceWrapperDto>();


                services.Add(selectedServices);
                durationTime += selectedServices.serviceDetails.duration;


                foreach (ServiceWrapperDto serviceWrapper in clbServicesAddons.CheckedItems)
                {
                    durationTime += serviceWrapper.serviceDetails.duration;
                    servicesAddons.Add(serviceWrapper);
                }

                var endTime = dpDate.Value.ToRangeDateTime(ddd.Item1, ddd.Item2, durationTime);


                var appConfig = ConfigContext.ReadConfiguration();
                List<int> serviceAdd = new List<int>();

                foreach (ServiceWrapperDto serviceAddon in clbServicesAddons.CheckedItems)
                {
                    serviceAdd.Add(serviceAddon.id);
                }

                var appointment = new AppointmentSingleDto
                {
                    Services = new int[] { cbServices.SelectedValue.ToInt32() },
                    ClientId = cbLocation.SelectedValue.ToInt32(),
                    CustomerId = cbClients.SelectedValue.ToInt32(),
                    RoomId = pnRoom.Visible == true ? cbRoom.SelectedValue.ToInt32() : 0,
                    NumberInGroup = 1,
                    Id = _apiApptId,
                    StatusId = _osAppt.StatusId,
                    EmployeeId = _appConfig.EmployeeId,
                    ClientMasterId = cbLocation.SelectedValue.ToInt32(),
                    StartTimestamp = startTime.ToApiDateTimeString(),
                    EndTimestamp = endTime.ToApiDateTimeString(),
                    CustomerNotes = txCustomerNotes.CustomText,
                    AddonServices = serviceAdd.ToArray(),
                    PONumber = txtPoNumber.Text,
                    VehicleOther = txtOtherVehicle.Text,
                    DealerName = txtDealerName.Text,
                    DealerAddress = txtDealerAddress.Text,
                    VIN = txtVin.Text,
                    Odometer = txtOdoMeter.Text,
                    SalvageReason = txtSalvageReason.Text,
                    CertNumber = txtCertificateNumber.Text
                };

                if (_osAppt.IsPrivate)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += SetToUnprivateAppointmentAsync;
                    worker.RunWorkerCompleted += SetToUnprivateAppointmentCompleted;
                    List<object> arguments = new List<object>();
                    arguments.Add(appointment);
                    arguments.Add(_outlookItem);
                    worker.RunWorkerAsync(arguments);
                    
                } else
                {

                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += UpdateAppointmentAsync;
                    worker.RunWorkerCompleted += UpdateAppointmentCompleted;
                    List<object> arguments = new List<object>();
                    arguments.Add(appointment);
                    arguments.Add(_outlookItem);
                    worker.RunWorkerAsync(arguments);
                }
                    
              
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }
        }

        public void MakeReadOnly()
        {
            updatingForm = true;
            cbClients.Enabled = false;
            cbLocation.Enabled = false;
            cbRecurDay.Enabled = false;
            cbRecurEvery.Enabled = false;
            cbRecurPeriod.Enabled = false;
            cbServices.Enabled = false;
            cbTime.Enabled = false;
            cbRecurNumber.Enabled = false;
            dtEndDate.Enabled = false;
            dpDate.Enabled = false;
            txCustomerNotes.Enabled = false;
            clbServicesAddons.Enabled = false;
            btnSaveAppointment.Enabled = false;
            btnSaveAppointment.Visible = false;
            btnFindAvailableTimes.Visible = false;
            chkPrivateAppointment.Enabled = false;
            btnModify.Enabled = true;
            btnModify.Visible = true;
            updatingForm = false;
        }

        public void MakeReadWrite()
        {
            updatingForm = true;
            cbClients.Enabled = false;
            cbLocation.Enabled = true;
            cbRecurDay.Enabled = true;
            cbRecurEvery.Enabled = true;
            cbRecurPeriod.Enabled = true;
            cbServices.Enabled = true;
            cbTime.Enabled = true;
            cbRecurNumber.Enabled = true;
            dtEndDate.Enabled = true;
            dpDate.Enabled = true;
            txCustomerNotes.Enabled = true;
            clbServicesAddons.Enabled = true;
            btnSaveAppointment.Enabled = true;
            btnSaveAppointment.Visible = true;
            btnFindAvailableTimes.Visible = false;
            chkPrivateAppointment.Enabled = true;
            btnModify.Enabled = false;
            btnModify.Visible = false;
            updatingForm = false;
        }


        public static string Serialize(object o,
       Newtonsoft.Json.StringEscapeHandling stringEscapeHandling)
        {
            var stringWriter = new System.IO.StringWriter();

            var jsonWriter = new Newtonsoft.Json.JsonTextWriter(stringWriter);
            jsonWriter.StringEscapeHandling = stringEscapeHandling;
            var serializer = new Newtonsoft.Json.JsonSerializer();
            serializer.Serialize(jsonWriter, o);

            return stringWriter.ToString();
        }

        private void UpdateAppointmentCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            try
            {

                SessionState.AllowOutlookEventsPropagation();

                if (_responseUpdateAppointment == null)
                {
                    SetMessageLabel("");
                    ActivateSpiner(false);
                    ShowResponseMessage("Error updating Appointment", false);
                    lnkCancelAppointment.Enabled = true;
                    return;
                }

                bool success = _responseUpdateAppointment.ResponseObject != null;
                var message = success ? Infraestructure.AppMessages.SucceedMessages.Appointments.ModifyAppointment : _responseUpdateAppointment.ResponseMessage;

                SetMessageLabel("");
                ActivateSpiner(false);

                if (_responseUpdateAppointment.ResponseStatusId != 0)
                {

                    message = message == string.Empty ? _responseUpdateAppointment.ResponseMessage : message;
                }

                ShowResponseMessage(message, success);
                CheckForIllegalCrossThreadCalls = false;
                lnkCancelAppointment.Enabled = true;


            }
            catch (Exception ex)
            {

                ErrorLog.LogTheError(ex);
            }



        }

        private void UpdateAppointmentAsync1(object sender, DoWorkEventArgs e)
        {
            try
            {
                SessionState.PreventOutlookEventsPropagation();

                object obj = e.Argument;
                AppointmentSingleDto appointment = (AppointmentSingleDto)obj;
                var item = _outlookItem;
                _responseUpdateAppointment = _context.Appointments.Update(appointment, item);

            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
            }

        }

        private void UpdateAppointmentAsync(object sender, DoWorkEventArgs e)
        {

            try
            {
                SessionState.PreventOutlookEventsPropagation();

                List<object> obj = (List<object>)e.Argument;
                AppointmentSingleDto appointment = (AppointmentSingleDto)obj[0];
                var item = _outlookItem;
                _responseUpdateAppointment = _context.Appointments.Update(appointment, item);
            }
            catch (Exception ex)
            {
                ErrorLog.LogTheError(ex);
                _responseUpdateAppointment = null;
            }
        }

        private void SetToPrivateAppointmentAsync(object sender, DoWorkEventArgs e)
        {
            try
            {
                List<object> obj = (List<object>)e.Argument;
                UnSyncAppts item = (UnSyncAppts)obj[0];
                Microsoft.Office.Interop.Outlook.AppointmentItem outlookItem = (Microsoft.Office.Interop.Outlook.AppointmentItem)obj[1];
                
                _responseSetToPrivate = _context.PrivateAppointments.SetToPrivateAppointment(item, outlookItem);

            }
            catch (Exception ex)
            {
                EventLogger.Error("Error creating private appointment in Outlook.", ex);
                _responseSetToPrivate = false;
            }
        }

        private void SetToPrivateAppointmentCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string message = _responseSetToPrivate ? "Successfully updated Appointment" : "Error updating Appointment";
            MetroFramework.MetroMessageBox.Show(this, message, AppEnviroment.ProductName, MessageBoxButtons.OK, _responseSetToPrivate ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            SetMessageLabel("");
            ActivateSpiner(false);

            GC.Collect();

            if (_responseSetToPrivate)
            {
                Invoke(new InvokeDelegate(this.Dispose));
            }
        }
               
    }
}
