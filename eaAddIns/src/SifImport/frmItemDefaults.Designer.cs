namespace eaAddIns.SifImport
{
    partial class frmItemDefaults
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.chkSOQuotes = new DG.Controls.DGCheckBox();
            this.chkSOOrders = new DG.Controls.DGCheckBox();
            this.chkServiceCalls = new DG.Controls.DGCheckBox();
            this.chkPOOrders = new DG.Controls.DGCheckBox();
            this.chkCreateJob = new DG.Controls.DGCheckBox();
            this.chkItemActive = new DG.Controls.DGCheckBox();
            this.chkCopyAdditionalDataToItemNumberON = new DG.Controls.DGCheckBox();
            this.chkCopyAdditionalDataToItemNumberOD = new DG.Controls.DGCheckBox();
            this.chkCopyAdditionalDataToItemDescription = new DG.Controls.DGCheckBox();
            this.chkCreateItemVendor = new DG.Controls.DGCheckBox();
            this.chkPrefixMCOnItem = new DG.Controls.DGCheckBox();
            this.lkupUnit = new DG.Controls.DGLookup();
            this.lblUnit = new DG.Controls.DGLabel();
            this.lkupCategory = new DG.Controls.DGLookup();
            this.lblCategory = new DG.Controls.DGLabel();
            this.lkupInventoryCode = new DG.Controls.DGLookup();
            this.lblInventoryCode = new DG.Controls.DGLabel();
            this.lkupSalesCode = new DG.Controls.DGLookup();
            this.lblSalesCode = new DG.Controls.DGLabel();
            this.lkupOutCostGroup = new DG.Controls.DGLookup();
            this.lblOutCostGroup = new DG.Controls.DGLabel();
            this.lkupSalesRep = new DG.Controls.DGLookup();
            this.lblSalesRep = new DG.Controls.DGLabel();
            this.lkupSOOrderType = new DG.Controls.DGLookup();
            this.lblSOOrderType = new DG.Controls.DGLabel();
            this.chkProbDescToSORemarks = new DG.Controls.DGCheckBox();
            this.chkCopyAdditionalDataToSOItemDescription = new DG.Controls.DGCheckBox();
            this.chkCopyAdditionalDataToSORemarks = new DG.Controls.DGCheckBox();
            this.chkCopyTagLinesToSORemarks = new DG.Controls.DGCheckBox();
            this.chkOverrideOutCost = new DG.Controls.DGCheckBox();
            this.chkRunAdditionalProcs = new DG.Controls.DGCheckBox();
            this.chkAssignWONumAsSONum = new DG.Controls.DGCheckBox();
            this.chkProbDescToServiceCallRemarks = new DG.Controls.DGCheckBox();
            this.lkupTechnician = new DG.Controls.DGLookup();
            this.lblTechnician = new DG.Controls.DGLabel();
            this.lkupPriority = new DG.Controls.DGLookup();
            this.lblPriority = new DG.Controls.DGLabel();
            this.lkupCallType = new DG.Controls.DGLookup();
            this.lblCallType = new DG.Controls.DGLabel();
            this.lkupOnHoldCode = new DG.Controls.DGLookup();
            this.lblOnHoldCode = new DG.Controls.DGLabel();
            this.txtUnknownEquipDesc = new DG.Controls.DGTextbox();
            this.lblUnknownEquipDesc = new DG.Controls.DGLabel();
            this.txtProblemDescription = new DG.Controls.DGTextbox();
            this.lblProblemDescription = new DG.Controls.DGLabel();
            this.lkupPOBranch = new DG.Controls.DGLookup();
            this.lblPOBranch = new DG.Controls.DGLabel();
            this.lkupPOStatus = new DG.Controls.DGLookup();
            this.lblPOStatus = new DG.Controls.DGLabel();
            this.chkPutSalesRepOnPOMessage = new DG.Controls.DGCheckBox();
            this.chkPutCustomerOnPOMessage = new DG.Controls.DGCheckBox();
            this.chkProbDescToPORemarks = new DG.Controls.DGCheckBox();
            this.chkCopyAdditionalDataToPOItemDescription = new DG.Controls.DGCheckBox();
            this.chkCopyAdditionalDataToPORemarks = new DG.Controls.DGCheckBox();
            this.chkCopyTagLinesToPORemarks = new DG.Controls.DGCheckBox();
            this.chkMakePOSameAsSO = new DG.Controls.DGCheckBox();
            this.chkCreateOFUAEDIFile = new DG.Controls.DGCheckBox();
            this.chkAssignJobTheSONubmer = new DG.Controls.DGCheckBox();
            this.chkAssignJobToSO = new DG.Controls.DGCheckBox();
            this.chkAssignJobToPO = new DG.Controls.DGCheckBox();
            this.chkAssignJobToServiceCall = new DG.Controls.DGCheckBox();
            this.cmdOK = new DG.Controls.DGButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkSOQuotes
            // 
            this.chkSOQuotes.AutoSize = true;
            this.chkSOQuotes.Name = "chkSOQuotes";
            this.chkSOQuotes.Text = "Create a sales quote";
            this.tableLayoutPanel1.Controls.Add(this.chkSOQuotes, 0, 0);
            this.tableLayoutPanel1.SetColumnSpan(this.chkSOQuotes, 2);
            // 
            // chkSOOrders
            // 
            this.chkSOOrders.AutoSize = true;
            this.chkSOOrders.Name = "chkSOOrders";
            this.chkSOOrders.Text = "Create a sales order";
            this.tableLayoutPanel1.Controls.Add(this.chkSOOrders, 2, 0);
            this.tableLayoutPanel1.SetColumnSpan(this.chkSOOrders, 2);
            // 
            // chkServiceCalls
            // 
            this.chkServiceCalls.AutoSize = true;
            this.chkServiceCalls.Name = "chkServiceCalls";
            this.chkServiceCalls.Text = "Create a service call";
            this.tableLayoutPanel1.Controls.Add(this.chkServiceCalls, 0, 1);
            this.tableLayoutPanel1.SetColumnSpan(this.chkServiceCalls, 2);
            // 
            // chkPOOrders
            // 
            this.chkPOOrders.AutoSize = true;
            this.chkPOOrders.Name = "chkPOOrders";
            this.chkPOOrders.Text = "Create purchase orders";
            this.tableLayoutPanel1.Controls.Add(this.chkPOOrders, 2, 1);
            this.tableLayoutPanel1.SetColumnSpan(this.chkPOOrders, 2);
            // 
            // chkCreateJob
            // 
            this.chkCreateJob.AutoSize = true;
            this.chkCreateJob.Name = "chkCreateJob";
            this.chkCreateJob.Text = "Create a job";
            this.tableLayoutPanel1.Controls.Add(this.chkCreateJob, 0, 2);
            this.tableLayoutPanel1.SetColumnSpan(this.chkCreateJob, 2);
            // 
            // chkItemActive
            // 
            this.chkItemActive.AutoSize = true;
            this.chkItemActive.Name = "chkItemActive";
            this.chkItemActive.Text = "New items are active";
            this.tableLayoutPanel1.Controls.Add(this.chkItemActive, 2, 2);
            this.tableLayoutPanel1.SetColumnSpan(this.chkItemActive, 2);
            // 
            // chkCopyAdditionalDataToItemNumberON
            // 
            this.chkCopyAdditionalDataToItemNumberON.AutoSize = true;
            this.chkCopyAdditionalDataToItemNumberON.Name = "chkCopyAdditionalDataToItemNumberON";
            this.chkCopyAdditionalDataToItemNumberON.Text = "Add option numbers (ON) to the item number";
            this.tableLayoutPanel1.Controls.Add(this.chkCopyAdditionalDataToItemNumberON, 0, 3);
            this.tableLayoutPanel1.SetColumnSpan(this.chkCopyAdditionalDataToItemNumberON, 2);
            // 
            // chkCopyAdditionalDataToItemNumberOD
            // 
            this.chkCopyAdditionalDataToItemNumberOD.AutoSize = true;
            this.chkCopyAdditionalDataToItemNumberOD.Name = "chkCopyAdditionalDataToItemNumberOD";
            this.chkCopyAdditionalDataToItemNumberOD.Text = "Add option descriptions (OD) to the item number";
            this.tableLayoutPanel1.Controls.Add(this.chkCopyAdditionalDataToItemNumberOD, 2, 3);
            this.tableLayoutPanel1.SetColumnSpan(this.chkCopyAdditionalDataToItemNumberOD, 2);
            // 
            // chkCopyAdditionalDataToItemDescription
            // 
            this.chkCopyAdditionalDataToItemDescription.AutoSize = true;
            this.chkCopyAdditionalDataToItemDescription.Name = "chkCopyAdditionalDataToItemDescription";
            this.chkCopyAdditionalDataToItemDescription.Text = "Add options to the item description";
            this.tableLayoutPanel1.Controls.Add(this.chkCopyAdditionalDataToItemDescription, 0, 4);
            this.tableLayoutPanel1.SetColumnSpan(this.chkCopyAdditionalDataToItemDescription, 2);
            // 
            // chkCreateItemVendor
            // 
            this.chkCreateItemVendor.AutoSize = true;
            this.chkCreateItemVendor.Name = "chkCreateItemVendor";
            this.chkCreateItemVendor.Text = "Create the item vendor from the manufacturer mapping";
            this.tableLayoutPanel1.Controls.Add(this.chkCreateItemVendor, 2, 4);
            this.tableLayoutPanel1.SetColumnSpan(this.chkCreateItemVendor, 2);
            // 
            // chkPrefixMCOnItem
            // 
            this.chkPrefixMCOnItem.AutoSize = true;
            this.chkPrefixMCOnItem.Name = "chkPrefixMCOnItem";
            this.chkPrefixMCOnItem.Text = "Prefix the manufacturer code on the vendor item number";
            this.tableLayoutPanel1.Controls.Add(this.chkPrefixMCOnItem, 0, 5);
            this.tableLayoutPanel1.SetColumnSpan(this.chkPrefixMCOnItem, 2);
            // 
            // lkupUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Text = "Unit:";
            this.lkupUnit.Name = "lkupUnit";
            this.lkupUnit.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblUnit, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.lkupUnit, 3, 5);
            // 
            // lkupCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Text = "Category:";
            this.lkupCategory.Name = "lkupCategory";
            this.lkupCategory.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblCategory, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.lkupCategory, 1, 6);
            // 
            // lkupInventoryCode
            // 
            this.lblInventoryCode.AutoSize = true;
            this.lblInventoryCode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblInventoryCode.Name = "lblInventoryCode";
            this.lblInventoryCode.Text = "Inventory code:";
            this.lkupInventoryCode.Name = "lkupInventoryCode";
            this.lkupInventoryCode.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblInventoryCode, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.lkupInventoryCode, 3, 6);
            // 
            // lkupSalesCode
            // 
            this.lblSalesCode.AutoSize = true;
            this.lblSalesCode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSalesCode.Name = "lblSalesCode";
            this.lblSalesCode.Text = "Sales code:";
            this.lkupSalesCode.Name = "lkupSalesCode";
            this.lkupSalesCode.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblSalesCode, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.lkupSalesCode, 1, 7);
            // 
            // lkupOutCostGroup
            // 
            this.lblOutCostGroup.AutoSize = true;
            this.lblOutCostGroup.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblOutCostGroup.Name = "lblOutCostGroup";
            this.lblOutCostGroup.Text = "Out cost group:";
            this.lkupOutCostGroup.Name = "lkupOutCostGroup";
            this.lkupOutCostGroup.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblOutCostGroup, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.lkupOutCostGroup, 3, 7);
            // 
            // lkupSalesRep
            // 
            this.lblSalesRep.AutoSize = true;
            this.lblSalesRep.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSalesRep.Name = "lblSalesRep";
            this.lblSalesRep.Text = "Sales rep:";
            this.lkupSalesRep.Name = "lkupSalesRep";
            this.lkupSalesRep.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblSalesRep, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.lkupSalesRep, 1, 8);
            // 
            // lkupSOOrderType
            // 
            this.lblSOOrderType.AutoSize = true;
            this.lblSOOrderType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSOOrderType.Name = "lblSOOrderType";
            this.lblSOOrderType.Text = "Order type:";
            this.lkupSOOrderType.Name = "lkupSOOrderType";
            this.lkupSOOrderType.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblSOOrderType, 2, 8);
            this.tableLayoutPanel1.Controls.Add(this.lkupSOOrderType, 3, 8);
            // 
            // chkProbDescToSORemarks
            // 
            this.chkProbDescToSORemarks.AutoSize = true;
            this.chkProbDescToSORemarks.Name = "chkProbDescToSORemarks";
            this.chkProbDescToSORemarks.Text = "Problem description to order remarks";
            this.tableLayoutPanel1.Controls.Add(this.chkProbDescToSORemarks, 0, 9);
            this.tableLayoutPanel1.SetColumnSpan(this.chkProbDescToSORemarks, 2);
            // 
            // chkCopyAdditionalDataToSOItemDescription
            // 
            this.chkCopyAdditionalDataToSOItemDescription.AutoSize = true;
            this.chkCopyAdditionalDataToSOItemDescription.Name = "chkCopyAdditionalDataToSOItemDescription";
            this.chkCopyAdditionalDataToSOItemDescription.Text = "Options to order line descriptions";
            this.tableLayoutPanel1.Controls.Add(this.chkCopyAdditionalDataToSOItemDescription, 2, 9);
            this.tableLayoutPanel1.SetColumnSpan(this.chkCopyAdditionalDataToSOItemDescription, 2);
            // 
            // chkCopyAdditionalDataToSORemarks
            // 
            this.chkCopyAdditionalDataToSORemarks.AutoSize = true;
            this.chkCopyAdditionalDataToSORemarks.Name = "chkCopyAdditionalDataToSORemarks";
            this.chkCopyAdditionalDataToSORemarks.Text = "Options to order line remarks";
            this.tableLayoutPanel1.Controls.Add(this.chkCopyAdditionalDataToSORemarks, 0, 10);
            this.tableLayoutPanel1.SetColumnSpan(this.chkCopyAdditionalDataToSORemarks, 2);
            // 
            // chkCopyTagLinesToSORemarks
            // 
            this.chkCopyTagLinesToSORemarks.AutoSize = true;
            this.chkCopyTagLinesToSORemarks.Name = "chkCopyTagLinesToSORemarks";
            this.chkCopyTagLinesToSORemarks.Text = "Tag lines to order line remarks";
            this.tableLayoutPanel1.Controls.Add(this.chkCopyTagLinesToSORemarks, 2, 10);
            this.tableLayoutPanel1.SetColumnSpan(this.chkCopyTagLinesToSORemarks, 2);
            // 
            // chkOverrideOutCost
            // 
            this.chkOverrideOutCost.AutoSize = true;
            this.chkOverrideOutCost.Name = "chkOverrideOutCost";
            this.chkOverrideOutCost.Text = "Out cost from the file";
            this.tableLayoutPanel1.Controls.Add(this.chkOverrideOutCost, 0, 11);
            this.tableLayoutPanel1.SetColumnSpan(this.chkOverrideOutCost, 2);
            // 
            // chkRunAdditionalProcs
            // 
            this.chkRunAdditionalProcs.AutoSize = true;
            this.chkRunAdditionalProcs.Name = "chkRunAdditionalProcs";
            this.chkRunAdditionalProcs.Text = "Run the additional order procedure";
            this.tableLayoutPanel1.Controls.Add(this.chkRunAdditionalProcs, 2, 11);
            this.tableLayoutPanel1.SetColumnSpan(this.chkRunAdditionalProcs, 2);
            // 
            // chkAssignWONumAsSONum
            // 
            this.chkAssignWONumAsSONum.AutoSize = true;
            this.chkAssignWONumAsSONum.Name = "chkAssignWONumAsSONum";
            this.chkAssignWONumAsSONum.Text = "Work order number is the order number";
            this.tableLayoutPanel1.Controls.Add(this.chkAssignWONumAsSONum, 0, 12);
            this.tableLayoutPanel1.SetColumnSpan(this.chkAssignWONumAsSONum, 2);
            // 
            // chkProbDescToServiceCallRemarks
            // 
            this.chkProbDescToServiceCallRemarks.AutoSize = true;
            this.chkProbDescToServiceCallRemarks.Name = "chkProbDescToServiceCallRemarks";
            this.chkProbDescToServiceCallRemarks.Text = "Problem description to the call";
            this.tableLayoutPanel1.Controls.Add(this.chkProbDescToServiceCallRemarks, 2, 12);
            this.tableLayoutPanel1.SetColumnSpan(this.chkProbDescToServiceCallRemarks, 2);
            // 
            // lkupTechnician
            // 
            this.lblTechnician.AutoSize = true;
            this.lblTechnician.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblTechnician.Name = "lblTechnician";
            this.lblTechnician.Text = "Technician:";
            this.lkupTechnician.Name = "lkupTechnician";
            this.lkupTechnician.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblTechnician, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.lkupTechnician, 1, 13);
            // 
            // lkupPriority
            // 
            this.lblPriority.AutoSize = true;
            this.lblPriority.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPriority.Name = "lblPriority";
            this.lblPriority.Text = "Priority:";
            this.lkupPriority.Name = "lkupPriority";
            this.lkupPriority.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblPriority, 2, 13);
            this.tableLayoutPanel1.Controls.Add(this.lkupPriority, 3, 13);
            // 
            // lkupCallType
            // 
            this.lblCallType.AutoSize = true;
            this.lblCallType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCallType.Name = "lblCallType";
            this.lblCallType.Text = "Call type:";
            this.lkupCallType.Name = "lkupCallType";
            this.lkupCallType.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblCallType, 0, 14);
            this.tableLayoutPanel1.Controls.Add(this.lkupCallType, 1, 14);
            // 
            // lkupOnHoldCode
            // 
            this.lblOnHoldCode.AutoSize = true;
            this.lblOnHoldCode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblOnHoldCode.Name = "lblOnHoldCode";
            this.lblOnHoldCode.Text = "On hold code:";
            this.lkupOnHoldCode.Name = "lkupOnHoldCode";
            this.lkupOnHoldCode.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblOnHoldCode, 2, 14);
            this.tableLayoutPanel1.Controls.Add(this.lkupOnHoldCode, 3, 14);
            // 
            // txtUnknownEquipDesc
            // 
            this.lblUnknownEquipDesc.AutoSize = true;
            this.lblUnknownEquipDesc.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblUnknownEquipDesc.Name = "lblUnknownEquipDesc";
            this.lblUnknownEquipDesc.Text = "Equipment description:";
            this.txtUnknownEquipDesc.Name = "txtUnknownEquipDesc";
            this.txtUnknownEquipDesc.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblUnknownEquipDesc, 0, 15);
            this.tableLayoutPanel1.Controls.Add(this.txtUnknownEquipDesc, 1, 15);
            // 
            // txtProblemDescription
            // 
            this.lblProblemDescription.AutoSize = true;
            this.lblProblemDescription.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblProblemDescription.Name = "lblProblemDescription";
            this.lblProblemDescription.Text = "Problem description:";
            this.txtProblemDescription.Name = "txtProblemDescription";
            this.txtProblemDescription.Size = new System.Drawing.Size(200, 22);
            this.txtProblemDescription.Multiline = true;
            this.txtProblemDescription.Size = new System.Drawing.Size(200, 44);
            this.tableLayoutPanel1.Controls.Add(this.lblProblemDescription, 2, 15);
            this.tableLayoutPanel1.Controls.Add(this.txtProblemDescription, 3, 15);
            // 
            // lkupPOBranch
            // 
            this.lblPOBranch.AutoSize = true;
            this.lblPOBranch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPOBranch.Name = "lblPOBranch";
            this.lblPOBranch.Text = "PO branch:";
            this.lkupPOBranch.Name = "lkupPOBranch";
            this.lkupPOBranch.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblPOBranch, 0, 16);
            this.tableLayoutPanel1.Controls.Add(this.lkupPOBranch, 1, 16);
            // 
            // lkupPOStatus
            // 
            this.lblPOStatus.AutoSize = true;
            this.lblPOStatus.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPOStatus.Name = "lblPOStatus";
            this.lblPOStatus.Text = "PO status:";
            this.lkupPOStatus.Name = "lkupPOStatus";
            this.lkupPOStatus.Size = new System.Drawing.Size(200, 22);
            this.tableLayoutPanel1.Controls.Add(this.lblPOStatus, 2, 16);
            this.tableLayoutPanel1.Controls.Add(this.lkupPOStatus, 3, 16);
            // 
            // chkPutSalesRepOnPOMessage
            // 
            this.chkPutSalesRepOnPOMessage.AutoSize = true;
            this.chkPutSalesRepOnPOMessage.Name = "chkPutSalesRepOnPOMessage";
            this.chkPutSalesRepOnPOMessage.Text = "Sales rep on the PO message";
            this.tableLayoutPanel1.Controls.Add(this.chkPutSalesRepOnPOMessage, 0, 17);
            this.tableLayoutPanel1.SetColumnSpan(this.chkPutSalesRepOnPOMessage, 2);
            // 
            // chkPutCustomerOnPOMessage
            // 
            this.chkPutCustomerOnPOMessage.AutoSize = true;
            this.chkPutCustomerOnPOMessage.Name = "chkPutCustomerOnPOMessage";
            this.chkPutCustomerOnPOMessage.Text = "Customer on the PO message";
            this.tableLayoutPanel1.Controls.Add(this.chkPutCustomerOnPOMessage, 2, 17);
            this.tableLayoutPanel1.SetColumnSpan(this.chkPutCustomerOnPOMessage, 2);
            // 
            // chkProbDescToPORemarks
            // 
            this.chkProbDescToPORemarks.AutoSize = true;
            this.chkProbDescToPORemarks.Name = "chkProbDescToPORemarks";
            this.chkProbDescToPORemarks.Text = "Problem description to PO remarks";
            this.tableLayoutPanel1.Controls.Add(this.chkProbDescToPORemarks, 0, 18);
            this.tableLayoutPanel1.SetColumnSpan(this.chkProbDescToPORemarks, 2);
            // 
            // chkCopyAdditionalDataToPOItemDescription
            // 
            this.chkCopyAdditionalDataToPOItemDescription.AutoSize = true;
            this.chkCopyAdditionalDataToPOItemDescription.Name = "chkCopyAdditionalDataToPOItemDescription";
            this.chkCopyAdditionalDataToPOItemDescription.Text = "Options to PO line descriptions";
            this.tableLayoutPanel1.Controls.Add(this.chkCopyAdditionalDataToPOItemDescription, 2, 18);
            this.tableLayoutPanel1.SetColumnSpan(this.chkCopyAdditionalDataToPOItemDescription, 2);
            // 
            // chkCopyAdditionalDataToPORemarks
            // 
            this.chkCopyAdditionalDataToPORemarks.AutoSize = true;
            this.chkCopyAdditionalDataToPORemarks.Name = "chkCopyAdditionalDataToPORemarks";
            this.chkCopyAdditionalDataToPORemarks.Text = "Options to PO line remarks";
            this.tableLayoutPanel1.Controls.Add(this.chkCopyAdditionalDataToPORemarks, 0, 19);
            this.tableLayoutPanel1.SetColumnSpan(this.chkCopyAdditionalDataToPORemarks, 2);
            // 
            // chkCopyTagLinesToPORemarks
            // 
            this.chkCopyTagLinesToPORemarks.AutoSize = true;
            this.chkCopyTagLinesToPORemarks.Name = "chkCopyTagLinesToPORemarks";
            this.chkCopyTagLinesToPORemarks.Text = "Tag lines to PO line remarks";
            this.tableLayoutPanel1.Controls.Add(this.chkCopyTagLinesToPORemarks, 2, 19);
            this.tableLayoutPanel1.SetColumnSpan(this.chkCopyTagLinesToPORemarks, 2);
            // 
            // chkMakePOSameAsSO
            // 
            this.chkMakePOSameAsSO.AutoSize = true;
            this.chkMakePOSameAsSO.Name = "chkMakePOSameAsSO";
            this.chkMakePOSameAsSO.Text = "PO numbers from the order number";
            this.tableLayoutPanel1.Controls.Add(this.chkMakePOSameAsSO, 0, 20);
            this.tableLayoutPanel1.SetColumnSpan(this.chkMakePOSameAsSO, 2);
            // 
            // chkCreateOFUAEDIFile
            // 
            this.chkCreateOFUAEDIFile.AutoSize = true;
            this.chkCreateOFUAEDIFile.Name = "chkCreateOFUAEDIFile";
            this.chkCreateOFUAEDIFile.Text = "Create the OFUSA EDI file";
            this.tableLayoutPanel1.Controls.Add(this.chkCreateOFUAEDIFile, 2, 20);
            this.tableLayoutPanel1.SetColumnSpan(this.chkCreateOFUAEDIFile, 2);
            // 
            // chkAssignJobTheSONubmer
            // 
            this.chkAssignJobTheSONubmer.AutoSize = true;
            this.chkAssignJobTheSONubmer.Name = "chkAssignJobTheSONubmer";
            this.chkAssignJobTheSONubmer.Text = "Job number from the order number";
            this.tableLayoutPanel1.Controls.Add(this.chkAssignJobTheSONubmer, 0, 21);
            this.tableLayoutPanel1.SetColumnSpan(this.chkAssignJobTheSONubmer, 2);
            // 
            // chkAssignJobToSO
            // 
            this.chkAssignJobToSO.AutoSize = true;
            this.chkAssignJobToSO.Name = "chkAssignJobToSO";
            this.chkAssignJobToSO.Text = "Job on the order";
            this.tableLayoutPanel1.Controls.Add(this.chkAssignJobToSO, 2, 21);
            this.tableLayoutPanel1.SetColumnSpan(this.chkAssignJobToSO, 2);
            // 
            // chkAssignJobToPO
            // 
            this.chkAssignJobToPO.AutoSize = true;
            this.chkAssignJobToPO.Name = "chkAssignJobToPO";
            this.chkAssignJobToPO.Text = "Job on the POs";
            this.tableLayoutPanel1.Controls.Add(this.chkAssignJobToPO, 0, 22);
            this.tableLayoutPanel1.SetColumnSpan(this.chkAssignJobToPO, 2);
            // 
            // chkAssignJobToServiceCall
            // 
            this.chkAssignJobToServiceCall.AutoSize = true;
            this.chkAssignJobToServiceCall.Name = "chkAssignJobToServiceCall";
            this.chkAssignJobToServiceCall.Text = "Job on the call";
            this.tableLayoutPanel1.Controls.Add(this.chkAssignJobToServiceCall, 2, 22);
            this.tableLayoutPanel1.SetColumnSpan(this.chkAssignJobToServiceCall, 2);
            // cmdOK
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(90, 23);
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            this.tableLayoutPanel1.Controls.Add(this.cmdOK, 0, 23);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.RowCount = 24;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // frmItemDefaults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmItemDefaults";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SIF Import Defaults";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmItemDefaults_KeyUp);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        internal DG.Controls.DGCheckBox chkSOQuotes;
        internal DG.Controls.DGCheckBox chkSOOrders;
        internal DG.Controls.DGCheckBox chkServiceCalls;
        internal DG.Controls.DGCheckBox chkPOOrders;
        internal DG.Controls.DGCheckBox chkCreateJob;
        internal DG.Controls.DGCheckBox chkItemActive;
        internal DG.Controls.DGCheckBox chkCopyAdditionalDataToItemNumberON;
        internal DG.Controls.DGCheckBox chkCopyAdditionalDataToItemNumberOD;
        internal DG.Controls.DGCheckBox chkCopyAdditionalDataToItemDescription;
        internal DG.Controls.DGCheckBox chkCreateItemVendor;
        internal DG.Controls.DGCheckBox chkPrefixMCOnItem;
        internal DG.Controls.DGLookup lkupUnit;
        private DG.Controls.DGLabel lblUnit;
        internal DG.Controls.DGLookup lkupCategory;
        private DG.Controls.DGLabel lblCategory;
        internal DG.Controls.DGLookup lkupInventoryCode;
        private DG.Controls.DGLabel lblInventoryCode;
        internal DG.Controls.DGLookup lkupSalesCode;
        private DG.Controls.DGLabel lblSalesCode;
        internal DG.Controls.DGLookup lkupOutCostGroup;
        private DG.Controls.DGLabel lblOutCostGroup;
        internal DG.Controls.DGLookup lkupSalesRep;
        private DG.Controls.DGLabel lblSalesRep;
        internal DG.Controls.DGLookup lkupSOOrderType;
        private DG.Controls.DGLabel lblSOOrderType;
        internal DG.Controls.DGCheckBox chkProbDescToSORemarks;
        internal DG.Controls.DGCheckBox chkCopyAdditionalDataToSOItemDescription;
        internal DG.Controls.DGCheckBox chkCopyAdditionalDataToSORemarks;
        internal DG.Controls.DGCheckBox chkCopyTagLinesToSORemarks;
        internal DG.Controls.DGCheckBox chkOverrideOutCost;
        internal DG.Controls.DGCheckBox chkRunAdditionalProcs;
        internal DG.Controls.DGCheckBox chkAssignWONumAsSONum;
        internal DG.Controls.DGCheckBox chkProbDescToServiceCallRemarks;
        internal DG.Controls.DGLookup lkupTechnician;
        private DG.Controls.DGLabel lblTechnician;
        internal DG.Controls.DGLookup lkupPriority;
        private DG.Controls.DGLabel lblPriority;
        internal DG.Controls.DGLookup lkupCallType;
        private DG.Controls.DGLabel lblCallType;
        internal DG.Controls.DGLookup lkupOnHoldCode;
        private DG.Controls.DGLabel lblOnHoldCode;
        internal DG.Controls.DGTextbox txtUnknownEquipDesc;
        private DG.Controls.DGLabel lblUnknownEquipDesc;
        internal DG.Controls.DGTextbox txtProblemDescription;
        private DG.Controls.DGLabel lblProblemDescription;
        internal DG.Controls.DGLookup lkupPOBranch;
        private DG.Controls.DGLabel lblPOBranch;
        internal DG.Controls.DGLookup lkupPOStatus;
        private DG.Controls.DGLabel lblPOStatus;
        internal DG.Controls.DGCheckBox chkPutSalesRepOnPOMessage;
        internal DG.Controls.DGCheckBox chkPutCustomerOnPOMessage;
        internal DG.Controls.DGCheckBox chkProbDescToPORemarks;
        internal DG.Controls.DGCheckBox chkCopyAdditionalDataToPOItemDescription;
        internal DG.Controls.DGCheckBox chkCopyAdditionalDataToPORemarks;
        internal DG.Controls.DGCheckBox chkCopyTagLinesToPORemarks;
        internal DG.Controls.DGCheckBox chkMakePOSameAsSO;
        internal DG.Controls.DGCheckBox chkCreateOFUAEDIFile;
        internal DG.Controls.DGCheckBox chkAssignJobTheSONubmer;
        internal DG.Controls.DGCheckBox chkAssignJobToSO;
        internal DG.Controls.DGCheckBox chkAssignJobToPO;
        internal DG.Controls.DGCheckBox chkAssignJobToServiceCall;
        private DG.Controls.DGButton cmdOK;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
