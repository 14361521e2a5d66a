/*
 * Tests a bound list control that gets its header, rows, IDs, additions and removals from a form
 * implementing the list's events interface. The tests expect the list and the form's collection to
 * stay matched through removal, clearing and sorting. MeterEventsForm fills its collection, shows
 * itself, then calls Init, InitView and LoadView in that order, and the list calls back into its
 * handlers. The last test checks that the combo helper selects only the item whose text matches
 * exactly, and adds an item only when none matches.
 */
using System.Linq;
using System.Windows.Forms;
using DG.Controls.CustomLists;
using DG.Utils;
using DG.Utils.UI;
using Xunit;
using Meter = DG.Controls.Tests.ControlsTests.Meter;
using Meters = DG.Controls.Tests.ControlsTests.Meters;

namespace DG.Controls.Tests
{
    /// <summary>004's bound list kept in step with a form's collection, and the combo helper's value lookup.</summary>
    public class CustomBoundListTests
    {
        /// <summary>A form that handles every list event itself: header, rows, removal and lookup by ID (the index in its collection).</summary>
        public class MeterEventsForm : Form, CustomBoundList<Meter>.ICustomBoundListEvents
        {
            /// <summary>
            /// An object's ID is its current index in Col (see OnGetID), so the IDs of later items
            /// shift down when an item is removed.
            /// </summary>
            public Meters Col = new Meters();
            public CustomBoundList<Meter> Lst = new CustomBoundList<Meter>();

            public MeterEventsForm(params string[] arNames)
            {
                foreach (string sName in arNames)
                    Col.Items.Add(new Meter { Name = sName });
                Lst.Dock = DockStyle.Fill;
                Controls.Add(Lst);
                Show();
                Lst.Init(this, Col);
                Lst.InitView();
                Lst.LoadView();
            }

            /// <summary>
            /// Only one column is added, which is why Shown reads Fields[0] of each row.
            /// </summary>
            public void OnLoadHeaderRow(object sender, CustomBoundList<Meter>.ListSyncEventArgs args) { Lst.ColumnAdd("Meter"); }
            public void OnLoadRow(object sender, CustomBoundList<Meter>.ListSyncEventArgs args)
            {
                // The row key is the ID as text, and OnIndexByID parses it back with int.Parse, so
                // keys must be numeric strings.
                Lst.RowAdd(args.CurrentKey);
                Lst.FieldAdd(args.CurrentObject.Name);
                Lst.RowCommit();
            }
            public void OnUpdateRow(object sender, CustomBoundList<Meter>.ListSyncEventArgs args) { }
            public int OnGetID(object sender, CustomBoundList<Meter>.ListSyncEventArgs args) { return Col.Items.IndexOf(args.CurrentObject); }
            public int OnIndexByID(object sender, CustomBoundList<Meter>.ListSyncEventArgs args) { return int.Parse(args.CurrentKey); }
            public int OnAddRow(object sender, CustomBoundList<Meter>.ListSyncEventArgs args) { return Col.Add(args.CurrentObject); }
            public int OnRemoveRow(object sender, CustomBoundList<Meter>.ListSyncEventArgs args)
            {
                // The collection is cut at the list's ColIndex and the row at LVIndex, because
                // once the list is sorted a row's position no longer equals its object's index.
                Col.Remove(Lst.ColIndex);
                Lst.Rows.RemoveAt(Lst.LVIndex);
                return 1;
            }

            /// <summary>
            /// Texts are taken in row order, so after Sort they come out sorted and not in
            /// collection order.
            /// </summary>
            public string[] Shown() { return Lst.Rows.Select(r => r.Fields[0].Text).ToArray(); }
        }

        [Fact]
        public void CustomBoundList_events_form_gets_its_header_removal_and_lookup_by_id()
        {
            MeterEventsForm frm = new MeterEventsForm("Black", "Color", "Scan");
            Assert.Equal(new[] { "Meter" }, frm.Lst.Columns.Select(c => c.Text).ToArray());

            // Removing ID 1 drops "Color", leaving Col as Black, Scan.
            frm.Lst.Remove(1);
            Assert.Equal(new[] { "Black", "Scan" }, frm.Shown());
            // Scan has moved from index 2 to index 1, so looking up ID 1 is expected to give Scan.
            Assert.Same(frm.Col[1], frm.Lst.ItemFromID(1));
            // Scan's row was keyed "2" when loaded, and selecting by that key is still expected to
            // reach the Scan object, now Col[1].
            frm.Lst.SelectItemByID(2);
            Assert.Same(frm.Col[1], frm.Lst.SelectedObject());
            frm.Close();
        }

        [Fact]
        public void CustomBoundList_rows_added_after_clear_map_to_their_own_objects()
        {
            MeterEventsForm frm = new MeterEventsForm("Black", "Color");
            // The list is emptied, but Col is expected to keep Black and Color.
            frm.Lst.Clear();

            Meter oScan = new Meter { Name = "Scan" };
            // Col.Add is expected to return 2 here, since Black and Color still fill indexes 0 and
            // 1, and the new row must then resolve to oScan itself and not to an older object.
            Assert.Equal(2, frm.Lst.Add(oScan));
            Assert.Same(oScan, frm.Lst.SelectedObject());
            frm.Close();
        }

        [Fact]
        public void CustomBoundList_moving_past_either_end_of_the_sorted_list_stays_on_the_same_object()
        {
            // collection order Scan, Black, Color; sorted rows Black, Color, Scan
            MeterEventsForm frm = new MeterEventsForm("Scan", "Black", "Color");
            // Sorting by column 0 orders rows by name.
            frm.Lst.Sort(0);
            Assert.Equal(new[] { "Black", "Color", "Scan" }, frm.Shown());

            // Collection index 0 is Scan, the last sorted row, so asking for the next item is
            // expected to stay on index 0.
            Assert.Equal(0, frm.Lst.NextItemSorted(0));
            // Collection index 1 is Black, the first sorted row, so asking for the previous item
            // is expected to stay on index 1.
            Assert.Equal(1, frm.Lst.PreviousItemSorted(1));
            frm.Close();
        }

        [Fact]
        public void SetCbxValue_selects_the_exact_item_and_adds_only_a_missing_value()
        {
            ComboBox cbx = new ComboBox();
            cbx.Items.Add(new CoItemData(1, "Net 30 Days"));
            cbx.Items.Add(new CoItemData(2, "Net 30"));

            // "Net 30" is a prefix of item 0's text, so a prefix match would pick index 0; only
            // the exact item 1 is accepted.
            ComboBoxHelper.SetCbxValue(cbx, "Net 30");
            Assert.Equal(1, cbx.SelectedIndex);

            // The text is already present, so it is selected and nothing is added, even with the
            // add flag set and a new ID given.
            ComboBoxHelper.SetCbxValue(cbx, "Net 30 Days", 1, true);
            Assert.Equal(0, cbx.SelectedIndex);
            Assert.Equal(2, cbx.Items.Count);

            // "Net 60" is missing, so with the flag set it is added under ID 3 and selected,
            // raising the count to 3.
            ComboBoxHelper.SetCbxValue(cbx, "Net 60", 3, true);
            Assert.Equal(3, ComboBoxHelper.GetCbxValue(cbx, cbx.SelectedIndex).ItemID);
            Assert.Equal(3, cbx.Items.Count);
        }
    }
}
