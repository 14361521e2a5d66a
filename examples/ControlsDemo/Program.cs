/*
 * Builds one demo window: a two-column table of labeled entry controls at the top, then a divider,
 * a filter row and a vendor list that fills the rest. The database connection is opened and
 * control errors are routed to standard error before any control is built. One filter set is
 * loaded and shared by the filter control and its FilterApply handler. That handler turns the
 * filter state into a WHERE clause for the list and reloads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.DB;
using DG.DB.Utils.ControlBL;

namespace ControlsDemo
{
    /// <summary>One window with the DG controls: a vendor lookup and the vendor list from their seeded definitions, and the entry controls.</summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Connection.OpenConnection();
            DGControlErrors.Errors += (s, ex) => Console.Error.WriteLine(ex);

            Form frm = new Form { Text = "DG.Controls demo", ClientSize = new Size(760, 560), StartPosition = FormStartPosition.CenterScreen };
            TableLayoutPanel tbl = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            // The label column is fixed at 130 pixels and the input column takes all remaining
            // width.
            tbl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
            tbl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            DGLookup lkpVendor = new DGLookup { Width = 360 };
            lkpVendor.SetControlType(new CoLookupCtrlType("AP_VENDOR"));
            lkpVendor.ID = 2;
            DGTextbox txtMemo = new DGTextbox { Width = 360, Text = "Memo text" };
            DGCalc calAmount = new DGCalc { Width = 160, TextFormat = DGCalc.DGCalcNumericFormat.CURRENCY };
            calAmount.NumericValue = 1550;
            DGDateTimePicker dtpDate = new DGDateTimePicker { Width = 160 };
            dtpDate.SetDatePickerValue(DateTime.Today);
            DGComboBox cboTerms = new DGComboBox { Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };
            cboTerms.Items.AddRange(new object[] { "Net 30", "Net 60", "Due on receipt" });
            cboTerms.SelectedIndex = 0;
            FlowLayoutPanel pnlOpts = new FlowLayoutPanel { AutoSize = true };
            pnlOpts.Controls.Add(new DGRadioButton { Text = "EFT", Checked = true, AutoSize = true });
            pnlOpts.Controls.Add(new DGRadioButton { Text = "Check", AutoSize = true });
            pnlOpts.Controls.Add(new DGCheckBox { Text = "Send notice", Checked = true, AutoSize = true });
            pnlOpts.Controls.Add(new DGButton { Text = "Post", AutoSize = true });

            AddRow(tbl, "Vendor", lkpVendor);
            AddRow(tbl, "Memo", txtMemo);
            AddRow(tbl, "Amount", calAmount);
            AddRow(tbl, "Date", dtpDate);
            AddRow(tbl, "Terms", cboTerms);
            AddRow(tbl, "Options", pnlOpts);

            DGDividerLabel lblDivider = new DGDividerLabel { Text = "Vendors", Dock = DockStyle.Top, Height = 22 };
            DBCustomVList lstVendors = new DBCustomVList { Dock = DockStyle.Fill };
            // A filter row on the list's filter columns; Enter in it runs the list with its condition.
            DG.Controls.Filter.DGFilter fltVendors = new DG.Controls.Filter.DGFilter { Dock = DockStyle.Top, Height = 34 };
            CoListDialogFilterSet oFilterSet = new CoListDialogFilterSet();
            oFilterSet.Load("AP_VENDORS");
            fltVendors.InitFilterSet(oFilterSet);
            fltVendors.FilterApply += (s, e) =>
            {
                bool bFromEx;
                string sWhere = oFilterSet.CreateWhereStatementFromXML(fltVendors.GetStateXML(), out bFromEx);
                // An empty condition clears the clause without a bare "WHERE " prefix; for
                // example, a condition "X" becomes "WHERE X". The flag returned alongside it is
                // passed through unchanged.
                lstVendors.SetQueryWhere(sWhere.Length > 0 ? "WHERE " + sWhere : "", bFromEx);
                lstVendors.Refresh();
            };
            // WinForms docks controls in reverse order of addition. The table, added last, takes
            // the top first, then the divider and the filter stack below it, and the list fills
            // what is left.
            frm.Controls.Add(lstVendors);
            frm.Controls.Add(fltVendors);
            frm.Controls.Add(lblDivider);
            frm.Controls.Add(tbl);
            lstVendors.DataCursorType = ScrollableDataTypes.ServerScrolling;
            lstVendors.SetListInfo(new CoListDialog("AP_VENDORS"));
            // The first load of the list is deferred until the form is on screen.
            frm.Shown += (s, e) => lstVendors.Refresh();
            Application.Run(frm);
        }

        private static void AddRow(TableLayoutPanel tbl, string sLabel, Control ctl)
        {
            // Each row adds exactly two controls, so after three rows (six controls) the next row
            // index is 3; this holds only while nothing else is added to the table.
            int iRow = tbl.Controls.Count / 2;
            tbl.Controls.Add(new DGLabel { Text = sLabel, AutoSize = true, Anchor = AnchorStyles.Left }, 0, iRow);
            tbl.Controls.Add(ctl, 1, iRow);
        }
    }
}
