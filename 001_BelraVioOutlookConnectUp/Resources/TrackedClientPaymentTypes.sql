CREATE TABLE TrackedClientPaymentTypes (Id INTEGER, ClientId INTEGER, Description TEXT, SortOrder INTEGER, Display INTEGER, TypeId INTEGER);
