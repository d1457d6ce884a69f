-- Test data for the client's jobs against the remote-server stand-in: one account assigned to the
-- root workspace (1) and to a project with a feature, a generation template and restrictions.
DELETE FROM Assignments_View WHERE fkAccount = 9001;
DELETE FROM Features_View WHERE fkWorkspace = 9002;
DELETE FROM LicensingModels_View WHERE fkWorkspace = 9002;
DELETE FROM Workspaces_View WHERE pkWorkspace = 9002;
DELETE FROM WorkspacesOptions_View WHERE pkWorkspacesOptions = 9002;
DELETE FROM Accounts_View WHERE pkAccount = 9001;
INSERT INTO Accounts_View (pkAccount, Login, Password, UserName, Published, CompanyName)
	VALUES (9001, 'client.test', 'secret', 'Client Test', true, 'Test Co');
INSERT INTO Workspaces_View (pkWorkspace, fkParentWorkspace, fkTopLevelWorkspace, fkWorkspaceType, Name, FullPath, AllowConnect)
	VALUES (1, 0, 1, 1, 'Root', 'Root', true) ON CONFLICT DO NOTHING;
-- new workspaces of other tests take ids after the root
SELECT setval(pg_get_serial_sequence('workspaces_view', 'pkworkspace'),
	GREATEST(1, (SELECT last_value FROM workspaces_view_pkworkspace_seq)));
INSERT INTO WorkspacesOptions_View (pkWorkspacesOptions, InternalOverrides)
	VALUES (9002, '<Overrides><LicensingRestrictions><MaxActivationsCount>7</MaxActivationsCount></LicensingRestrictions></Overrides>');
INSERT INTO Workspaces_View (pkWorkspace, fkParentWorkspace, fkTopLevelWorkspace, fkWorkspaceType, Name, FullPath,
	SchemaName, AllowConnect, fkWorkspacesOptions)
	VALUES (9002, 1, 1, 3, 'Client Project', 'Root\Client Project', 'ClientTest', true, 9002);
INSERT INTO Assignments_View (fkWorkspace, fkRoleType, fkAccount) VALUES (1, 1, 9001), (9002, 1, 9001);
INSERT INTO Features_View (fkWorkspace, Name, Mask) VALUES (9002, 'Export', 1);
INSERT INTO LicensingModels_View (Name, Updateable, GenerationExists, ChangeMask, fkAccount, fkWorkspace, CreatedAt, fkRequest)
	VALUES ('Trial template', true, false, 0, 9001, 9002, now(), -1);
