using System;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls.Filter;
using DG.DB.Utils.ControlBL;
using DG.Utils.UI;
using static DG.Utils.Consts;

namespace DG.EA.UI
{
    /// <summary>
    /// Lets the user build a filter over a list-dialog definition (for example the tax authorities a
    /// job covers). After OK, FilterWhereForProc holds the condition to hand to a procedure and
    /// FilterStateXML the filter to show again next time.
    /// </summary>
    public class frmListSearchCreate : DGFormBase
    {
        private const string ME_NAME = "frmListSearchCreate";

        private DGFilter fltSearch;
        private Panel pnlButtons;
        private Button cmdOK;
        private Button cmdCancel;
        private DGFormBase _frmParent;
        private DialogOpenMode _enmOpenMode;

        public frmListSearchCreate()
        {
            fltSearch = new DGFilter { Name = "fltSearch", Dock = DockStyle.Fill };
            pnlButtons = new Panel { Name = "pnlButtons", Dock = DockStyle.Bottom, Height = 36 };
            cmdOK = new Button { Name = "cmdOK", Text = DG.Resources.Strings.StringGet(ME_NAME, "OK"), Size = new Size(75, 24), Location = new Point(8, 6) };
            cmdCancel = new Button { Name = "cmdCancel", Text = DG.Resources.Strings.StringGet(ME_NAME, "Cancel"), Size = new Size(75, 24), Location = new Point(88, 6) };
            cmdOK.Click += cmdOK_Click;
            cmdCancel.Click += (s, e) => FormManager.FormHide(this, DialogResult.Cancel);
            pnlButtons.Controls.Add(cmdOK);
            pnlButtons.Controls.Add(cmdCancel);
            Controls.Add(fltSearch);
            Controls.Add(pnlButtons);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            ClientSize = new Size(640, 260);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = ME_NAME;
        }

        /// <param name="frmParent">The calling form.</param>
        /// <param name="sDialogType">The list definition whose filter is used.</param>
        /// <param name="sFilterStateXML">A filter state to start from, or "".</param>
        /// <param name="enmOpenMode">How the filter is used (DIALOG_SEARCH: a search to run elsewhere).</param>
        public void Init(DGFormBase frmParent, string sDialogType, string sFilterStateXML, DialogOpenMode enmOpenMode)
        {
            _frmParent = frmParent;
            _enmOpenMode = enmOpenMode;
            CoListDialog oListDialog = CoListModalDialogTypes.GetFromCacheOrLoad(sDialogType);
            CoListDialogFilterSet oFilterSet = new CoListDialogFilterSet();
            oFilterSet.Load(sDialogType);
            fltSearch.InitFilterSet(oFilterSet);
            Text = DG.Resources.Strings.StringGet(ME_NAME, "Search") + " - " +
                   (oListDialog.DialogTitle != "" ? oListDialog.DialogTitle : oListDialog.DialogType);
            if (sFilterStateXML != "")
            {
                fltSearch.SetStateXML(sFilterStateXML);
            }
        }

        /// <summary>The filter's condition (without WHERE), as a procedure takes it.</summary>
        public string FilterWhereForProc { get; private set; } = string.Empty;

        public string FilterStateXML { get; private set; } = string.Empty;

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                bool bUseExtendedFrom;
                FilterStateXML = fltSearch.GetStateXML();
                FilterWhereForProc = fltSearch.GetWhere(out bUseExtendedFrom);
                FormManager.FormHide(this, DialogResult.OK);
            }
            catch (Exception ex)
            {
                DG.Utils.ErrMod.DisplayError(ex);
            }
        }
    }
}
