CREATE TABLE TrackedEmployees (Id INTEGER, LastName TEXT, FirstName TEXT);
