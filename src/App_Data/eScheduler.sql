-- eScheduler database: schema and seed. build.sh makes App_Data/eScheduler.db from this file.

-- Membership, roles and profile tables read by Mono's SQLite providers (web.config)
CREATE TABLE Users (pId TEXT PRIMARY KEY, Username TEXT NOT NULL, ApplicationName TEXT NOT NULL, Email TEXT, Comment TEXT,
    Password TEXT NOT NULL, PasswordQuestion TEXT, PasswordAnswer TEXT, IsApproved BOOLEAN, LastActivityDate DATETIME,
    LastLoginDate DATETIME, LastPasswordChangedDate DATETIME, CreationDate DATETIME, IsLockedOut BOOLEAN, LastLockedOutDate DATETIME,
    FailedPasswordAttemptCount INTEGER, FailedPasswordAttemptWindowStart DATETIME, FailedPasswordAnswerAttemptCount INTEGER,
    FailedPasswordAnswerAttemptWindowStart DATETIME);
CREATE TABLE Roles (Rolename TEXT NOT NULL, ApplicationName TEXT NOT NULL, PRIMARY KEY (Rolename, ApplicationName));
CREATE TABLE UsersInRoles (Username TEXT NOT NULL, Rolename TEXT NOT NULL, ApplicationName TEXT NOT NULL, PRIMARY KEY (Username, Rolename, ApplicationName));
CREATE TABLE Profiles (pId TEXT PRIMARY KEY, Username TEXT NOT NULL, ApplicationName TEXT NOT NULL, IsAnonymous BOOLEAN,
    LastActivityDate DATETIME, LastUpdatedDate DATETIME);
CREATE TABLE ProfileData (pId TEXT PRIMARY KEY, Profile TEXT NOT NULL, Name TEXT NOT NULL, ValueString TEXT, ValueBinary BLOB);

-- Application tables
CREATE TABLE ApplicationSettings (SettingKey TEXT PRIMARY KEY, SettingValue TEXT);
CREATE TABLE Languages (CultureCode TEXT PRIMARY KEY, MapLanguageCode TEXT);
CREATE TABLE Company (CompanyID TEXT PRIMARY KEY, CompanyName TEXT, LaborRateTimeUnit TEXT);
CREATE TABLE ServiceCenter (ServiceCenterID TEXT PRIMARY KEY, CompanyID TEXT NOT NULL, ServiceCenterDesc TEXT);
CREATE TABLE UserServiceCenter (UserName TEXT NOT NULL, CompanyID TEXT NOT NULL, ServiceCenterID TEXT NOT NULL, IsDefault INTEGER DEFAULT 0);
CREATE TABLE AccessRights (RoleName TEXT NOT NULL, MenuCode TEXT NOT NULL, "View" BOOLEAN, "New" BOOLEAN, "Edit" BOOLEAN, "Delete" BOOLEAN);
CREATE TABLE OrganisationHoliday (HolidayID INTEGER PRIMARY KEY, CompanyID TEXT NOT NULL, HolidayName TEXT NOT NULL,
    HolidayDate DATETIME NOT NULL, ServiceCenter TEXT);
CREATE TABLE LoginDetails (LoginID INTEGER PRIMARY KEY, UserKey TEXT, CookieHash INTEGER, IPAddress TEXT, HostName TEXT, Action TEXT,
    BrowserDetails TEXT, LoginStartTime DATETIME, LoginEndTime DATETIME, IsActive INTEGER);
CREATE TABLE LogDetails (LogID INTEGER PRIMARY KEY, LogDate DATETIME, UserName TEXT, MethodName TEXT, Message TEXT, Source TEXT,
    MethodInput TEXT, MethodOutput TEXT, ExceptionMessage TEXT, StackTrace TEXT, ExceptionDetails TEXT);

INSERT INTO ApplicationSettings VALUES ('DateFormat', 'dd/MM/yyyy'), ('EnableADAuthentication', '0'), ('UsePrincipleName', 'false'),
    ('LDAPPath', ''), ('TotalSO', '20'), ('ApplicationLicense', 'lic');
INSERT INTO Languages VALUES ('en-US', 'en'), ('ja-JP', 'ja'), ('fr-CA', 'fr'), ('es-MX', 'es');
INSERT INTO Company VALUES ('C100', 'Contoso Services', 'Hours'), ('C200', 'Fabrikam Field', 'Minutes');
INSERT INTO ServiceCenter VALUES ('SC01', 'C100', 'North Depot'), ('SC02', 'C100', 'South Depot'), ('SC03', 'C100', 'East Depot'),
    ('SC10', 'C200', 'Field Office');

-- Users: admin / Admin#2026, planner / Planner#2026, jdoe / Jdoe#2026 (HMAC-SHA1 with the machineKey's validationKey);
-- jdoe is also a directory user (stubs/ldap/users.json), with the profile PrincipleName jdoe@escheduler.local
INSERT INTO Users (pId, Username, ApplicationName, Email, Comment, Password, IsApproved, LastActivityDate, LastPasswordChangedDate,
    CreationDate, IsLockedOut, FailedPasswordAttemptCount, FailedPasswordAnswerAttemptCount) VALUES
    ('e6016ef2-b038-4964-81f8-746b1b364c16', 'admin', 'eScheduler', 'admin@escheduler.local', '', '05GDvOTnpOvRJpU859InJVoyNDU=', 1,
     '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-01-01 00:00:00', 0, 0, 0),
    ('cc0d3085-a0d2-4e07-824f-5395f1da3ede', 'planner', 'eScheduler', 'planner@escheduler.local', '', 'iSd6bgr5+ljm9Idb/uUNPGCK6Wo=', 1,
     '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-01-01 00:00:00', 0, 0, 0),
    ('eef8565b-fbfc-4328-8410-aeb78b24f221', 'jdoe', 'eScheduler', 'jdoe@escheduler.local', '', 'W3vPeuFJ3MLvyfMUqEDJ64As3N8=', 1,
     '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-01-01 00:00:00', 0, 0, 0);
-- A profile string is stored as base64 of its .NET binary serialisation
INSERT INTO Profiles VALUES ('5f0c7a52-9d1e-4c36-9b8e-2f4d6a1c3b70', 'jdoe', 'eScheduler', 0, '2026-01-01 00:00:00', '2026-01-01 00:00:00');
INSERT INTO ProfileData VALUES ('8a3e1f64-27c9-4d5b-a0f2-6c9b4e7d1a85', '5f0c7a52-9d1e-4c36-9b8e-2f4d6a1c3b70', 'PrincipleName',
    'AAEAAAD/////AQAAAAAAAAAGAQAAABVqZG9lQGVzY2hlZHVsZXIubG9jYWwL', NULL);
INSERT INTO Roles VALUES ('Admin', 'eScheduler'), ('canSchedule', 'eScheduler'), ('canView', 'eScheduler');
INSERT INTO UsersInRoles VALUES ('admin', 'Admin', 'eScheduler'), ('planner', 'canView', 'eScheduler'), ('jdoe', 'canSchedule', 'eScheduler');
INSERT INTO UserServiceCenter VALUES ('admin', 'C100', 'SC01', 1), ('admin', 'C100', 'SC02', 0), ('admin', 'C100', 'SC03', 0),
    ('admin', 'C200', 'SC10', 0), ('planner', 'C100', 'SC01', 1), ('jdoe', 'C100', 'SC01', 1),
    ('eScheduler', 'C100', 'SC01', 1), ('eScheduler', 'C100', 'SC02', 0), ('eScheduler', 'C100', 'SC03', 0);
INSERT INTO AccessRights VALUES ('Admin', 'organizationholiday', 1, 1, 1, 1), ('canSchedule', 'organizationholiday', 1, 1, 1, 1),
    ('canView', 'organizationholiday', 1, 0, 0, 0);

-- Holidays, dates in UTC
INSERT INTO OrganisationHoliday (CompanyID, HolidayName, HolidayDate, ServiceCenter) VALUES
    ('C100', 'New Year''s Day', '2026-01-01 00:00:00', 'SC01,SC02,SC03'),
    ('C100', 'Good Friday', '2026-04-03 00:00:00', 'SC01,SC02'),
    ('C100', 'Labour Day', '2026-05-01 00:00:00', 'SC01,SC02,SC03'),
    ('C100', 'Midsummer', '2026-06-24 00:00:00', 'SC03'),
    ('C100', 'Summer Bank Holiday', '2026-08-31 00:00:00', 'SC01'),
    ('C100', 'Christmas Day', '2026-12-25 00:00:00', 'SC01,SC02,SC03'),
    ('C100', 'Boxing Day', '2026-12-26 00:00:00', 'SC01,SC02,SC03'),
    ('C100', 'New Year''s Day', '2027-01-01 00:00:00', 'SC01,SC02,SC03'),
    ('C100', 'Good Friday', '2027-03-26 00:00:00', 'SC01,SC02'),
    ('C100', 'Labour Day', '2027-05-01 00:00:00', 'SC01,SC02,SC03'),
    ('C100', 'Christmas Day', '2027-12-25 00:00:00', 'SC01,SC02,SC03'),
    ('C100', 'Boxing Day', '2027-12-26 00:00:00', 'SC01,SC02,SC03'),
    ('C200', 'Founders Day', '2026-07-01 00:00:00', 'SC10');
