/*
 * Shows a modal WinForms dialog that loads the saved item catalog import settings into its
 * controls, checks the user's choices and exposes them as read-only properties. The constructor
 * keeps the options object and builds the controls. When the form loads, the Load handler copies
 * each saved value into its control, fills the two enum lists itself and passes the five lookup
 * lists to DatabaseHelper. btnOK_Click gathers every missing or invalid entry into one message and
 * closes with OK only when there are none. The caller should read the properties only after
 * ShowDialog returns OK, because several of them cast the selected combo entry and throw when
 * nothing is selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DG.Utils.DataAccess;
using DG.Utils.UI;

namespace eaAddIns.ItemCatalogImport
{
  /// <summary>
  /// Modal options dialog for the item catalog import. It shows the values from an
  /// ItemCatalogImportOptions, and the caller reads the user's choices back through the properties
  /// below.
  /// </summary>
  public class frmItemCategoryImportOptions : Form
  {
    #region Constants
    /// <summary>
    /// Used only as the caption of the validation message box in btnOK_Click; the window caption
    /// comes from Text in InitializeComponent.
    /// </summary>
    private const string ME_TITLE = "Item Catalog Import Options";
    #endregion

    #region Declarations
    /// <summary>
    /// Only the Load handler reads this. The dialog never writes back to it, so a caller that wants
    /// to keep the choices must copy them from the properties.
    /// </summary>
    private ItemCatalogImportOptions _options;

    /// <summary>
    /// InitializeComponent never assigns this, so it stays null and Dispose goes straight to
    /// base.Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.CheckBox chkUseBestCost;
    private System.Windows.Forms.TextBox txtPricePlans;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.TabPage tabSPROptions;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.TabPage tabEAutomateOptions;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ComboBox cbDealerProgram;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.CheckBox chkUseStreetPrice;
    private System.Windows.Forms.ComboBox cbOutcostGroup;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.ComboBox cbItemCategory;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.ComboBox cbInventoryCode;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.ComboBox cbSalesCode;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.ComboBox cbSPRVendorNumber;
    private System.Windows.Forms.TextBox txtStatisticsFolder;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Button btnBrowse;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.RadioButton rdoItemNumberUnbutted;
    private System.Windows.Forms.RadioButton rdoItemNumberButted;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.RadioButton rdoVendorNumberUnbutted;
    private System.Windows.Forms.RadioButton rdoVendorNumberButted;
    private System.Windows.Forms.CheckBox chkVendorNumberHasPrefix;
    private System.Windows.Forms.CheckBox chkItemNumberHasPrefix;
    private System.Windows.Forms.ComboBox cbSalesPromo;
    private System.Windows.Forms.Label label10;
    #endregion

    #region Constructors

    /// <summary>
    /// The options object must not be null: nothing reads it here, but the Load handler reads it
    /// for every control, so a null would throw only when the dialog is shown.
    /// </summary>
    public frmItemCategoryImportOptions(ItemCatalogImportOptions options)
    {
      _options = options;
      InitializeComponent();
    }
    #endregion

    #region Properties

    public bool UsePrefixForItemNumber
    {
      get
      {
        return chkItemNumberHasPrefix.Checked;
      }
    }

    public bool UsePrefixForVendorNumber
    {
      get
      {
        return chkVendorNumberHasPrefix.Checked;
      }
    }

    /// <summary>
    /// Reports only the compressed button. Load checks exactly one button of the pair, so false
    /// here means the normal stock number button is selected.
    /// </summary>
    public bool UseButtedStockNumberForItemNumber
    {
      get
      {
        return rdoItemNumberButted.Checked;
      }
    }

    public bool UseButtedStockNumberForVendorNumber
    {
      get
      {
        return rdoVendorNumberButted.Checked;
      }
    }

    public bool UseBestCost
    {
      get
      {
        return chkUseBestCost.Checked;
      }
    }

    /// <summary>
    /// After an OK result this named an existing directory when btnOK_Click checked it; the text is
    /// returned as typed, not normalised.
    /// </summary>
    public string FolderForStatistcsReport
    {
      get
      {
        return txtStatisticsFolder.Text;
      }
    }

    /// <summary>
    /// The text is returned as typed, including line breaks from the multiline box; the label tells
    /// users that * means all plans.
    /// </summary>
    public string PricePlansToProcess
    {
      get
      {
        return txtPricePlans.Text;
      }
    }

    /// <summary>
    /// Read this only after the dialog returned OK. With no selection SelectedItem is null, and
    /// unboxing null to the enum throws.
    /// </summary>
    public SPR_ProgramType SPRProgramType
    {
      get
      {
        return (SPR_ProgramType)cbDealerProgram.SelectedItem;
      }
    }

    /// <summary>
    /// The list holds boxed SPR_SalesPromoLevel values added by PopulateSPRPromoLevels, so the
    /// unboxing cast matches the stored type whenever an entry is selected.
    /// </summary>
    public SPR_SalesPromoLevel SPRSalesPromoLevel
    {
      get
      {
        return (SPR_SalesPromoLevel)cbSalesPromo.SelectedItem;
      }
    }

    public bool SPRUseStreetPrice
    {
      get
      {
        return chkUseStreetPrice.Checked;
      }
    }

    /// <summary>
    /// Like the ID properties below, this throws on a null SelectedItem, which btnOK_Click rules
    /// out before closing with OK.
    /// </summary>
    public string SPRVendorNumber
    {
      get
      {
        return ((ItemCategoryImportComboEntry)cbSPRVendorNumber.SelectedItem).Text;
      }
    }

    /// <summary>
    /// Relies on DatabaseHelper filling the list with ItemCategoryImportComboEntry objects; an item
    /// of any other type makes the cast throw InvalidCastException.
    /// </summary>
    public int EAOutcostGroupID
    {
      get
      {
        return ((ItemCategoryImportComboEntry)cbOutcostGroup.SelectedItem).ID;
      }
    }

    public int EAItemCategoryID
    {
      get
      {
        return ((ItemCategoryImportComboEntry)cbItemCategory.SelectedItem).ID;
      }
    }

    public int EAInventoryCodeID
    {
      get
      {
        return ((ItemCategoryImportComboEntry)cbInventoryCode.SelectedItem).ID;
      }
    }

    public int EASalesCodeID
    {
      get
      {
        return ((ItemCategoryImportComboEntry)cbSalesCode.SelectedItem).ID;
      }
    }
    #endregion

    #region Event Handlers

    private void frmItemCategoryImportOptions_Load(object sender, EventArgs e)
    {
      chkItemNumberHasPrefix.Checked = _options.UsePrefixForItemNumber;
      chkVendorNumberHasPrefix.Checked = _options.UsePrefixForVendorNumber;
      // Each radio pair is set explicitly so exactly one of the two is checked, even if the
      // designer left both unchecked.
      rdoItemNumberButted.Checked = _options.UseButtedStockNumberForItemNumber;
      rdoItemNumberUnbutted.Checked = !_options.UseButtedStockNumberForItemNumber;
      rdoVendorNumberButted.Checked = _options.UseButtedStockNumberForVendorNumber;
      rdoVendorNumberUnbutted.Checked = !_options.UseButtedStockNumberForVendorNumber;
      chkUseBestCost.Checked = _options.UseBestCostAvailable;
      txtStatisticsFolder.Text = _options.StatisticsReportFolder;
      txtPricePlans.Text = _options.PricePlansToInclude;
      // Both enum lists are built from the enum at load time, so a value added to either enum
      // shows up without designer changes.
      PopulateDealerProgram();
      PopulateSPRPromoLevels();
      chkUseStreetPrice.Checked = _options.UseStreetPrice;
      // If a helper leaves its combo with no selection, btnOK_Click reports that box, so the
      // dialog cannot close with OK and the ID properties never meet a null item.
      DatabaseHelper.PopulateItemVendorCB(cbSPRVendorNumber, _options.SPRVendorNumber);
      DatabaseHelper.PopulateOutcostGroupCB(cbOutcostGroup, _options.OutcostGroupID);
      DatabaseHelper.PopulateItemCategoryCB(cbItemCategory, _options.ItemCategoryID);
      DatabaseHelper.PopulateInventoryCodeCB(cbInventoryCode, _options.InventoryCodeID);
      DatabaseHelper.PopulateSalesCodeCB(cbSalesCode, _options.SalesCodeID);

      // The prefix boxes still show the saved setting but cannot be changed, so the prefix
      // properties always return the loaded value.
      chkItemNumberHasPrefix.Enabled = false;
      chkVendorNumberHasPrefix.Enabled = false;
    }

    /// <summary>
    /// The enum value is used as the list index. This selects the right entry only while the
    /// SPR_ProgramType values run 0, 1, 2 and so on in the order Enum.GetValues returns them.
    /// </summary>
    private void PopulateDealerProgram()
    {
      // Starting at -1 leaves nothing selected when the saved program matches no value, and
      // btnOK_Click then reports it.
      int selectedIndex = -1;
      // Clearing first keeps the list from doubling if this runs more than once.
      cbDealerProgram.Items.Clear();

      // The int loop variable unboxes each boxed enum value to its underlying number, which works
      // only while the enum's underlying type is int.
      foreach (int programValue in Enum.GetValues(typeof(SPR_ProgramType)))
      {
        cbDealerProgram.Items.Add((SPR_ProgramType)programValue);
        // Example: with values 0, 1 and 2 and a saved ProgramType of 1, the loop adds three items
        // and selectedIndex becomes 1, the second entry.
        if ((int)_options.ProgramType == programValue)
        {
          selectedIndex = programValue;
        }
      }

      cbDealerProgram.SelectedIndex = selectedIndex;
    }

    /// <summary>
    /// Like PopulateDealerProgram, this relies on the enum values matching their list positions.
    /// </summary>
    private void PopulateSPRPromoLevels()
    {
      // Unlike the dealer program, an unmatched saved level falls back to the first entry, so this
      // box is never left empty.
      int selectedIndex = 0;
      cbSalesPromo.Items.Clear();

      foreach (int promoValue in Enum.GetValues(typeof(SPR_SalesPromoLevel)))
      {
        cbSalesPromo.Items.Add((SPR_SalesPromoLevel)promoValue);
        // Example: if the saved level's number equals no value, selectedIndex stays 0 and the
        // first level is shown.
        if ((int)_options.SalesPromoLevel == promoValue)
        {
          selectedIndex = promoValue;
        }
      }

      cbSalesPromo.SelectedIndex = selectedIndex;
    }

    private void btnBrowse_Click(object sender, System.EventArgs e)
    {
      FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
      folderBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;

      // Only an OK result replaces the text, so cancelling the browser keeps whatever was typed or
      // loaded.
      if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
      {
        txtStatisticsFolder.Text = folderBrowserDialog.SelectedPath;
      }
    }

    /// <summary>
    /// Errors are collected so that all of them appear in one message. DialogResult is set only
    /// when the list is empty, so any error keeps the dialog open.
    /// </summary>
    private void btnOK_Click(object sender, System.EventArgs e)
    {
      // Each error begins with a line break, so every message sits on its own line in the box.
      StringBuilder listOfErrors = new StringBuilder();

      if (txtStatisticsFolder.Text.Length == 0)
      {
        listOfErrors.Append(Environment.NewLine);
        listOfErrors.Append("\tYou must specify a folder for the statistics report!");
      }
      else //Can't skip below if because the path can exists but not to the final folder!!!
      {
        // Directory.Exists returns false rather than throwing for a malformed path, so a bad entry
        // ends up here too.
        if (!Directory.Exists(txtStatisticsFolder.Text))
        {
          listOfErrors.Append(Environment.NewLine);
          listOfErrors.Append("\tYou must specify a valid folder for the statistics report: specified folder not found!");
        }
      }

      // Only empty text is rejected; spaces or a lone line break from the multiline box count as
      // an entry.
      if (txtPricePlans.Text.Length == 0)
      {
        listOfErrors.Append(Environment.NewLine);
        listOfErrors.Append("\tYou must specify the price plans to be processed!");
      }

      // These selection checks cover every combo that a property casts, so after an OK result none
      // of those casts meets a null item.
      if (cbDealerProgram.SelectedIndex == -1)
      {
        listOfErrors.Append(Environment.NewLine);
        listOfErrors.Append("You must select an SPR dealer program!");
      }

      if (cbSalesPromo.SelectedIndex == -1)
      {
        listOfErrors.Append(Environment.NewLine);
        listOfErrors.Append("You must select an SPR sales promotion level!");
      }

      if (cbSPRVendorNumber.SelectedIndex == -1)
      {
        listOfErrors.Append(Environment.NewLine);
        listOfErrors.Append("You must supply a valid SPR vendor number!");
      }

      if (cbOutcostGroup.SelectedIndex == -1)
      {
        listOfErrors.Append(Environment.NewLine);
        listOfErrors.Append("You must select an e-automate out cost group!");
      }

      if (cbItemCategory.SelectedIndex == -1)
      {
        listOfErrors.Append(Environment.NewLine);
        listOfErrors.Append("You must select an e-automate item category!");
      }

      if (cbInventoryCode.SelectedIndex == -1)
      {
        listOfErrors.Append(Environment.NewLine);
        listOfErrors.Append("You must select an e-automate inventory code!");
      }

      if (cbSalesCode.SelectedIndex == -1)
      {
        listOfErrors.Append(Environment.NewLine);
        listOfErrors.Append("You must select an e-automate sales code!");
      }

      // Example: an empty folder box and no item category give two lines in one box, and the
      // dialog stays open so both can be corrected.
      if (listOfErrors.Length > 0)
      {
        DG.Utils.UI.DGMessagebox.Show
          (listOfErrors.ToString(),
          ME_TITLE,
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
      }
      else
      {
        // Setting DialogResult on a form shown with ShowDialog already ends the modal loop; Close
        // makes the exit explicit.
        DialogResult = DialogResult.OK;
        Close();
      }
    }

    /// <summary>
    /// The designer also gives this button DialogResult.Cancel and makes it the form's
    /// CancelButton, so Escape closes the dialog the same way.
    /// </summary>
    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }
    /// <summary>
    /// KeyPreview is on, so keys pressed in any child control reach this handler as well.
    /// </summary>
    private void frmItemCatalogImportOptions_KeyUp(object sender, KeyEventArgs e)
    {
      HelpSystem.CaptureAppKeys(sender, e, HelpSystem.ContextIDs.INVEN_UTL_ITM_CATALOG_IMP);
    }
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// A form shown with ShowDialog is not disposed when it closes, so the caller must dispose it.
    /// That is also why the properties can still be read after the dialog returns.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every control, wires the Load and KeyUp handlers and makes btnOK the AcceptButton,
    /// so Enter runs the same validation. Because txtPricePlans is multiline without AcceptsReturn,
    /// Enter in that box presses OK instead of adding a line. SuspendLayout and ResumeLayout batch
    /// the layout work while the children are added.
    /// </summary>
    private void InitializeComponent()
    {
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.chkVendorNumberHasPrefix = new System.Windows.Forms.CheckBox();
      this.rdoVendorNumberUnbutted = new System.Windows.Forms.RadioButton();
      this.rdoVendorNumberButted = new System.Windows.Forms.RadioButton();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.chkItemNumberHasPrefix = new System.Windows.Forms.CheckBox();
      this.rdoItemNumberUnbutted = new System.Windows.Forms.RadioButton();
      this.rdoItemNumberButted = new System.Windows.Forms.RadioButton();
      this.btnBrowse = new System.Windows.Forms.Button();
      this.txtStatisticsFolder = new System.Windows.Forms.TextBox();
      this.label11 = new System.Windows.Forms.Label();
      this.txtPricePlans = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.chkUseBestCost = new System.Windows.Forms.CheckBox();
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tabSPROptions = new System.Windows.Forms.TabPage();
      this.cbSalesPromo = new System.Windows.Forms.ComboBox();
      this.label10 = new System.Windows.Forms.Label();
      this.cbSPRVendorNumber = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.cbDealerProgram = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.chkUseStreetPrice = new System.Windows.Forms.CheckBox();
      this.tabEAutomateOptions = new System.Windows.Forms.TabPage();
      this.cbSalesCode = new System.Windows.Forms.ComboBox();
      this.label9 = new System.Windows.Forms.Label();
      this.cbInventoryCode = new System.Windows.Forms.ComboBox();
      this.label8 = new System.Windows.Forms.Label();
      this.cbItemCategory = new System.Windows.Forms.ComboBox();
      this.label7 = new System.Windows.Forms.Label();
      this.cbOutcostGroup = new System.Windows.Forms.ComboBox();
      this.label6 = new System.Windows.Forms.Label();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.groupBox1.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.tabControl1.SuspendLayout();
      this.tabSPROptions.SuspendLayout();
      this.tabEAutomateOptions.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBox1.Controls.Add(this.groupBox3);
      this.groupBox1.Controls.Add(this.groupBox2);
      this.groupBox1.Controls.Add(this.btnBrowse);
      this.groupBox1.Controls.Add(this.txtStatisticsFolder);
      this.groupBox1.Controls.Add(this.label11);
      this.groupBox1.Controls.Add(this.txtPricePlans);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.chkUseBestCost);
      this.groupBox1.Location = new System.Drawing.Point(13, 13);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(690, 239);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Common Options";
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.chkVendorNumberHasPrefix);
      this.groupBox3.Controls.Add(this.rdoVendorNumberUnbutted);
      this.groupBox3.Controls.Add(this.rdoVendorNumberButted);
      this.groupBox3.Location = new System.Drawing.Point(492, 19);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(185, 99);
      this.groupBox3.TabIndex = 3;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "Vendor Number";
      // 
      // chkVendorNumberHasPrefix
      // 
      this.chkVendorNumberHasPrefix.AutoSize = true;
      this.chkVendorNumberHasPrefix.Location = new System.Drawing.Point(18, 21);
      this.chkVendorNumberHasPrefix.Name = "chkVendorNumberHasPrefix";
      this.chkVendorNumberHasPrefix.Size = new System.Drawing.Size(89, 17);
      this.chkVendorNumberHasPrefix.TabIndex = 0;
      this.chkVendorNumberHasPrefix.Text = "Include prefix";
      this.chkVendorNumberHasPrefix.UseVisualStyleBackColor = true;
      // 
      // rdoVendorNumberUnbutted
      // 
      this.rdoVendorNumberUnbutted.AutoSize = true;
      this.rdoVendorNumberUnbutted.Location = new System.Drawing.Point(18, 67);
      this.rdoVendorNumberUnbutted.Name = "rdoVendorNumberUnbutted";
      this.rdoVendorNumberUnbutted.Size = new System.Drawing.Size(145, 17);
      this.rdoVendorNumberUnbutted.TabIndex = 2;
      this.rdoVendorNumberUnbutted.TabStop = true;
      this.rdoVendorNumberUnbutted.Text = "Use normal stock number";
      this.rdoVendorNumberUnbutted.UseVisualStyleBackColor = true;
      // 
      // rdoVendorNumberButted
      // 
      this.rdoVendorNumberButted.AutoSize = true;
      this.rdoVendorNumberButted.Location = new System.Drawing.Point(18, 44);
      this.rdoVendorNumberButted.Name = "rdoVendorNumberButted";
      this.rdoVendorNumberButted.Size = new System.Drawing.Size(168, 17);
      this.rdoVendorNumberButted.TabIndex = 1;
      this.rdoVendorNumberButted.TabStop = true;
      this.rdoVendorNumberButted.Text = "Usecompressed stock number";
      this.rdoVendorNumberButted.UseVisualStyleBackColor = true;
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.chkItemNumberHasPrefix);
      this.groupBox2.Controls.Add(this.rdoItemNumberUnbutted);
      this.groupBox2.Controls.Add(this.rdoItemNumberButted);
      this.groupBox2.Location = new System.Drawing.Point(301, 19);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(185, 99);
      this.groupBox2.TabIndex = 2;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Item Number";
      // 
      // chkItemNumberHasPrefix
      // 
      this.chkItemNumberHasPrefix.AutoSize = true;
      this.chkItemNumberHasPrefix.Location = new System.Drawing.Point(16, 21);
      this.chkItemNumberHasPrefix.Name = "chkItemNumberHasPrefix";
      this.chkItemNumberHasPrefix.Size = new System.Drawing.Size(89, 17);
      this.chkItemNumberHasPrefix.TabIndex = 0;
      this.chkItemNumberHasPrefix.Text = "Include prefix";
      this.chkItemNumberHasPrefix.UseVisualStyleBackColor = true;
      // 
      // rdoItemNumberUnbutted
      // 
      this.rdoItemNumberUnbutted.AutoSize = true;
      this.rdoItemNumberUnbutted.Location = new System.Drawing.Point(16, 67);
      this.rdoItemNumberUnbutted.Name = "rdoItemNumberUnbutted";
      this.rdoItemNumberUnbutted.Size = new System.Drawing.Size(146, 17);
      this.rdoItemNumberUnbutted.TabIndex = 2;
      this.rdoItemNumberUnbutted.TabStop = true;
      this.rdoItemNumberUnbutted.Text = "Use natural stock number";
      this.rdoItemNumberUnbutted.UseVisualStyleBackColor = true;
      // 
      // rdoItemNumberButted
      // 
      this.rdoItemNumberButted.AutoSize = true;
      this.rdoItemNumberButted.Location = new System.Drawing.Point(16, 44);
      this.rdoItemNumberButted.Name = "rdoItemNumberButted";
      this.rdoItemNumberButted.Size = new System.Drawing.Size(171, 17);
      this.rdoItemNumberButted.TabIndex = 1;
      this.rdoItemNumberButted.TabStop = true;
      this.rdoItemNumberButted.Text = "Use compressed stock number";
      this.rdoItemNumberButted.UseVisualStyleBackColor = true;
      // 
      // btnBrowse
      // 
      this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnBrowse.Location = new System.Drawing.Point(605, 146);
      this.btnBrowse.Name = "btnBrowse";
      this.btnBrowse.Size = new System.Drawing.Size(75, 23);
      this.btnBrowse.TabIndex = 6;
      this.btnBrowse.Text = "&Browse";
      this.btnBrowse.UseVisualStyleBackColor = true;
      this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
      // 
      // txtStatisticsFolder
      // 
      this.txtStatisticsFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.txtStatisticsFolder.Location = new System.Drawing.Point(125, 128);
      this.txtStatisticsFolder.Name = "txtStatisticsFolder";
      this.txtStatisticsFolder.Size = new System.Drawing.Size(556, 20);
      this.txtStatisticsFolder.TabIndex = 5;
      // 
      // label11
      // 
      this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.label11.Location = new System.Drawing.Point(4, 128);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(114, 41);
      this.label11.TabIndex = 4;
      this.label11.Text = "Folder for statistics reports";
      // 
      // txtPricePlans
      // 
      this.txtPricePlans.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.txtPricePlans.Location = new System.Drawing.Point(125, 176);
      this.txtPricePlans.Multiline = true;
      this.txtPricePlans.Name = "txtPricePlans";
      this.txtPricePlans.Size = new System.Drawing.Size(556, 41);
      this.txtPricePlans.TabIndex = 8;
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.label1.Location = new System.Drawing.Point(4, 176);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(114, 46);
      this.label1.TabIndex = 7;
      this.label1.Text = "Price plans to process:\r\n(Use * for all)";
      // 
      // chkUseBestCost
      // 
      this.chkUseBestCost.AutoSize = true;
      this.chkUseBestCost.Location = new System.Drawing.Point(120, 40);
      this.chkUseBestCost.Name = "chkUseBestCost";
      this.chkUseBestCost.Size = new System.Drawing.Size(173, 17);
      this.chkUseBestCost.TabIndex = 1;
      this.chkUseBestCost.Text = "Use best cost available for item";
      this.chkUseBestCost.UseVisualStyleBackColor = true;
      // 
      // tabControl1
      // 
      this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tabControl1.Controls.Add(this.tabSPROptions);
      this.tabControl1.Controls.Add(this.tabEAutomateOptions);
      this.tabControl1.Location = new System.Drawing.Point(13, 269);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(690, 268);
      this.tabControl1.TabIndex = 1;
      // 
      // tabSPROptions
      // 
      this.tabSPROptions.Controls.Add(this.cbSalesPromo);
      this.tabSPROptions.Controls.Add(this.label10);
      this.tabSPROptions.Controls.Add(this.cbSPRVendorNumber);
      this.tabSPROptions.Controls.Add(this.label3);
      this.tabSPROptions.Controls.Add(this.cbDealerProgram);
      this.tabSPROptions.Controls.Add(this.label2);
      this.tabSPROptions.Controls.Add(this.chkUseStreetPrice);
      this.tabSPROptions.Location = new System.Drawing.Point(4, 22);
      this.tabSPROptions.Name = "tabSPROptions";
      this.tabSPROptions.Padding = new System.Windows.Forms.Padding(3);
      this.tabSPROptions.Size = new System.Drawing.Size(682, 242);
      this.tabSPROptions.TabIndex = 0;
      this.tabSPROptions.Text = "S.P. Richards";
      this.tabSPROptions.UseVisualStyleBackColor = true;
      // 
      // cbSalesPromo
      // 
      this.cbSalesPromo.FormattingEnabled = true;
      this.cbSalesPromo.Location = new System.Drawing.Point(201, 56);
      this.cbSalesPromo.Name = "cbSalesPromo";
      this.cbSalesPromo.Size = new System.Drawing.Size(121, 21);
      this.cbSalesPromo.TabIndex = 6;
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(113, 59);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(68, 13);
      this.label10.TabIndex = 5;
      this.label10.Text = "Sales promo:";
      // 
      // cbSPRVendorNumber
      // 
      this.cbSPRVendorNumber.FormattingEnabled = true;
      this.cbSPRVendorNumber.Location = new System.Drawing.Point(201, 138);
      this.cbSPRVendorNumber.Name = "cbSPRVendorNumber";
      this.cbSPRVendorNumber.Size = new System.Drawing.Size(121, 21);
      this.cbSPRVendorNumber.TabIndex = 4;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(113, 141);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(82, 13);
      this.label3.TabIndex = 3;
      this.label3.Text = "Vendor number:";
      // 
      // cbDealerProgram
      // 
      this.cbDealerProgram.FormattingEnabled = true;
      this.cbDealerProgram.Location = new System.Drawing.Point(201, 98);
      this.cbDealerProgram.Name = "cbDealerProgram";
      this.cbDealerProgram.Size = new System.Drawing.Size(121, 21);
      this.cbDealerProgram.TabIndex = 2;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(113, 101);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(82, 13);
      this.label2.TabIndex = 1;
      this.label2.Text = "Dealer program:";
      // 
      // chkUseStreetPrice
      // 
      this.chkUseStreetPrice.AutoSize = true;
      this.chkUseStreetPrice.Location = new System.Drawing.Point(116, 24);
      this.chkUseStreetPrice.Name = "chkUseStreetPrice";
      this.chkUseStreetPrice.Size = new System.Drawing.Size(204, 17);
      this.chkUseStreetPrice.TabIndex = 0;
      this.chkUseStreetPrice.Text = "Use street price (instead of plan price)";
      this.chkUseStreetPrice.UseVisualStyleBackColor = true;
      // 
      // tabEAutomateOptions
      // 
      this.tabEAutomateOptions.Controls.Add(this.cbSalesCode);
      this.tabEAutomateOptions.Controls.Add(this.label9);
      this.tabEAutomateOptions.Controls.Add(this.cbInventoryCode);
      this.tabEAutomateOptions.Controls.Add(this.label8);
      this.tabEAutomateOptions.Controls.Add(this.cbItemCategory);
      this.tabEAutomateOptions.Controls.Add(this.label7);
      this.tabEAutomateOptions.Controls.Add(this.cbOutcostGroup);
      this.tabEAutomateOptions.Controls.Add(this.label6);
      this.tabEAutomateOptions.Location = new System.Drawing.Point(4, 22);
      this.tabEAutomateOptions.Name = "tabEAutomateOptions";
      this.tabEAutomateOptions.Size = new System.Drawing.Size(682, 242);
      this.tabEAutomateOptions.TabIndex = 2;
      this.tabEAutomateOptions.Text = "e-automate";
      this.tabEAutomateOptions.UseVisualStyleBackColor = true;
      // 
      // cbSalesCode
      // 
      this.cbSalesCode.FormattingEnabled = true;
      this.cbSalesCode.Location = new System.Drawing.Point(279, 151);
      this.cbSalesCode.Name = "cbSalesCode";
      this.cbSalesCode.Size = new System.Drawing.Size(121, 21);
      this.cbSalesCode.TabIndex = 7;
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(113, 154);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(125, 13);
      this.label9.TabIndex = 6;
      this.label9.Text = "Sales code for new items";
      // 
      // cbInventoryCode
      // 
      this.cbInventoryCode.FormattingEnabled = true;
      this.cbInventoryCode.Location = new System.Drawing.Point(279, 108);
      this.cbInventoryCode.Name = "cbInventoryCode";
      this.cbInventoryCode.Size = new System.Drawing.Size(121, 21);
      this.cbInventoryCode.TabIndex = 5;
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(113, 111);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(143, 13);
      this.label8.TabIndex = 4;
      this.label8.Text = "Inventory code for new items";
      // 
      // cbItemCategory
      // 
      this.cbItemCategory.FormattingEnabled = true;
      this.cbItemCategory.Location = new System.Drawing.Point(279, 65);
      this.cbItemCategory.Name = "cbItemCategory";
      this.cbItemCategory.Size = new System.Drawing.Size(121, 21);
      this.cbItemCategory.TabIndex = 3;
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(113, 68);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(136, 13);
      this.label7.TabIndex = 2;
      this.label7.Text = "Item category for new items";
      // 
      // cbOutcostGroup
      // 
      this.cbOutcostGroup.FormattingEnabled = true;
      this.cbOutcostGroup.Location = new System.Drawing.Point(278, 24);
      this.cbOutcostGroup.Name = "cbOutcostGroup";
      this.cbOutcostGroup.Size = new System.Drawing.Size(121, 21);
      this.cbOutcostGroup.TabIndex = 1;
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(113, 27);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(140, 13);
      this.label6.TabIndex = 0;
      this.label6.Text = "Outcost group for new Items";
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(628, 547);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 3;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.Location = new System.Drawing.Point(547, 547);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.TabIndex = 2;
      this.btnOK.Text = "&OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // frmItemCategoryImportOptions
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(715, 582);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.tabControl1);
      this.Controls.Add(this.groupBox1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmItemCategoryImportOptions";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Item Category Import Options";
      this.Load += new System.EventHandler(this.frmItemCategoryImportOptions_Load);
      this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmItemCatalogImportOptions_KeyUp);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.tabControl1.ResumeLayout(false);
      this.tabSPROptions.ResumeLayout(false);
      this.tabSPROptions.PerformLayout();
      this.tabEAutomateOptions.ResumeLayout(false);
      this.tabEAutomateOptions.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
