CREATE TABLE TrackedServices (Id INTEGER, ClientId INTEGER, Title TEXT, Description TEXT, Type INTEGER);
