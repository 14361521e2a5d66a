/*
 * Drives the module's configuration forms end to end. Each test starts from fresh company data,
 * runs ConfigureModule through Host.RunUI, and steps through the forms by filling and clicking
 * controls. It then checks the rows saved in the vendorexport tables. Configure orders those
 * steps, waiting until the named form is open and no wait form or owned modal dialog stands in
 * front of it. The texts Host.RunUI collects into a list are returned, so tests such as reset and
 * PO export can check them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DG.Utils.LBI;
using Xunit;

namespace VendorConnector.Tests
{
    /// <summary>
    /// The module's configuration as the module setup starts it (IExportModConfig.ConfigureModule):
    /// frmMain and the dialogs it opens, and the PO export with UI.
    /// </summary>
    public class ConfigurationTests
    {
        /// <summary>
        /// Runs once for the class. The constructor runs before each test, so every test starts
        /// from freshly made company data.
        /// </summary>
        static ConfigurationTests()
        {
            Host.StartVendorConnector();
        }

        public ConfigurationTests()
        {
            Host.MakeCompanyData();
        }

        private static IExportModConfig Module
        {
            get
            {
                // Loads the module assembly by name and creates the first exported type that
                // implements IExportModConfig; each access makes a new instance.
                Type t = System.Reflection.Assembly.Load(Host.MODULE).GetExportedTypes().First(x => typeof(IExportModConfig).IsAssignableFrom(x));
                return (IExportModConfig)Activator.CreateInstance(t);
            }
        }

        /// <summary>Runs ConfigureModule; aSteps run in turn, each once the form it names is showing.</summary>
        private static List<string> Configure(params Tuple<string, Action<Form>>[] aSteps)
        {
            var lstBoxes = new List<string>();
            int iStep = 0;
            // The callback returns false to keep waiting and true once the last step has run.
            Host.RunUI(() => Module.ConfigureModule(Host.ConnectString, Host.ModuleID), () =>
            {
                Form f = Host.OpenForm(aSteps[iStep].Item1);
                // Waits while the named form is not open, while a frmWait form is open, or while a
                // visible modal form that f owns is showing. A step therefore never acts behind a
                // dialog.
                if (f == null || Host.OpenForm("frmWait") != null || Application.OpenForms.Cast<Form>().Any(x => x.Visible && x.Modal && x.Name != f.Name && x.Owner == f)) return false;
                // iStep advances only after a step runs, so a later frmMain step waits until the
                // dialog frmMain opened has closed.
                aSteps[iStep++].Item2(f);
                return iStep == aSteps.Length;
            }, lstBoxes);
            return lstBoxes;
        }

        private static Tuple<string, Action<Form>> On(string sForm, Action<Form> fnDo)
        {
            return Tuple.Create(sForm, fnDo);
        }

        [Fact]
        public void ConfigureModule_saves_the_dealer_credentials_typed_in_frmMains_dialog()
        {
            // The table is emptied first so that the row read below can only come from this run.
            Host.Exec("DELETE FROM vendorexport.configuration");

            Configure(
                On("frmMain", f => Host.Click(f, "cmdDealerCredentials")),
                On("frmDealerCredentials", f =>
                {
                    Host.Control<TextBox>(f, "txtVendorConnectorUrl").Text = Host.VendorConnectorUrl;
                    Host.Control<TextBox>(f, "txtDealerAuthToken").Text = "DEALER-23";
                    Host.Control<TextBox>(f, "txtDealerPassKey").Text = "KEY-23";
                    Host.Click(f, "cmdOK");
                }),
                On("frmMain", f => Host.Click(f, "cmdClose")));

            // CONCAT_WS joins the three saved fields with '|' so that one comparison checks them
            // all.
            Assert.Equal(Host.VendorConnectorUrl + "|DEALER-23|KEY-23", Host.Value(
                "SELECT CONCAT_WS('|', VendorConnectorUrl, DealerAuthToken, DealerPassKey) FROM vendorexport.configuration WHERE ExportModuleId = @p0", Host.ModuleID));
        }

        [Fact]
        public void VendorMapping_maps_the_modules_vendors_to_the_services_vendors()
        {
            Host.Exec("DELETE FROM vendorexport.mapping_vendorseller");

            Configure(
                On("frmMain", f => Host.Click(f, "cmdVendorMapping")),
                On("frmVendorMapping", f =>
                {
                    // Only ACME and GLOBEX are expected among the module's vendors.
                    Assert.Equal(new[] { "ACME", "GLOBEX" }, Host.Control<ComboBox>(f, "cmbPOProcessorVendors").Items.Cast<object>().Select(x => x.ToString()).ToArray());
                    Host.Choose(f, "cmbEAutoVendors", "ACME23");
                    Host.Choose(f, "cmbPOProcessorVendors", "ACME");
                    Host.Control<Button>(f, "cmdAdd").PerformClick();
                    Host.Choose(f, "cmbEAutoVendors", "GLOBX23");
                    Host.Choose(f, "cmbPOProcessorVendors", "GLOBEX");
                    Host.Control<Button>(f, "cmdAdd").PerformClick();
                    Host.Click(f, "cmdOK");
                }),
                On("frmMain", f => Host.Click(f, "cmdClose")));

            // Rows are ordered by VendorID and joined into one string.
            Assert.Equal("2301=ACME,2302=GLOBEX", Host.Value(
                "SELECT GROUP_CONCAT(CONCAT(VendorID, '=', SellerId) ORDER BY VendorID) FROM vendorexport.mapping_vendorseller"));
        }

        [Fact]
        public void ShippingMapping_offers_the_mapped_vendors_ship_methods_and_saves_the_choice()
        {
            Host.Exec("DELETE FROM vendorexport.mapping_shipmethod");

            Configure(
                On("frmMain", f => Host.Click(f, "cmdShippingMapping")),
                On("frmShippingMapping", f =>
                {
                    // GLOBEX is not mapped, so its ship method is not offered.
                    Assert.Equal(new[] { "ACME - UPSG - UPS Ground", "ACME - FDX2 - FedEx 2Day" },
                        Host.Control<ComboBox>(f, "cmbPOProcessorShippingMethods").Items.Cast<object>().Select(x => x.ToString()).ToArray());
                    Host.Choose(f, "cmbEAutoShippingMethods", "PICKUP");
                    Host.Choose(f, "cmbPOProcessorShippingMethods", "ACME - FDX2");
                    Host.Control<Button>(f, "cmdAdd").PerformClick();
                    Host.Click(f, "cmdOK");
                }),
                On("frmMain", f => Host.Click(f, "cmdClose")));

            // A single row is expected, holding ship method ID, vendor, carrier name and ship-via
            // code.
            Assert.Equal("2302|ACME|FedEx 2Day|FDX2", Host.Value(
                "SELECT GROUP_CONCAT(CONCAT_WS('|', ShipMethodID, Vendor, Carrier, ShipVia)) FROM vendorexport.mapping_shipmethod"));
        }

        [Fact]
        public void Reset_clears_the_settings_and_both_mappings()
        {
            // Nothing is deleted first: reset must empty all three tables of whatever earlier
            // tests left.
            List<string> lstBoxes = Configure(
                On("frmMain", f => Host.Click(f, "cmdReset")),
                On("frmMain", f => Host.Click(f, "cmdClose")));

            Assert.Contains(lstBoxes, x => x.EndsWith("Reset Configuration"));
            Assert.Equal(0L, Convert.ToInt64(Host.Value("SELECT COUNT(*) FROM vendorexport.configuration")));
            Assert.Equal(0L, Convert.ToInt64(Host.Value("SELECT COUNT(*) FROM vendorexport.mapping_vendorseller")));
            Assert.Equal(0L, Convert.ToInt64(Host.Value("SELECT COUNT(*) FROM vendorexport.mapping_shipmethod")));
        }

        [Fact]
        public void ExportPO_configures_itself_from_its_arguments_and_reports_success()
        {
            Host.MakePO(2303, "PO-2303", 2301, 1);
            var lstBoxes = new List<string>();
            bool bExported = false;

            // The callback returns true at once because ExportPO needs no form steps. If the
            // export fails, the collected texts become the assertion message.
            Host.RunUI(() => bExported = ExportMod.GetExportModExport(Host.MODULE).ExportPO(Host.ConnectString, Host.ModuleID, 2303), () => true, lstBoxes);

            Assert.True(bExported, string.Join("\n", lstBoxes));
            Assert.Equal(new[] { "OKPO Exported" }, lstBoxes);
            // The exported PO's CommunicationStateID is expected to be 2 afterwards.
            Assert.Equal(2, Convert.ToInt32(Host.Value("SELECT CommunicationStateID FROM POOrders WHERE POID = 2303")));
        }
    }
}
