/*
 * Tests the module's configuration dialogs by loading its assembly, creating the type that
 * implements IExportModConfig and driving its forms on a UI thread through the Host helpers. The
 * static constructor starts the vendor connector once for the class, and the instance constructor
 * resets company data and writes a known ConfigString to the module's SHExportModules row before
 * each test. Configure runs ConfigureModule and a message loop on frmConfig, while a polled
 * callback runs each scripted step once its form is active, so a test reads as a list of forms and
 * what to do on each. Afterwards the database is queried to check what the dialogs saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DG.Utils.LBI;
using Xunit;

namespace VendorConnector.Tests
{
    /// <summary>019's configuration as the module setup starts it (IExportModConfig.ConfigureModule) and its two mapping dialogs.</summary>
    public class POProcessorPOExportTests
    {
        private const string MODULE = "POProcessorPOExport";

        static POProcessorPOExportTests()
        {
            // Starts the vendor connector once for all tests in this class, before the first one
            // runs.
            Host.StartVendorConnector();
        }

        private static int ModuleID
        {
            // The module's SHExportModuleID, looked up by name on every use and passed to
            // ConfigureModule.
            get { return Convert.ToInt32(Host.Value("SELECT SHExportModuleID FROM SHExportModules WHERE ModuleName = @p0", MODULE)); }
        }

        public POProcessorPOExportTests()
        {
            Host.MakeCompanyData();
            // frmConfig reads this five-field value: the first field shows as txtPIPService, the
            // second as txtVendorConnector and the last, 1, as a checked chkLogData; the middle
            // two are passed through.
            Host.Exec("UPDATE SHExportModules SET ConfigString = @p0 WHERE ModuleName = @p1", "http://pip.test," + Host.VendorConnectorUrl + ",DEALER-23,KEY-23,1", MODULE);
        }

        /// <summary>Runs ConfigureModule until frmConfig closes; aSteps run in turn, each once the form it names is the active one.</summary>
        private static void Configure(params Tuple<string, Action<Form>>[] aSteps)
        {
            // Shared by both lambdas; it advances only when a step actually runs.
            int iStep = 0;
            Host.RunUI(() =>
            {
                // The first exported type that implements IExportModConfig is taken as the
                // module's configuration entry point.
                Type t = System.Reflection.Assembly.Load(MODULE).GetExportedTypes().First(x => typeof(IExportModConfig).IsAssignableFrom(x));
                ((IExportModConfig)Activator.CreateInstance(t)).ConfigureModule(Host.ConnectString, ModuleID);
                // Application.Run blocks on frmConfig's message loop until that form closes, which
                // is what ends Configure.
                Application.Run(Host.OpenForm("frmConfig"));
            }, () =>
            {
                Form f = Host.OpenForm(aSteps[iStep].Item1);
                // Waits while the step's form is not open, or while the step names frmConfig but a
                // modal dialog is still visible, so a frmConfig step cannot run before the mapping
                // dialog has closed.
                if (f == null || (f.Name == "frmConfig" && Application.OpenForms.Cast<Form>().Any(x => x.Visible && x.Modal))) return false;
                // Runs the step, then reports true once the last step has run so polling can stop.
                aSteps[iStep++].Item2(f);
                return iStep == aSteps.Length;
            }, new List<string>());
        }

        /// <summary>
        /// Pairs a form name with the action to run on it, so Configure calls read as a list of
        /// steps.
        /// </summary>
        private static Tuple<string, Action<Form>> On(string sForm, Action<Form> fnDo)
        {
            return Tuple.Create(sForm, fnDo);
        }

        [Fact]
        public void ConfigureModule_shows_the_ConfigString_and_OK_saves_it_back()
        {
            Configure(On("frmConfig", f =>
            {
                Assert.Equal(Host.VendorConnectorUrl, Host.Control<TextBox>(f, "txtVendorConnector").Text);
                Assert.True(Host.Control<CheckBox>(f, "chkLogData").Checked);
                Host.Control<TextBox>(f, "txtPIPService").Text = "http://pip2.test";
                Host.Control<CheckBox>(f, "chkLogData").Checked = false;
                Host.Click(f, "cmdOK");
            }));

            // The new PIP text replaces the first field and unchecking chkLogData turns the last
            // field from 1 to 0; the three middle fields are kept.
            Assert.Equal("http://pip2.test," + Host.VendorConnectorUrl + ",DEALER-23,KEY-23,0",
                Host.Value("SELECT ConfigString FROM SHExportModules WHERE ModuleName = @p0", MODULE));
        }

        [Fact]
        public void VendorMapping_replaces_the_map_with_the_vendors_listed()
        {
            // Starts from one known row, 2302=GLOBEX, so that the expected map below is exact.
            Host.Exec("DELETE FROM SHExportModulePOProcessorVendorMap");
            Host.Exec("INSERT INTO SHExportModulePOProcessorVendorMap (eautomateVendorID, POProcessorVendor) VALUES (2302, 'GLOBEX')");

            Configure(
                On("frmConfig", f => Host.Click(f, "cmdVendorMapping")),
                On("frmVendorMapping", f =>
                {
                    // The vendor list holds ACME and GLOBEX, in that order.
                    Assert.Equal(new[] { "ACME", "GLOBEX" }, Host.Control<ComboBox>(f, "cmbPOProcessorVendors").Items.Cast<object>().Select(x => x.ToString()).ToArray());
                    // Choosing the vendor whose entry is "ACME23 - Acme Office Supply" with ACME
                    // and pressing Add gives the row 2301=ACME; the existing 2302 row stays.
                    Host.Choose(f, "cmbEAutoVendors", "ACME23 - Acme Office Supply");
                    Host.Choose(f, "cmbPOProcessorVendors", "ACME");
                    Host.Control<Button>(f, "cmdAdd").PerformClick();
                    Host.Click(f, "cmdOK");
                }),
                On("frmConfig", f => Host.Click(f, "cmdCancel")));

            // GROUP_CONCAT ordered by ID turns the whole table into one string; the Cancel on
            // frmConfig does not undo the map saved by the dialog's OK.
            Assert.Equal("2301=ACME,2302=GLOBEX", Host.Value(
                "SELECT GROUP_CONCAT(CONCAT(eautomateVendorID, '=', POProcessorVendor) ORDER BY eautomateVendorID) FROM SHExportModulePOProcessorVendorMap"));
        }

        [Fact]
        public void ShipMethodMapping_maps_a_ship_method_to_a_vendors_carrier()
        {
            Host.Exec("DELETE FROM SHExportModulePOProcessorShipMethodMap");
            // A ship method with no description is listed and mapped as well.
            Host.Exec("DELETE FROM SHShipMethods WHERE ShipMethodID = 2303");
            // Inserted with no description, so its list entry reads "WILLCALL - ".
            Host.Exec("INSERT INTO SHShipMethods (ShipMethodID, ShipMethod) VALUES (2303, 'WILLCALL')");

            Configure(
                On("frmConfig", f => Host.Click(f, "cmdShipMethodMapping")),
                On("frmShippingMapping", f =>
                {
                    Host.Choose(f, "cmbEAutoShippingMethods", "UPS-G - UPS Ground");
                    // The entry "ACME-FDX2 - FedEx 2Day" is saved split into vendor ACME, ship via
                    // code FDX2 and carrier FedEx 2Day.
                    Host.Choose(f, "cmbPOProcessorShippingMethods", "ACME-FDX2 - FedEx 2Day");
                    Host.Control<Button>(f, "cmdAdd").PerformClick();
                    // The carrier choice stays selected, so this second Add maps WILLCALL to the
                    // same carrier.
                    Host.Choose(f, "cmbEAutoShippingMethods", "WILLCALL - ");
                    Host.Control<Button>(f, "cmdAdd").PerformClick();
                    Host.Click(f, "cmdOK");
                }),
                On("frmConfig", f => Host.Click(f, "cmdCancel")));

            // CONCAT_WS joins the four columns with '|'; UPS-G is ship method 2301, so both rows
            // carry the same carrier.
            Assert.Equal("2301|FDX2|FedEx 2Day|ACME,2303|FDX2|FedEx 2Day|ACME", Host.Value(
                "SELECT GROUP_CONCAT(CONCAT_WS('|', eautomateShipMethodID, POProcessorShipViaCode, POProcessorCarrier, POProcessorVendor) ORDER BY eautomateShipMethodID) FROM SHExportModulePOProcessorShipMethodMap"));
        }
    }
}
