using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DG.Controls;
using DG.Controls.CustomLists;
using DG.Resources;
using static DG.Utils.UI.HelpSystem;

namespace eadmin
{
  internal partial class frmCopySystemTemplate
  {
    private System.ComponentModel.IContainer components;
    public System.Windows.Forms.ToolTip ToolTip1;
    public DGButton cmdView;
    public DGButton cmdMerge;
    public DGButton cmdOverwrite;
    public DGButton cmdCancel;
    public CustomList lstTemplates;
    public DGLabel lblDescription;
    public DGLabel lblObjectName;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

    #region Windows Form Designer generated code
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      // Tool Tip
      ComponentResourceManager resources = new ComponentResourceManager(typeof(frmCopySystemTemplate));
      this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);

      this.cmdView = new DGButton();
      this.cmdMerge = new DGButton();
      this.cmdOverwrite = new DGButton();
      this.cmdCancel = new DGButton();
      this.lstTemplates = new CustomList();
      this.lblDescription = new DGLabel();
      this.lblObjectName = new DGLabel();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmdView
      // 
      this.cmdView.AutoSize = true;
      this.cmdView.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.cmdView.BackColor = SystemColors.Control;
      this.cmdView.Cursor = Cursors.Default;
      this.cmdView.FlatStyle = FlatStyle.System;
      this.cmdView.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.cmdView.ForeColor = SystemColors.ControlText;
      this.cmdView.Location = new Point(157, 361);
      this.cmdView.Margin = new Padding(6, 15, 0, 0);
      this.cmdView.MaximumSize = new Size(0, 24);
      this.cmdView.MinimumSize = new Size(70, 24);
      this.cmdView.Name = "cmdView";
      this.cmdView.RightToLeft = RightToLeft.No;
      this.cmdView.RightToView = 0;
      this.cmdView.Size = new Size(70, 24);
      this.cmdView.TabIndex = 3;
      this.cmdView.Text = "[View]";
      this.cmdView.UseVisualStyleBackColor = false;
      this.cmdView.Click += new System.EventHandler(this.cmdView_Click);
      // 
      // cmdMerge
      // 
      this.cmdMerge.AutoSize = true;
      this.cmdMerge.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.cmdMerge.BackColor = SystemColors.Control;
      this.cmdMerge.Cursor = Cursors.Default;
      this.cmdMerge.FlatStyle = FlatStyle.System;
      this.cmdMerge.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.cmdMerge.ForeColor = SystemColors.ControlText;
      this.cmdMerge.Location = new Point(316, 361);
      this.cmdMerge.Margin = new Padding(6, 15, 0, 0);
      this.cmdMerge.MaximumSize = new Size(0, 24);
      this.cmdMerge.MinimumSize = new Size(70, 24);
      this.cmdMerge.Name = "cmdMerge";
      this.cmdMerge.RightToLeft = RightToLeft.No;
      this.cmdMerge.RightToView = 0;
      this.cmdMerge.Size = new Size(70, 24);
      this.cmdMerge.TabIndex = 5;
      this.cmdMerge.Text = "[Merge]";
      this.cmdMerge.UseVisualStyleBackColor = false;
      this.cmdMerge.Click += new System.EventHandler(this.cmdMerge_Click);
      // 
      // cmdOverwrite
      // 
      this.cmdOverwrite.AutoSize = true;
      this.cmdOverwrite.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.cmdOverwrite.BackColor = SystemColors.Control;
      this.cmdOverwrite.Cursor = Cursors.Default;
      this.cmdOverwrite.FlatStyle = FlatStyle.System;
      this.cmdOverwrite.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.cmdOverwrite.ForeColor = SystemColors.ControlText;
      this.cmdOverwrite.Location = new Point(233, 361);
      this.cmdOverwrite.Margin = new Padding(6, 15, 0, 0);
      this.cmdOverwrite.MaximumSize = new Size(0, 24);
      this.cmdOverwrite.MinimumSize = new Size(70, 24);
      this.cmdOverwrite.Name = "cmdOverwrite";
      this.cmdOverwrite.RightToLeft = RightToLeft.No;
      this.cmdOverwrite.RightToView = 0;
      this.cmdOverwrite.Size = new Size(77, 24);
      this.cmdOverwrite.TabIndex = 4;
      this.cmdOverwrite.Text = "[Overwrite]";
      this.cmdOverwrite.UseVisualStyleBackColor = false;
      this.cmdOverwrite.Click += new System.EventHandler(this.cmdOverwrite_Click);
      // 
      // cmdCancel
      // 
      this.cmdCancel.AutoSize = true;
      this.cmdCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.cmdCancel.BackColor = SystemColors.Control;
      this.cmdCancel.Cursor = Cursors.Default;
      this.cmdCancel.FlatStyle = FlatStyle.System;
      this.cmdCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.cmdCancel.ForeColor = SystemColors.ControlText;
      this.cmdCancel.Location = new Point(392, 361);
      this.cmdCancel.Margin = new Padding(6, 15, 0, 0);
      this.cmdCancel.MaximumSize = new Size(0, 24);
      this.cmdCancel.MinimumSize = new Size(70, 24);
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.RightToLeft = RightToLeft.No;
      this.cmdCancel.RightToView = 0;
      this.cmdCancel.Size = new Size(70, 24);
      this.cmdCancel.TabIndex = 6;
      this.cmdCancel.Text = "[Cancel]";
      this.cmdCancel.UseVisualStyleBackColor = false;
      this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
      // 
      // lstTemplates
      // 
      this.lstTemplates.AllowColumnReorder = true;
      this.lstTemplates.AllowSorting = true;
      this.lstTemplates.BackColor = SystemColors.Window;
      this.lstTemplates.CheckBoxes = false;
      this.lstTemplates.CheckColumnText = "";
      this.tableLayoutPanel1.SetColumnSpan(this.lstTemplates, 5);
      this.lstTemplates.Dock = DockStyle.Fill;
      this.lstTemplates.EnableSorting = true;
      this.lstTemplates.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.lstTemplates.ForeColor = SystemColors.WindowText;
      this.lstTemplates.HideColumnHeaders = false;
      this.lstTemplates.LinePad = 2;
      this.lstTemplates.Location = new Point(0, 44);
      this.lstTemplates.Margin = new Padding(0);
      this.lstTemplates.MultiSelect = true;
      this.lstTemplates.Name = "lstTemplates";
      this.lstTemplates.ReadOnly = false;
      this.lstTemplates.RightToView = 0;
      this.lstTemplates.Size = new Size(462, 302);
      this.lstTemplates.Sorting = DG.Controls.CustomLists.enmSortDirection.Ascending;
      this.lstTemplates.SortKey = -1;
      this.lstTemplates.TabIndex = 2;
      this.lstTemplates.VirtualListSize = 0;
      this.lstTemplates.SelectedIndexChanged += new System.EventHandler(this.lstTemplates_SelectedIndexChanged);
      this.lstTemplates.Click += new System.EventHandler(this.lstTemplates_Click);
      this.lstTemplates.DoubleClick += new System.EventHandler(this.lstTemplates_DblClick);
      // 
      // lblDescription
      // 
      this.lblDescription.BackColor = SystemColors.Control;
      this.tableLayoutPanel1.SetColumnSpan(this.lblDescription, 5);
      this.lblDescription.Cursor = Cursors.Default;
      this.lblDescription.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.lblDescription.ForeColor = SystemColors.ControlText;
      this.lblDescription.Location = new Point(0, 27);
      this.lblDescription.Margin = new Padding(0);
      this.lblDescription.Name = "lblDescription";
      this.lblDescription.Padding = new Padding(0, 0, 6, 0);
      this.lblDescription.Required = false;
      this.lblDescription.ReserveSpace = true;
      this.lblDescription.RightToLeft = RightToLeft.No;
      this.lblDescription.RightToModify = 0;
      this.lblDescription.RightToView = 0;
      this.lblDescription.Size = new Size(449, 17);
      this.lblDescription.TabIndex = 1;
      this.lblDescription.Text = "[Description]";
      this.lblDescription.WordWrapWidth = 0;
      // 
      // lblObjectName
      // 
      this.lblObjectName.BackColor = SystemColors.Control;
      this.tableLayoutPanel1.SetColumnSpan(this.lblObjectName, 5);
      this.lblObjectName.Cursor = Cursors.Default;
      this.lblObjectName.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      this.lblObjectName.ForeColor = SystemColors.ControlText;
      this.lblObjectName.Location = new Point(0, 0);
      this.lblObjectName.Margin = new Padding(0, 0, 0, 10);
      this.lblObjectName.Name = "lblObjectName";
      this.lblObjectName.Padding = new Padding(0, 0, 6, 0);
      this.lblObjectName.Required = false;
      this.lblObjectName.ReserveSpace = true;
      this.lblObjectName.RightToLeft = RightToLeft.No;
      this.lblObjectName.RightToModify = 0;
      this.lblObjectName.RightToView = 0;
      this.lblObjectName.Size = new Size(449, 17);
      this.lblObjectName.TabIndex = 0;
      this.lblObjectName.Text = "[ObjectName]";
      this.lblObjectName.WordWrapWidth = 0;
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 5;
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanel1.Controls.Add(this.cmdCancel, 4, 3);
      this.tableLayoutPanel1.Controls.Add(this.lstTemplates, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.cmdView, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.lblDescription, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.cmdMerge, 3, 3);
      this.tableLayoutPanel1.Controls.Add(this.lblObjectName, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.cmdOverwrite, 2, 3);
      this.tableLayoutPanel1.Location = new Point(10, 20);
      this.tableLayoutPanel1.Margin = new Padding(0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 4;
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel1.Size = new Size(462, 385);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // frmCopySystemTemplate
      // 
      this.AutoScaleBaseSize = new Size(5, 14);
      this.AutoSize = true;
      this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.BackColor = SystemColors.Control;
      this.ClientSize = new Size(501, 441);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Cursor = Cursors.Default;
      this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.Location = new Point(3, 22);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = ME_NAME;
      this.Padding = new Padding(10, 20, 10, 10);
      this.RightToLeft = RightToLeft.No;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "[Copy From Template]";
      this.KeyUp += new KeyEventHandler(frmCopySystemTemplate_KeyUp);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
