/*
 * Shows a dialog listing every row of CoSystem..CoTemplates and lets the user pick one template to
 * merge or overwrite from. The caller calls Init to fill the list, shows the form, then reads the
 * chosen template's permissions and the overwrite flag through getPermissions. Merge and Overwrite
 * both load the selected template through CoConnection and differ only in the flag they store
 * before hiding with OK. Selection changes and clicks keep View, Merge and Overwrite enabled only
 * while exactly one row is selected.
 */
using System;
using System.Windows.Forms;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.DB;
using DG.EA.BL;
using DG.Resources;
using DG.Utils;
using DG.Utils.UI;
using static DG.Utils.StrMod;
using static DG.Utils.UI.HelpSystem;

namespace eadmin
{
  internal partial class frmCopySystemTemplate : DGFormBase
  {
    #region Class Level Fields

    private const string ME_NAME = "frmCopySystemTemplate";

    /// <summary>
    /// Permissions of the template picked by Merge or Overwrite. It stays null until one of them
    /// succeeds, and FormTerminate clears it again on dispose.
    /// </summary>
    private CoPermissions _ps;
    /// <summary>
    /// True after Overwrite and false after Merge; getPermissions reads it together with _ps.
    /// </summary>
    private bool _bIsOverwrite = false;
    #endregion
    #region Dispose(bool Disposing) Method
    /// <summary>
    /// Makes FormTerminate run once even if Dispose(true) is called more than once.
    /// </summary>
    private bool bTerminateCalled_Dispose;

    protected override void Dispose(bool Disposing)
    {
      if (Disposing)
      {
        if (!bTerminateCalled_Dispose)
        {
          FormTerminate();
          bTerminateCalled_Dispose = true;
        }
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(Disposing);
    }
    #endregion
    #region Constructor
    public frmCopySystemTemplate()
    {
      this.InitializeComponent();
      Localize();
    }
    #endregion
    #region Event Handlers
    #region Button Click Events
    private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
    {
      try
      {
        // Sets DialogResult.Cancel without touching _ps or _bIsOverwrite, so getPermissions still
        // returns whatever an earlier choice stored.
        FormManager.FormHide(this, DialogResult.Cancel);
      }
      catch (Exception ex)
      {
        ErrMod.DisplayError(ex);
      }
    }
    private void cmdMerge_Click(System.Object eventSender, System.EventArgs eventArgs)
    {
      try
      {
        CoTemplate ct = null;
        // Column 0 of the selected row holds the trimmed TemplateName written by
        // RetrieveTemplateInfo. If the lookup throws, the catch shows the error and the dialog
        // stays open with _ps unchanged.
        ct = CoConnection.Instance.GetTemplate(lstTemplates.SelectedRows[0].Fields[0].Text, true);
        _ps = ct.Permissions;
        // _ps and the flag are both set before FormHide, so the caller reads a matching pair once
        // OK comes back.
        _bIsOverwrite = false;
        FormManager.FormHide(this, DialogResult.OK);
      }
      catch (Exception ex)
      {
        ErrMod.DisplayError(ex);
      }
    }
    private void cmdOverwrite_Click(System.Object eventSender, System.EventArgs eventArgs)
    {
      try
      {
        CoTemplate ct = null;
        // Same lookup as Merge; only the value stored in _bIsOverwrite differs.
        ct = CoConnection.Instance.GetTemplate(lstTemplates.SelectedRows[0].Fields[0].Text, true);
        _ps = ct.Permissions;
        _bIsOverwrite = true;
        FormManager.FormHide(this, DialogResult.OK);
      }
      catch (Exception ex)
      {
        ErrMod.DisplayError(ex);
      }
    }
    private void cmdView_Click(System.Object eventSender, System.EventArgs eventArgs)
    {
      try
      {
        frmTemplateProperties frmDialog = new frmTemplateProperties();

        // The double-click handler also calls this method, so the selection is checked here before
        // the properties dialog is opened.
        if (lstTemplates.SelectedRows.Count > 0)
        {
          frmDialog.InitUpdate(this, lstTemplates.SelectedRows[0].Fields[0].Text, true);
          frmDialog.ShowDialog(this);
        }

        // Runs whether or not a dialog was shown.
        SetTemplateButtonState();
      }
      catch (Exception ex)
      {
        ErrMod.DisplayError(ex);
      }
    }
    #endregion
    #region Form level events
    private void FormTerminate()
    {
      _ps = null;
    }
    private void lstTemplates_Click(System.Object eventSender, System.EventArgs eventArgs)
    {
      try
      {
        SetTemplateButtonState();
      }
      catch (Exception ex)
      {
        ErrMod.DisplayError(ex);
      }
    }
    private void lstTemplates_DblClick(System.Object eventSender, System.EventArgs eventArgs)
    {
      try
      {
        if (lstTemplates.SelectedRows.Count > 0)
        {
          // Reuses the View handler, so a double-click opens the selected template's properties.
          cmdView_Click(cmdView, new EventArgs());
        }
      }
      catch (Exception ex)
      {
        ErrMod.DisplayError(ex);
      }
    }
    private void lstTemplates_SelectedIndexChanged(object sender, EventArgs evt)
    {
      try
      {
        SetTemplateButtonState();
      }
      catch (Exception ex)
      {
        ErrMod.DisplayError(ex);
      }
    }
    #endregion
    #endregion
    #region Support Methods
    /// <summary>
    /// Builds the columns, loads the rows and sets the starting button state; call it before
    /// showing the form.
    /// </summary>
    public void Init(Form frmParent)
    {
      FormSetup();
    }
    /// <summary>
    /// ps comes back null if neither Merge nor Overwrite succeeded, for example after Cancel.
    /// </summary>
    public void getPermissions(ref CoPermissions ps, ref bool IsOverwrite)
    {
      ps = _ps;
      IsOverwrite = _bIsOverwrite;
    }
    private void RetrieveTemplateInfo()
    {
      Results rs = null;
      string TemplateName = string.Empty;

      // Clearing first stops a repeat call from adding the same rows twice.
      lstTemplates.Rows.Clear();
      // If the query fails, no rows are added, but CloseResults below still runs.
      if (Connection.GetResults("SELECT " +
          "TemplateName, " +
          "Description, " +
          "Active, " +
          "UserDefined " +
          "FROM CoSystem..CoTemplates", out rs))
      {
        while (rs.HasMoreRecords())
        {
          TemplateName = rs.FieldValueString("TemplateName").Trim();
          bool isUserDefined = rs.FieldValueBool("UserDefined");

          // Add row with all data at once
          lstTemplates.RowAdd(TemplateName);
          // The row is keyed by the template name, then four fields are added in the column order
          // set by InitList: Name, Description, Active, UserDefined.
          lstTemplates.FieldAdd(rs.FieldValueString("TemplateName").Trim());
          lstTemplates.FieldAdd(rs.FieldValueString("Description"));
          lstTemplates.FieldAdd(rs.FieldValueBool("Active"));
          lstTemplates.FieldAdd(rs.FieldValueBool("UserDefined"));
          lstTemplates.RowCommit();

          // Advances the result set; without it the loop would never end.
          rs.MoveNext();
        }
      }
      Connection.CloseResults(rs);
    }
    #region Button Status
    private void SetTemplateButtonState()
    {
      // The list allows multi-select, but each action works on one template, so all three buttons
      // are disabled when no rows or several rows are selected.
      cmdOverwrite.Enabled = (lstTemplates.SelectedRows.Count == 1);
      cmdMerge.Enabled = (lstTemplates.SelectedRows.Count == 1);
      cmdView.Enabled = (lstTemplates.SelectedRows.Count == 1);
    }
    #endregion
    #region Form Methods
    private void FormSetup()
    {
      // Columns must exist before RetrieveTemplateInfo adds fields for them.
      InitList();
      RetrieveTemplateInfo();
      SetTemplateButtonState();
    }
    private void InitList()
    {
      lstTemplates.Columns.Clear();
      lstTemplates.ColumnAdd(Strings.StringGet(ME_NAME, "Name"), 150);                                          // Name
      lstTemplates.ColumnAdd(Strings.StringGet(ME_NAME, "Description"), 150);                                   // Description
      lstTemplates.ColumnAdd(Strings.StringGet(ME_NAME, "Active"), 80);                                         // Active
      lstTemplates.ColumnAdd(Strings.StringGet(ME_NAME, "Userdefined"), 80);                                    // UserDefined
    }
    private void Localize()
    {
      this.Text = Strings.ControlStringGet(ME_NAME, "Copyfromtemplate", this, Ops.Default);                     // Copy From Template
      cmdView.Text = Strings.ControlStringGet(ME_NAME, "View", cmdView);                                        // View
      cmdMerge.Text = Strings.ControlStringGet(ME_NAME, "Merge", cmdMerge);                                     // Merge
      cmdOverwrite.Text = Strings.ControlStringGet(ME_NAME, "Overwrite", cmdOverwrite);                         // Overwrite
      cmdCancel.Text = Strings.ControlStringGet(ME_NAME, "Cancel", cmdCancel);                                  // Cancel
      lblDescription.Text = Strings.ControlStringGet(ME_NAME, "Description", lblDescription, Ops.Label);
      lblObjectName.Text = Strings.ControlStringGet(ME_NAME, "Name", lblObjectName, Ops.Label);
    }
    private void frmCopySystemTemplate_KeyUp(object sender, KeyEventArgs e)
    {
      // Passes this dialog's help context to the shared key handling.
      CaptureAppKeys(sender, e, ContextIDs.CO_COPYSYSTEMTEMPL);
    }
    #endregion
    #endregion
  }
}
