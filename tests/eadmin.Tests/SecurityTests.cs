/*
 * Drives the security console (frmSecurity) and the editors it opens on FormsUI's UI thread: each
 * test passes steps that are polled until they return true, opens each modal editor with
 * ClickLater so that later steps can fill it, and ends by closing the console. After the console
 * has closed, the test asserts on the rows the editors wrote. xUnit runs the constructor before
 * each test; it deletes every row named eadm or EADM and seeds two secured objects, a group, a
 * user, an employee and an interface object with two rights. Core.SystemRequiresStrongPassword is
 * static, so each test that sets it resets it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.DB;
using DG.DB.Utils;
using DG.EA.BL;
using DG.Utils.UI;
using Xunit;
using static eadmin.Tests.FormsUI;

namespace eadmin.Tests
{
    /// <summary>
    /// The security console and its editors, each started as 006 MainForm starts the console, on users, groups,
    /// templates and secured objects made here (all named "eadm...").
    /// </summary>
    public class SecurityTests
    {
        /// <summary>
        /// Name of the database the import tests build as another company's data; each of them
        /// drops it at its end.
        /// </summary>
        private const string SRC_DB = "eadmin_src";
        /// <summary>
        /// IDs of the seeded objects and employee, read back after seeding because they are given
        /// by the database.
        /// </summary>
        private readonly int _iObjA, _iObjB, _iAgent;

        public SecurityTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.CompanyDatabase = Connection.DefaultCompanyDatabase;
            DG.Environment.Common.Company = Connection.DefaultCompanyDatabase;
            DG.Environment.Common.AppUserName = "Admin";
            // Starts each test with no system-wide strong password rule, so the simple passwords
            // typed below pass unless a test sets it.
            Core.SystemRequiresStrongPassword = false;
            // Deletes run before inserts so reruns start from the same rows; CoSystem..CoTemplates
            // names the table in the CoSystem database. Secured objects and interface rows use
            // INSERT IGNORE and so keep any existing row, while group, user and employee are
            // inserted plainly after their delete.
            foreach (string s in new[] {
                "DELETE FROM CoUsers WHERE UserID LIKE 'eadm%'", "DELETE FROM CoUserGroups WHERE UserID LIKE 'eadm%' OR GroupID LIKE 'EADM%'",
                "DELETE FROM CoUserPermissions WHERE UserID LIKE 'eadm%'", "DELETE FROM CoGroups WHERE GroupID LIKE 'EADM%'",
                "DELETE FROM CoGroupPermissions WHERE GroupID LIKE 'EADM%'", "DELETE FROM SHGroupDialogRights WHERE GroupID LIKE 'EADM%'",
                "DELETE FROM ProtectedData WHERE Name LIKE 'eadm%'", "DELETE FROM ProtectedDataFailures WHERE Name LIKE 'eadm%'",
                "DELETE FROM SHAgents WHERE PrefFullName LIKE 'Eadm%'",
                "DELETE FROM CoSystem..CoTemplates WHERE TemplateName LIKE 'EADM%'", "DELETE FROM CoSystem..CoTemplatePermissions WHERE TemplateName LIKE 'EADM%'",
                "INSERT IGNORE INTO CoSecuredObjects (ObjectName, Description) VALUES ('EadmObjA', 'Eadm object A'), ('EadmObjB', 'Eadm object B')",
                "INSERT INTO CoGroups (GroupID, Description, Active) VALUES ('EADMGRP', 'Eadm group', 1)",
                "INSERT INTO CoUsers (UserID, UserName, Active) VALUES ('eadmu1', 'Eadm user one', 1)",
                "INSERT INTO SHAgents (PrefFullName) VALUES ('Eadm Agent')",
                "INSERT IGNORE INTO SHInterfaceObjects (InterfaceObjectID, ResourceStringID, FormName, IsFieldLevelSecurityEnabled) VALUES (99001, 'EadmDialog', 'frmEadmTest', 1)",
                "INSERT IGNORE INTO SHInterfaceObjectRights (InterfaceObjectID, RightValue, Description, IsDefault) VALUES (99001, 1, 'View prices', 1), (99001, 2, 'Edit prices', 0)" })
                Connection.Execute(s);
            // Looked up by name since INSERT IGNORE may have kept an older row with its own ID.
            _iObjA = Int("SELECT SecuredObjectID FROM CoSecuredObjects WHERE ObjectName = 'EadmObjA'");
            _iObjB = Int("SELECT SecuredObjectID FROM CoSecuredObjects WHERE ObjectName = 'EadmObjB'");
            _iAgent = Int("SELECT AgentID FROM SHAgents WHERE PrefFullName = 'Eadm Agent'");
        }

        private static int Int(string sSQL) { return Connection.GetSingleDBValueInt(sSQL); }
        private static string Str(string sSQL) { return Connection.GetSingleDBValueString(sSQL); }

        /// <summary>The console as MainForm opens it ("eaUserManagement").</summary>
        private static void Console(params Func<bool>[] aSteps)
        {
            // FormUnload runs in finally so the console is unloaded even when Init or ShowDialog
            // throws; ShowDialog returns once CloseConsole clicks Cancel.
            Run(() =>
            {
                var frm = new frmSecurity();
                try { frm.Init(null); frm.ShowDialog(); }
                finally { FormManager.FormUnload(frm); }
            }, aSteps);
        }

        /// <summary>
        /// Null until the console is shown and visible, so first steps return false and are polled
        /// again on the next tick.
        /// </summary>
        private static Form Sec { get { return Open("frmSecurity"); } }
        private static CustomList List(Form f, string s) { return Find<CustomList>(f, s); }

        /// <summary>
        /// Returns false while a user or group editor is still open, so a last step using it waits
        /// for the editor to close before cancelling the console.
        /// </summary>
        private static bool CloseConsole()
        {
            if (Sec == null || Open("frmUserProperties") != null || Open("frmGroupProperties") != null) return false;
            Click(Find<Control>(Sec, "cmdCancel"));
            return true;
        }

        [Fact]
        public void Console_ListsUnlocksTogglesStrongPasswordsAndDeletesGroup()
        {
            // The failure row's EnabledAfter lies an hour ahead, so the console lists eadmlock as
            // locked ("Yes" in field 3) while eadmu1 shows "No".
            Connection.Execute("INSERT INTO CoUsers (UserID, UserName, Active) VALUES ('eadmlock', 'Eadm locked', 1)");
            Connection.Execute("INSERT INTO ProtectedDataFailures (Name, FailedName, FailDate, EnabledAfter) VALUES ('eadmlock', 'eadmlock', NOW(), DATE_ADD(NOW(), INTERVAL 1 HOUR))");
            bool bStrongSeen = false;
            Console(() =>
            {
                if (Sec == null) return false;
                CustomList lstUsers = List(Sec, "lstUsers");
                Assert.Equal("Yes", lstUsers.Rows.First(r => r.Name == "eadmlock").Fields[3].Text);
                Assert.Equal("No", lstUsers.Rows.First(r => r.Name == "eadmu1").Fields[3].Text);
                Assert.Contains(List(Sec, "lstGroups").Rows, r => r.Name == "EADMGRP");
                // Unlock, as the user list's right-click menu does.
                Select(lstUsers, "eadmlock");
                // Calls the console's non-public methods by reflection: release the lock of the
                // selected user, then reload the user list that is checked again.
                Call(Sec, "ReleaseUserLocks", lstUsers.SelectedRows[0].Name);
                Call(Sec, "RetrieveUserInfo");
                Assert.Equal("No", lstUsers.Rows.First(r => r.Name == "eadmlock").Fields[3].Text);
                // The static setting is read while the box is checked and asserted later;
                // unchecking it again must leave it false, as the end of the test checks.
                Find<CheckBox>(Sec, "chkSystemRequireStrongPassword").Checked = true;
                bStrongSeen = Core.SystemRequiresStrongPassword;
                Find<CheckBox>(Sec, "chkSystemRequireStrongPassword").Checked = false;
                Select(List(Sec, "lstGroups"), "EADMGRP");
                // Delete is clicked after this step ends because it opens a confirmation box; the
                // next step answers it with Yes, returning false until it appears.
                ClickLater(Find<Control>(Sec, "cmdDeleteGroup"));
                return true;
            },
            () => Answer("Yes"),
            () =>
            {
                // Waits until the deleted group has left the list before closing the console.
                if (List(Sec, "lstGroups").Rows.Any(r => r.Name == "EADMGRP")) return false;
                return CloseConsole();
            });
            Assert.True(bStrongSeen);
            Assert.False(Core.SystemRequiresStrongPassword);
            Assert.Equal(0, Int("SELECT COUNT(*) FROM ProtectedDataFailures WHERE Name = 'eadmlock'"));
            Assert.Equal(0, Int("SELECT COUNT(*) FROM CoGroups WHERE GroupID = 'EADMGRP'"));
        }

        [Fact]
        public void UserEditor_AddsUserWithPasswordEmployeeGroupRightsAndDenials()
        {
            Console(() =>
            {
                if (Sec == null) return false;
                // Clicked later because Add opens the modal user editor, which only the next step
                // can reach.
                ClickLater(Find<Control>(Sec, "cmdAddUser"));
                return true;
            },
            () =>
            {
                Form f = Open("frmUserProperties");
                if (f == null) return false;
                Find<TextBox>(f, "txtUserID").Text = "eadmnew";
                Find<TextBox>(f, "txtUserName").Text = "Eadm new user";
                Find<TextBox>(f, "txtPassword").Text = "Secret1x";
                Find<TextBox>(f, "txtConfirmPassword").Text = "Secret1x";
                ComboBox cmb = Find<ComboBox>(f, "cmbEmployee");
                // The employee combo holds CoItemData items; the one whose ItemID is the seeded
                // agent is chosen.
                cmb.SelectedItem = cmb.Items.Cast<DG.Utils.CoItemData>().First(i => i.ItemID == _iAgent);
                Select(List(f, "lstNonMembers"), "EADMGRP");
                Click(Find<Control>(f, "cmdAdd"));
                // Tab 1 holds the permissions; Select keeps one object selected at a time, so each
                // checkbox below applies only to the object just selected.
                Find<DGTabControl>(f, "SSTab1").SelectedIndex = 1;
                Select(List(f, "lstPermissions"), "Eadm object A");
                Find<CheckBox>(f, "chkView").Checked = true;
                Select(List(f, "lstPermissions"), "Eadm object B");
                Find<CheckBox>(f, "chkDenyDelete").Checked = true;
                // OK is clicked now since it opens no dialog; the next step waits for the editor
                // to be gone.
                Click(Find<Control>(f, "cmdOK"));
                return true;
            },
            () =>
            {
                if (Open("frmUserProperties") != null) return false;
                // The new user is selected again in the reloaded list.
                Assert.Equal("eadmnew", List(Sec, "lstUsers").SelectedRows[0].Name);
                return CloseConsole();
            });
            Assert.Equal("Eadm new user", Str("SELECT UserName FROM CoUsers WHERE UserID = 'eadmnew'"));
            // The new user is saved requiring a password change at login, with a 120-day age limit
            // and an expiry 120 days from today.
            Assert.Equal(1, Int("SELECT RequireLoginPasswordChange FROM CoUsers WHERE UserID = 'eadmnew'"));
            Assert.Equal(120, Int("SELECT PasswordAgeLimitDays FROM CoUsers WHERE UserID = 'eadmnew'"));
            Assert.Equal(120, Int("SELECT DATEDIFF(PasswordExpirationDate, CURRENT_DATE) FROM CoUsers WHERE UserID = 'eadmnew'"));
            Assert.Equal("eadmnew", Str("SELECT UserID FROM SHAgents WHERE AgentID = " + _iAgent));
            Assert.Equal(1, Int("SELECT COUNT(*) FROM CoUserGroups WHERE UserID = 'eadmnew' AND GroupID = 'EADMGRP'"));
            // View on A is stored as right 1, the delete denial on B as denial 8.
            Assert.Equal(1, Int("SELECT Rights FROM CoUserPermissions WHERE UserID = 'eadmnew' AND SecuredObjectID = " + _iObjA));
            Assert.Equal(8, Int("SELECT Denials FROM CoUserPermissions WHERE UserID = 'eadmnew' AND SecuredObjectID = " + _iObjB));
            // The group's delete right on B is denied to the user; his view right on A holds.
            Connection.Execute("INSERT INTO CoGroupPermissions (GroupID, SecuredObjectID, Rights) VALUES ('EADMGRP', " + _iObjB + ", 15)");
            // The cache is cleared so HasRights reads the group permission just inserted.
            Core.Cache.Clear();
            Assert.True(Core.HasRights("EadmObjA", Core.CO_RIGHTS_ENUM.VIEW, "eadmnew"));
            // Update on B comes from the group's 15; delete does not, because the user's denial 8
            // removes it.
            Assert.True(Core.HasRights("EadmObjB", Core.CO_RIGHTS_ENUM.UPDATE, "eadmnew"));
            Assert.False(Core.HasRights("EadmObjB", Core.CO_RIGHTS_ENUM.DELETE, "eadmnew"));
            var stored = DGProtectedData.Instance.Get(DGProtectedDataValue.enmCategory.UserPass, "eadmnew");
            // The password is checked against the stored value rather than read back.
            Assert.True(DGProtectedData.Instance.TestValue(DGProtectedData.ParseContext("test"), "eadmnew", stored, "Secret1x"));
        }

        [Fact]
        public void UserEditor_ListsTheObjectsTheAddInsCheckRightsOn()
        {
            string[] aObjects = null;
            Console(() =>
            {
                if (Sec == null) return false;
                ClickLater(Find<Control>(Sec, "cmdAddUser"));
                return true;
            },
            () =>
            {
                Form f = Open("frmUserProperties");
                if (f == null) return false;
                // Keeps the first field of every permission row, the object descriptions, then
                // cancels the editor.
                aObjects = List(f, "lstPermissions").Rows.Select(r => r.Fields[0].Text.Trim()).ToArray();
                Click(Find<Control>(f, "cmdCancel"));
                return true;
            },
            () => Open("frmUserProperties") == null && CloseConsole());
            // Assert.Subset takes the superset first: every listed name must appear among the
            // rows, and other rows are allowed.
            Assert.Subset(new System.Collections.Generic.HashSet<string>(aObjects), new System.Collections.Generic.HashSet<string> {
                "System Users", "System Admin", "Service Calls", "Customers", "Service Contracts", "G/L Budgets",
                "Inventory Warehouse Sequencing Rules", "Inventory Warehouse Sequencing Rule Assignments" });
        }

        [Fact]
        public void GroupEditor_AddsGroupWithMembersRightsAndFieldLevelSecurity()
        {
            Console(() =>
            {
                if (Sec == null) return false;
                ClickLater(Find<Control>(Sec, "cmdAddGroup"));
                return true;
            },
            () =>
            {
                Form f = Open("frmGroupProperties");
                if (f == null) return false;
                Find<TextBox>(f, "txtGroupID").Text = "EADMNEW";
                Find<TextBox>(f, "txtDescription").Text = "Eadm new group";
                Select(List(f, "lstNonMembers"), "eadmu1");
                Click(Find<Control>(f, "cmdAdd"));
                Find<DGTabControl>(f, "SSTab1").SelectedIndex = 1;
                Select(List(f, "lstPermissions"), "Eadm object A");
                Find<CheckBox>(f, "chkEdit").Checked = true;
                Find<DGTabControl>(f, "SSTab1").SelectedIndex = 2;
                CustomList lstDialogs = List(f, "lstDialogs");
                // Rows of the dialog list are keyed by IDToKey of the interface object, here the
                // seeded 99001.
                lstDialogs.Rows.First(r => r.Name == DG.Utils.Conversion.General.IDToKey(99001)).Selected = true;
                // Clicked later because editing a dialog opens the modal field level security
                // form, filled by the next step.
                ClickLater(Find<Control>(f, "cmdEditDialog"));
                return true;
            },
            () =>
            {
                Form f = Open("frmFieldLevelSecurity");
                if (f == null) return false;
                CheckedListBox lst = Find<CheckedListBox>(f, "lstRights");
                // Right 1 ("View prices") is seeded with IsDefault 1 and right 2 with 0; checking
                // item 1 adds right 2, so 1 + 2 gives the 3 asserted.
                Assert.True(lst.GetItemChecked(0));     // "View prices": a new group's default
                lst.SetItemChecked(1, true);
                Click(Find<Control>(f, "cmdOK"));
                return true;
            },
            () =>
            {
                Form f = Open("frmGroupProperties");
                // Waits until the field level dialog is closed and the group editor is back on
                // top.
                if (Open("frmFieldLevelSecurity") != null || f == null) return false;
                Click(Find<Control>(f, "cmdOK"));
                return true;
            },
            CloseConsole);
            Assert.Equal("Eadm new group", Str("SELECT Description FROM CoGroups WHERE GroupID = 'EADMNEW'"));
            Assert.Equal(1, Int("SELECT COUNT(*) FROM CoUserGroups WHERE UserID = 'eadmu1' AND GroupID = 'EADMNEW'"));
            // chkEdit on object A is stored as right 4.
            Assert.Equal(4, Int("SELECT Rights FROM CoGroupPermissions WHERE GroupID = 'EADMNEW' AND SecuredObjectID = " + _iObjA));
            Assert.Equal(3, Int("SELECT Rights FROM SHGroupDialogRights WHERE GroupID = 'EADMNEW' AND InterfaceObjectID = 99001"));
        }

        [Fact]
        public void TemplateEditor_AddsTemplateWithRightsByObjectName()
        {
            Console(() =>
            {
                if (Sec == null) return false;
                ClickLater(Find<Control>(Sec, "cmdAddTemplate"));
                return true;
            },
            () =>
            {
                Form f = Open("frmTemplateProperties");
                if (f == null) return false;
                Find<TextBox>(f, "txtTemplateName").Text = "EADMTPL";
                Find<TextBox>(f, "txtDescription").Text = "Eadm template";
                Select(List(f, "lstPermissions"), "Eadm object A");
                Find<CheckBox>(f, "chkView").Checked = true;
                Find<CheckBox>(f, "chkCreate").Checked = true;
                Click(Find<Control>(f, "cmdOK"));
                return true;
            },
            () =>
            {
                if (Open("frmTemplateProperties") != null) return false;
                // The new template is selected in the reloaded template list.
                Assert.Equal("EADMTPL", List(Sec, "lstTemplates").SelectedRows[0].Name);
                return CloseConsole();
            });
            Assert.Equal(1, Int("SELECT UserDefined FROM CoSystem..CoTemplates WHERE TemplateName = 'EADMTPL'"));
            // Template rights are stored by object name, not ID; view and create give 3.
            Assert.Equal(3, Int("SELECT Rights FROM CoSystem..CoTemplatePermissions WHERE TemplateName = 'EADMTPL' AND ObjectName = 'EadmObjA'"));
        }

        /// <summary>
        /// The source database copies these table layouts, adds a sysobjects view listing its
        /// tables, and is registered as company EADMSRC. Its eadmu1 belongs to EADMGRP and
        /// EADMSRCONLY, holds rights 5 and denial 8 on object 777, and has a password stored as the
        /// salt s9 hashed with Import1x.
        /// </summary>
        [Fact]
        public void Import_TakesUserFromOtherCompanyRenamedWithMatchingGroupsRightsAndPassword()
        {
            // The other company: its own database, where the same object has another ID.
            foreach (string s in new[] {
                "DROP DATABASE IF EXISTS " + SRC_DB, "CREATE DATABASE " + SRC_DB,
                "CREATE TABLE " + SRC_DB + ".CoUsers LIKE CoUsers", "CREATE TABLE " + SRC_DB + ".CoGroups LIKE CoGroups",
                "CREATE TABLE " + SRC_DB + ".CoUserGroups LIKE CoUserGroups", "CREATE TABLE " + SRC_DB + ".CoUserPermissions LIKE CoUserPermissions",
                "CREATE TABLE " + SRC_DB + ".CoSecuredObjects LIKE CoSecuredObjects", "CREATE TABLE " + SRC_DB + ".ProtectedData LIKE ProtectedData",
                "CREATE VIEW " + SRC_DB + ".sysobjects AS SELECT TABLE_NAME AS Name, 'U' AS Type FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + SRC_DB + "'",
                "INSERT INTO " + SRC_DB + ".CoUsers (UserID, UserName, Active) VALUES ('eadmu1', 'Eadm user from source', 1)",
                "INSERT INTO " + SRC_DB + ".CoUserGroups (UserID, GroupID) VALUES ('eadmu1', 'EADMGRP'), ('eadmu1', 'EADMSRCONLY')",
                "INSERT INTO " + SRC_DB + ".CoSecuredObjects (SecuredObjectID, ObjectName, Description) VALUES (777, 'EadmObjA', 'A')",
                "INSERT INTO " + SRC_DB + ".CoUserPermissions (UserID, SecuredObjectID, Rights, Denials) VALUES ('eadmu1', 777, 5, 8)",
                "INSERT INTO " + SRC_DB + ".ProtectedData (Category, Name, Salt, Hash) VALUES (1, 'eadmu1', 's9', SHA2('s9Import1x', 256))",
                "DELETE FROM CoSystem..CoCompanies WHERE CompanyID = 'EADMSRC'",
                "INSERT INTO CoSystem..CoCompanies (CompanyID, CompanyName, DBName, DBTypeID) VALUES ('EADMSRC', 'Eadm source', '" + SRC_DB + "', 2)" })
                Connection.Execute(s);
            Console(() =>
            {
                if (Sec == null) return false;
                ClickLater(Find<Control>(Sec, "cmdImportUser"));
                return true;
            },
            () =>
            {
                Form f = Open("frmImport");
                if (f == null) return false;
                ComboBox cmb = Find<ComboBox>(f, "cmbCompanies");
                // The company combo is searched for the item "EADMSRC", the CompanyID seeded
                // above.
                cmb.SelectedIndex = cmb.Items.IndexOf("EADMSRC");
                Find<CheckBox>(f, "chkIncludeGroups").Checked = true;
                Select(List(f, "lstObjects"), "eadmu1");
                Click(Find<Control>(f, "cmdOK"));
                return true;
            },
            () => Open("frmImport") == null && CloseConsole());
            // eadmu1 is taken here, so the import is named eadmu1-1.
            Assert.Equal("Eadm user from source", Str("SELECT UserName FROM CoUsers WHERE UserID = 'eadmu1-1'"));
            // Only EADMGRP, which exists in this company, comes through; EADMSRCONLY does not.
            Assert.Equal("EADMGRP", Str("SELECT GROUP_CONCAT(GroupID) FROM CoUserGroups WHERE UserID = 'eadmu1-1'"));
            // The source's object 777 is matched by name to EadmObjA, so its rights and denial
            // land on this company's ID for A.
            Assert.Equal(5, Int("SELECT Rights FROM CoUserPermissions WHERE UserID = 'eadmu1-1' AND SecuredObjectID = " + _iObjA));
            Assert.Equal(8, Int("SELECT Denials FROM CoUserPermissions WHERE UserID = 'eadmu1-1' AND SecuredObjectID = " + _iObjA));
            var stored = DGProtectedData.Instance.Get(DGProtectedDataValue.enmCategory.UserPass, "eadmu1-1");
            Assert.True(DGProtectedData.Instance.TestValue(DGProtectedData.ParseContext("test"), "eadmu1-1", stored, "Import1x"));
            // Cleanup runs after the asserts; a leftover database or company row is removed by the
            // DROP IF EXISTS and DELETE each import test starts with.
            Connection.Execute("DROP DATABASE " + SRC_DB);
            Connection.Execute("DELETE FROM CoSystem..CoCompanies WHERE CompanyID = 'EADMSRC'");
        }

        [Fact]
        public void Import_TakesSeveralSelectedUsers()
        {
            foreach (string s in new[] {
                "DROP DATABASE IF EXISTS " + SRC_DB, "CREATE DATABASE " + SRC_DB,
                "CREATE TABLE " + SRC_DB + ".CoUsers LIKE CoUsers", "CREATE TABLE " + SRC_DB + ".CoGroups LIKE CoGroups",
                "CREATE TABLE " + SRC_DB + ".CoUserGroups LIKE CoUserGroups", "CREATE TABLE " + SRC_DB + ".CoUserPermissions LIKE CoUserPermissions",
                "CREATE TABLE " + SRC_DB + ".CoSecuredObjects LIKE CoSecuredObjects", "CREATE TABLE " + SRC_DB + ".ProtectedData LIKE ProtectedData",
                "CREATE VIEW " + SRC_DB + ".sysobjects AS SELECT TABLE_NAME AS Name, 'U' AS Type FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + SRC_DB + "'",
                "INSERT INTO " + SRC_DB + ".CoUsers (UserID, UserName, Active) VALUES ('eadmu2', 'Eadm user two', 1), ('eadmu3', 'Eadm user three', 1)",
                "DELETE FROM CoSystem..CoCompanies WHERE CompanyID = 'EADMSRC'",
                "INSERT INTO CoSystem..CoCompanies (CompanyID, CompanyName, DBName, DBTypeID) VALUES ('EADMSRC', 'Eadm source', '" + SRC_DB + "', 2)" })
                Connection.Execute(s);
            // Set inside the step, where the form is open, and asserted after the console closes.
            bool bOKEnabled = false;
            Console(() =>
            {
                if (Sec == null) return false;
                ClickLater(Find<Control>(Sec, "cmdImportUser"));
                return true;
            },
            () =>
            {
                Form f = Open("frmImport");
                if (f == null) return false;
                ComboBox cmb = Find<ComboBox>(f, "cmbCompanies");
                cmb.SelectedIndex = cmb.Items.IndexOf("EADMSRC");
                CustomList lst = List(f, "lstObjects");
                Select(lst, "eadmu2");
                // Select clears other rows, so eadmu3 is then selected directly to keep two users
                // selected.
                lst.Rows.First(r => r.Fields[0].Text.Trim() == "eadmu3").Selected = true;
                bOKEnabled = Find<Control>(f, "cmdOK").Enabled;
                Click(Find<Control>(f, "cmdOK"));
                return true;
            },
            () => Open("frmImport") == null && CloseConsole());
            // Cleanup comes before the asserts here, so a failing assert still leaves no source
            // database behind.
            Connection.Execute("DROP DATABASE " + SRC_DB);
            Connection.Execute("DELETE FROM CoSystem..CoCompanies WHERE CompanyID = 'EADMSRC'");
            Assert.True(bOKEnabled);
            Assert.Equal(2, Int("SELECT COUNT(*) FROM CoUsers WHERE UserID IN ('eadmu2', 'eadmu3')"));
        }

        /// <summary>
        /// Rights from a template into a user being edited: merge adds them but the user's denial still wins;
        /// overwrite replaces them, clears the denial of a granted right and clears objects the template lacks.
        /// </summary>
        [Theory]
        [InlineData("cmdMerge", 7, 8, 1)]
        [InlineData("cmdOverwrite", 15, 0, -1)]
        public void CopyFromTemplate_MergesOrOverwritesUserRights(string sButton, int iRightsA, int iDenialsA, int iRightsB)
        {
            // The template grants 15 on A. The user has no rights and denial 8 on A, and right 1
            // on B, which the template lacks.
            Connection.Execute("INSERT INTO CoSystem..CoTemplates (TemplateName, Description, Active, UserDefined) VALUES ('EADMTC', 'Eadm all on A', 1, 1)");
            Connection.Execute("INSERT INTO CoSystem..CoTemplatePermissions (TemplateName, ObjectName, Rights) VALUES ('EADMTC', 'EadmObjA', 15)");
            Connection.Execute("INSERT INTO CoUserPermissions (UserID, SecuredObjectID, Rights, Denials) VALUES ('eadmu1', " + _iObjA + ", 0, 8), ('eadmu1', " + _iObjB + ", 1, 0)");
            // A stored password lets the end of the test check that saving with the unchanged
            // password field keeps it.
            DGProtectedData.Instance.Set(DGProtectedDataValue.enmCategory.UserPass, "eadmu1", "Keep1xyz");
            Console(() =>
            {
                if (Sec == null) return false;
                Select(List(Sec, "lstUsers"), "eadmu1");
                ClickLater(Find<Control>(Sec, "cmdEditUser"));
                return true;
            },
            () =>
            {
                Form f = Open("frmUserProperties");
                if (f == null) return false;
                // Clicked later because it opens the modal template copy dialog, answered by the
                // next step.
                ClickLater(Find<Control>(f, "cmdGetFromTemplate"));
                return true;
            },
            () =>
            {
                Form f = Open("frmCopySystemTemplate");
                if (f == null) return false;
                Select(List(f, "lstTemplates"), "EADMTC");
                // Merge gives A 7, which is 15 without the denied 8, and keeps denial 8 and B's
                // right 1. Overwrite gives A 15, clears the denial and drops B's row.
                Click(Find<Control>(f, sButton));
                return true;
            },
            () =>
            {
                Form f = Open("frmUserProperties");
                if (Open("frmCopySystemTemplate") != null || f == null) return false;
                // OK on the editor is followed by a message box, answered with OK by the next
                // step.
                Click(Find<Control>(f, "cmdOK"));
                return true;
            },
            () => Answer("OK"),
            CloseConsole);
            Assert.Equal(iRightsA, Int("SELECT Rights FROM CoUserPermissions WHERE UserID = 'eadmu1' AND SecuredObjectID = " + _iObjA));
            Assert.Equal(iDenialsA, Int("SELECT Denials FROM CoUserPermissions WHERE UserID = 'eadmu1' AND SecuredObjectID = " + _iObjA));
            // A missing row gives no int, so the value becomes -1, the case the overwrite row
            // expects.
            Assert.Equal(iRightsB, Connection.GetSingleDBValue("SELECT Rights FROM CoUserPermissions WHERE UserID = 'eadmu1' AND SecuredObjectID = " + _iObjB) is int i ? i : -1);
            // The password was left as it was (the placeholder), so the stored one stays.
            var stored = DGProtectedData.Instance.Get(DGProtectedDataValue.enmCategory.UserPass, "eadmu1");
            Assert.True(DGProtectedData.Instance.TestValue(DGProtectedData.ParseContext("test"), "eadmu1", stored, "Keep1xyz"));
        }

        [Fact]
        public void PasswordPolicy_StrongPasswordRequiredBySystemOrUser()
        {
            var usr = new CoUser { UserID = "eadmpw", UserName = "Eadm pw" };
            // Passes because neither the user nor the system asks for a strong password yet.
            usr.PasswordSetAndValidate("weak");      // neither the user nor the system asks for strong passwords
            usr.RequireStrongPassword = true;
            // With the user's flag set, "weakpassword" is refused.
            Assert.Throws<DG.Exceptions.ValidationFieldValueException>(() => usr.PasswordSetAndValidate("weakpassword"));
            usr.RequireStrongPassword = false;
            // The static system flag is reset in finally so a failure here doesn't leak it into
            // other tests.
            Core.SystemRequiresStrongPassword = true;
            try
            {
                // Under the system rule "Short1" is refused and "Strong1pw" accepted, which
                // becomes the stored password.
                Assert.Throws<DG.Exceptions.ValidationFieldValueException>(() => usr.PasswordSetAndValidate("Short1"));
                usr.PasswordSetAndValidate("Strong1pw");
            }
            finally { Core.SystemRequiresStrongPassword = false; }
            // A 30-day limit, checked below as an expiry 30 days from today.
            usr.PasswordAgeLimitDaysSet(30, true);
            CoLists.Co_InsertUser(usr, true);
            Assert.Equal(30, Int("SELECT DATEDIFF(PasswordExpirationDate, CURRENT_DATE) FROM CoUsers WHERE UserID = 'eadmpw'"));
            var stored = DGProtectedData.Instance.Get(DGProtectedDataValue.enmCategory.UserPass, "eadmpw");
            Assert.True(DGProtectedData.Instance.TestValue(DGProtectedData.ParseContext("test"), "eadmpw", stored, "Strong1pw"));
        }

        [Fact]
        public void DeleteUser_RemovesRightsGroupsPasswordAndEmployeeLink()
        {
            // The user is built with an employee, a group, a right and a password, so the delete
            // below has each kind of row to remove.
            var usr = new CoUser { UserID = "eadmdel", UserName = "Eadm del", AgentID = _iAgent };
            usr.Groups.Add(new CoGroupType { GroupID = "EADMGRP" });
            usr.Permissions.Add(new CoPermission { SecuredObjectID = _iObjA.ToString(), Rights = 1 });
            usr.PasswordSetAndValidate("x");
            CoLists.Co_InsertUser(usr, true);
            // Inserting the user writes its ID onto the employee row.
            Assert.Equal("eadmdel", Str("SELECT UserID FROM SHAgents WHERE AgentID = " + _iAgent));
            CoLists.Co_DeleteUser("eadmdel");
            Assert.Equal(0, Int("SELECT COUNT(*) FROM CoUsers WHERE UserID = 'eadmdel'"));
            Assert.Equal(0, Int("SELECT COUNT(*) FROM CoUserGroups WHERE UserID = 'eadmdel'"));
            Assert.Equal(0, Int("SELECT COUNT(*) FROM CoUserPermissions WHERE UserID = 'eadmdel'"));
            Assert.Equal(0, Int("SELECT COUNT(*) FROM ProtectedData WHERE Name = 'eadmdel'"));
            // After the delete the employee row stays, but its UserID is DBNull.
            Assert.True(Connection.GetSingleDBValue("SELECT UserID FROM SHAgents WHERE AgentID = " + _iAgent) is DBNull);
        }
    }
}
