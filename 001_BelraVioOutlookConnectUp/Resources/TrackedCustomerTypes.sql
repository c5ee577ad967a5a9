CREATE TABLE TrackedCustomerTypes (Id INTEGER, ClientId INTEGER, Description TEXT, SortOrder INTEGER);
