CREATE TABLE RecurringTrackedNapts (Id INTEGER PRIMARY KEY AUTOINCREMENT, SubjectReason TEXT, StartTimeStamp DATETIME, EndTimeStamp DATETIME, OutlookId TEXT);
