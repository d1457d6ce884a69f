-- Test data for the studio's sign-in and workspace choice: one account assigned to three projects
-- in one folder: one that opens, one of an old builder version and one of an unknown schema.
DELETE FROM Assignments_View WHERE fkAccount = 9101;
DELETE FROM Workspaces_View WHERE pkWorkspace BETWEEN 9102 AND 9104;
DELETE FROM Accounts_View WHERE pkAccount = 9101;
INSERT INTO Accounts_View (pkAccount, Login, Password, UserName, Published, CompanyName)
	VALUES (9101, 'studio.test', 'secret', 'Studio Test', true, 'Test Co');
INSERT INTO Workspaces_View (pkWorkspace, fkParentWorkspace, fkTopLevelWorkspace, fkWorkspaceType, Name, FullPath,
	SchemaName, BuilderVersion, AllowConnect, ExpirationDate, ProductName) VALUES
	(9102, 1, 1, 3, 'Good project', 'Root\Studio\Good project', 'SF Studio', '5.50', true, '2030-01-01', 'Studio'),
	(9103, 1, 1, 3, 'Old project', 'Root\Studio\Old project', 'SF Studio', '5.10', true, '2030-01-01', 'Studio'),
	(9104, 1, 1, 3, 'Other project', 'Root\Studio\Other project', 'XY Studio', '5.50', true, '2030-01-01', 'Studio');
-- The good project also with the generation-template role (6) that the templates page needs.
INSERT INTO Assignments_View (fkWorkspace, fkRoleType, fkAccount) VALUES (9102, 1, 9101), (9102, 6, 9101), (9103, 1, 9101), (9104, 1, 9101);
