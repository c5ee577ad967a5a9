namespace BelraVio.OutlookConnectUp.Infraestructure.AppMessages.FailedMessages
{
    /// <summary>
    /// Validation and failure texts for customer editing and customer search.
    /// </summary>
    public class CustomersFailMessages
    {
        public string PasswordLength
        {
            // Any validation that uses this text has to keep the same 8-character minimum.
            get { return "Password should have at least 8 characters"; }
        }
        public string PasswordNotValid
        {
            get { return "Password is not valid"; }
        }
        public string EmailAddressNotValid
        {
            get { return "Email Address Not Valid"; }
        }
        public string CouldNotSaveCustomerToDb
        {
            get { return "Could not create Customer in localdatabase"; }
        }
        public string CouldNotSaveCustomer
        {
            get { return "Could not create Customer"; }
        }
        public string CouldNotRemoveCustomerFromAp
        {
            get { return "Could not remove Customer from BelraVio"; }
        }
        public string CouldNotLoadCustomer
        {
            get { return "Could not load customer"; }
        }
        public string NoCustomersOnServer
        {
            get { return "We were unable to find matching results based on your search filter(s). Please try a different search."; }
        }
        public string GridRecourdHigh
        {
            // Any check that uses this text has to keep the same 100-record limit.
            get { return "More than 100 records are matching for search criteria, please type more characters to reduce number of matching records."; }
        }
        public string RequiredPrimarySearchFilterValidation
        {
            get { return "Please enter customer search primary filter option."; }
        }
        public string SearchFilterValidation
        {
            // Any check that uses this text has to keep the same 3-character minimum.
            get { return "Minimum of 3 characters required to search."; }
        }
        public string SameSearchFilters
        {
            get { return "You can not use the same search filter for Primary and Secondary."; }
        }

    }
}
