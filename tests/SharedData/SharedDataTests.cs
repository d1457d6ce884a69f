/*
 * Exercises the shared-data classes against a real PostgreSQL database. Each test seeds rows with
 * raw SQL through TestDb, then loads, saves, deletes or serializes them through the library's
 * records and collections. It checks the result on the loaded objects or by reading the tables
 * back with a separate query. The constructor sets Database.DefaultConnectionString before every
 * test body, so tests that pass null for a connection or transaction do so with that default
 * already in place. NewWorkspace, NewAccount and Assign are seeding helpers that return generated
 * keys, and several tests build logins from those keys so the values differ from run to run.
 */
using System;
using System.Globalization;
using System.Linq;
using DataAccessLayer;
using DataAccessLayer.Common;
using DataAccessLayer.Connections;
using TeltaTix.SharedData;
using Xunit;

namespace ProtectionStudio.Tests.SharedData
{
    /// <summary>
    /// The jobs of TeltaTix.SharedData through its own classes, against the PostgreSQL test database.
    /// Each test makes its own rows and reads them back by their keys.
    /// </summary>
    public class SharedDataTests
    {
        /// <summary>
        /// Built from LCID 1033 and passed as the culture argument to the WorkspaceInfo and
        /// WorkspaceInfoShort lookups.
        /// </summary>
        static readonly CultureInfo English = new CultureInfo(1033);

        /// <summary>
        /// xUnit creates a new instance for every test, so the default connection string is set
        /// again before each one.
        /// </summary>
        public SharedDataTests()
        {
            Database.DefaultConnectionString = TestDb.ConnectionString;
        }

        /// <summary>
        /// The generated pkWorkspace comes back through RETURNING, which TestDb.Insert reads as the
        /// scalar. FullPath is "Root\\" plus the name, so "Exported" becomes Root\Exported, the
        /// value the tests compare FullPath against.
        /// </summary>
        int NewWorkspace(string name, int options)
        {
            return TestDb.Insert("INSERT INTO Workspaces_View (Name, fkWorkspacesOptions, fkWorkspaceType, FullPath, SchemaName) " +
                "VALUES (@p0, @p1, 3, @p2, 'Plain') RETURNING pkWorkspace", name, options, "Root\\" + name);
        }

        int NewAccount(string login, string password)
        {
            return TestDb.Insert("INSERT INTO Accounts_View (Login, Password, UserName) VALUES (@p0, @p1, @p0) RETURNING pkAccount", login, password);
        }

        /// <summary>
        /// RETURNING is there only because Insert reads a scalar; the assignment key it returns is
        /// discarded.
        /// </summary>
        void Assign(int account, int workspace)
        {
            TestDb.Insert("INSERT INTO Assignments_View (fkAccount, fkWorkspace, fkRoleType) VALUES (@p0, @p1, 2) RETURNING pkAssignment", account, workspace);
        }

        [Fact]
        public void RecordLoadsByIdWithItsChildrenAndLinkedRecord()
        {
            Guid guid = Guid.NewGuid();
            // The options row gets a fresh Guid so that the Guid assertion can only pass if the
            // workspace links to this exact row.
            int options = TestDb.Insert("INSERT INTO WorkspacesOptions_View (InternalOverrides, Guid) VALUES ('io', @p0) RETURNING pkWorkspacesOptions", guid);
            int ws = NewWorkspace("Loaded", options);
            // Two quota rows are inserted in one statement, and the first has a NULL MaxValue.
            // RETURNING 0 gives Insert a scalar to convert.
            TestDb.Insert("INSERT INTO QuotaRecords_View (fkWorkspace, fkQuotaType, CurValue, MaxValue) VALUES (@p0, 1, 2, NULL), (@p0, 2, 5, 10) RETURNING 0", ws);

            Workspace w;
            // The connection is disposed as soon as the constructor returns, and the children are
            // read only afterwards, so the test expects the constructor to have loaded them
            // already.
            using (DbConnection conn = new DbConnection())
                w = new Workspace(ws, conn);

            Assert.Equal("Loaded", w.Name);
            // CompanyName is never inserted, and it is expected to come back as an empty string,
            // not null.
            Assert.Equal("", w.CompanyName);
            Assert.Equal(options, w.WorkspaceOptions.Id);
            Assert.Equal(guid, w.WorkspaceOptions.Guid);
            // The NULL MaxValue is expected to load as -1; sorting makes the order {-1, 10}
            // regardless of the row order.
            Assert.Equal(new[] { -1, 10 }, w.Quotas.Cast<Quota>().Select(q => q.MaxValue).OrderBy(v => v));
            // A negative id with a null connection is expected to be rejected with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => new Workspace(-1, null));
        }

        [Fact]
        public void ImpersonatedWritesCarryTheModifierDownToLinkedAndChildRecords()
        {
            LicensingModel model = new LicensingModel();
            model.Name = "Template";
            model.SerialNumberParams.MaxActivations = 3;
            GeoRestriction restriction = new GeoRestriction();
            restriction.fkGeoLocation = 7;
            // The restriction sits two levels below the model, under its SerialNumberParams, so
            // the save has to reach a grandchild record.
            model.SerialNumberParams.GeoRestrictions.Add(restriction);
            LicensingModelsCollection models = new LicensingModelsCollection();
            models.Add(model);
            // The assertions below show where each argument lands: 11 in fkModifier on the model,
            // 12 in fkModifierWorkspace on the params, and 1033 in fkLanguage on the geo
            // restriction.
            model.Impersonate(11, 12, 1033);
            using (Transaction tran = new Transaction())
            {
                models.Update(tran);
                // The commit makes the rows visible to TestDb, which queries over its own separate
                // connection.
                tran.Commit();
            }

            int snp = model.SerialNumberParams.Id;
            // The params Id is read after the save, and the model's foreign key must equal it, so
            // the child's key was written into the parent.
            Assert.Equal(snp, TestDb.Scalar("SELECT fkSerialNumberParams FROM LicensingModels_View WHERE pkLicensingModel = @p0", model.Id));
            Assert.Equal(11, TestDb.Scalar("SELECT fkModifier FROM LicensingModels_View WHERE pkLicensingModel = @p0", model.Id));
            Assert.Equal(12, TestDb.Scalar("SELECT fkModifierWorkspace FROM SerialNumberParams_View WHERE pkSerialNumberParams = @p0", snp));
            Assert.Equal(1033, TestDb.Scalar("SELECT fkLanguage FROM GeoRestrictions_View WHERE fkSerialNumberParams = @p0", snp));

            model.Name = "Renamed";
            model.Impersonate(21, 12, 1033);
            // The second save passes no transaction and changes only the modifier (21) and the
            // name.
            models.Update(null);
            Assert.Equal(21, TestDb.Scalar("SELECT fkModifier FROM LicensingModels_View WHERE Name = 'Renamed' AND pkLicensingModel = @p0", model.Id));

            models.Remove(model);
            models.Update(null);
            // count(*) is bigint in PostgreSQL, so the boxed result is compared with 0L, not 0.
            Assert.Equal(0L, TestDb.Scalar("SELECT count(*) FROM LicensingModels_View WHERE pkLicensingModel = @p0", model.Id));
        }

        [Fact]
        public void RemovedSubscriptionAddedBackIsKeptAndOthersAreDeleted()
        {
            int me = NewAccount("subscriber", "s");
            // Two subscriptions are seeded for events 1 and 2 in workspace 5, with OnSuccess true
            // and false.
            TestDb.Insert("INSERT INTO Subscriptions_View (fkAccount, fkEvent, fkWorkspace, OnSuccess) VALUES (@p0, 1, 5, true), (@p0, 2, 5, false) RETURNING 0", me);
            Account account = new Account(me, null);
            // The first subscription is kept before removal so that its Id can be compared at the
            // end.
            Subscription first = account.Subscription.Cast<Subscription>().Single(s => s.fkEvent == 1);
            // ToList snapshots the items so that Remove does not change the collection being
            // enumerated.
            foreach (Subscription s in account.Subscription.Cast<Subscription>().ToList())
                account.Subscription.Remove(s);

            // Re-adds the same event, OnSuccess flag, workspace and account as the first removed
            // row.
            account.Subscription.AddSubscription(1, true, 5, me);
            account.Subscription.Update(null);

            // The one remaining row is expected to carry the original key, so the re-added
            // subscription reuses the removed row instead of inserting a new one, and event 2's
            // row is deleted.
            Assert.Equal(first.Id, TestDb.Scalar("SELECT pkSubscription FROM Subscriptions_View WHERE fkAccount = @p0", me));
        }

        [Fact]
        public void AssignedWorkspacesHoldOnlyTheAccountsAssignmentsAndPermissions()
        {
            int ws = NewWorkspace("Shared", 0);
            int me = NewAccount("me", "x"), other = NewAccount("other", "y");
            Assign(me, ws);
            Assign(other, ws);
            // The columns are positional (account, workspace, permission type): this account gets
            // 1 and 3, and the other account gets 2.
            TestDb.Insert("INSERT INTO EffectivePermissions_View VALUES (@p0, @p1, 1), (@p0, @p1, 3), (@p2, @p1, 2) RETURNING 0", me, ws, other);

            AssignedWorkspaceCollection col = new AssignedWorkspaceCollection(me);
            col.Retrieve(null);
            AssignedWorkspace mine = col.Cast<AssignedWorkspace>().Single(w => w.Id == ws);

            // Single fails if the other account's assignment to the same workspace were included.
            Assert.Equal(me, mine.Assignments.Cast<Assignment>().Single().fkAccount);
            // The other account's permission 2 must be left out, which leaves {1, 3} after
            // sorting.
            Assert.Equal(new[] { 1, 3 }, mine.EffectivePermissions.Cast<EffectivePermission>().Select(p => p.fkPermissionType).OrderBy(p => p));
        }

        [Fact]
        public void WorkspaceProceduresAnswerForAssignedAccountsOnly()
        {
            int schema = TestDb.Insert("INSERT INTO Schemas_View (Name) VALUES ('Corporate') RETURNING pkSchema");
            // The schema name reaches the workspace only through this options row.
            int options = TestDb.Insert("INSERT INTO WorkspacesOptions_View (fkSchema, Guid) VALUES (@p0, @p1) RETURNING pkWorkspacesOptions", schema, Guid.NewGuid());
            int ws = NewWorkspace("Project", options);
            // The login is derived from the new workspace key so that it does not clash with
            // accounts from earlier runs.
            string login = "user" + ws;
            int me = NewAccount(login, "secret"), stranger = NewAccount("stranger" + ws, "z");
            Assign(me, ws);

            WorkspaceInfo info = WorkspaceInfo.GetWorkspaceInfo(me, ws, null, English);
            Assert.Equal("Project", info.WorkspaceName);
            Assert.Equal("Corporate", info.SchemaName);
            // The stranger has no assignment to the workspace, so the lookup is expected to throw
            // instead of returning information.
            Assert.Throws<ArgumentException>(() => WorkspaceInfo.GetWorkspaceInfo(stranger, ws, null, English));

            Assert.Equal("Root\\Project", WorkspaceInfoShort.GetWorkspaceInfoShort(ws, English).FullPath);
            Assert.Equal(ws, WorkspaceInfoShort.GetWorkspacesInfoShort(me, English)[0].Id);
            // The Exe variant signs in by login and password. A wrong password yields an empty
            // list rather than an exception.
            Assert.Equal(ws, WorkspaceInfoShort.GetWorkspacesInfoShortExe(login, "secret", English)[0].Id);
            Assert.Equal(0, WorkspaceInfoShort.GetWorkspacesInfoShortExe(login, "wrong", English).Count);
        }

        [Fact]
        public void GeoProceduresListLocationsAndRegionsWithTheirLocations()
        {
            int loc = TestDb.Insert("INSERT INTO GeoLocations_View (ShortDescription, FullDescription) VALUES ('DE', 'Germany') RETURNING pkGeoLocation");
            int region = TestDb.Insert("INSERT INTO GeoRegions_View (ShortName, Name) VALUES ('EU', 'Europe') RETURNING pkGeoRegion");
            // The mapping columns are positional: location first, then region.
            TestDb.Insert("INSERT INTO GeoRegionsMapping_View VALUES (@p0, @p1) RETURNING 0", loc, region);

            // FullDescription is expected to surface as Name.
            Assert.Equal("Germany", GeoLocationCollection.GetGeoLocations(1).Cast<GeoLocation>().Single(l => l.Id == loc).Name);
            GeoRegion europe = GeoRegionCollection.GetGeoRegions(1).Cast<GeoRegion>().Single(r => r.Id == region);
            Assert.Equal(loc, europe.GeoLocations.Cast<MappedGeoLocation>().Single().fkGeoLocation);
        }

        [Fact]
        public void SerialNumberStatisticCountsActivationsAndMachines()
        {
            int sn = TestDb.Insert("INSERT INTO SerialNumbers_View (SerialNumber) VALUES ('AAAA-BBBB') RETURNING pkSerialNumber");
            // Three activation rows with two distinct hardware codes, so activations count rows
            // (3) and machines count distinct codes (2).
            TestDb.Insert("INSERT INTO SnActivations_View (fkSerialNumber, HardwareCode) VALUES (@p0, 'h1'), (@p0, 'h1'), (@p0, 'h2') RETURNING 0", sn);

            SerialNumberStatistic stat = new SerialNumberStatistic(sn);
            Assert.Equal(3, stat.UsedActivations);
            Assert.Equal(2, stat.UsedMachines);
        }

        [Fact]
        public void ValidateMeasuresTrialLimitsInDaysAgainstMinutes()
        {
            LicensingRestrictions lr = new LicensingRestrictions();
            // Set equal to MaxActivations below, so the activation count stays within the trial
            // limit.
            lr.TrialMaxActivations = 1;
            SerialNumberParams p = new SerialNumberParams();
            p.IsTrial = true;
            p.MaxActivations = 1;
            // The trial limit is in days and the lifetime is in minutes (1440 per day). A 30-day
            // limit, for example, allows exactly 43200 minutes, and that value must pass.
            p.LicenseLifetimeMinutes = lr.TrialMaxActivationKeyLifetime * 1440;
            p.Validate(lr);

            // One minute over the limit must fail.
            p.LicenseLifetimeMinutes++;
            Assert.Throws<ArgumentException>(() => p.Validate(lr));
            // A zero lifetime is rejected as well.
            p.LicenseLifetimeMinutes = 0;
            Assert.Throws<ArgumentException>(() => p.Validate(lr));
        }

        [Fact]
        public void FullWorkspaceInfoXmlCarriesWorkspacesWithChildrenAndTheAccount()
        {
            int ws = NewWorkspace("Exported", 0);
            int me = NewAccount("xml" + ws, "p");
            Assign(me, ws);
            // A single quota row, so Quotas[0] after the round trip is this one, with MaxValue 9.
            TestDb.Insert("INSERT INTO QuotaRecords_View (fkWorkspace, fkQuotaType, CurValue, MaxValue) VALUES (@p0, 4, 1, 9) RETURNING 0", ws);
            FullWorkspaceInfo info = new FullWorkspaceInfo();
            info.AssignedWorkspaces = new AssignedWorkspaceCollection(me);
            info.AssignedWorkspaces.Retrieve(null);
            info.AccountInfo = new Account(me, null);

            // Serializes to XML and parses it back, with the same flag on both sides.
            FullWorkspaceInfo back = new FullWorkspaceInfo(info.ToXml(false), false);

            AssignedWorkspace w = back.AssignedWorkspaces.Cast<AssignedWorkspace>().Single(a => a.Id == ws);
            Assert.Equal("Root\\Exported", w.FullPath);
            Assert.Equal(9, w.Quotas[0].MaxValue);
            Assert.Equal(me, w.Assignments[0].fkAccount);
            Assert.Equal("xml" + ws, back.AccountInfo.Login);
        }

        [Fact]
        public void SerialNumberXmlIsDecoratedAndLeavesOutNoPublicFields()
        {
            SerialNumberFullInfo info = new SerialNumberFullInfo();
            info.SerialNumber = new SerialNumberRecordFull();
            info.SerialNumber.SerialNumber = "AAAA-1111";
            info.SerialNumberStatistic = new SerialNumberStatistic();
            info.Activations = new SnActivationFullCollection();
            SnActivationFull activation = new SnActivationFull();
            activation.HardwareCode = "HW";
            // A value is set so that the final absence check cannot pass merely because the field
            // was left empty.
            activation.HashOfFirstProfile = 77;
            info.Activations.Add(activation);
            info.Restrictions = new LicensingRestrictions();
            info.Workspace = new WorkspaceInfoShort();
            // Every part of the info is given an object before serializing.
            info.Features = new FeatureCollection();

            string xml = info.ToXml();

            // The output must start with an XML declaration.
            Assert.StartsWith("<?xml", xml);
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml);
            // Element paths are rooted at SerialNumberInfo, with each activation under
            // Activations/SnActivationFull.
            Assert.Equal("AAAA-1111", doc.SelectSingleNode("SerialNumberInfo/SerialNumber/SerialNumber").InnerText);
            Assert.Equal("HW", doc.SelectSingleNode("SerialNumberInfo/Activations/SnActivationFull/HardwareCode").InnerText);
            Assert.Null(doc.SelectSingleNode("//HashOfFirstProfile"));
        }
    }
}
