/*
 * SQL record provider that stamps each write with the culture, account and workspace given at
 * construction. Inserts and updates take the query built by the base provider and append the
 * fields fkLanguage, fkModifier and fkModifierWorkspace. Deletes do not use the base query at all
 * and instead call a stored procedure named after the object.
 */
using DataAccessLayer.Objects;
using DataAccessLayer.DataProviders;
using DataAccessLayer.Query;

namespace TeltaTix.SharedData
{
    public class LoggedRecordDataProvider : SqlRecordDataProvider
    {
        private int m_accountId;
        private int m_cultureId;
        private int m_workspaceId;
        private string m_objectName;

        public LoggedRecordDataProvider(string objectName, int accountId, int workspaceId, int cultureId)
            : base()
        {
            m_accountId = accountId;
            m_workspaceId = workspaceId;
            m_cultureId = cultureId;
            m_objectName = objectName;
        }

        protected override SqlQuery BuildInsertQuery()
        {
            // The cast assumes the base provider returns an InsertQuery, and the one in
            // BuildUpdateQuery likewise assumes an UpdateQuery.
            InsertQuery objectInsertQuery = (InsertQuery)base.BuildInsertQuery();
            objectInsertQuery.Fields.Add("fkLanguage", m_cultureId, typeof(int));
            objectInsertQuery.Fields.Add("fkModifier", m_accountId, typeof(int));
            objectInsertQuery.Fields.Add("fkModifierWorkspace", m_workspaceId, typeof(int));
            return objectInsertQuery;
        }

        protected override SqlQuery BuildUpdateQuery()
        {
            UpdateQuery query = (UpdateQuery)base.BuildUpdateQuery();
            query.Fields.Add("fkLanguage", m_cultureId, typeof(int));
            query.Fields.Add("fkModifier", m_accountId, typeof(int));
            query.Fields.Add("fkModifierWorkspace", m_workspaceId, typeof(int));
            return query;
        }

        protected override SqlQuery BuildDeleteQuery()
        {
            // For objectName "Verification" this calls Verification_Remove with @pkVerification
            // set to the record id, plus the three modifier parameters.
            SpQuery query = new SpQuery();            query.Name = string.Format("{0}_Remove", m_objectName);
            query.Parameters.Add(string.Format("@pk{0}", m_objectName), base.Record.RecordId, typeof(int));
            query.Parameters.Add("@fkLanguage", m_cultureId, typeof(int));
            query.Parameters.Add("@fkModifier", m_accountId, typeof(int));
            query.Parameters.Add("@fkModifierWorkspace", m_workspaceId, typeof(int));
            return query;
        }

    }
}
