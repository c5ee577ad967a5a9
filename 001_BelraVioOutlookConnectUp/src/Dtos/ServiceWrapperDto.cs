/*
 * Wraps a service id and detailType around a ServicesDto holding the details. The title is read
 * and written through that inner object, a display label is formatted from title and duration, and
 * either a TrackedAddonService row or a fresh ServicesDto is built from the wrapped values. The
 * inner object starts non-null, so a new wrapper can be used at once.
 */
using BelraVio.OutlookConnectUp.DbModel;

namespace BelraVio.OutlookConnectUp.Dtos
{
    public class ServiceWrapperDto
    {        
        public int id { get; set; }

        public string detailType { get; set; }

        /// <summary>
        /// Setting serviceDetails replaces the inner object. Assigning null makes title, ToString
        /// and both ServicesDto conversion methods throw NullReferenceException.
        /// </summary>
        public ServicesDto serviceDetails { get { return _servicesDto; } set { _servicesDto = value; } }

        /// <summary>
        /// title has no storage of its own; reading or writing it goes straight to
        /// serviceDetails.title.
        /// </summary>
        public string title
        {
            get
            {
                return serviceDetails.title;
            }
            set
            {
                serviceDetails.title = value;
            }
        }

        private ServicesDto _servicesDto = new ServicesDto();

        /// <summary>
        /// Returns the bare title when duration prints as "0"; otherwise it appends the minutes.
        /// For example, title "Cut" with duration 30 gives "Cut (30 minutes)".
        /// </summary>
        public override string ToString()
        {
            if (this._servicesDto.duration.ToString() == "0")
            {
                return this.serviceDetails.title;
            }
            else
            {
                return this.serviceDetails.title + " (" + this._servicesDto.duration.ToString() + " minutes)";
            }
        }

        /// <summary>
        /// Only ServiceId is filled, from the wrapper's id. Every other member of the row keeps the
        /// value the TrackedAddonService constructor gives it.
        /// </summary>
        public TrackedAddonService ToTrackedAddonService()
        {
            TrackedAddonService dbRow = new TrackedAddonService();
            dbRow.ServiceId = this.id;
            return dbRow;
        }

        /// <summary>
        /// Copies the listed members into a new ServicesDto. id comes from the wrapper, not from
        /// serviceDetails, and any ServicesDto member not listed keeps its default.
        /// </summary>
        public ServicesDto ToTrackedServiceDto()
        {
            ServicesDto servicesDto = new ServicesDto();

            servicesDto.assignedServiceIds= serviceDetails.assignedServiceIds;
            servicesDto.clientId = serviceDetails.clientId;
            servicesDto.description = serviceDetails.description;
            servicesDto.displayToCustomer = serviceDetails.displayToCustomer;
            servicesDto.duration = serviceDetails.duration;
            servicesDto.id = this.id;
            servicesDto.numberOfSpots = serviceDetails.numberOfSpots;
            servicesDto.productCategoryId = serviceDetails.productCategoryId;
            servicesDto.productCode = serviceDetails.productCode;
            servicesDto.salculateServiceSpots = serviceDetails.salculateServiceSpots;
            servicesDto.serviceScheduleObjects = serviceDetails.serviceScheduleObjects;
            servicesDto.sortOrder = serviceDetails.sortOrder;
            servicesDto.taxable = serviceDetails.taxable;
            servicesDto.title = serviceDetails.title;
            servicesDto.typeId = serviceDetails.typeId;


            return servicesDto;
        }

        /// <summary>
        /// Copies exactly the same members as ToTrackedServiceDto, so both methods give equal
        /// results for the same wrapper as long as their member lists stay the same.
        /// </summary>
        public ServicesDto ToServicesDto()
        {
            ServicesDto servicesDto = new ServicesDto();

            servicesDto.assignedServiceIds = serviceDetails.assignedServiceIds;
            servicesDto.clientId = serviceDetails.clientId;
            servicesDto.description = serviceDetails.description;
            servicesDto.displayToCustomer = serviceDetails.displayToCustomer;
            servicesDto.duration = serviceDetails.duration;
            servicesDto.id = this.id;
            servicesDto.numberOfSpots = serviceDetails.numberOfSpots;
            servicesDto.productCategoryId = serviceDetails.productCategoryId;
            servicesDto.productCode = serviceDetails.productCode;
            servicesDto.salculateServiceSpots = serviceDetails.salculateServiceSpots;
            servicesDto.serviceScheduleObjects = serviceDetails.serviceScheduleObjects;
            servicesDto.sortOrder = serviceDetails.sortOrder;
            servicesDto.taxable = serviceDetails.taxable;
            servicesDto.title = serviceDetails.title;
            servicesDto.typeId = serviceDetails.typeId;

            return servicesDto;
        }
    }
}
