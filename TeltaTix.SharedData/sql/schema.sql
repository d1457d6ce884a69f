-- PostgreSQL schema for the records of TeltaTix.SharedData (003) and the message editor's string
-- tables (005). Each record's TableName is a table here; names fold to lower case, as the
-- DataAccessLayer writes them. Audited tables take fkLanguage, fkModifier and fkModifierWorkspace
-- on insert and update; deletes of audited records go through <ObjectName>_Remove, and the named
-- stored procedures are functions that return their rows.
-- Create a database from it:  createdb ps && psql -d ps -v ON_ERROR_STOP=1 -f schema.sql

CREATE TABLE Accounts_View (pkAccount serial PRIMARY KEY, fkAccountType int, Login text, Password text,
	UserName text, Published boolean, fkAccountStateType int, CompanyName text, EMail text, fkGeoLocation int,
	Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE Workspaces_View (pkWorkspace serial PRIMARY KEY, fkParentWorkspace int, fkTopLevelWorkspace int,
	fkWorkspaceType int, fkWorkspaceStateType int, Name text, CompanyName text, Description text,
	ExpirationDate timestamp, CreatedAt timestamp, fkWorkspacesOptions int, FullPath text, RetailPrice float8,
	ProductName text, ClientVersion text, BuilderVersion text, AllowConnect boolean, Reason text, SchemaName text,
	Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE WorkspacesOptions_View (pkWorkspacesOptions serial PRIMARY KEY, fkComplexVersion int, fkSchema int,
	InternalOverrides text, UserOverridesOptions text, Guid uuid,
	Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE Schemas_View (pkSchema serial PRIMARY KEY, Name text, fkParentSchema int, Body bytea, Description text,
	Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE QuotaRecords_View (pkQuotaRecord serial PRIMARY KEY, fkWorkspace int, fkQuotaType int, CurValue int,
	MaxValue int, Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE QuotaTypes_View (pkQuotaType serial PRIMARY KEY, Name text, String text);
CREATE TABLE RoleTypes_View (pkRoleType serial PRIMARY KEY, Name text, String text);
CREATE TABLE PermissionTypes_View (pkPermissionType serial PRIMARY KEY, Name text, String text);
CREATE TABLE WorkspaceTypes_View (pkWorkspaceType serial PRIMARY KEY, Name text, String text);
CREATE TABLE WorkspaceStateTypes_View (pkWorkspaceStateType serial PRIMARY KEY, Name text, String text);
CREATE TABLE ActionTypes_View (pkActionType serial PRIMARY KEY, Name text, String text);
CREATE TABLE Features_View (pkFeature serial PRIMARY KEY, Mask int, fkWorkspace int, Name text,
	Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE Subscriptions_View (pkSubscription serial PRIMARY KEY, fkAccount int, fkEvent int, fkWorkspace int,
	OnSuccess boolean, Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE Assignments_View (pkAssignment serial PRIMARY KEY, fkWorkspace int, fkRoleType int, fkAccount int,
	AccountName text, WorkspaceName text, Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int,
	fkModifierWorkspace int);
CREATE TABLE EffectivePermissions_View (fkAccount int, fkWorkspace int, fkPermissionType int);
CREATE TABLE AssignedModels_View (pkAssignedModel serial PRIMARY KEY, fkLicensingModel int, fkWorkspace int,
	Comments text, Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE Requests_View (pkRequest serial PRIMARY KEY, CreatedAt timestamp, fkRequestType int, fkAccount int,
	fkWorkspace int, UserIP int, fkGeoLocation int, Params text, fkServer int,
	Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE Events_View (pkEvent serial PRIMARY KEY, fkEventType int, Message text, CreationTime timestamp,
	fkAccount int, fkWorkspace int, IpAddress int);
CREATE TABLE Exceptions_View (pkException serial PRIMARY KEY, Message text, Type text, Source text, StackTrace text,
	OccuredAt timestamp, fkOuterException int, fkAccount int, fkWorkspace int, IpAddress int);
CREATE TABLE ExceptionInfo (pkExceptionInfo serial PRIMARY KEY, Name text, Field text, fkException int);
CREATE TABLE GeoLocations_View (pkGeoLocation serial PRIMARY KEY, ShortDescription text, FullDescription text);
CREATE TABLE GeoRegions_View (pkGeoRegion serial PRIMARY KEY, ShortName text, Name text);
CREATE TABLE GeoRegionsMapping_View (fkGeoLocation int, fkGeoRegion int);
CREATE TABLE GeoRestrictions_View (pkGeoRestriction serial PRIMARY KEY, fkSerialNumberParams int, fkGeoLocation int,
	fkGeoRegion int, Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE SerialNumberParams_View (pkSerialNumberParams serial PRIMARY KEY, MachineCount int, MaxActivations int,
	TimeBetweenReactivations int, LicenseLifetime int, LicenseDeadline date, SnLifetime int, LicenseBirthDate date,
	IsTest boolean, IsTrial boolean, HardLevel int, UserDefinedValue int, RunCount int, FeatureMask int,
	ExecutionTime int, AllowedWP int, Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int,
	fkModifierWorkspace int);
CREATE TABLE LicensingModels_View (pkLicensingModel serial PRIMARY KEY, Name text, Updateable boolean,
	GenerationExists boolean, ChangeMask int, fkSerialNumberParams int, Comments text, fkAccount int, fkWorkspace int,
	CreatedAt timestamp, fkRequest int, Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int,
	fkModifierWorkspace int);
CREATE TABLE SnGenerations_View (pkSnGeneration serial PRIMARY KEY, fkLicensingModel int, Quantity int,
	fkSerialNumberParams int, SerialNumberGenerationAlgorithm int, Comments text, fkAccount int, fkWorkspace int,
	CreatedAt timestamp, fkRequest int, Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int,
	fkModifierWorkspace int);
CREATE TABLE SerialNumbers_View (pkSerialNumber serial PRIMARY KEY, fkSnGeneration int, fkSerialNumberParams int,
	SerialNumber text, FirstActivatedAt timestamp, Blacklisted boolean, Exceeded boolean, Expired boolean,
	fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE SnActivations_View (pkSnActivation serial PRIMARY KEY, fkSerialNumber int, HardwareCode text,
	NumberOfProfiles int, HashOfFirstProfile int, HashOfHardwareProfiles bigint, HardwareCodeCreationTime timestamp,
	fkSnActivationStateType int, fkAccount int, fkWorkspace int, CreatedAt timestamp, fkRequest int,
	fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE SnDeactivations_View (pkSnDeactivation serial PRIMARY KEY, fkSnActivation int, DeactivationCode text,
	HardwareCode text, UsedRunCount int, UsedExecutionTime bigint, fkAccount int, fkWorkspace int,
	CreatedAt timestamp, fkRequest int, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE SnBlacklists_View (pkSnBlacklist serial PRIMARY KEY, fkSerialNumber int, Comments text, fkAccount int,
	fkWorkspace int, CreatedAt timestamp, fkRequest int, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE SnGenBlacklists_View (pkSnGenBlacklist serial PRIMARY KEY, fkSnGeneration int, Comments text,
	fkAccount int, fkWorkspace int, CreatedAt timestamp, fkRequest int, Timestamp timestamp, RGuid uuid,
	fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE Extractions_View (pkExtraction serial PRIMARY KEY, IsSuccessful boolean, IsTestExtraction boolean,
	fkDiskType int, DiskLabel text, DiskKey text, DriveVendor text, KeyInfo text, KeyVersion int, ExtractionTime int,
	DiskSize int, ExtractionLog bytea, Comments text, fkAccount int, fkWorkspace int, CreatedAt timestamp,
	fkRequest int, Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE Verifications_View (pkVerification serial PRIMARY KEY, IsSuccessful boolean, fkDiskType int,
	DiskLabel text, DiskKey text, DriveVendor text, ExtractionTime int, DiskSize int, Comments text, fkAccount int,
	fkWorkspace int, CreatedAt timestamp, fkRequest int, Timestamp timestamp, RGuid uuid, fkLanguage int,
	fkModifier int, fkModifierWorkspace int);
CREATE TABLE RescueCodeGenerations_View (pkRescueCodeGeneration serial PRIMARY KEY, HardwareCode text,
	RescueCode text, fkSourceWorkspace int, Comments text, fkAccount int, fkWorkspace int, CreatedAt timestamp,
	fkRequest int, Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE DataFilesProtections_View (pkDataFilesProtection serial PRIMARY KEY, FilesToProtect text,
	ProtectedFiles text, Comments text, fkAccount int, fkWorkspace int, CreatedAt timestamp, fkRequest int,
	Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int, fkModifierWorkspace int);
CREATE TABLE DiskKeyConversions_View (pkDiskKeyConversion serial PRIMARY KEY, fkDestinationWorkspace int,
	fkSourceWorkspace int, SourceKey text, ConvertedKey text, Comments text, fkAccount int, fkWorkspace int,
	CreatedAt timestamp, fkRequest int, Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int,
	fkModifierWorkspace int);
CREATE TABLE DiskImagePreparations_View (pkDiskImagePreparation serial PRIMARY KEY, Comments text, fkAccount int,
	fkWorkspace int, CreatedAt timestamp, fkRequest int, Timestamp timestamp, RGuid uuid, fkLanguage int,
	fkModifier int, fkModifierWorkspace int);
CREATE TABLE Protections_View (pkProtection serial PRIMARY KEY, Comments text, fkAccount int, fkWorkspace int,
	CreatedAt timestamp, fkRequest int, Timestamp timestamp, RGuid uuid, fkLanguage int, fkModifier int,
	fkModifierWorkspace int);

-- <ObjectName>_Remove(@pk<ObjectName>, @fkLanguage, @fkModifier, @fkModifierWorkspace): deletes the row.
DO $$
DECLARE r record;
BEGIN
	FOR r IN SELECT * FROM (VALUES ('Account', 'Accounts_View', 'pkAccount'),
		('AssignedModel', 'AssignedModels_View', 'pkAssignedModel'), ('Assignments', 'Assignments_View', 'pkAssignment'),
		('DataFilesProtection', 'DataFilesProtections_View', 'pkDataFilesProtection'),
		('DiskImagePreparation', 'DiskImagePreparations_View', 'pkDiskImagePreparation'),
		('DiskKeyConversion', 'DiskKeyConversions_View', 'pkDiskKeyConversion'), ('Extraction', 'Extractions_View', 'pkExtraction'),
		('Feature', 'Features_View', 'pkFeature'), ('GeoRestriction', 'GeoRestrictions_View', 'pkGeoRestriction'),
		('LicensingModel', 'LicensingModels_View', 'pkLicensingModel'), ('Protection', 'Protections_View', 'pkProtection'),
		('QuotaRecord', 'QuotaRecords_View', 'pkQuotaRecord'), ('Request', 'Requests_View', 'pkRequest'),
		('RescueCodeGeneration', 'RescueCodeGenerations_View', 'pkRescueCodeGeneration'),
		('SchemaInfo', 'Schemas_View', 'pkSchema'), ('SerialNumber', 'SerialNumbers_View', 'pkSerialNumber'),
		('SerialNumberParams', 'SerialNumberParams_View', 'pkSerialNumberParams'),
		('SnActivation', 'SnActivations_View', 'pkSnActivation'), ('SnBlacklist', 'SnBlacklists_View', 'pkSnBlacklist'),
		('SnDeactivation', 'SnDeactivations_View', 'pkSnDeactivation'),
		('SnGenBlacklist', 'SnGenBlacklists_View', 'pkSnGenBlacklist'), ('SnGeneration', 'SnGenerations_View', 'pkSnGeneration'),
		('Subscription', 'Subscriptions_View', 'pkSubscription'), ('Verification', 'Verifications_View', 'pkVerification'),
		('Workspace', 'Workspaces_View', 'pkWorkspace'), ('WorkspaceInfo', 'Workspaces_View', 'pkWorkspace'),
		('WorkspaceInfoShort', 'Workspaces_View', 'pkWorkspace'),
		('WorkspacesOptions', 'WorkspacesOptions_View', 'pkWorkspacesOptions')) AS t(obj, tab, pk)
	LOOP
		EXECUTE format('CREATE FUNCTION %I(pk int, fkLanguage int, fkModifier int, fkModifierWorkspace int) RETURNS void '
			'LANGUAGE sql AS %L', lower(r.obj || '_Remove'), format('DELETE FROM %s WHERE %s = pk', r.tab, r.pk));
	END LOOP;
END $$;

-- The workspace of @fkModifierWorkspace, when @fkModifier is 0 or assigned to it.
CREATE FUNCTION Workspaces_GetInfoEx(fkModifier int, fkModifierWorkspace int, ClientType text, fkLanguage int)
RETURNS TABLE (pkWorkspace int, Guid uuid, BuilderVersion text, ClientVersion text, InternalOverrides text,
	UserOverridesOptions text, SchemaName text, WorkspaceName text, CompanyName text, fkWorkspaceType int)
LANGUAGE sql AS $$
	SELECT w.pkWorkspace, o.Guid, w.BuilderVersion, w.ClientVersion, o.InternalOverrides, o.UserOverridesOptions,
		COALESCE(s.Name, w.SchemaName), w.Name, w.CompanyName, w.fkWorkspaceType
	FROM Workspaces_View w
	LEFT JOIN WorkspacesOptions_View o ON o.pkWorkspacesOptions = w.fkWorkspacesOptions
	LEFT JOIN Schemas_View s ON s.pkSchema = o.fkSchema
	WHERE w.pkWorkspace = $2 AND ($1 = 0 OR EXISTS (SELECT 1 FROM Assignments_View a
		WHERE a.fkAccount = $1 AND a.fkWorkspace = w.pkWorkspace)) $$;

CREATE VIEW WorkspacesShort AS SELECT pkWorkspace, fkParentWorkspace, Name, FullPath, ProductName, fkWorkspaceStateType,
	Description, CompanyName, fkWorkspaceType, RetailPrice, SchemaName, fkTopLevelWorkspace FROM Workspaces_View;

CREATE FUNCTION Workspaces_GetInfoShort(fkWorkspace int, fkLanguage int) RETURNS SETOF WorkspacesShort
LANGUAGE sql AS $$ SELECT * FROM WorkspacesShort WHERE pkWorkspace = $1 $$;

-- The workspaces that the account is assigned to.
CREATE FUNCTION Workspaces_ListAssignedShort(fkModifier int, fkLanguage int) RETURNS SETOF WorkspacesShort
LANGUAGE sql AS $$ SELECT * FROM WorkspacesShort w WHERE w.pkWorkspace IN
	(SELECT fkWorkspace FROM Assignments_View WHERE fkAccount = $1) ORDER BY w.pkWorkspace $$;

-- As Workspaces_ListAssignedShort for the account with this login and password; none if they do not match.
CREATE FUNCTION Workspaces_AuthenticateAndListAssignedShort(Login text, Password text, fkLanguage int)
RETURNS SETOF WorkspacesShort LANGUAGE sql AS $$
	SELECT l.* FROM Accounts_View a, Workspaces_ListAssignedShort(a.pkAccount, $3) l
	WHERE a.Login = $1 AND a.Password = $2 $$;

CREATE FUNCTION GeoLocations_Get(WorkspaceID int) RETURNS SETOF GeoLocations_View
LANGUAGE sql AS $$ SELECT * FROM GeoLocations_View ORDER BY pkGeoLocation $$;

CREATE FUNCTION GeoRegions_Get(WorkspaceID int) RETURNS SETOF GeoRegions_View
LANGUAGE sql AS $$ SELECT * FROM GeoRegions_View ORDER BY pkGeoRegion $$;

-- UsedActivations: the activations of the serial number; UsedMachines: their distinct hardware codes.
CREATE FUNCTION SerialNumbers_GetStatistic(fkSerialNumber int) RETURNS TABLE (UsedActivations int, UsedMachines int)
LANGUAGE sql AS $$ SELECT count(*)::int, count(DISTINCT HardwareCode)::int FROM SnActivations_View
	WHERE fkSerialNumber = $1 $$;

-- The message editor's strings, languages (keyed by locale id) and translations.
CREATE TABLE Languages (pkLanguage int PRIMARY KEY, Description text);
CREATE TABLE Strings (pkString serial PRIMARY KEY, Name text, Comment text);
CREATE TABLE TranslatedStrings (pkTranslatedString serial PRIMARY KEY, fkString int, fkLanguage int, TranslatedString text);
CREATE VIEW TranslatedStringsFull AS SELECT t.*, s.Name, l.Description FROM TranslatedStrings t
	JOIN Strings s ON s.pkString = t.fkString JOIN Languages l ON l.pkLanguage = t.fkLanguage;
