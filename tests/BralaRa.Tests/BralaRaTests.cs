/*
 * Checks the BralaRa export module's settings dialog from start to finish. The module's row gets a
 * known ConfigString, and ConfigureModule leaves frmConfig open so a message loop can run on it.
 * Host.RunUI's step then reads the shown fields, types new values and clicks OK, and the test
 * reads the saved ConfigString back from the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BravoRia.Tests;
using Xunit;

namespace BralaRa.Tests
{
    public class BralaRaTests
    {
        [Fact]
        public void ConfigureModule_shows_the_settings_and_OK_saves_path_and_ship_to_code()
        {
            int iID = Convert.ToInt32(Host.Value("SELECT SHExportModuleID FROM SHExportModules WHERE ModuleName = @p0", "BralaRa"));
            string sPath = Path.Combine(Path.GetTempPath(), "bralara_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sPath);
            Host.Exec("UPDATE SHExportModules SET ConfigString = @p0 WHERE SHExportModuleID = @p1", "/old,SHIP1", iID);
            List<string> lstBoxes = new List<string>();
            string sShown = null;

            Host.RunUI(() =>
            {
                new Config().ConfigureModule(Host.ConnectString, iID);
                Application.Run(Application.OpenForms.OfType<frmConfig>().Single());
            }, () =>
            {
                frmConfig f = Application.OpenForms.OfType<frmConfig>().Single();
                // The two text boxes show the two comma-separated parts of the stored
                // ConfigString, joined here the same way so one comparison covers both.
                sShown = f.Controls["txtPath"].Text + "," + f.Controls["txtShipToCode"].Text;
                f.Controls["txtPath"].Text = sPath;
                f.Controls["txtShipToCode"].Text = "DOCK7";
                ((Button)f.Controls["cmdOK"]).PerformClick();
                return true;
            }, lstBoxes);

            Assert.Equal("/old,SHIP1", sShown);
            // The OK path must finish without any message box.
            Assert.Empty(lstBoxes);
            Assert.Equal(sPath + ",DOCK7", Host.Value("SELECT ConfigString FROM SHExportModules WHERE SHExportModuleID = @p0", iID));
        }
    }
}
