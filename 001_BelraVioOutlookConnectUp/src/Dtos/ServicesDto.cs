/*
 * Describes one service offered by a client, with title, duration in minutes, cost and display
 * settings, and formats it for display. ToString always shows the duration, while TitleDuration
 * leaves it out when the duration is zero. ToServiceWrapperDto builds the wrapped form that
 * appointment DTOs hold in their service lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class ServicesDto
    {
        public int id { get; set; }
        public int clientId { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public int duration { get; set; }
        public double cost { get; set; }
        public int typeId { get; set; }
        public int sortOrder { get; set; }
        public bool displayToCustomer { get; set; }
        public int numberOfSpots { get; set; }
        public object productCode { get; set; }
        public bool taxable { get; set; }
        public int productCategoryId { get; set; }
        public bool salculateServiceSpots { get; set; }
        public object serviceScheduleObjects { get; set; }

        [DataMember]
        public IEnumerable<Object> assignedServiceIds { get; set; }


          public override string ToString()
        {
             // For title "Wash" and duration 30 this gives "Wash (30 minutes)". With duration 0 it
             // still gives "Wash (0 minutes)".
             return string.Format("{0} ({1} minutes)", title, duration); 
        }
          public string TitleDuration
          {
              get
              {
                  // Comparing the string form to "0" behaves like duration == 0. A negative
                  // duration keeps the suffix, e.g. "Wash (-5 minutes)".
                  if (duration.ToString() == "0")
                  {
                      return title;
                  }
                  else
                  {
                      return string.Format("{0} ({1} minutes)", title, duration);
                  }

              }
          }




          /// <summary>
          /// This copies only id to the wrapper, plus clientId, id, title, description, duration
          /// and typeId to the details. Cost, sort order and other fields are dropped.
          /// </summary>
          public ServiceWrapperDto ToServiceWrapperDto()
          {
              var wrapper = new ServiceWrapperDto();
              var details = new ServicesDto();

              wrapper.id = this.id;
              details.title = this.title;
              
              details.clientId = this.clientId;
              // The details repeat the wrapper's id, so both levels carry the same value.
              details.id = id;
              details.description = this.description ;
              details.duration = this.duration;
              details.typeId = this.typeId;
              wrapper.serviceDetails = details;
              return wrapper;
          }
    }
}
