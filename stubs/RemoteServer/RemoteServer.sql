-- Stand-in server's own functions (see Program.cs), loaded after TeltaTix.SharedData/sql/schema.sql.

-- The account of a login: its id, 0 when the password differs, -1 when no account has the login.
CREATE OR REPLACE FUNCTION Accounts_SignIn(Login text, Password text) RETURNS int LANGUAGE sql AS $$
	SELECT COALESCE((SELECT CASE WHEN a.Password = $2 THEN a.pkAccount ELSE 0 END
		FROM Accounts_View a WHERE a.Login = $1 LIMIT 1), -1) $$;

-- Every column of the workspaces that the account is assigned to.
CREATE OR REPLACE FUNCTION Workspaces_ListAssigned(fkAccount int) RETURNS SETOF Workspaces_View LANGUAGE sql AS $$
	SELECT * FROM Workspaces_View w WHERE w.pkWorkspace IN
		(SELECT a.fkWorkspace FROM Assignments_View a WHERE a.fkAccount = $1) ORDER BY w.pkWorkspace $$;
