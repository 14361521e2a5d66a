/*
 * Lets the user choose a vendor catalog source and up to three catalog files, then runs the import
 * on a worker thread while this form is hidden and a progress window stays responsive. Load fills
 * the source list first, which sets which file rows are shown and whether Import is enabled, and
 * then creates the shared import options. Import checks the file paths, starts the worker and
 * polls it while pumping messages. Afterwards it raises any worker exception on the UI thread,
 * writes and shows the statistics report, and opens the loaded catalog only when the import
 * succeeded.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using DG.Utils;
using DG.Utils.UI;
using DG.Common.Utils;
using DG.Common.Utils.TrackedThreads;
using DG.Exceptions;
using DG.DB;

using DG.Resources;

namespace eaAddIns.ItemCatalogImport
{
	/// <summary>
	/// Dialog that picks a vendor catalog source and up to three catalog files, runs the import on
	/// a worker thread while a progress window is shown, then shows the statistics report and opens
	/// the loaded items.
	/// </summary>
	internal class frmItemCatalogImport : DGFormBase
	{
        /// <summary>
        /// Key passed to the localization calls, and also the form's Name set in
        /// InitializeComponent.
        /// </summary>
        private const string ME_NAME = "frmItemCatalogImport";

        /// <summary>
        /// Caption set in Load and used on every message box this form shows.
        /// </summary>
        private const string ME_TITLE = "Item Catalog Import";

        /// <summary>
        /// Owns designer components such as ToolTip1, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.ToolTip ToolTip1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbCatalogType;
        private System.Windows.Forms.Button btnBrowseCustom;
        private System.Windows.Forms.TextBox txtCustomFile;
        private System.Windows.Forms.Label lblCustomfile;
        private System.Windows.Forms.Button btnBrowseStandard;
        private System.Windows.Forms.TextBox txtStandardFile;
        private System.Windows.Forms.Label lblStandardFile;
        private System.Windows.Forms.Button btnBrowseComplete;
        private System.Windows.Forms.TextBox txtCompleteFile;
        private System.Windows.Forms.Label lblCompleteFile;
        private System.Windows.Forms.Button btnConfigure;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnImport;

        public System.Windows.Forms.Label[] lblReq = new System.Windows.Forms.Label[2];

        /// <summary>
        /// LocalizeCommit runs in the finally block, so it is called even if LocalizeInit throws.
        /// </summary>
        [DebuggerStepThrough()]
        void Localize()
		{
			try {
				Global.LocalizeInit(ME_NAME, this);
			}
			finally {
				Global.LocalizeCommit(this);
			}
		}

        /// <summary>
        /// InitializeComponent must run before Localize, because localization works on the controls
        /// it creates.
        /// </summary>
        public frmItemCatalogImport()
           : base()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

            Localize();
		}

		/// <summary>
		/// Disposes the designer container only on an explicit Dispose, not on finalization, and
		/// then always defers to the base form.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			if (Disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Wires Load, KeyUp, the source combo and the buttons to the handlers below. The "[Title
        /// here]" caption is replaced in Load. KeyPreview lets the form's KeyUp see keys before the
        /// focused control does.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.cbCatalogType = new System.Windows.Forms.ComboBox();
            this.btnBrowseCustom = new System.Windows.Forms.Button();
            this.txtCustomFile = new System.Windows.Forms.TextBox();
            this.lblCustomfile = new System.Windows.Forms.Label();
            this.btnBrowseStandard = new System.Windows.Forms.Button();
            this.txtStandardFile = new System.Windows.Forms.TextBox();
            this.lblStandardFile = new System.Windows.Forms.Label();
            this.btnBrowseComplete = new System.Windows.Forms.Button();
            this.txtCompleteFile = new System.Windows.Forms.TextBox();
            this.lblCompleteFile = new System.Windows.Forms.Label();
            this.btnConfigure = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Catalog source:";
            //
            // cbCatalogType
            //
            this.cbCatalogType.FormattingEnabled = true;
            this.cbCatalogType.Location = new System.Drawing.Point(128, 21);
            this.cbCatalogType.Name = "cbCatalogType";
            this.cbCatalogType.Size = new System.Drawing.Size(155, 21);
            this.cbCatalogType.TabIndex = 1;
            this.cbCatalogType.SelectedIndexChanged += new System.EventHandler(this.cbCatalogType_SelectedIndexChanged);
            //
            // btnBrowseCustom
            //
            this.btnBrowseCustom.Location = new System.Drawing.Point(527, 127);
            this.btnBrowseCustom.Name = "btnBrowseCustom";
            this.btnBrowseCustom.Size = new System.Drawing.Size(75, 23);
            this.btnBrowseCustom.TabIndex = 11;
            this.btnBrowseCustom.Text = "&Browse";
            this.btnBrowseCustom.UseVisualStyleBackColor = true;
            this.btnBrowseCustom.Click += new System.EventHandler(this.btnBrowse_Click);
            //
            // txtCustomFile
            //
            this.txtCustomFile.Location = new System.Drawing.Point(128, 127);
            this.txtCustomFile.Name = "txtCustomFile";
            this.txtCustomFile.Size = new System.Drawing.Size(393, 21);
            this.txtCustomFile.TabIndex = 10;
            //
            // lblCustomfile
            //
            this.lblCustomfile.AutoSize = true;
            this.lblCustomfile.Location = new System.Drawing.Point(15, 130);
            this.lblCustomfile.Name = "lblCustomfile";
            this.lblCustomfile.Size = new System.Drawing.Size(91, 13);
            this.lblCustomfile.TabIndex = 9;
            this.lblCustomfile.Text = "CUSTOM catalog:";
            //
            // btnBrowseStandard
            //
            this.btnBrowseStandard.Location = new System.Drawing.Point(526, 91);
            this.btnBrowseStandard.Name = "btnBrowseStandard";
            this.btnBrowseStandard.Size = new System.Drawing.Size(75, 23);
            this.btnBrowseStandard.TabIndex = 8;
            this.btnBrowseStandard.Text = "&Browse";
            this.btnBrowseStandard.UseVisualStyleBackColor = true;
            this.btnBrowseStandard.Click += new System.EventHandler(this.btnBrowse_Click);
            //
            // txtStandardFile
            //
            this.txtStandardFile.Location = new System.Drawing.Point(127, 91);
            this.txtStandardFile.Name = "txtStandardFile";
            this.txtStandardFile.Size = new System.Drawing.Size(393, 21);
            this.txtStandardFile.TabIndex = 7;
            //
            // lblStandardFile
            //
            this.lblStandardFile.AutoSize = true;
            this.lblStandardFile.Location = new System.Drawing.Point(14, 94);
            this.lblStandardFile.Name = "lblStandardFile";
            this.lblStandardFile.Size = new System.Drawing.Size(103, 13);
            this.lblStandardFile.TabIndex = 6;
            this.lblStandardFile.Text = "STANDARD catalog:";
            //
            // btnBrowseComplete
            //
            this.btnBrowseComplete.Location = new System.Drawing.Point(526, 59);
            this.btnBrowseComplete.Name = "btnBrowseComplete";
            this.btnBrowseComplete.Size = new System.Drawing.Size(75, 23);
            this.btnBrowseComplete.TabIndex = 5;
            this.btnBrowseComplete.Text = "&Browse";
            this.btnBrowseComplete.UseVisualStyleBackColor = true;
            this.btnBrowseComplete.Click += new System.EventHandler(this.btnBrowse_Click);
            //
            // txtCompleteFile
            //
            this.txtCompleteFile.Location = new System.Drawing.Point(127, 59);
            this.txtCompleteFile.Name = "txtCompleteFile";
            this.txtCompleteFile.Size = new System.Drawing.Size(393, 21);
            this.txtCompleteFile.TabIndex = 4;
            //
            // lblCompleteFile
            //
            this.lblCompleteFile.AutoSize = true;
            this.lblCompleteFile.Location = new System.Drawing.Point(14, 62);
            this.lblCompleteFile.Name = "lblCompleteFile";
            this.lblCompleteFile.Size = new System.Drawing.Size(101, 13);
            this.lblCompleteFile.TabIndex = 3;
            this.lblCompleteFile.Text = "COMPLETE catalog:";
            //
            // btnConfigure
            //
            this.btnConfigure.Location = new System.Drawing.Point(527, 13);
            this.btnConfigure.Name = "btnConfigure";
            this.btnConfigure.Size = new System.Drawing.Size(75, 23);
            this.btnConfigure.TabIndex = 2;
            this.btnConfigure.Text = "&Configure";
            this.btnConfigure.UseVisualStyleBackColor = true;
            this.btnConfigure.Click += new System.EventHandler(this.btnConfigure_Click);
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(527, 210);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // btnImport
            //
            this.btnImport.Location = new System.Drawing.Point(446, 210);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 23);
            this.btnImport.TabIndex = 12;
            this.btnImport.Text = "&Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            //
            // frmItemCatalogImport
            //
            this.AcceptButton = this.btnImport;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(621, 246);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnConfigure);
            this.Controls.Add(this.btnBrowseCustom);
            this.Controls.Add(this.txtCustomFile);
            this.Controls.Add(this.lblCustomfile);
            this.Controls.Add(this.btnBrowseStandard);
            this.Controls.Add(this.txtStandardFile);
            this.Controls.Add(this.lblStandardFile);
            this.Controls.Add(this.btnBrowseComplete);
            this.Controls.Add(this.txtCompleteFile);
            this.Controls.Add(this.lblCompleteFile);
            this.Controls.Add(this.cbCatalogType);
            this.Controls.Add(this.label1);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(11, 28);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ME_NAME;
            this.Padding = new System.Windows.Forms.Padding(10, 20, 10, 10);
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[Title here]";
            this.Load += new System.EventHandler(this.frmItemCatalogImport_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmItemCatalogImport_KeyUp);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Start folder for the Browse dialogs: the folder that holds the running executable.
        /// </summary>
        private static string _baseFolder = System.IO.Path.GetDirectoryName(Application.ExecutablePath);

        /// <summary>
        /// Null until Load runs. Configure and Import both read it, so they depend on Load having
        /// run first.
        /// </summary>
        private ItemCatalogImportOptions _options;

        private void frmItemCatalogImport_Load(object sender, System.EventArgs e)
        {
            Text = ME_TITLE;
            PopulateCatalogTypes();
            _options = new ItemCatalogImportOptions(Application.StartupPath);
            try {
                // A failure to load saved options is shown but does not close the form. _options
                // stays constructed either way.
                _options.LoadUserOptions();
            } catch (Exception err) {
                // A failed load is reported with an information icon rather than an error icon,
                // and the saved settings are not applied.
                DGMessagebox.Show(err.Message, ME_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        void PopulateCatalogTypes() 
        {
            // Stays -1, leaving nothing selected, only if no enum value equals SPRichards.
            int defaultIndex = -1;
            cbCatalogType.Items.Clear();
            // The SPRichards enum value is used directly as the list position. That holds only
            // while the enum values run from zero without gaps, in the sorted order GetValues
            // returns them.
            foreach (int val in System.Enum.GetValues(typeof(VendorCatalogType))) {
                cbCatalogType.Items.Add((VendorCatalogType)val);
                if (val == (int)VendorCatalogType.SPRichards) defaultIndex = val;
            }
            // Setting SelectedIndex raises SelectedIndexChanged, which sets the file fields'
            // visibility before _options is created.
            cbCatalogType.SelectedIndex = defaultIndex;
        }

        /// <summary>
        /// Only SPRichards shows the three file rows and enables Import. Every other source hides
        /// them and disables Import.
        /// </summary>
        private void cbCatalogType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var newType = (VendorCatalogType)cbCatalogType.SelectedItem;
            if (newType == VendorCatalogType.SPRichards) 
            {
                lblCompleteFile.Visible = true;
                txtCompleteFile.Visible = true;
                btnBrowseComplete.Visible = true;
                lblStandardFile.Visible = true;
                txtStandardFile.Visible = true;
                btnBrowseStandard.Visible = true;
                lblCustomfile.Visible = true;
                txtCustomFile.Visible = true;
                btnBrowseCustom.Visible = true;
                btnImport.Enabled = true;

            } else {
                lblCompleteFile.Visible = false;
                txtCompleteFile.Visible = false;
                btnBrowseComplete.Visible = false;
                lblStandardFile.Visible = false;
                txtStandardFile.Visible = false;
                btnBrowseStandard.Visible = false;
                lblCustomfile.Visible = false;
                txtCustomFile.Visible = false;
                btnBrowseCustom.Visible = false;
                btnImport.Enabled = false;
            }
        }

        /// <summary>
        /// Opens the editor on the same options object that Import later passes to the importer and
        /// reads the report folder from.
        /// </summary>
        private void btnConfigure_Click(object sender, EventArgs e)
        {
            _options.Edit();
        }

        /// <summary>
        /// Shared by the three Browse buttons and routed by control Name. A renamed button matches
        /// no case, and the chosen path is dropped.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The cast holds because only the three Browse buttons are wired to this handler.
            var button = (Button)sender;
            var dlg = new OpenFileDialog();
            // Each time the dialog starts in the executable's folder, not in the folder picked
            // last.
            dlg.InitialDirectory = _baseFolder;
            dlg.Filter = "All files (*.*)|*.*";
            dlg.Multiselect = false;
            // The same title is used for all three buttons, whichever file row is being filled.
            dlg.Title = "Select SPRichards data file";
            if (dlg.ShowDialog() == DialogResult.OK) 
            {
                switch (button.Name) {
                    case "btnBrowseComplete":
                        txtCompleteFile.Text = dlg.FileName;
                        break;
                    case "btnBrowseStandard":
                        txtStandardFile.Text = dlg.FileName;
                        break;
                    case "btnBrowseCustom":
                        txtCustomFile.Text = dlg.FileName;
                        break;
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The button already carries DialogResult.Cancel. Setting it again here and calling
            // Close ends the dialog the same way when the handler runs.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Empty fields are skipped. Each non-empty path must exist, and each missing one is
        /// reported separately. Returns true when at least one file exists. Example: complete found
        /// and standard missing gives one message, a count of 1, and true.
        /// </summary>
        bool CatalogfilesSpecified() 
        {
            var fileCheckCount = 0;
            // Any text counts as a path here, so a field holding only spaces fails File.Exists and
            // gets a not-found message.
            if (0 < txtCompleteFile.Text.Length) {
                if (System.IO.File.Exists(txtCompleteFile.Text)) {
                    fileCheckCount += 1;
                } else {
                    DGMessagebox.Show("Complete catalog file not found: " + txtCompleteFile.Text, ME_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if (0 < txtStandardFile.Text.Length) {
                if (System.IO.File.Exists(txtStandardFile.Text)) {
                    fileCheckCount += 1;
                } else {
                    DGMessagebox.Show("Standard catalog file not found: " + txtStandardFile.Text, ME_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if (0 < txtCustomFile.Text.Length) {
                if (System.IO.File.Exists(txtCustomFile.Text)) {
                    fileCheckCount += 1;
                } else {
                    DGMessagebox.Show("Custom catalog file not found: " + txtCustomFile.Text, ME_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return 0 < fileCheckCount;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // Read before the file check. Import is enabled only while SPRichards is selected, so
            // this is normally SPRichards.
            var vendorCatalogType = (VendorCatalogType)cbCatalogType.SelectedItem;
            // Import runs when at least one named file exists. A missing one only gets its own
            // message.
            if (CatalogfilesSpecified()) 
            {
                // The progress window receives this form's Location.
                var progressDlg = new frmImportProgress(Location);
                var stats = new ItemCatalogImportStatistics();
                // Stays at this fallback only when the source is not SPRichards.
                var primaryActionText = "Unknown Catalog Import";
                DataSet loadedCatalog = null;

                if (vendorCatalogType == VendorCatalogType.SPRichards) {
                    primaryActionText = "Loading S.P. Richards (Canada) Item Catalog...";
                }

                try
                {
                    Exception threadThrewException = null;
                    TrackedThread thread = null;

                    var startAt = DateTime.Now;
                    // This form stays hidden for the whole import. The finally block always makes
                    // it visible again.
                    Visible = false;
                    // The progress window is shown before the worker starts, so its first updates
                    // have a visible target.
                    progressDlg.SetPrimaryActionAndShow(actionText: primaryActionText);
                    // The finally block always restores the default cursor, even when the import
                    // fails.
                    Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    if (vendorCatalogType == VendorCatalogType.SPRichards) 
                    {
                        // isCanadian is always true here, because this branch is entered only for
                        // SPRichards.
                        var spImport = new SPRichardsCatalog(isCanadian: vendorCatalogType == VendorCatalogType.SPRichards);
                        // The worker never lets an exception escape. It stores it in the captured
                        // variable, which is checked after the thread ends.
                        thread = DBThread.CreateWorkerThread("Vendor Item Catalog Import", 
                            () => 
                            {
                                try {
                                    // All three paths are passed as typed, so blank fields reach
                                    // the importer as empty strings.
                                    spImport.ImportCatalogFiles(txtCompleteFile.Text, txtStandardFile.Text, txtCustomFile.Text, 
                                        options: _options,
                                        statistics: stats, 
                                        progress: (IImportProgress)progressDlg);

                                    // Set only after a successful import. It stays null on
                                    // failure, so the items form is not opened.
                                    loadedCatalog =  spImport.Catalog;
                                }
                                catch (Exception err) 
                                {
                                    threadThrewException = err; // get it up out of the thread
                                }
                            }); 
                    } else {
                        // In this branch no thread is created, so the wait and MarkAsCompleted are
                        // skipped. The report below is still exported and shown.
                        DGMessagebox.Show("Internal: No vendor catalog type selected!", ME_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    if (null != thread) {
                        // Started only after the progress window is up and the closure has
                        // captured stats, progressDlg and the result variables.
                        thread.Start();
                        // Poll in 200 ms waits and pump messages in between. The worker updates
                        // the progress window through Control.Invoke, which blocks until this UI
                        // thread handles it, so a plain blocking join would hang both threads.
                        while (!thread.IsDead(200)) {
                            Application.DoEvents();
                        }

                        // The worker has finished once the loop exits. Clearing the reference
                        // keeps a later check from treating it as still running.
                        thread = null;
                        if (threadThrewException == null) {
                            // Marked only when the worker stored no exception, so a failed run
                            // never reports itself as complete.
                            stats.MarkAsCompleted();
                        } else {
                            // An exception caught on the worker is raised here on the UI thread,
                            // so the outer catch reports it and the statistics report is skipped.
                            throw threadThrewException.ReissuedException();
                        }
                    }

                    // Hidden before the report box appears, so the message is not placed behind
                    // the progress window.
                    progressDlg.Visible = false;
                    // The report is written to the configured statistics folder, and the returned
                    // text is shown to the user.
                    var msg = stats.ExportReport(folderName: _options.StatisticsReportFolder);
                    // Shown with an information icon. Errors take the catch path and never reach
                    // this line.
                    DGMessagebox.Show(msg, ME_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    if (loadedCatalog != null) {
                        // Opens the items form with the loaded DataSet. Its second argument is
                        // passed as null.
                        frmItems.ShowImport(loadedCatalog, null);
                    }
                }
                catch (Exception err)
                {
                    // Exceptions from setup, from the rethrown worker error or from exporting the
                    // report all end here with only their message shown.
                    DGMessagebox.Show(err.Message, ME_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Runs on success and on failure, so the progress window is closed and
                    // disposed before this form is shown again.
                    progressDlg.Close();
                    progressDlg.Dispose();
                    progressDlg = null;
                    // Brings back the form hidden before the import, so the user can choose other
                    // files or cancel.
                    Visible = true;
                    Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        private void frmItemCatalogImport_KeyUp(object sender, KeyEventArgs e)
        {
            // Hands each released key to the help system with the Classes context, so help keys
            // open the matching topic from this form.
            HelpSystem.CaptureAppKeys(sender, e, HelpSystem.ContextIDs.Classes);
        }
	}
}
