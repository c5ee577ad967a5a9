CREATE TABLE TrackedCustomerStatus (Id INTEGER, ClientId INTEGER, Description TEXT, SortOrder INTEGER, StatusType INTEGER);
