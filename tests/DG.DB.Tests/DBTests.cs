/*
 * Exercises DG.DB against a live database through the static Connection. Each test opens the
 * connection in the constructor and closes it in Dispose, and works on DBTestRows, which the
 * constructor creates if absent and empties so every test starts from zero rows. The tests cover
 * several areas: empty result sets, placeholders, the statement builders and the adapter's
 * rewriting of T-SQL. They also cover reopening a database, nested transactions, a worker thread's
 * own connection, registry values and counters, group rights and protected passwords. Because
 * Connection is static, a test that switches databases relies on the next constructor reopening
 * the default one.
 */
using System;
using DG.DB;
using DG.DB.Utils;
using Xunit;

namespace DG.DB.Tests
{
    /// <summary>DG.DB on the MariaDB the settings name (tests/App.config), with the schema of database/ loaded.</summary>
    public class DBTests : IDisposable
    {
        public DBTests()
        {
            Connection.OpenConnection();
            Connection.Execute("CREATE TABLE IF NOT EXISTS DBTestRows (ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(100) NULL, Amount DECIMAL(19,4) NULL, Created DATETIME NULL)");
            Connection.Execute("DELETE FROM DBTestRows");
            // Every test runs under the application user name dbtest.
            DG.Environment.Common.AppUserName = "dbtest";
        }

        public void Dispose() { Connection.CloseConnection(); }

        [Fact]
        public void GetResults_IsFalseOnNoRows_AndResultsAreEmptyNotNull()
        {
            Results rs;
            // GetResults returns whether a row came back; with no rows it returns false but still
            // hands out a Results object, so callers can ask HasMoreRecords without a null check.
            Assert.False(Connection.GetResults("SELECT ID FROM DBTestRows WHERE ID = -1", out rs));
            Assert.NotNull(rs);
            Assert.False(rs.HasMoreRecords());
            // ExecuteSQLStringWithRs keeps the same rule: false, and zero records, on the empty
            // table.
            Assert.False(Connection.ExecuteSQLStringWithRs(new SQLString("SELECT ID FROM DBTestRows"), out rs));
            Assert.Equal(0, rs.RecordCount());

            Connection.Execute("INSERT INTO DBTestRows (Name) VALUES ('a')");
            Assert.True(Connection.GetResults("SELECT Name FROM DBTestRows", out rs));
            Assert.Equal("a", rs.FieldValueString("Name"));
            // With a single row, one MoveNext leaves no current record.
            rs.MoveNext();
            Assert.False(rs.HasMoreRecords());
        }

        [Fact]
        public void Placeholders_AreParameters_QuotesAndBackslashesStayData()
        {
            // The value mixes a single quote, a backslash before a quote, a closing parenthesis, a
            // second statement and a comment marker. Spliced into SQL text unescaped, it would
            // close the string and run the DELETE.
            const string sTricky = @"O'Brien \' ); DELETE FROM DBTestRows; --";
            var st = new SQLStatement("DBTestRows");
            st.addString("Name", sTricky);
            st.addCurrency("Amount", new currency(12.345m));
            // The true argument makes ExecuteStatement return the new row's ID; AUTO_INCREMENT IDs
            // start above zero, so a positive result shows the insert happened.
            int iID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
            Assert.True(iID > 0);

            // [@Name] and [@ID] are the placeholder form that SQLString fills from addString and
            // addInt.
            var sql = new SQLString("SELECT Name, Amount FROM DBTestRows WHERE Name = [@Name] AND ID = [@ID]");
            sql.addString("@Name", sTricky);
            sql.addInt("@ID", iID);
            Results rs;
            Assert.True(Connection.ExecuteSQLStringWithRs(sql, out rs));
            Assert.Equal(sTricky, rs.FieldValueString("Name"));
            // 12.345 needs only three of the four decimals of DECIMAL(19,4), so it reads back
            // exactly through FieldValueCurrency.
            Assert.Equal(12.345m, (decimal)rs.FieldValueCurrency("Amount"));

            // The same value written into text by getSQLString and Basic.SQLQuotedString reads back unchanged.
            Assert.Equal(sTricky, Connection.GetSingleDBValueString(sql.getSQLString().Replace("Name, Amount", "Name")));
            // This overload takes a column, a table and a condition. SQLQuotedString must quote
            // the value so that the condition matches the row just inserted.
            Assert.Equal(iID, Connection.GetSingleDBValueInt("ID", "DBTestRows", "Name = " + Basic.SQLQuotedString(sTricky)));
        }

        [Fact]
        public void Statements_UpdateAndDeleteUseTheirWhere()
        {
            var st = new SQLStatement("DBTestRows");
            st.addString("Name", "x");
            // Two identical rows come from the same statement object, so the WHERE below must
            // choose between them; iKeep is the row that must not change.
            int iKeep = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
            int iID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);

            // Reset sets the statement up again for the table before the update's columns are
            // added.
            st.Reset("DBTestRows");
            st.addString("Name", "y");
            // addPreparedString passes GETDATE() as an expression rather than quoted text, so
            // Created gets a server time and is no longer NULL.
            st.addPreparedString("Created", "GETDATE()");
            st.Where.Append("ID = [@ID]");
            st.Where.addInt("@ID", iID);
            // Only the row matching @ID changes: the asserts check both the updated row and the
            // kept row.
            Connection.ExecuteStatement(st, SQLStatement.StatementType.stUpdate, false);
            Assert.Equal("y", Connection.GetSingleDBValueString("Name", "DBTestRows", "ID = " + iID));
            Assert.Equal("x", Connection.GetSingleDBValueString("Name", "DBTestRows", "ID = " + iKeep));
            Assert.False(Connection.GetSingleDBValueIsNull("Created", "DBTestRows", "ID = " + iID));

            st.Reset("DBTestRows");
            st.Where.Append("ID = [@ID]");
            st.Where.addInt("@ID", iID);
            // A delete needs only the table and its where clause; afterwards iKeep is the one row
            // left.
            Connection.ExecuteStatement(st, SQLStatement.StatementType.kSTDelete);
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM DBTestRows"));
        }

        [Fact]
        public void Adapter_RewritesTheTSqlFormsTheCodeUses()
        {
            // Two rows: 'b' created on 2024-01-31 and a NULL name on 2024-03-01. TOP 1 with ORDER
            // BY Created DESC therefore picks the NULL-name row, which gives Label 'none', Len 0
            // and Wrapped 'xy'.
            Connection.Execute("INSERT INTO DBTestRows (Name, Created) VALUES ('b', '2024-01-31 10:00:00'), (NULL, '2024-03-01 00:00:00')");
            Results rs;
            // The query uses TOP, alias = expression, ISNULL, DATEADD(dd, ...), CONVERT style 101,
            // LEN, '+' concatenation and the dbo. prefix, all of which the adapter must rewrite.
            // For example, adding 2 days to Created and taking DATEDIFF gives 2, and style 101
            // turns 2024-03-01 into 03/01/2024.
            Assert.True(Connection.GetResults("SELECT TOP 1 Label = ISNULL(Name, 'none'), Days = DATEDIFF(day, Created, DATEADD(dd, 2, Created)), " +
                "Txt = CONVERT(varchar(10), Created, 101), Len = LEN(ISNULL(Name, '')), CAST(1 AS BIT) AS Flag, 'x' + ISNULL(Name, '') + 'y' AS Wrapped " +
                "FROM dbo.DBTestRows ORDER BY Created DESC", out rs));
            Assert.Equal(1, rs.RecordCount());
            Assert.IsType<int>(rs.FieldValue("Days"));   // callers cast FieldValue as SQL Server types it
            Assert.Equal("none", rs.FieldValueString("Label"));
            Assert.Equal(2, rs.FieldValueInt("Days"));
            Assert.Equal("03/01/2024", rs.FieldValueString("Txt"));
            Assert.Equal(0, rs.FieldValueInt("Len"));
            Assert.True(rs.FieldValueBool("Flag"));
            Assert.Equal("xy", rs.FieldValueString("Wrapped"));

            // Two statements without ';', an optional FROM left out, UPDATE ... FROM with a table hint, a comment.
            Connection.Execute("UPDATE r SET r.Name = 'u' FROM DBTestRows r WITH (NOLOCK) WHERE r.Name = 'b' --no blank\n" +
                "DELETE " + Connection.DefaultCompanyDatabase + ".dbo.DBTestRows WHERE Name IS NULL");
            // The UPDATE renamed 'b' to 'u' and the DELETE removed the NULL-name row, so one row
            // remains and a bare SELECT reads its name.
            Assert.Equal("u", Connection.GetSingleDBValueString("SELECT Name FROM DBTestRows"));
            // A value is written through the registry helper, then read back by an EXEC whose
            // undeclared @t and @v receive the outputs, followed by SELECT @v.
            Core.SetRegValueEZString(Core.REG_SUBKEY_ENUM.CO_CONFIG, "DBTestExec", "e");
            Assert.Equal("e", Connection.GetSingleDBValueString("EXEC Co_GetRegValue 0, 'Config', 'DBTestExec', @t, @v; SELECT @v"));
            // The database..table and database.dbo.table forms must both resolve from the company
            // database.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM CoSystem..CoCompanies WHERE DBName = " + Basic.SQLQuotedString(Connection.DefaultCompanyDatabase)));
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM CoSystem.dbo.CoDBTypes WHERE DBTypeID = 2"));
            // Any date after 2020 shows that GetServerDate read a real server value.
            Assert.True(General.GetServerDate() > new DateTime(2020, 1, 1));
            Assert.True(Connection.GetResults("SELECT Active, COUNT(*) AS N FROM CoUsers GROUP BY Active", out rs));
            // Grouped columns keep the types callers cast to: Active comes back as bool and
            // COUNT(*) as int.
            Assert.IsType<bool>(rs.FieldValue("Active"));
            Assert.IsType<int>(rs.FieldValue("N"));
        }

        [Fact]
        public void Open_GoesToTheDatabaseAskedFor_AfterAnEarlierChangeDatabase()
        {
            // Opens on the system database; ChangeDatabase then moves to the company database and
            // returns the name of the one it left.
            Connection.OpenConnection(null, Connection.DefaultSystemDatabase, null, null);
            Assert.Equal(Connection.DefaultSystemDatabase, Connection.ChangeDatabase(Connection.DefaultCompanyDatabase), StringComparer.OrdinalIgnoreCase);
            Connection.CloseConnection();
            // After a close, an open that asks for the system database must land there rather than
            // on the company database chosen by the earlier ChangeDatabase; the unqualified
            // CoCompanies query checks this.
            Connection.OpenConnection(null, Connection.DefaultSystemDatabase, null, null);
            Assert.True(Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM CoCompanies") > 0);   // CoSystem's own table
        }

        [Fact]
        public void Transactions_RollbackUndoes_AndAnInnerBeginLeavesTheOuterOpen()
        {
            bool bOuter = false, bInner = false;
            // BeginTrans sets its ref flag only when it starts a transaction itself. The outer
            // call starts one; the inner call finds one already open and leaves bInner false.
            Connection.BeginTrans("outer", ref bOuter);
            Connection.Execute("INSERT INTO DBTestRows (Name) VALUES ('t')");
            Connection.BeginTrans("inner", ref bInner);
            Assert.True(bOuter);
            Assert.False(bInner);
            // Committing with bInner false leaves the outer transaction open, so the rollback
            // below still undoes the insert and the count returns to 0.
            Connection.CommitTrans("inner", ref bInner);
            Connection.RollbackTrans("outer", bOuter);
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM DBTestRows"));
        }

        [Fact]
        public void DBThread_WorkerHasItsOwnConnection()
        {
            bool bStarted = false;
            // The main connection holds an uncommitted insert while the worker counts the rows.
            Connection.BeginTrans("main", ref bStarted);
            Connection.Execute("INSERT INTO DBTestRows (Name) VALUES ('uncommitted')");
            int iSeen = -1;
            // The worker's lambda runs on its own connection, so it cannot see the main
            // connection's uncommitted row and counts 0.
            var t = DBThread.CreateWorkerThread("count", () => { iSeen = Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM DBTestRows"); });
            t.Start();
            // IsDead waits, with 30000 as its limit, for the worker to end; true means it finished
            // in time.
            Assert.True(t.IsDead(30000));
            Connection.RollbackTrans("main", bStarted);
            Assert.Equal(0, iSeen);   // the main connection's open transaction is not the worker's
            // The worker's connection leaves the main connection open.
            Assert.True(Connection.IsOpen());
        }

        [Fact]
        public void Registry_ValuesCountersAndTheProcedure()
        {
            // Three enum names reach one key, so the last write, 42, is what the read returns.
            Core.SetRegValueEZInt(Core.REG_SUBKEY_ENUM.RSK_ADDINS, "DBTestInt", 41);
            Core.SetRegValueEZInt(Core.REG_SUBKEY_ENUM.EA_ADDINS, "DBTestInt", 42);   // an alias: the same key
            Assert.Equal(42, Core.GetRegValueEZInt(Core.REG_SUBKEY_ENUM.eAddIns, "DBTestInt"));
            // A missing value comes back as DBNull from GetRegValue, while the EZ string getter
            // turns it into an empty string.
            Assert.IsType<DBNull>(Core.GetRegValue(0, @"Config\AddIns", "NoSuchValue"));
            Assert.Equal("", Core.GetRegValueEZString(Core.REG_SUBKEY_ENUM.RSK_ADDINS, "NoSuchValue"));

            var cmd = new Command();
            // With a count of 5, all five parameters are added in order, and the two output
            // parameters carry the type and the value back.
            cmd.SetProcedure("Co_GetRegValue", 5);
            cmd.AddID("@vi_ParentID", 0);
            cmd.AddString("@vs_SubKey", @"Config\AddIns", 255);
            cmd.AddString("@vs_Name", "DBTestInt", 50);
            cmd.AddString("@rs_Type", "", 2, Command.ParameterDirection.Output);
            cmd.AddString("@rs_Value", "", 255, Command.ParameterDirection.Output);
            Connection.ExecuteCommand(cmd);
            // The value stored by SetRegValueEZInt comes back through the output parameter as the
            // string "42".
            Assert.Equal("42", cmd.NZParameterString("@rs_Value"));
            cmd.SetProcedure("Co_GetRegValue");   // parameters left out take NULL, as SQL Server defaults
            cmd.AddString("@vs_SubKey", @"Config\AddIns");
            cmd.AddString("@vs_Name", "DBTestInt");
            cmd.AddString("@rs_Value", "", 255, Command.ParameterDirection.Output);
            Connection.ExecuteCommand(cmd);
            Assert.Equal("42", cmd.ParameterString("@rs_Value"));

            // A counter that does not exist yet starts at 1; the random suffix makes the name new
            // on every run.
            Assert.Equal("1", Core.GetRegCounterEZ(Core.REG_SUBKEY_ENUM.POLICIES, "DBTestCounter" + Guid.NewGuid().ToString("N").Substring(0, 8)));
            // With a row of ID 7 and no CoCounters row for the table, GetCounter gives 8 and then
            // 9. The asserts show that it starts one above the column's largest value and then
            // counts on.
            Connection.Execute("INSERT INTO DBTestRows (ID, Name) VALUES (7, 'c')");
            Connection.Execute("DELETE FROM CoCounters WHERE TableName = 'DBTestRows'");
            Assert.Equal(8, Core.GetCounter("DBTestRows", "ID"));
            Assert.Equal(9, Core.GetCounter("DBTestRows", "ID"));
        }

        [Fact]
        public void Rights_ComeFromTheUsersGroups_AndCheckRightsRefuses()
        {
            // With no CoSecuredObjects row the object is not secured, so any right passes, even
            // DELETE for dbtest2, who has no groups set here.
            Connection.Execute("DELETE FROM CoSecuredObjects WHERE ObjectName = 'DBTestObject'");
            Assert.True(Core.HasRights("DBTestObject", Core.CO_RIGHTS_ENUM.DELETE, "dbtest2"));   // not secured
            Connection.Execute("INSERT INTO CoSecuredObjects (ObjectName) VALUES ('DBTestObject')");
            int iID = Connection.GetSingleDBValueInt("SecuredObjectID", "CoSecuredObjects", "ObjectName = 'DBTestObject'");
            Connection.Execute("DELETE FROM CoUserGroups WHERE UserID = 'dbtest3'");
            Connection.Execute("INSERT INTO CoUserGroups (UserID, GroupID) VALUES ('dbtest3', 'DBTestGroup')");
            Connection.Execute("DELETE FROM CoGroupPermissions WHERE GroupID = 'DBTestGroup'");
            // With rights value 5 on the group, dbtest3 passes CO_READ_WRITE but not coCanInsert,
            // as the asserts below show.
            var ins = new SQLString("INSERT INTO CoGroupPermissions (GroupID, SecuredObjectID, Rights) VALUES ('DBTestGroup', [@ID], 5)");
            ins.addInt("@ID", iID);
            Connection.ExecuteSQLString(ins);

            Assert.True(Core.HasRights("DBTestObject", Core.CO_RIGHTS_ENUM.CO_READ_WRITE, "dbtest3"));
            Assert.False(Core.HasRights("DBTestObject", Core.CO_RIGHTS_ENUM.coCanInsert, "dbtest3"));
            // A user with no group that holds rights on the secured object is refused, and
            // CheckRights throws InformationalException rather than returning false.
            Assert.Throws<DG.Exceptions.InformationalException>(() => Core.CheckRights("DBTestObject", Core.CO_RIGHTS_ENUM.READ, "nobody"));
            // admin passes without any permission row for the object.
            Assert.True(Core.HasRights("DBTestObject", Core.CO_RIGHTS_ENUM.DELETE, "admin"));
        }

        [Fact]
        public void ProtectedData_MatchesTheStoredHash_AndLocksAfterThreeFailures()
        {
            // Stored as the seed rows store it: SHA2(salt + password) written by the database.
            Connection.Execute("DELETE FROM ProtectedData WHERE Name = 'dbtest4'");
            // Clears earlier failures so that the failure count for dbtest4 starts at zero.
            Connection.Execute("DELETE FROM ProtectedDataFailures WHERE Name = 'dbtest4'");
            Connection.Execute("INSERT INTO ProtectedData (Category, Name, Salt, Hash) VALUES (1, 'dbtest4', 's1', SHA2(CONCAT('s1', 'pw'), 256))");
            var pd = DGProtectedData.Instance;
            var ctx = DGProtectedData.ParseContext("test");
            // The stored record for dbtest4 is read once and given to every TestValue call below.
            var stored = pd.Get(DGProtectedDataValue.enmCategory.UserPass, "dbtest4");

            Assert.True(pd.TestValue(ctx, "dbtest4", stored, "pw"));
            // The comparison is case sensitive, so "PW" fails; it is the first of three failures
            // in a row.
            Assert.False(pd.TestValue(ctx, "dbtest4", stored, "PW"));
            Assert.False(pd.TestValue(ctx, "dbtest4", stored, "x"));
            Assert.False(pd.TestValue(ctx, "dbtest4", stored, "y"));
            // After three failures the name is locked, so even the right password is refused.
            Assert.False(pd.TestValue(ctx, "dbtest4", stored, "pw"));   // locked now
            // An unknown name with no stored record returns false rather than throwing.
            Assert.False(pd.TestValue(ctx, "nobody", null, ""));
        }
    }
}
