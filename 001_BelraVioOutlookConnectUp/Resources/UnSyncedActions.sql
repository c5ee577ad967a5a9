CREATE TABLE UnSyncedActions (Id INTEGER PRIMARY KEY AUTOINCREMENT, RowTrack TEXT, ObjectType INTEGER, Description TEXT, ErrorDescription TEXT, ActionType INTEGER, DateCreated DATETIME);
