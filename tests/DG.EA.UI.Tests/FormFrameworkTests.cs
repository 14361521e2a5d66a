/*
 * Drives the form framework in-process through three test types. frmTestLookups is a lookup form
 * with ID 990002, frmTestChild is a child detail dialog, and TestNavParent owns the list that the
 * child edits and sets its reverse navigation order. Forms are run through FormsUI.Run, whose
 * second delegate acts on the open form. A static constructor registers TestFormFactory with
 * FormManager, so GetForm(990001) gives a test group edit form, and each instance reopens the
 * company database under user tester. The tests cover Add with Apply, edit rights, lookup filters
 * per form, child posting and navigation, the dirty check, calculator keys, init parameters and
 * typed machine settings.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DG.Controls;
using DG.DB;
using DG.EA.UI;
using DG.Utils;
using DG.Utils.UI;
using Xunit;
using static DG.Utils.Consts;

namespace DG.EA.UI.Tests
{
    /// <summary>A form with lookups, as the entity forms of the screens are (form ID 990002).</summary>
    internal class frmTestLookups : DGFormBase, IFormEx, INavKeyEvents
    {
        /// <summary>
        /// The Name values matter: the lookup form filters are matched on LookupName 'lkupGroup',
        /// and the chosen filter is remembered under a key built from the form and control names.
        /// </summary>
        public DGLookup lkupGroup = new DGLookup { Name = "lkupGroup" };
        public DGCalc calcAmount = new DGCalc { Name = "calcAmount" };
        public TextBox txtName = new TextBox { Name = "txtName" };
        public Button cmdOK = new Button { Name = "cmdOK" };
        /// <summary>
        /// Set by NavKeyUp, so a test can see which navigation key reached the form.
        /// </summary>
        public Keys LastNavKey = Keys.None;
        /// <summary>
        /// Created on the first use of Ex, then cleared and dropped in Dispose.
        /// </summary>
        private clsFormEXInterface _oFormEx;

        public frmTestLookups()
        {
            Name = "frmTestLookups";
            // The text box comes first in the tab order, so it has the focus when the form opens.
            txtName.TabIndex = 0;
            lkupGroup.TabIndex = 1;
            calcAmount.TabIndex = 2;
            Controls.AddRange(new Control[] { txtName, lkupGroup, calcAmount, cmdOK });
        }

        /// <summary>
        /// Builds the helper lazily and binds it to form ID 990002 with Init; the lookup filter
        /// rows in the tests use that ID to tell this form apart from another one.
        /// </summary>
        public clsFormEXInterface Ex
        {
            get
            {
                if (_oFormEx == null)
                {
                    _oFormEx = new clsFormEXInterface();
                    _oFormEx.Init(990002);
                }
                return _oFormEx;
            }
        }

        /// <summary>
        /// Implementing INavKeyEvents lets the calculator pass navigation keys on to the form; this
        /// records the last one.
        /// </summary>
        public void NavKeyUp(object sender, KeyEventArgs e) { LastNavKey = e.KeyCode; }

        // As the screens do when they end: the lookups helper keeps the filters the user chose.
        protected override void Dispose(bool disposing)
        {
            // Runs only when disposing and only if Ex was ever used; Clear runs before the base
            // dispose.
            if (disposing && _oFormEx != null)
            {
                _oFormEx.Clear();
                _oFormEx = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A child dialog editing the items (strings) of a parent's list.</summary>
    internal class frmTestChild : DGFormEntityChild
    {
        /// <summary>
        /// The parent's own list, held by reference, so changes the parent makes show up here.
        /// </summary>
        public System.Collections.Generic.List<string> Items;
        public TextBox txtItem = new TextBox { Name = "txtItem" };

        public frmTestChild() { Controls.Add(txtItem); }

        public void Init(System.Collections.Generic.List<string> colItems, int iIndex)
        {
            Items = colItems;
            // _iDetailIndex is the base class's current index; INDEX_INVALID means a new item is
            // being added.
            _iDetailIndex = iIndex;
            ObjectToScreen();
        }

        public int DetailIndex { get { return _iDetailIndex; } }

        /// <summary>
        /// Shows the item at the current index, or an empty box for a new item.
        /// </summary>
        protected override void ObjectToScreen() { txtItem.Text = _iDetailIndex == INDEX_INVALID ? "" : Items[_iDetailIndex]; }

        /// <summary>
        /// The edited object is the text itself. Empty text is refused, which the last navigation
        /// step of the child test relies on.
        /// </summary>
        protected override bool ScreenToObject(out object oUpdatedObject)
        {
            oUpdatedObject = txtItem.Text;
            return txtItem.Text != "";
        }

        /// <summary>
        /// Exposes the protected validate-and-post step so the test can call it.
        /// </summary>
        public bool Post() { return ScreenValidateAndPost(); }
    }

    /// <summary>The parent: keeps the items, shown in reverse order.</summary>
    internal class TestNavParent : IDGFormEntityNavParent
    {
        public System.Collections.Generic.List<string> Items = new System.Collections.Generic.List<string> { "a", "b", "c" };

        /// <summary>
        /// Appends the new item and reports its index back: after "d" is added to a, b and c, the
        /// child's DetailIndex becomes 3.
        /// </summary>
        public void frmDGFormEntityNavParent_ChildObjectAdd(object sender, DGFormEntityChild.ChildObjectAddArgs args)
        {
            Items.Add((string)args.oNewObj);
            args.Index = Items.Count - 1;
        }

        public void frmDGFormEntityNavParent_ChildObjectChanged(object sender, DGFormEntityChild.ChildObjectChangedArgs args)
        {
            Items[args.Index] = (string)args.oChangedObj;
        }

        public void frmDGFormEntityNavParent_SetNextChildIndex(object sender, DGFormEntityChild.SetNextChildIndexArgs args)
        {
            // Items run in reverse, so next means the lower index: from 1 the next is 0, and from
            // 0 there is none. NavIndex counts from the end, so with four items and a next index
            // of 0 it is 4 - 1 - 0 = 3.
            args.NextIndex = args.CurIndex > 0 ? args.CurIndex - 1 : INDEX_INVALID;
            args.NavIndex = Items.Count - 1 - args.NextIndex;
            args.NavTotal = Items.Count;
        }

        public void frmDGFormEntityNavParent_SetPreviousChildIndex(object sender, DGFormEntityChild.SetPreviousChildIndexArgs args)
        {
            // The mirror of next: previous means the higher index, and it is INDEX_INVALID at the
            // last item.
            args.PrevIndex = args.CurIndex < Items.Count - 1 ? args.CurIndex + 1 : INDEX_INVALID;
            args.NavIndex = Items.Count - 1 - args.PrevIndex;
            args.NavTotal = Items.Count;
        }

        /// <summary>
        /// Left empty: this parent does not track the current index.
        /// </summary>
        public void frmDGFormEntityNavParent_SetCurrentChildIndex(object sender, DGFormEntityChild.SetCurrentChildIndexArgs args) { }
    }

    /// <summary>The form framework: the entity form cycle, lookups with their filters and init parameters, dirty check, settings.</summary>
    public class FormFrameworkTests
    {
        static FormFrameworkTests()
        {
            FormManager.AddAlternateFormFactory(new TestFormFactory());
        }

        // Other tests may leave the connection on another database.
        public FormFrameworkTests()
        {
            Connection.OpenConnection(null, Connection.DefaultCompanyDatabase, null, null);
            DG.Environment.Common.AppUserName = "tester";
        }

        [Fact]
        public void Add_with_Apply_saves_each_record_and_returns_the_last_one_added()
        {
            // Removes leftovers from earlier runs; every name starting with 'LDT multi' is test
            // data.
            Connection.Execute("DELETE FROM ListDialogGroups WHERE GroupName LIKE 'LDT multi%'");
            // With Applies at 2, the test expects three records: LDT multi-0 and LDT multi-1 from
            // the two applies, and LDT multi from the final save.
            frmTestGroupEdit.NewName = "LDT multi";
            frmTestGroupEdit.Applies = 2;
            int iID = DG.DB.Utils.Basic.IDNull;
            FormsUI.Run(() =>
            {
                DGFormEntity frm = (DGFormEntity)FormManager.GetForm(990001);
                // Add returns an ID, which the test compares with the GroupID of the record saved
                // last.
                iID = frm.Add(null, true);
                FormManager.FormUnload(frm);
            }, iStep => true);
            // Reset once the run ends, so that later tests see no applies.
            frmTestGroupEdit.Applies = 0;

            // Counts each expected name: indexes 0 and 1 map to the suffixed names and index 2 to
            // the plain one.
            string[] asNames = Enumerable.Range(0, 3).Select(i => Convert.ToString(Connection.GetSingleDBValue(
                "SELECT COUNT(*) FROM ListDialogGroups WHERE GroupName = '" + (i < 2 ? "LDT multi-" + i : "LDT multi") + "'"))).ToArray();
            int iLast = FormsUI.Int("SELECT GroupID FROM ListDialogGroups WHERE GroupName = 'LDT multi'");
            Connection.Execute("DELETE FROM ListDialogGroups WHERE GroupName LIKE 'LDT multi%'");

            // Each Apply saved a new record (the form started again on a blank one), then OK saved the last.
            Assert.Equal(new[] { "1", "1", "1" }, asNames);
            Assert.Equal(iLast, iID);
        }

        [Fact]
        public void Edit_needs_update_rights_on_the_forms_secured_objects()
        {
            Connection.Execute("DELETE FROM CoUserPermissions WHERE SecuredObjectID IN (SELECT SecuredObjectID FROM CoSecuredObjects WHERE ObjectName = 'LDTRights')");
            Connection.Execute("DELETE FROM CoSecuredObjects WHERE ObjectName = 'LDTRights'");
            Connection.Execute("INSERT INTO CoSecuredObjects (ObjectName) VALUES ('LDTRights')");
            // Gives tester rights value 1 on the new object; with it Edit is refused while View is
            // still allowed.
            Connection.Execute("INSERT INTO CoUserPermissions (UserID, SecuredObjectID, Rights) SELECT 'tester', SecuredObjectID, 1 FROM CoSecuredObjects WHERE ObjectName = 'LDTRights'");
            // The rights cache is cleared after every permission change so the next check reads
            // the new rows.
            DG.DB.Utils.Core.Cache.Clear();
            int iGroup = FormsUI.Int("SELECT GroupID FROM ListDialogGroups WHERE GroupName = 'Lists'");
            // Points the edit form's secured object at the test object; finally restores
            // ListDialogGroups.
            frmTestGroupEdit.SecuredObject = "LDTRights";
            frmTestGroupEdit.NewName = "Lists";
            Exception oRefused = null;
            bool bSaved = false;
            try
            {
                FormsUI.Run(() =>
                {
                    DGFormEntity frm = (DGFormEntity)FormManager.GetForm(990001);
                    try { frm.Edit(null, iGroup); }
                    catch (DG.Exceptions.InformationalException ex) { oRefused = ex; }
                    // Read rights are enough to view it.
                    frm.View(null, iGroup);
                    // Raising tester's rights to 5 on every permission row lets the second Edit
                    // succeed.
                    Connection.Execute("UPDATE CoUserPermissions SET Rights = 5 WHERE UserID = 'tester'");
                    DG.DB.Utils.Core.Cache.Clear();
                    bSaved = frm.Edit(null, iGroup);
                    FormManager.FormUnload(frm);
                }, iStep => true);
            }
            finally
            {
                frmTestGroupEdit.SecuredObject = "ListDialogGroups";
                Connection.Execute("DELETE FROM CoUserPermissions WHERE SecuredObjectID IN (SELECT SecuredObjectID FROM CoSecuredObjects WHERE ObjectName = 'LDTRights')");
                Connection.Execute("DELETE FROM CoSecuredObjects WHERE ObjectName = 'LDTRights'");
                DG.DB.Utils.Core.Cache.Clear();
            }

            Assert.NotNull(oRefused);
            Assert.True(bSaved);
        }

        [Fact]
        public void Lookup_takes_its_filters_for_the_form_and_the_default_value_passed_in()
        {
            Connection.Execute("DELETE FROM LookupCtrlTypes WHERE Type = 'LDT_GROUP_LOOKUP'");
            // Its rows are edited by the test's group form (990001); a lookup without a form has no menu.
            Connection.Execute("INSERT INTO LookupCtrlTypes (Type, SQLSelect, SQLFrom, ColumnString, InterfaceObjectID) VALUES " +
                "('LDT_GROUP_LOOKUP', 'SELECT g.GroupID, g.GroupName', 'FROM ListDialogGroups g', 'Group,0', 990001)");
            // The form filter rows are deleted before the filter rows they refer to.
            Connection.Execute("DELETE FROM LookupCtrlTypeFormFilters WHERE TypeFilterID IN (SELECT TypeFilterID FROM LookupCtrlTypeFilters WHERE Type = 'LDT_GROUP_LOOKUP')");
            Connection.Execute("DELETE FROM LookupCtrlTypeFilters WHERE Type = 'LDT_GROUP_LOOKUP'");
            Connection.Execute("INSERT INTO LookupCtrlTypeFilters (Type, FilterName, DisplayName, FilterString, SortOrder) VALUES " +
                "('LDT_GROUP_LOOKUP', 'ListsOnly', 'Lists only', 'g.GroupName = ''Lists''', 1), " +
                "('LDT_GROUP_LOOKUP', 'ThisForm', 'On this form', 'g.GroupID > 0', 2), " +
                "('LDT_GROUP_LOOKUP', 'OtherForm', 'On another form', 'g.GroupID < 0', 3)");
            // Ties ThisForm to form 990002 (frmTestLookups) and OtherForm to 990003, both for
            // control lkupGroup. ListsOnly gets no row, so it is tied to no form.
            Connection.Execute("INSERT INTO LookupCtrlTypeFormFilters (TypeFilterID, FormID, LookupName) " +
                "SELECT TypeFilterID, CASE FilterName WHEN 'ThisForm' THEN 990002 ELSE 990003 END, 'lkupGroup' FROM LookupCtrlTypeFilters " +
                "WHERE Type = 'LDT_GROUP_LOOKUP' AND FilterName <> 'ListsOnly'");
            int iGroup = FormsUI.Int("SELECT GroupID FROM ListDialogGroups WHERE GroupName = 'Lists'");
            // The filter a user picks is remembered per form and lookup; start with none remembered.
            const string FILTER_KEY = "Lookup\\frmTestLookups\\lkupGroup\\LDT_GROUP_LOOKUP\\Filters\\";
            MachineSettings.SetValues(FILTER_KEY, new[] { new System.Collections.Generic.KeyValuePair<string, string>("Default Filter", "") });
            int iID = -1;
            string[] asFilters = null;
            string sFilter = null, sConstraint = null;
            FormsUI.Run(() =>
            {
                using (frmTestLookups f = new frmTestLookups())
                {
                    // Add mode with a default value for lkupGroup: the lookup should open on the
                    // 'Lists' group.
                    f.Ex.OpenMode = DialogOpenMode.Add;
                    f.Ex.InitParams.Add_DefaultValue_LookupType("lkupGroup", iGroup);
                    // The helper is set up in the order Init, AddLookupControl,
                    // DoPostFormLoadFinalSetUp, all before ShowDialog.
                    f.Ex.LookupsHelper.Init(f);
                    f.Ex.LookupsHelper.AddLookupControl(f.lkupGroup, "LDT_GROUP_LOOKUP", true);
                    f.Ex.LookupsHelper.DoPostFormLoadFinalSetUp();
                    f.ShowDialog();
                }
            }, iStep =>
            {
                // The step runs while the dialog is open, so the form is found among
                // Application.OpenForms.
                frmTestLookups f = Application.OpenForms.OfType<frmTestLookups>().Single();
                iID = f.lkupGroup.ID;
                CoLookupHelper oHelper = f.Ex.LookupsHelper["lkupGroup"];
                // Expected: ListsOnly, which is tied to no form, and ThisForm, which is tied to
                // 990002. OtherForm is left out because it belongs to 990003.
                asFilters = Enumerable.Range(0, oHelper.Filters.Count).Select(i => oHelper.Filters[i].FilterName).ToArray();
                // The user picks a filter on the lookup's menu.
                typeof(DGLookup).GetMethod("MenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(f.lkupGroup, new object[] { new MenuItem { Name = "ListsOnly" }, EventArgs.Empty });
                sFilter = oHelper.CurrentFilterName;
                // The private constraint field holds the text added to the lookup's query for the
                // chosen filter, built from its FilterString.
                sConstraint = (string)typeof(DGLookup).GetField("_sConstraint", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f.lkupGroup);
                f.Close();
                return true;
            });

            Assert.Equal(iGroup, iID);
            Assert.Equal(new[] { "ListsOnly", "ThisForm" }, asFilters);
            Assert.Equal("ListsOnly", sFilter);
            Assert.Equal(" AND (g.GroupName = 'Lists')", sConstraint);
            // Picking the filter also stores it as the default under the per-form key that was
            // cleared at the start.
            Assert.Equal("ListsOnly", MachineSettings.GetValue(FILTER_KEY, "Default Filter"));
        }

        [Fact]
        public void Lookup_without_a_form_takes_the_filter_picked_on_its_menu()
        {
            Connection.Execute("DELETE FROM LookupCtrlTypes WHERE Type = 'LDT_NOFORM_LOOKUP'");
            // Inserted without InterfaceObjectID, so no form edits this type; a filter picked on
            // the menu must still apply.
            Connection.Execute("INSERT INTO LookupCtrlTypes (Type, SQLSelect, SQLFrom, ColumnString) VALUES " +
                "('LDT_NOFORM_LOOKUP', 'SELECT g.GroupID, g.GroupName', 'FROM ListDialogGroups g', 'Group,0')");
            Connection.Execute("DELETE FROM LookupCtrlTypeFilters WHERE Type = 'LDT_NOFORM_LOOKUP'");
            Connection.Execute("INSERT INTO LookupCtrlTypeFilters (Type, FilterName, DisplayName, FilterString, SortOrder) VALUES " +
                "('LDT_NOFORM_LOOKUP', 'ListsOnly', 'Lists only', 'g.GroupName = ''Lists''', 1)");
            // Clears any remembered filter for this type, so the constraint comes only from the
            // menu pick.
            MachineSettings.SetValues("Lookup\\frmTestLookups\\lkupGroup\\LDT_NOFORM_LOOKUP\\Filters\\", new[] { new System.Collections.Generic.KeyValuePair<string, string>("Default Filter", "") });
            string sConstraint = null;
            FormsUI.Run(() =>
            {
                using (frmTestLookups f = new frmTestLookups())
                {
                    f.Ex.LookupsHelper.Init(f);
                    f.Ex.LookupsHelper.AddLookupControl(f.lkupGroup, "LDT_NOFORM_LOOKUP", true);
                    f.Ex.LookupsHelper.DoPostFormLoadFinalSetUp();
                    f.ShowDialog();
                }
            }, iStep =>
            {
                frmTestLookups f = Application.OpenForms.OfType<frmTestLookups>().Single();
                // The user picks the filter on the lookup's menu.
                typeof(DGLookup).GetMethod("MenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(f.lkupGroup, new object[] { new MenuItem { Name = "ListsOnly" }, EventArgs.Empty });
                sConstraint = (string)typeof(DGLookup).GetField("_sConstraint", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f.lkupGroup);
                f.Close();
                return true;
            });

            Assert.Equal(" AND (g.GroupName = 'Lists')", sConstraint);
        }

        [Fact]
        public void Child_dialog_posts_new_and_changed_items_to_its_parent_and_moves_in_the_parents_order()
        {
            TestNavParent oParent = new TestNavParent();
            using (frmTestChild f = new frmTestChild())
            {
                // Hooks the parent's handlers, so add, change and navigation reach oParent.
                f.NavHookUpHelper(oParent);
                // INDEX_INVALID opens the child on a new, empty item.
                f.Init(oParent.Items, INDEX_INVALID);
                f.txtItem.Text = "d";
                // Post sends "d" through ChildObjectAdd, which sets the index to 3.
                Assert.True(f.Post());
                int iAdded = f.DetailIndex;

                f.Init(oParent.Items, 1);
                f.txtItem.Text = "B";
                // The change "B" at index 1 reaches the parent's list, and the child moves to the
                // parent's next index, 0.
                bool bMoved = f.NavigateNext();

                Assert.Equal(3, iAdded);
                Assert.True(bMoved);
                Assert.Equal(new[] { "a", "B", "c", "d" }, oParent.Items);
                // The parent lists the items in reverse, so "next" after index 1 is index 0.
                Assert.Equal(0, f.DetailIndex);
                Assert.Equal("a", f.txtItem.Text);
                // With four items and index 0, NavIndex is 4 - 1 - 0 = 3.
                Assert.Equal(3, f.NavIndex);
                f.txtItem.Text = "";
                // Empty text fails ScreenToObject, so the move is refused and the index stays at
                // 0.
                Assert.False(f.NavigateNext());
                Assert.Equal(0, f.DetailIndex);
            }
        }

        [Fact]
        public void Dirty_check_compares_a_copy_with_its_first_state_while_add_and_edit_are_always_dirty()
        {
            using (frmTestLookups f = new frmTestLookups())
            {
                DirtyFormCheck oCheck = new DirtyFormCheck();
                // Init ties the check to the form and to cmdOK, whose Enabled state the asserts
                // follow.
                oCheck.Init(f, f.cmdOK);
                f.txtName.Text = "first";
                // A copy-add takes the current values, with txtName at "first", as its first
                // state, so OK stays disabled and nothing is dirty until a control changes.
                oCheck.DirtyStateReset(DialogOpenMode.eCopyAdd);
                bool bOKAfterCopy = f.cmdOK.Enabled;
                bool bDirtyUnchanged = oCheck.CheckForDirty();
                f.txtName.Text = "second";
                bool bDirtyChanged = oCheck.CheckForDirty();
                // After a reset for edit, OK is enabled and CheckForDirty is true even though
                // nothing has changed.
                oCheck.DirtyStateReset(DialogOpenMode.eEdit);

                Assert.False(bOKAfterCopy);
                Assert.False(bDirtyUnchanged);
                Assert.True(bDirtyChanged);
                Assert.True(f.cmdOK.Enabled);
                Assert.True(oCheck.CheckForDirty());
            }
        }

        [Fact]
        public void Calculator_passes_its_keys_to_a_form_that_takes_navigation_keys()
        {
            using (frmTestLookups f = new frmTestLookups())
            {
                f.Ex.LookupsHelper.Init(f);
                f.Ex.LookupsHelper.AddCalc(f.calcAmount);
                // OnKeyUp is protected, so reflection raises PageDown on the calculator as a key
                // press would; AddCalc has set the calculator up to pass such keys to the form.
                typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(f.calcAmount, new object[] { new KeyEventArgs(Keys.PageDown) });

                Assert.Equal(Keys.PageDown, f.LastNavKey);
            }
        }

        [Fact]
        public void Init_parameters_keep_one_entry_per_control_and_give_the_require_flag()
        {
            clsFormInitParams oParams = new clsFormInitParams();
            // Adding the same control twice keeps one entry, holding the later value 6. The entry
            // with an empty control name makes the second entry and supplies RequireFlag, 4.
            oParams.Add("lkupCustomer", 1, 1, 5, "", -1);
            oParams.Add("lkupCustomer", 1, 1, 6, "", -1);
            oParams.Add("", 1, 3, 4, "", -1);

            Assert.Equal(2, oParams.Count);
            Assert.Equal(6, oParams[0].Value);
            Assert.Equal(4, oParams.RequireFlag);
        }

        [Fact]
        public void Machine_settings_give_back_values_of_the_type_the_setting_was_added_with()
        {
            string sKey = "FormFrameworkTests\\TypedValues";
            AuProperties oSaved = new AuProperties();
            // Values saved as int and bool come back as those types. Printer was never saved, so
            // it keeps the default set before the read.
            oSaved.AddInt("Copies", 3);
            oSaved.AddBool("PrintDetail", true);
            MachineSettings.WriteSettings(sKey, oSaved);

            AuProperties oRead = new AuProperties();
            oRead.AddInt("Copies", 1);
            oRead.AddBool("PrintDetail", false);
            oRead.AddString("Printer", "default");
            MachineSettings.ReadSettings(sKey, oRead);

            Assert.Equal(3, (int)oRead.Property("Copies").Value);
            Assert.True(oRead.ValueBool("PrintDetail"));
            Assert.Equal("default", oRead.ValueString("Printer"));
        }
    }
}
