CREATE TABLE TrackedCustomerLeadTypes (Id INTEGER, ClientId INTEGER, Description TEXT, SortOrder INTEGER);
