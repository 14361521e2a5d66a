/*
 * Checks CoReportFactory and the report object classes against the RP* tables of the test
 * database, which Setup.Open opens before each test. MakeReport seeds a report with one filter
 * whose detail feeds @vs_CallWhere, first deleting any report of the same name or that name plus "
 * Copy", so reruns start without leftovers. The tests then open, copy, script, create and delete
 * reports and read the tables back with SQL. Calls that show frmReportEdit run through
 * Setup.RunUI, whose callback returns false until the form is open and then fills it and clicks
 * OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DG.DB;
using Xunit;

namespace RPF.Tests
{
    /// <summary>Stored report definitions (RP* tables) through CoReportFactory.</summary>
    public class ReportFactoryTests
    {
        public ReportFactoryTests()
        {
            Setup.Open();
        }

        private static int ReportID(string sName)
        {
            // The value for the [@Name] placeholder is supplied by addString below.
            SQLString sql = new SQLString("SELECT ReportID FROM RPReports WHERE ReportName = [@Name]");
            sql.addString("@Name", sName);
            // A name with no report yields 0, which MakeReport and the delete checks rely on.
            return Connection.GetSingleDBValueInt(sql);
        }

        /// <summary>A stored call ticket report with one filter feeding @vs_CallWhere.</summary>
        private static void MakeReport(string sName)
        {
            foreach (string s in new[] { sName, sName + " Copy" })
            {
                // RP_DeleteReport is run for each of the two names that already has a report.
                if (ReportID(s) > 0) Connection.Execute("EXEC RP_DeleteReport " + ReportID(s));
            }
            SQLString sql = new SQLString("INSERT INTO RPReports (ReportName, DisplayName, Description, ReportFileName, Custom, TypeID, GroupID) VALUES ([@Name], 'Call Ticket', 'One call', 'SCCall.rpt', 0, 0, 0)");
            sql.addString("@Name", sName);
            Connection.ExecuteSQLString(sql);
            int iReportID = ReportID(sName);
            Connection.Execute("INSERT INTO RPReportParams (ReportID, ParamName, DisplayName, TypeID) VALUES (" + iReportID + ", 'CallFilter', 'Calls', 6)");
            // The parameter just inserted is taken as the one with the highest ReportParamID.
            int iParamID = Connection.GetSingleDBValueInt("SELECT MAX(ReportParamID) FROM RPReportParams");
            // Its Value 'CallID > 0' is what the tests later read back under UseMeName
            // @vs_CallWhere.
            Connection.Execute("INSERT INTO RPReportParamDetails (ReportParamID, Name, DisplayName, Value, UseMeName, CrystalParamTypeID, CodeDependent, CommonlyUsed) " +
                "VALUES (" + iParamID + ", 'String Text', 'String Text', 'CallID > 0', '@vs_CallWhere', 4, 1, 1)");
        }

        [Fact]
        public void OpenReport_GivesTheUserACopyOfTheFilters_AndOpensTheStoredFile()
        {
            MakeReport("RPFTest Open");
            // Given a file name that differs from the stored SCCall.rpt; the result is expected to
            // be a CoRPReportDirect whose parameters carry the stored filter value.
            CoRPReportDirect rpt = (CoRPReportDirect)new CoReportFactory().OpenReport("RPFTest Open", "Other.rpt");

            Assert.Equal("CallID > 0", rpt.Parameters.Item("@vs_CallWhere").Value);
            // Opening stores exactly one user copy of the filter details, for user Admin.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM RPUserReportParamDetails d INNER JOIN RPUserReportParams p ON p.UserReportParamID = d.UserReportParamID " +
                "INNER JOIN RPUserReports u ON u.UserReportID = p.UserReportID WHERE u.ReportUser = 'Admin' AND u.ReportID = " + ReportID("RPFTest Open")));
            // An unknown report name throws ApplicationException.
            Assert.Throws<ApplicationException>(() => new CoReportFactory().OpenReport("RPFTest Nowhere"));
        }

        [Fact]
        public void CopyReport_StoresTheEditedCopy_CreateScriptWritesIt_DeleteRemovesIt()
        {
            MakeReport("RPFTest Copy");
            CoReportFactory oFactory = new CoReportFactory();
            string sName = null;
            Setup.RunUI(() => sName = oFactory.CopyReport(null, "RPFTest Copy", false, "SCCallCopy.rpt"), () =>
            {
                frmReportEdit frm = Setup.OpenForm<frmReportEdit>();
                if (frm == null) return false;
                // The file name passed to CopyReport is already in the dialog.
                Assert.Equal("SCCallCopy.rpt", frm.txtFileName.Text);
                frm.txtReportName.Text = "RPFTest Copy Copy";
                frm.cmdOK.PerformClick();
                return true;
            });

            Assert.Equal("RPFTest Copy Copy", sName);
            int iCopyID = ReportID(sName);
            // The copy is a new row with a higher ReportID, and its filter detail is copied with
            // it.
            Assert.True(iCopyID > ReportID("RPFTest Copy"));
            Assert.Equal("CallID > 0", Connection.GetSingleDBValueString("SELECT d.Value FROM RPReportParamDetails d INNER JOIN RPReportParams p ON p.ReportParamID = d.ReportParamID WHERE p.ReportID = " + iCopyID));

            string sScript = oFactory.CreateScript(sName);
            // The script starts its section with a marker naming rpf_ plus the report name plus
            // .sql.
            Assert.Contains("/* BEGIN rpf_RPFTest Copy Copy.sql */", sScript);
            // The script run batch by batch (split at GO, as a query tool runs it) replaces the report with itself.
            foreach (string sBatch in System.Text.RegularExpressions.Regex.Split(sScript, @"^GO\r?$", System.Text.RegularExpressions.RegexOptions.Multiline))
                if (sBatch.Split('\n').Any(l => l.Trim().Length > 0 && !l.Trim().StartsWith("--") && !l.Trim().StartsWith("/*")))
                    Connection.Execute(sBatch);
            // Running the script gives the report a new, higher ID and leaves no params under the
            // old ID.
            int iScriptedID = ReportID(sName);
            Assert.True(iScriptedID > iCopyID);
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM RPReportParams WHERE ReportID = " + iCopyID));
            Assert.Equal("CallID > 0", Connection.GetSingleDBValueString("SELECT d.Value FROM RPReportParamDetails d INNER JOIN RPReportParams p ON p.ReportParamID = d.ReportParamID WHERE p.ParamName = 'CallFilter' AND p.ReportID = " + iScriptedID));

            // Deleting by name removes the report row and its params.
            oFactory.DeleteReport(sName);
            Assert.Equal(0, ReportID(sName));
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM RPReportParams WHERE ReportID = " + iScriptedID));
        }

        [Fact]
        public void CreateNewReport_ListsTheStandardParams_AndRefusesAnExistingName()
        {
            MakeReport("RPFTest New");
            // Deleting right after seeding leaves the name "RPFTest New" and its copy free for the
            // dialog to create.
            Connection.Execute("EXEC RP_DeleteReport " + ReportID("RPFTest New"));
            MakeReport("RPFTest Existing");
            string sError = null;
            // Messages raised through ErrMod.Error are captured to check the duplicate-name error;
            // the handler is removed in finally so it cannot outlive this test.
            DG.Utils.ErrMod.DGErrorEventHandler fnError = e => sError = e.Message;
            DG.Utils.ErrMod.Error += fnError;
            try
            {
                Setup.RunUI(() => new CoReportFactory().CreateNewReport(null, "", false), () =>
                {
                    frmReportEdit frm = Setup.OpenForm<frmReportEdit>();
                    if (frm == null) return false;
                    frm.txtReportName.Text = "RPFTest Existing";
                    // OK with an existing name raises "already exists" and leaves the dialog open
                    // for a second try.
                    frm.cmdOK.PerformClick();
                    Assert.Contains("already exists", sError);
                    frm.txtReportName.Text = "RPFTest New";
                    frm.txtFileName.Text = "blank.rpt";
                    frm.cmdOK.PerformClick();
                    return true;
                });
            }
            finally
            {
                DG.Utils.ErrMod.Error -= fnError;
            }
            int iID = ReportID("RPFTest New");
            Assert.True(iID > 0);
            // Every standard param is attached to the new report with UseMe = 0.
            Assert.Equal(Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM RPStandardParams"),
                Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM RPReportStandardParams WHERE UseMe = 0 AND ReportID = " + iID));
        }

        [Fact]
        public void A_new_report_object_is_stored_with_its_object()
        {
            MakeReport("RPFTest Object");
            CoRPReportObject oObject = new CoRPReportObject { ReportObjectName = "Logo", ObjectTypeID = 3, ObjectID = 77 };
            // Store inserts the object for that report and sets ReportObjectID, which the query
            // below reads back.
            oObject.Store(ReportID("RPFTest Object"));

            Assert.Equal(77, Connection.GetSingleDBValueInt("SELECT ObjectID FROM RPReportObjects WHERE ReportObjectID = " + oObject.ReportObjectID));
        }

        [Fact]
        public void ChangingTheTypeOfANewFilter_BuildsTheDetailsOfTheType()
        {
            CoRPReportParam oParam = new CoRPReportParam();
            oParam.ParamName = "Customer";
            // Setting TypeID 10 builds four details named from ParamName, e.g. @vi_Customer_All
            // and @vs_Customer_Text, and leaves RewriteDetails false.
            oParam.TypeID = 10;
            Assert.Equal(new[] { "@vi_Customer_All", "@vi_Customer_ID", "@vs_Customer_Text", "@vs_Customer" },
                System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(oParam.Details, d => d.UseMeName)));
            Assert.False(oParam.RewriteDetails);
        }
    }
}
