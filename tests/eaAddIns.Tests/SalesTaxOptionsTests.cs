/*
 * Drives the AR sales-tax options dialog through a save-and-reopen cycle. The form is built and
 * shown by reflection, and a callback fills its controls while it is modal. The test then checks
 * the stored add-in settings and that switching the tax method empties the voucher queue.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DG.Controls;
using DG.DB;
using DG.DB.Utils;
using DG.Utils.UI;
using Xunit;
using static eaAddIns.Tests.TestUtils;

namespace eaAddIns.Tests
{
    /// <summary>
    /// AR sales-tax options (frmARSalesTaxOptions), made and shown as frmAPQVoucherEdit.LoadOptions does
    /// (the rest of the utility is not in the build yet).
    /// </summary>
    public class SalesTaxOptionsTests
    {
        public SalesTaxOptionsTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
        }

        static DGFormBase Show(Action<Form> act)
        {
            // The form type is internal to the add-in assembly, so it is found by name and created
            // with Activator, where true allows a non-public constructor. Init is then called
            // through reflection with a null argument.
            var frm = (DGFormBase)Activator.CreateInstance(typeof(CoAddIn).Assembly.GetType("eaAddIns.frmARSalesTaxOptions"), true);
            frm.GetType().GetMethod("Init").Invoke(frm, new object[] { null });
            // act runs once the dialog is up and has to close it, since ShowDialog blocks until
            // the dialog is closed.
            GLBudgetTests.WhenShown("frmARSalesTaxOptions", () => frm.ShowDialog(), act);
            return frm;
        }

        [Fact]
        public void Options_are_saved_read_back_and_a_method_change_clears_the_queue()
        {
            // The first eight hex digits of a new GUID keep this test's account, branch,
            // department and division numbers apart from earlier runs.
            string sKey = Guid.NewGuid().ToString("N").Substring(0, 8);
            int iAcct = Seed("INSERT INTO GLAccounts (AccountNumber) VALUES ('T" + sKey + "')");
            int iBranch = Seed("INSERT INTO GLBranches (BranchNumber) VALUES ('B" + sKey + "')");
            int iDept = Seed("INSERT INTO GLDepts (DeptNumber) VALUES ('D" + sKey + "')");
            int iDiv = Seed("INSERT INTO GLDivisions (Division) VALUES ('V" + sKey + "')");
            // The test starts from no tax details, a stored method that is not cash based and one
            // queued voucher, so choosing cash based is a method change.
            Connection.Execute("DELETE FROM APVoucherARTaxDetails");
            Core.SetRegValueEZBool(Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxMethodIsCashBased", false);
            Seed("INSERT INTO APQVouchers () VALUES ()");

            var frm = Show(f =>
            {
                Find<TextBox>(f, "txtVendorInvoice").Text = "INV" + sKey;
                Find<TextBox>(f, "txtDescription").Text = "Tax " + sKey;
                Find<DGLookup>(f, "lkupAdjAccount").ID = iAcct;
                Find<DGLookup>(f, "lkupBranch").ID = iBranch;
                Find<DGLookup>(f, "lkupDept").ID = iDept;
                Find<DGLookup>(f, "lkupDivisions").ID = iDiv;
                Find<RadioButton>(f, "optCashBased").Checked = true;
                GLBudgetTests.Click(f, "cmdOK");
            });
            Assert.False(FormManager.FormIsCanceled(frm));
            Assert.Equal(iBranch, Core.GetRegValueEZInt(Core.REG_SUBKEY_ENUM.RSK_ADDINS, "APVoucherARTaxAdjBranchID"));
            // Switching the method to cash based removed the queued voucher.
            Assert.Equal(0, Connection.GetSingleDBValueNZInt("COUNT(*)", "APQVouchers", ""));

            // Opened again, the form shows what was saved.
            Show(f =>
            {
                Assert.Equal("INV" + sKey, Find<TextBox>(f, "txtVendorInvoice").Text);
                Assert.Equal(iAcct, Find<DGLookup>(f, "lkupAdjAccount").ID);
                Assert.Equal(iDiv, Find<DGLookup>(f, "lkupDivisions").ID);
                Assert.True(Find<RadioButton>(f, "optCashBased").Checked);
                GLBudgetTests.Click(f, "cmdCancel");
            });
        }
    }
}
