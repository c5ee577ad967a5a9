/*
 * Fixed failure codes 2201 to 2203 for saving a customer, saving a customer to the database, and
 * removing a customer from Ap.
 */
namespace BelraVio.OutlookConnectUp.Infraestructure.AppCodes.FailedCodes
{
    public class CustomerFailCodes
    {
        public int CouldNotSaveCustomer
        {
            get { return 2201; }
        }

        public int CouldNotSaveCustomerToDb
        {
            get { return 2202; }
        }

        public int CouldNotRemoveCustomerFromAp
        {
            get { return 2203; }
        }

    }
}
