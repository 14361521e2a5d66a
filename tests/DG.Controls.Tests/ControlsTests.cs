/*
 * Tests the DG list, lookup, dropdown, calculator, tab, date-picker and field-security controls,
 * plus the EFT file writer, against a live company database. Most tests put a control on a shown
 * form and drive it through its public members on a real message loop. OnForm shows and pumps the
 * form, Answer closes a modal dialog from a timer, and PressKey posts typed characters to the
 * focused window. The database connection is opened once in the static constructor and shared by
 * every test. Tests that add vendors or change the EFT format setting undo it in finally blocks,
 * because other tests count on the 60 seeded vendors and the NACHA format.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.DB;
using DG.DB.Utils.ControlBL;
using DG.Utils;
using DG.Utils.UI.EFT;
using Xunit;
using Directory = System.IO.Directory;

namespace DG.Controls.Tests
{
    /// <summary>The controls and 004's helpers on the seeded company database (database/company/017_controls.sql).</summary>
    public class ControlsTests
    {
        /// <summary>
        /// Collects every error the controls raise through DGControlErrors. It is shared by all
        /// tests of the class, and every access to it takes its lock.
        /// </summary>
        private static readonly List<Exception> _lstControlErrors = new List<Exception>();

        /// <summary>
        /// Runs once, before the first test. It opens the single connection all tests use and
        /// routes control errors into the list instead of a message box.
        /// </summary>
        static ControlsTests()
        {
            Connection.OpenConnection();
            // The controls report their errors here (no message box in a test).
            DGControlErrors.Errors += (s, ex) => { lock (_lstControlErrors) _lstControlErrors.Add(ex); Console.WriteLine("control error: " + ex); };
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so clearing the list here gives every test an
        /// empty error list whatever earlier tests recorded.
        /// </summary>
        public ControlsTests()
        {
            lock (_lstControlErrors) _lstControlErrors.Clear();
        }

        /// <summary>
        /// Returns the control it was given, so a test can write OnForm(new X()). A supplied form
        /// lets a test choose the form's type or pre-load other controls; otherwise a plain 600 by
        /// 400 form is made.
        /// </summary>
        private static T OnForm<T>(T ctl, Form frm = null) where T : Control
        {
            frm = frm ?? new Form { Width = 600, Height = 400 };
            ctl.Dock = DockStyle.Fill;
            frm.Controls.Add(ctl);
            // Show only queues the form's messages. DoEvents pumps them, so the control's handle
            // and load-time code exist before the test touches it.
            frm.Show();
            Application.DoEvents();
            return ctl;
        }

        /// <summary>Answers the next modal dialog of type TForm with fnAnswer once it is shown.</summary>
        private static Timer Answer<TForm>(Action<TForm> fnAnswer) where TForm : Form
        {
            // A Forms timer ticks on the UI thread even while a modal dialog runs its own message
            // loop. Its handler can therefore reach a dialog that the test's call is blocked
            // inside.
            Timer tmr = new Timer { Interval = 100 };
            tmr.Tick += (s, e) =>
            {
                // Only a visible form counts, so a hidden form of the same type is passed over.
                TForm frm = Application.OpenForms.OfType<TForm>().FirstOrDefault(f => f.Visible);
                if (frm != null)
                {
                    // The timer stops before fnAnswer runs, so it answers a single dialog.
                    tmr.Stop();
                    fnAnswer(frm);
                }
            };
            tmr.Start();
            // Callers dispose the timer in a using block, which also stops it if no dialog ever
            // appeared.
            return tmr;
        }

        [Fact]
        public void DBCustomVList_pages_the_rows_of_a_list_definition_from_the_server()
        {
            // AP_VENDORS is expected to give 60 rows with three columns; server scrolling is
            // chosen before the definition is set and refreshed.
            DBCustomVList lst = OnForm(new DBCustomVList());
            lst.DataCursorType = ScrollableDataTypes.ServerScrolling;
            lst.SetListInfo(new CoListDialog("AP_VENDORS"));
            lst.Refresh();

            // VirtualListSize counts every row of the result. The last row, index 59, carries
            // vendor ID 60.
            Assert.Equal(60, lst.VirtualListSize);
            Assert.Equal(new[] { "Number", "Name", "City" }, lst.Columns.Select(c => c.Text).ToArray());
            Assert.Equal("V0001", lst.GetFieldText(0, 0));
            Assert.Equal("Vendor 0060", lst.GetFieldText(59, 1));
            Assert.Equal(60, lst.GetRowID(59));

            // Sorting column 0 descending brings the highest number, V0060, to index 0.
            lst.Sort(0, enmSortDirection.Descending);
            Assert.Equal("V0060", lst.GetFieldText(0, 0));
            // Every test closes its form, so shown forms do not pile up in Application.OpenForms,
            // which Answer searches.
            lst.FindForm().Close();
        }

        [Fact]
        public void DBCustomVList_narrows_the_definition_query_by_its_where_text()
        {
            DBCustomVList lst = OnForm(new DBCustomVList());
            lst.SetListInfo(new CoListDialog("AP_VENDORS"));
            // Only one seeded vendor has the city Springfield, so the narrowed result is a single
            // row.
            lst.SetQueryWhere("WHERE v.City = 'Springfield'", false);
            lst.Refresh();

            Assert.Equal(1, lst.VirtualListSize);
            Assert.Equal("Acme Paper Supply", lst.GetFieldText(0, 1));
            lst.FindForm().Close();
        }

        [Fact]
        public void Filter_rows_edit_a_saved_filter_that_narrows_the_list()
        {
            // The filter set loads the AP_VENDORS field list that the filter rows resolve their
            // fields against.
            CoListDialogFilterSet oSet = new CoListDialogFilterSet();
            oSet.Load("AP_VENDORS");
            DG.Controls.Filter.DGFilter flt = OnForm(new DG.Controls.Filter.DGFilter());
            flt.SetStateXML("<filter>" +
                "<row><field value=\"City\" alias=\"v.City\"/><relation value=\"EQUINT\" datatype=\"TEXT\"/><values from=\"Springfield\" to=\"\"/><logic value=\"OR\"/></row>" +
                "<row><field value=\"VendorID\" alias=\"v.VendorID\"/><relation value=\"GRTTHN\" datatype=\"INTEGER\"/><values from=\"58\" to=\"\"/><logic value=\"\"/></row>" +
                "</filter>");
            // The filter set is given after the state XML. The test then reads the state back from
            // the rows instead of reusing the XML it wrote.
            flt.InitFilterSet(oSet);

            // the rows write the state back as they show it
            string sState = flt.GetStateXML();
            bool bFromEx;
            // The condition comes back without the WHERE keyword, which the test adds. bFromEx is
            // passed on to SetQueryWhere unchanged.
            string sWhere = oSet.CreateWhereStatementFromXML(sState, out bFromEx);

            DBCustomVList lst = OnForm(new DBCustomVList());
            lst.SetListInfo(new CoListDialog("AP_VENDORS"));
            lst.SetQueryWhere("WHERE " + sWhere, bFromEx);
            lst.Refresh();
            // City = Springfield gives vendor 1, and VendorID > 58 gives 59 and 60 of the 60
            // vendors. OR'd together they select IDs 1, 59 and 60.
            Assert.Equal(new[] { 1, 59, 60 }, Enumerable.Range(0, lst.VirtualListSize).Select(i => lst.GetRowID(i)).ToArray());
            flt.FindForm().Close();
            lst.FindForm().Close();
        }

        [Fact]
        public void An_old_WHERE_text_filter_converts_to_filter_rows_with_the_same_result()
        {
#pragma warning disable 618
            // Three OR'd conditions: Springfield gives 1, BETWEEN 59 AND 70 gives 59 and 60 (no
            // vendor lies above 60), and names beginning Bravo give 2. The converted rows must
            // select IDs 1, 2, 59 and 60.
            string sXml = DG.Controls.Filter.FilterObsoleteQueryHelper.GetXMLFromWhereStatement("AP_VENDORS",
                "WHERE v.City = 'Springfield' OR v.VendorID BETWEEN 59 AND 70 OR v.VendorName LIKE 'Bravo%'", false);
#pragma warning restore 618
            CoListDialogFilterSet oSet = new CoListDialogFilterSet();
            oSet.Load("AP_VENDORS");
            bool bFromEx;
            string sWhere = oSet.CreateWhereStatementFromXML(sXml, out bFromEx);

            DBCustomVList lst = OnForm(new DBCustomVList());
            lst.SetListInfo(new CoListDialog("AP_VENDORS"));
            lst.SetQueryWhere("WHERE " + sWhere, bFromEx);
            lst.Refresh();
            Assert.Equal(new[] { 1, 2, 59, 60 }, Enumerable.Range(0, lst.VirtualListSize).Select(i => lst.GetRowID(i)).ToArray());
            lst.FindForm().Close();
        }

        /// <summary>A server-scrolled list on a form over the numbers 1 to 2000.</summary>
        private static DBCustomVList ListOfNumbersTo2000()
        {
            // IF NOT EXISTS and INSERT IGNORE make the setup repeatable. The table and its rows
            // stay after the test, and a rerun adds nothing. seq_1_to_2000 yields the numbers 1 to
            // 2000.
            Connection.Execute("CREATE TABLE IF NOT EXISTS ListTestNumbers (ID INT NOT NULL PRIMARY KEY)");
            Connection.Execute("INSERT IGNORE INTO ListTestNumbers (ID) SELECT seq FROM seq_1_to_2000");
            // The query is built in code rather than loaded by name. ID and Num hold the same
            // value, so a row's ID equals its displayed number.
            CoListDialog oDlg = new CoListDialog();
            oDlg.InitQueryValues("SELECT n.ID, n.ID AS Num", "FROM ListTestNumbers n", "", "", "Num,1");
            DBCustomVList lst = OnForm(new DBCustomVList());
            lst.DataCursorType = ScrollableDataTypes.ServerScrolling;
            lst.SetListInfo(oDlg);
            return lst;
        }

        [Fact]
        public void DBCustomVList_finds_a_row_of_a_long_list_by_counting_the_rows_ahead_of_it()
        {
            DBCustomVList lst = ListOfNumbersTo2000();
            lst.Refresh();
            Assert.Equal(2000, lst.VirtualListSize);

            // Refresh(1700) must select the row with ID 1700, far into the 2000 rows.
            lst.Refresh(1700);
            Assert.Equal(1700, lst.GetSelectedID());

            // Descending, 2000 sits at index 0, so 1700 lands at 2000 − 1700 = 300.
            lst.Sort(0, enmSortDirection.Descending);
            lst.Refresh(1700);
            Assert.Equal(1700, lst.GetSelectedID());
            Assert.Equal("1700", lst.GetFieldText(300, 0));

            // Ascending, value n sits at index n − 1, so 1700 lands at 1699.
            lst.Sort(0, enmSortDirection.Ascending);
            lst.Refresh(1700);
            Assert.Equal(1700, lst.GetSelectedID());
            Assert.Equal("1700", lst.GetFieldText(1699, 0));
            lst.FindForm().Close();
        }

        [Fact]
        public void DBCustomVList_finds_a_row_of_a_long_list_narrowed_by_a_short_where_text()
        {
            DBCustomVList lst = ListOfNumbersTo2000();
            // IDs 1 and 2 drop out, leaving 2000 − 2 = 1998 rows, and 1700 must still be found.
            lst.SetQueryWhere("WHERE n.ID>2", false);
            lst.Refresh(1700);

            Assert.Equal(1998, lst.VirtualListSize);
            Assert.Equal(1700, lst.GetSelectedID());
            lst.FindForm().Close();
        }

        [Fact]
        public void DBCustomList_loads_the_whole_result_of_a_definition()
        {
            DBCustomList lst = OnForm(new DBCustomList());
            lst.SetListInfo(new CoListDialog("AP_VENDORS"));
            lst.Refresh();

            // Unlike the virtual list, DBCustomList holds every row in Rows, and each row's Tag is
            // its ID as an int.
            Assert.Equal(60, lst.Rows.Count);
            ListRow row = lst.Rows.First(r => (int)r.Tag == 2);
            Assert.Equal("Bravo Toner Co", row.Fields[1].Text);
            lst.FindForm().Close();
        }

        [Fact]
        public void CustomList_sorts_a_number_column_by_value()
        {
            CustomList lst = OnForm(new CustomList());
            lst.ColumnAdd("Item");
            // Qty is a number column. Sorted as text the values would come out "10", "100", "9";
            // by value they give 9, 10, 100.
            lst.ColumnAdd("Qty", 60, enmSortTypes.lvSortNumber);
            foreach (var r in new[] { Tuple.Create("a", 10), Tuple.Create("b", 9), Tuple.Create("c", 100) })
            {
                // RowAdd takes the item as the row's key. FieldAdd is called once per column, in
                // column order, and RowCommit ends the row.
                lst.RowAdd(r.Item1);
                lst.FieldAdd(r.Item1);
                lst.FieldAdd(r.Item2);
                lst.RowCommit();
            }
            lst.Sort(1, enmSortDirection.Ascending);

            Assert.Equal(new[] { "9", "10", "100" }, lst.Rows.Select(r => r.Fields[1].Text).ToArray());
            lst.FindForm().Close();
        }

        [Fact]
        public void CustomList_keeps_the_previous_sort_column_ascending_inside_a_descending_sort()
        {
            CustomList lst = OnForm(new CustomList());
            lst.ColumnAdd("Group");
            lst.ColumnAdd("Item");
            foreach (var r in new[] { Tuple.Create("A", "1"), Tuple.Create("A", "2"), Tuple.Create("B", "3") })
            {
                lst.RowAdd();
                lst.FieldAdd(r.Item1);
                lst.FieldAdd(r.Item2);
                lst.RowCommit();
            }
            lst.Sort(1, enmSortDirection.Ascending);
            // The second sort, by Group descending, puts B's row first. Within group A the earlier
            // ascending sort on Item still holds, giving 3, 1, 2.
            lst.Sort(0, enmSortDirection.Descending);

            Assert.Equal(new[] { "3", "1", "2" }, lst.Rows.Select(r => r.Fields[1].Text).ToArray());
            lst.FindForm().Close();
        }

        [Fact]
        public void CustomList_finds_no_row_when_none_matches()
        {
            CustomList lst = OnForm(new CustomList());
            lst.ColumnAdd("Item");
            foreach (string sItem in new[] { "a", "b", "c" })
            {
                lst.RowAdd(sItem);
                lst.FieldAdd(sItem);
                lst.RowCommit();
            }

            // FindRow gives null when the predicate matches no row.
            Assert.Null(lst.FindRow(new CustomVList.FindCriteriaUnOrdered(r => r.Fields[0].Text == "x")));
            lst.FindForm().Close();
        }

        [Fact]
        public void DBCustomVList_runs_a_procedure_definition_with_its_parameters()
        {
            DBCustomVList lst = OnForm(new DBCustomVList());
            lst.SetListInfo(new CoListDialog("AP_EFT_CHECKS"));
            // The procedure's @WHERE parameter is given as an empty string. Two EFT checks come
            // back, and row 1 is check 102.
            lst.ProcParams.addString("@WHERE", "");
            lst.Refresh();

            Assert.Equal(2, lst.VirtualListSize);
            Assert.Equal("Bravo Toner Co", lst.GetFieldText(1, 1));
            Assert.Equal(102, lst.GetRowID(1));
            lst.FindForm().Close();
        }

        [Fact]
        public void DBCustomList_runs_a_procedure_definition_by_its_procedure_name()
        {
            DBCustomList lst = OnForm(new DBCustomList());
            lst.SetListInfo(new CoListDialog("AP_EFT_CHECKS"));
            // Append supplies the procedure's argument text with bracketed names, and addString
            // fills @WHERE. The tags are ordered before comparing, so the procedure's row order
            // does not matter.
            lst.ProcParams.Append("0, [@SortEx], [@WHERE]");
            lst.ProcParams.addString("@WHERE", "");
            lst.Refresh();

            Assert.Equal(new[] { 101, 102 }, lst.Rows.Select(r => (int)r.Tag).OrderBy(i => i).ToArray());
            lst.FindForm().Close();
        }

        [Fact]
        public void DGCalc_rounds_the_value_once_to_its_decimal_places()
        {
            DGCalc cal = OnForm(new DGCalc());
            cal.TextFormat = DGCalc.DGCalcNumericFormat.DECIMAL;
            cal.DecimalPlaces = 2;

            // 1.23456 to two places is 1.23. The double nearest 2.675 lies just below it, so
            // rounding that raw binary value would give 2.67, yet the test expects 2.68.
            cal.NumericValue = 1.23456;
            Assert.Equal(1.23, cal.NumericValue, 6);
            cal.NumericValue = 2.675;
            Assert.Equal(2.68, cal.NumericValue, 6);
            cal.FindForm().Close();
        }

        [Fact]
        public void DGCalc_takes_no_negative_value_below_its_minimum()
        {
            DGCalc cal = OnForm(new DGCalc());
            cal.TextFormat = DGCalc.DGCalcNumericFormat.DECIMAL;
            cal.NumericMinValue = 0;

            // With a minimum of 0, setting −5 must leave the value at 0.
            cal.NumericValue = -5;
            Assert.Equal(0, cal.NumericValue, 6);
            cal.FindForm().Close();
        }

        [Fact]
        public void ComboBoxHelper_selects_the_first_item_of_the_typed_prefix()
        {
            ComboBox cbo = OnForm(new DGComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            cbo.Items.AddRange(new object[] { "Apple", "Apricot", "Banana" });
            // The test expects the keys to build one prefix within the long time limit. After "a"
            // the first match is Apple; "apr" matches only Apricot.
            DG.Utils.UI.ComboBoxHelper helper = new DG.Utils.UI.ComboBoxHelper { Client = cbo, TimeLimit = 60000 };

            helper.KeyPress('a');
            Assert.Equal("Apple", cbo.SelectedItem);
            helper.KeyPress('p');
            helper.KeyPress('r');
            Assert.Equal("Apricot", cbo.SelectedItem);
            cbo.FindForm().Close();
        }

        [Fact]
        public void DGDispatchDayView_books_calls_on_a_technicians_row()
        {
            DGDispatchDayView dv = OnForm(new DGDispatchDayView());
            dv.SetDate(DateTime.Today);
            // The test expects 1 from adding the technician row, then 1 and 2 from the first and
            // second calls on that row.
            Assert.Equal(1, dv.Add(7, "Tech Seven", 7));
            Assert.Equal(1, dv.AddSubItem(0, DateTime.Today.AddHours(9), DateTime.Today.AddHours(10), "PM call", 1, 5001, 7));
            Assert.Equal(2, dv.AddSubItemByName("Tech Seven", DateTime.Today.AddHours(11), DateTime.Today.AddHours(12), "Repair", 1, 5002, 7));
            // no row 1, an end before the start
            Assert.Equal(-1, dv.AddSubItem(1, DateTime.Today.AddHours(9), DateTime.Today.AddHours(10), "x", 1, 5003, 7));
            // A call ending at 9:00 after starting at 10:00 is refused with −1, like a call on a
            // row that does not exist.
            Assert.Equal(-1, dv.AddSubItem(0, DateTime.Today.AddHours(10), DateTime.Today.AddHours(9), "x", 1, 5004, 7));
            // Selection is by call ID: 5002 is the Repair call added by technician name.
            dv.SetSelectedCall(5002);
            Assert.Equal(5002, dv.GetSelectedCallID());
            dv.FindForm().Close();
        }

        [Fact]
        public void DBCustomVList_refresh_selects_the_row_of_the_given_id()
        {
            DBCustomVList lst = OnForm(new DBCustomVList());
            lst.SetListInfo(new CoListDialog("AP_VENDORS"));
            lst.Refresh();
            // A plain Refresh loads the list first; Refresh(42) must then select vendor 42.
            lst.Refresh(42);
            Assert.Equal(42, lst.GetSelectedID());
            lst.FindForm().Close();
        }

        [Fact]
        public void CoOtherFormCaps_gives_lookups_only_the_actions_that_are_not_list_only()
        {
            DG.Utils.UI.CoOtherFormCaps capsList = new DG.Utils.UI.CoOtherFormCaps();
            DG.Utils.UI.CoOtherFormCaps capsLookup = new DG.Utils.UI.CoOtherFormCaps();
            // New, Edit, Delete, Copy, View, Merge
            DG.Utils.UI.CoOtherFormCaps.AssignFormCapsByMask(1 | 2 | 4 | 8 | 32 | 64, capsList, DG.Utils.UI.CoOtherFormCaps.eOtherFormCapsSource.ListDialog);
            // Bit 16 is left out of the mask. The list receives its caps in the order New, Edit,
            // Delete, Merge, Copy, View, which is not bit order. The lookup source receives only
            // New, Edit and View.
            DG.Utils.UI.CoOtherFormCaps.AssignFormCapsByMask(1 | 2 | 4 | 8 | 32 | 64, capsLookup, DG.Utils.UI.CoOtherFormCaps.eOtherFormCapsSource.LookupCtrl);

            Assert.Equal(new[] { "New", "Edit", "Delete", "Merge", "Copy", "View" }, Enumerable.Range(0, capsList.Count).Select(i => capsList[i].FormCap).ToArray());
            Assert.Equal(new[] { "New", "Edit", "View" }, Enumerable.Range(0, capsLookup.Count).Select(i => capsLookup[i].FormCap).ToArray());
            Assert.True((capsLookup[0].AppliesTo & DG.Utils.UI.CoOtherFormCaps.enmFormCapsAppliesTo.LookupMenu) != 0);
        }

        [Fact]
        public void Fonts_come_from_the_embedded_font_files()
        {
            // The requested family name must come back on the returned font, which the using block
            // disposes.
            using (Font f = DG.Resources.Fonts.EmbeddedFont("Noto Mono", 12))
                Assert.Equal("Noto Mono", f.FontFamily.Name);
        }

        [Fact]
        public void DGLookup_resolves_a_vendor_by_id_and_by_typed_code()
        {
            DGLookup lkp = OnForm(new DGLookup());
            lkp.SetControlType(new CoLookupCtrlType("AP_VENDOR"));

            // Setting ID fills the code and description fields. TextSearch with a code must
            // resolve it to ID 3.
            lkp.ID = 2;
            Assert.Equal("V0002", lkp.CodeField);
            Assert.Equal("Bravo Toner Co", lkp.DescriptionField);

            lkp.TextSearch("V0003");
            Assert.Equal(3, lkp.ID);
            lkp.FindForm().Close();
        }

        /// <summary>
        /// A typed character as the keyboard gives it: to the window that has the focus now (SendKeys needs a
        /// window manager's active window, which Xvfb lacks).
        /// </summary>
        private static void PressKey(char ch)
        {
            System.Reflection.BindingFlags bf = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            // XplatUI and Msg are internal to the WinForms assembly, so they are reached by
            // reflection with non-public binding flags.
            Type tXplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            Type tMsg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            // GetFocus gives the handle of whichever window holds the focus now, which is where a
            // real keystroke would go.
            IntPtr hFocus = (IntPtr)tXplat.GetMethod("GetFocus", bf).Invoke(null, null);
            System.Reflection.MethodInfo miPost = tXplat.GetMethod("PostMessage", bf, null, new[] { typeof(IntPtr), tMsg, typeof(IntPtr), typeof(IntPtr) }, null);
            // 0x102 is the Windows WM_CHAR message. The character goes in wParam and lParam is
            // zero.
            miPost.Invoke(null, new object[] { hFocus, Enum.ToObject(tMsg, 0x102), (IntPtr)ch, IntPtr.Zero });
            // PostMessage only queues the character. Five rounds of DoEvents with short sleeps let
            // it, and anything it triggers, be handled before the caller checks.
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void DGLookup_finds_a_vendor_code_typed_key_by_key()
        {
            // Adds two vendors whose codes share the first four characters. The finally block
            // deletes them so the other tests still see the 60 seeded vendors.
            Connection.Execute("INSERT INTO APVendors (VendorID, VendorNumber, VendorName) VALUES (901, 'ZQ901', 'Zulu One'), (902, 'ZQ902', 'Zulu Two')");
            try
            {
                Form frm = new Form { Width = 600, Height = 200 };
                // A second box to move the focus to, so the lookup is left the way a user leaves
                // it.
                TextBox txtNext = new TextBox { Dock = DockStyle.Bottom };
                frm.Controls.Add(txtNext);
                DGLookup lkp = OnForm(new DGLookup(), frm);
                lkp.SetControlType(new CoLookupCtrlType("AP_VENDOR"));
                // The lookup must hold the focus, because PressKey sends to the focused window.
                lkp.Select();
                Application.DoEvents();
                // The hint window comes up after the first key; the keys after it must still reach the box, and leaving it
                // keeps the vendor they name.
                foreach (char ch in "zq902")
                    PressKey(ch);
                txtNext.Select();
                Application.DoEvents();

                // The keys are typed in lower case, yet the lookup must settle on ZQ902, vendor
                // 902, and not 901, whose code shares the first four characters.
                Assert.Equal(902, lkp.ID);
                Assert.Equal("ZQ902", lkp.CodeField);
                frm.Close();
            }
            finally
            {
                Connection.Execute("DELETE FROM APVendors WHERE VendorID IN (901, 902)");
            }
        }

        [Fact]
        public void DGTextbox2_typed_into_at_its_max_length_keeps_the_text_it_has()
        {
            DGTextbox2 txt = OnForm(new DGTextbox2 { MaxLength = 5 });
            txt.Text = "abcde";
            txt.Select();
            Application.DoEvents();
            // The box already holds its maximum 5 characters. The caret sits after "ab" with
            // nothing selected, so the typed X must be refused.
            txt.SelectionLength = 0;
            txt.SelectionStart = 2;
            PressKey('X');
            Assert.Equal("abcde", txt.Text);
            txt.FindForm().Close();
        }

        [Fact]
        public void DGTextbox2_takes_no_character_for_Enter()
        {
            DGTextbox2 txt = OnForm(new DGTextbox2());
            txt.Select();
            Application.DoEvents();
            // "\r" is the character Enter produces. The text must stay "ab" with no line break.
            foreach (char ch in "ab\r")
                PressKey(ch);
            Assert.Equal("ab", txt.Text);
            txt.FindForm().Close();
        }

        [Fact]
        public void DGTabControl_keeps_the_selected_page_when_a_page_before_it_is_removed()
        {
            DGTabControl tc = OnForm(new DGTabControl());
            for (int i = 0; i < 4; i++)
                tc.AddPage(new DGTabControl.DGTabPage { Text = "Page " + i });
            DGTabControl.DGTabPage pgShown = tc.Page(3);
            // Page 3 of four is selected. Removing page 1 shifts it to index 2, and the selection
            // must follow it and leave it enabled.
            tc.SelectedIndex = 3;

            tc.RemovePage(1);
            Assert.Same(pgShown, tc.Page(tc.SelectedIndex));
            Assert.True(pgShown.Enabled);
            tc.FindForm().Close();
        }

        /// <summary>
        /// An empty form type whose name is the FormName registered for security object 9018. The
        /// control is shown on it so the security rows apply.
        /// </summary>
        public class frmTabFlsProbe : Form
        {
        }

        [Fact]
        public void DGTabControl_shows_no_page_when_the_user_may_view_none()
        {
            // The form is secured and no group holds a right on it.
            Connection.Execute("DELETE FROM SHInterfaceObjects WHERE InterfaceObjectID = 9018");
            // Deleting first lets a rerun insert the same ID. No rights row for 9018 is inserted,
            // so no group grants right 2.
            Connection.Execute("INSERT INTO SHInterfaceObjects (InterfaceObjectID, ResourceStringID, FormName, IsFieldLevelSecurityEnabled) VALUES (9018, 'TabFlsProbe', 'frmTabFlsProbe', 1)");
            // AppUserName is static and stays "flsuser" after this test.
            DG.Environment.Common.AppUserName = "flsuser";
            DGTabControl tc = new DGTabControl();
            for (int i = 0; i < 2; i++)
                tc.AddPage(new DGTabControl.DGTabPage { Text = "Page " + i, RightToView = 2 });
            // The pages' RightToView values are set before the control reaches the form and is
            // shown.
            OnForm(tc, new frmTabFlsProbe());

            Assert.False(tc.IsTabVisible(0) || tc.IsTabVisible(1));
            Assert.False(tc.Page(0).Visible || tc.Page(1).Visible);
            // Either call asks for a tab other than the selected one.
            tc.SelectTab(0);
            // Neither SelectTab call may make a tab visible.
            tc.SelectTab(1);
            Assert.False(tc.IsTabVisible(0) || tc.IsTabVisible(1));
            tc.FindForm().Close();
        }

        [Fact]
        public void DGDBDropdown_takes_a_value_the_type_query_finds()
        {
            DGDBDropdown dd = OnForm(new DGDBDropdown());
            dd.SetControlType("AP_VENDOR_NUMBER");

            // A number the type's query finds is kept. An unknown one, X999, leaves the value
            // empty.
            dd.SelectedValue = "V0003";
            Assert.Equal("V0003", dd.SelectedValue);
            dd.SelectedValue = "X999";
            Assert.Equal("", dd.SelectedValue);
            dd.FindForm().Close();
        }

        [Fact]
        public void DGDBDropdown_takes_the_exact_key_over_longer_keys_it_begins()
        {
            Connection.Execute("CREATE TABLE IF NOT EXISTS DropdownTestCodes (ID INT NOT NULL PRIMARY KEY, Code VARCHAR(20) NOT NULL, Name VARCHAR(50) NOT NULL)");
            // AB10 begins with AB1 and has the lower ID. Selecting AB1 must still give the row
            // named One.
            Connection.Execute("INSERT IGNORE INTO DropdownTestCodes (ID, Code, Name) VALUES (1, 'AB10', 'Ten'), (2, 'AB1', 'One')");
            // INSERT IGNORE lets a rerun continue when the rows already exist; the control type
            // stays registered after the test.
            Connection.Execute("INSERT IGNORE INTO LookupCtrlTypes (Type, SQLSelect, SQLFrom, ColumnString) VALUES ('TEST_CODES', 'SELECT c.Code, c.Name', 'FROM DropdownTestCodes c', 'Name,0')");
            DGDBDropdown dd = OnForm(new DGDBDropdown());
            dd.SetControlType("TEST_CODES");

            dd.SelectedValue = "AB1";
            Assert.Equal("AB1", dd.SelectedValue);
            Assert.Equal("One", dd.GetFieldValueNZString("Name"));
            dd.FindForm().Close();
        }

        [Fact]
        public void DGDBDropdown_gives_no_field_of_the_previous_value_once_cleared()
        {
            DGDBDropdown dd = OnForm(new DGDBDropdown());
            dd.SetControlType("AP_VENDOR_NUMBER");

            dd.SelectedValue = "V0003";
            Assert.Equal("Charlie Service Parts", dd.GetFieldValueNZString("VendorName"));
            // After the value is cleared, a field of the vendor selected before must read as
            // empty.
            dd.SelectedValue = "";
            Assert.Equal("", dd.GetFieldValueNZString("VendorName"));
            dd.FindForm().Close();
        }

        [Fact]
        public void DGDateTimePicker_asks_before_taking_a_date_outside_the_safe_range()
        {
            DGDateTimePicker dtp = OnForm(new DGDateTimePicker());
            // An empty date must show the server's date.
            dtp.SetDatePickerValue(DG.DB.Utils.Basic.DateNull);
            Assert.Equal(DG.DB.Utils.General.GetServerDate().Date, dtp.Value.Date);

            dtp.SetAutoSafeRangeValidation();
            dtp.Value = DateTime.Now.AddYears(2);
            dtp.Checked = true;
            // Two years ahead is outside the safe range. Answering No fails validation and keeps
            // the check switched on.
            using (Answer<frmOvrMessage>(f => f.DialogResult = DialogResult.No))
                Assert.False(dtp.Validate());
            Assert.True(dtp.SafeRangeValidationEnabled);

            // Answering Yes with Override set passes validation and switches the check off, so it
            // must be re-enabled below.
            using (Answer<frmOvrMessage>(f => { f.Override = true; f.DialogResult = DialogResult.Yes; }))
                Assert.True(dtp.Validate());
            Assert.False(dtp.SafeRangeValidationEnabled);

            dtp.SetAutoSafeRangeValidation();
            // Three days ahead is inside the range. No Answer timer runs here, so the test expects
            // no dialog; a modal one would block it.
            dtp.Value = DateTime.Now.AddDays(3);
            Assert.True(dtp.Validate());
            dtp.FindForm().Close();
        }

        /// <summary>
        /// An empty form type whose name is the FormName registered for security object 9017.
        /// </summary>
        public class frmFlsProbe : Form
        {
        }

        [Fact]
        public void Field_level_security_hides_or_disables_by_the_users_group_rights()
        {
            // Deletes first so reruns start from the same state. User flsuser joins group CLERKS,
            // which holds rights 1 on object 9017.
            foreach (string s in new[] {
                "DELETE FROM SHInterfaceObjects WHERE InterfaceObjectID = 9017",
                "DELETE FROM SHGroupDialogRights WHERE InterfaceObjectID = 9017",
                "DELETE FROM CoUserGroups WHERE UserID = 'flsuser'",
                "INSERT INTO SHInterfaceObjects (InterfaceObjectID, ResourceStringID, FormName, IsFieldLevelSecurityEnabled) VALUES (9017, 'FlsProbe', 'frmFlsProbe', 1)",
                "INSERT INTO CoUserGroups (UserID, GroupID) VALUES ('flsuser', 'CLERKS')",
                "INSERT INTO SHGroupDialogRights (GroupID, InterfaceObjectID, Rights) VALUES ('CLERKS', 9017, 1)" })
                Connection.Execute(s);
            DG.Environment.Common.AppUserName = "flsuser";

            frmFlsProbe frm = new frmFlsProbe();
            // The group holds 1, so the button may be viewed but not modified (needs 2), and the
            // check box (needs 4) must be hidden. The label's zeros leave it unrestricted.
            DGButton cmdView = new DGButton { RightToView = 1, RightToModify = 2 };
            DGCheckBox chkHidden = new DGCheckBox { RightToView = 4, RightToModify = 8 };
            DGLabel lblFree = new DGLabel { RightToView = 0, RightToModify = 0 };
            frm.Controls.AddRange(new Control[] { cmdView, chkHidden, lblFree });
            frm.Show();
            Application.DoEvents();

            // The checks follow Show and DoEvents, after the form's load-time code has run.
            Assert.True(cmdView.Visible);
            Assert.False(cmdView.Enabled);
            Assert.False(chkHidden.Visible);
            Assert.True(lblFree.Visible && lblFree.Enabled);
            frm.Close();
        }

        #region EFT
        private static string NewFolder()
        {
            // A fresh folder for each call, so Single() and file listings see only this run's
            // files.
            string s = Path.Combine(Path.GetTempPath(), "eft-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s);
            return s;
        }

        private static void ResetEFT()
        {
            // Clearing the last batch number makes the next file's ID start at 0. Vendor 3 is
            // marked as needing a prenote again, so every EFT test starts the same way.
            Connection.Execute("UPDATE CoRegValues SET Value = '' WHERE Name = 'EFTLastBatchNumber'");
            Connection.Execute("UPDATE APVendors SET PendingPrenote = 1, ActivePrenoteDate = NULL WHERE VendorID = 3");
        }

        private static List<int> CreateFile(EFTCreator eft, string sFolder, ErrMod.DGDialogButton answer)
        {
            // Every question is answered with the given button and every message is dropped. The
            // finally block removes both handlers so the static relays stop answering for later
            // tests.
            ErrMod.QuestionRelayEventHandler h = (q, t) => answer;
            ErrMod.MessageRelayEventHandler m = (s, t) => { };
            ErrMod.QuestionRelay += h;
            ErrMod.MessageRelay += m;
            try
            {
                // The second date is tomorrow, which the UK test reads back as the payment date.
                return eft.CreateEFTFile(1, "c.CheckID", DateTime.Today, DateTime.Today.AddDays(1), sFolder);
            }
            finally
            {
                ErrMod.QuestionRelay -= h;
                ErrMod.MessageRelay -= m;
            }
        }

        [Fact]
        public void EFTCreator_writes_a_NACHA_file_of_the_EFT_checks_and_posts_on_yes()
        {
            ResetEFT();
            string sFolder = NewFolder();
            EFTCreator eft = new EFTCreator();
            List<int> ids = CreateFile(eft, sFolder, ErrMod.DGDialogButton.ddbYes);

            Assert.Equal(new[] { 101, 102 }, ids.ToArray());
            string sFile = Directory.GetFiles(sFolder, "*.eft").Single();
            // The name is today's date, file ID 0 after the reset, then 0.
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd") + "-0-0.eft", Path.GetFileName(sFile));
            string[] lines = File.ReadAllLines(sFile);
            Assert.StartsWith("101 021000021123456789", lines[0]);
            // The header's creation date and time start at offset 23; only yyMMddHH is compared,
            // leaving out the minutes.
            Assert.Equal(DateTime.Now.ToString("yyMMddHH"), lines[0].Substring(23, 8));
            Assert.StartsWith("5200CONTOSO DEALER", lines[1]);
            // detail: credit code, routing (with check digit), account, amount in cents, vendor ID, name
            Assert.Equal("622111000025123456789        0000155000" + "1              Acme Paper Supply     ", lines[2].Substring(0, 76));
            // 0000155000 in the line above is 1550.00 in cents, the amount the UK test shows as
            // text. This second credit, checked with spaces stripped, is 0000041025, or 410.25.
            Assert.Equal("6221110000259876543210000041025", lines[3].Substring(0, 39).Replace(" ", ""));
            // the pending prenote of vendor 3: zero amount, prenote code
            Assert.StartsWith("6231110000254012345678       0000000000", lines[4]);
            // Batch control for service class 200, with an entry count of 000003: the two payments
            // and the prenote.
            Assert.StartsWith("8200000003", lines[5]);
            Assert.StartsWith("9000001", lines[6]);
            // the batch and file totals: no debit (no self-debit offset), the two payments as credits
            Assert.Equal("000000000000000000196025", lines[5].Substring(20, 24));
            // 155000 + 41025 = 196025 cents fills the credit half and the debit half is zeros.
            // They sit at offset 20 in batch control and 31 in file control.
            Assert.Equal("000000000000000000196025", lines[6].Substring(31, 24));
            // The file must come out in whole blocks of ten records.
            Assert.Equal(0, lines.Length % 10);

            // Posting on Yes stores batch number date-0, clears vendor 3's pending prenote and
            // sets its active date ten days ahead.
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd") + "-0", Connection.GetSingleDBValueString("SELECT Value FROM CoRegValues WHERE Name = 'EFTLastBatchNumber'"));
            Assert.False(Connection.GetSingleDBValueBool("SELECT PendingPrenote FROM APVendors WHERE VendorID = 3"));
            Assert.Equal(DateTime.Today.AddDays(10), Connection.GetSingleDBValueDateTime("SELECT ActivePrenoteDate FROM APVendors WHERE VendorID = 3"));

            // a second file the same day gets the next file ID
            CreateFile(new EFTCreator(), sFolder, ErrMod.DGDialogButton.ddbYes);
            // No reset runs in between, so the stored batch number moves the second file to ID 1.
            Assert.Contains(DateTime.Now.ToString("yyyyMMdd") + "-1-0.eft", Directory.GetFiles(sFolder).Select(Path.GetFileName));
        }

        [Fact]
        public void EFTCreator_writes_UK_payment_lines_when_the_format_setting_is_UK()
        {
            ResetEFT();
            // The finally block restores NACHA so the other EFT tests keep their format.
            Connection.Execute("UPDATE CoRegValues SET Value = 'UK' WHERE Name = 'EFTFormat'");
            try
            {
                string sFolder = NewFolder();
                CreateFile(new EFTCreator(), sFolder, ErrMod.DGDialogButton.ddbYes);
                string[] lines = File.ReadAllLines(Directory.GetFiles(sFolder, "*.eft").Single());

                // One line per payment; vendor 3's prenote produces none in this format.
                Assert.Equal(2, lines.Length);
                string[] f = lines[0].Split(',');
                Assert.Equal(10, f.Length);
                Assert.Equal(new[] { "01", "Acme Paper Supply" }, f.Take(2).ToArray());
                // Fields 4 and 5 are the amount as decimal text and tomorrow's date as ddMMyyyy.
                Assert.Equal(new[] { "1550.00", DateTime.Today.AddDays(1).ToString("ddMMyyyy") }, f.Skip(4).Take(2).ToArray());
                // The account field holds the last eight digits of the vendor's account, which
                // appears in full in the NACHA detail line.
                Assert.Equal(new[] { "23456789", "Acme Paper Supply" }, f.Skip(7).Take(2).ToArray());
            }
            finally
            {
                Connection.Execute("UPDATE CoRegValues SET Value = 'NACHA' WHERE Name = 'EFTFormat'");
            }
        }

        [Fact]
        public void EFTCreator_answered_no_posts_nothing()
        {
            ResetEFT();
            // Answering No must return no checks, store no batch number and keep vendor 3's
            // prenote pending.
            List<int> ids = CreateFile(new EFTCreator(), NewFolder(), ErrMod.DGDialogButton.ddbNo);

            Assert.Empty(ids);
            Assert.Equal("", Connection.GetSingleDBValueString("SELECT Value FROM CoRegValues WHERE Name = 'EFTLastBatchNumber'"));
            Assert.True(Connection.GetSingleDBValueBool("SELECT PendingPrenote FROM APVendors WHERE VendorID = 3"));
        }

        [Fact]
        public void EFTCreator_mails_the_payment_notice_through_the_pickup_folder()
        {
            ResetEFT();
            EFTCreator eft = new EFTCreator();
            CreateFile(eft, NewFolder(), ErrMod.DGDialogButton.ddbYes);
            string sPickup = Path.GetFullPath(System.Configuration.ConfigurationManager.AppSettings["SMTPPickupDirectory"]);
            // Files already in the pickup folder are noted, so the single new file found
            // afterwards is this notice.
            string[] before = Directory.Exists(sPickup) ? Directory.GetFiles(sPickup) : new string[0];

            eft.SendEmail(101);

            string sMail = File.ReadAllText(Directory.GetFiles(sPickup).Except(before).Single());
            Assert.Contains("ap@acme.example", sMail);
            Assert.Contains("Subject: EFT Payment", sMail);
            // The notice must show the account's last three digits and the invoice number.
            Assert.Contains("account ending in 789", sMail);
            Assert.Contains("INV-882", sMail);
        }
        #endregion

        #region CustomBoundList
        /// <summary>
        /// The smallest collectable item: a name shown in the list's one column.
        /// </summary>
        public class Meter : ICoCollectable
        {
            public string Name;
        }

        /// <summary>
        /// A list-backed collection. ChangeKey does nothing, and Add gives the new item's index.
        /// </summary>
        public class Meters : ICoCollection<Meter>
        {
            public readonly List<Meter> Items = new List<Meter>();
            public int Count { get { return Items.Count; } }
            public Meter this[int i] { get { return Items[i]; } }
            public void ChangeKey(string sOldKey, string sNewKey) { }
            public int Add(Meter o) { Items.Add(o); return Items.Count - 1; }
            public void Remove(int i) { Items.RemoveAt(i); }
        }

        /// <summary>
        /// Supplies the list's sync callbacks; Init binds the list to this form as its handler and
        /// to Col as its data.
        /// </summary>
        public class MeterForm : Form, CustomBoundList<Meter>.ICustomBoundListEvents
        {
            public Meters Col = new Meters();
            public CustomBoundList<Meter> Lst = new CustomBoundList<Meter>();

            /// <summary>
            /// Each collection item becomes one row, keyed by the key the list passes and showing
            /// the name.
            /// </summary>
            public void OnLoadRow(object sender, CustomBoundList<Meter>.ListSyncEventArgs args)
            {
                Lst.RowAdd(args.CurrentKey);
                Lst.FieldAdd(args.CurrentObject.Name);
                Lst.RowCommit();
            }
            public void OnUpdateRow(object sender, CustomBoundList<Meter>.ListSyncEventArgs args)
            {
                // Rows are looked up by the same key OnLoadRow gave them.
                Lst.Rows[args.CurrentKey].Fields[0].Text = args.CurrentObject.Name;
            }
            /// <summary>
            /// An object's ID is its position in the collection.
            /// </summary>
            public int OnGetID(object sender, CustomBoundList<Meter>.ListSyncEventArgs args) { return Col.Items.IndexOf(args.CurrentObject); }
            /// <summary>
            /// Appends to the collection; the returned index becomes the result of Lst.Add.
            /// </summary>
            public int OnAddRow(object sender, CustomBoundList<Meter>.ListSyncEventArgs args)
            {
                Col.Items.Add(args.CurrentObject);
                return Col.Count - 1;
            }
            /// <summary>
            /// The test never removes rows or looks up by ID, so these callbacks return 0.
            /// </summary>
            public void OnLoadHeaderRow(object sender, CustomBoundList<Meter>.ListSyncEventArgs args) { }
            public int OnRemoveRow(object sender, CustomBoundList<Meter>.ListSyncEventArgs args) { return 0; }
            public int OnIndexByID(object sender, CustomBoundList<Meter>.ListSyncEventArgs args) { return 0; }
        }

        [Fact]
        public void CustomBoundList_keeps_the_collection_and_the_rows_in_step()
        {
            MeterForm frm = new MeterForm();
            frm.Col.Items.Add(new Meter { Name = "Black" });
            frm.Col.Items.Add(new Meter { Name = "Color" });
            // The column exists before the list is shown and loaded.
            frm.Lst.ColumnAdd("Meter");
            OnForm(frm.Lst, frm);
            // Init comes after the list is on the form. LoadView then calls OnLoadRow once per
            // item, giving Black and Color.
            frm.Lst.Init(frm, frm.Col);
            frm.Lst.LoadView();
            Assert.Equal(new[] { "Black", "Color" }, frm.Lst.Rows.Select(r => r.Fields[0].Text).ToArray());

            // the form's AddRow handler adds the object to the collection; the new row maps to it
            Meter oScan = new Meter { Name = "Scan" };
            // The third item lands at index Count − 1 = 2, and the new row is selected with that
            // object behind it.
            Assert.Equal(2, frm.Lst.Add(oScan));
            Assert.Same(oScan, frm.Lst.SelectedObject());
            Assert.Equal(3, frm.Lst.Rows.Count);

            oScan.Name = "Scans";
            // After the object is renamed, Update(2) must show Scans through OnUpdateRow.
            frm.Lst.Update(2);
            Assert.Contains("Scans", frm.Lst.Rows.Select(r => r.Fields[0].Text));
            frm.Close();
        }
        #endregion
    }
}
