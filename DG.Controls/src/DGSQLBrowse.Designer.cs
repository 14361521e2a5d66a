using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using DG.Controls.Properties;

namespace DG.Controls
{
	/// <summary>
	/// Summary description for DGSQLBrowse.
	/// </summary>
	/// 
	public class DGSQLBrowse : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize
	{
		private const int IMG_WKSTN = 0;
		private const int IMG_DRIVE = 1;
		private const int IMG_FOLDER = 2;
		private const int IMG_FILE = 3;

		private string _sPath;

		#region IMPORTANT - must keep and return values
		//Kept values
		public string Servername;  //kept at container level only 
		public string User; //kept at container level only 
		public string Password; //kept at container level only 
		public object OcxState; //duplicates values above (sort of)
		#endregion

		#region ISupportInitialize Members

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public event System.EventHandler SelectionChanged;
		private void FireSelectionChanged()
		{
			if(SelectionChanged != null)
			{
				SelectionChanged(this, new EventArgs());
			}
		}

		#endregion

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ImageList imgListIcons;
		private System.Windows.Forms.TreeView tvFileSystem;

		public DGSQLBrowse()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// This call causes the underlying window to be created so we can do
			// subsequent initialization
			System.IntPtr f = tvFileSystem.Handle;

			imgListIcons = new ImageList();
			imgListIcons.Images.Add(Properties.Resources.server);
			imgListIcons.Images.Add(Properties.Resources.drive);
			imgListIcons.Images.Add(Properties.Resources.folder);
			imgListIcons.Images.Add(Properties.Resources.file);
			tvFileSystem.ImageList = imgListIcons;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public string Path
		{
			get { return _sPath; }
			set { _sPath = value; }
		}
		private void tvFileSystem_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
            try
            {
                e.Cancel = false;  //allowed to expand
                // Only do something if this node hasn't been expanded yet
                if ( (e.Node.Nodes.Count == 1) &&  (e.Node.Nodes[0].Text == "Temp") )
                {
                    e.Node.Nodes.Remove(e.Node.Nodes[0]); //kill the temp node

				    //query SQL Server for directory list under this node
				    string sPath = GetFilePath(e.Node);	
				    DG.DB.Results oRs;
				    if (DG.DB.Connection.GetResults("exec master..xp_dirtree  " + DG.DB.Utils.Basic.SQLQuotedString(sPath) + ", 1, 1", out oRs))
				    {
					    int iType = 0;
					    while(oRs.HasMoreRecords())
					    {
						    iType = (oRs.FieldValueInt("file") == 1) ? IMG_FILE : IMG_FOLDER;
						    if(iType == IMG_FOLDER)
						    {
							    string s = oRs.FieldValueString("subdirectory");
							    AddExpandableNode(e.Node,s, iType);
						    }
						    oRs.MoveNext();
					    }
					    //2nd pass to get all the files
					    oRs.MoveFirst();
					    while(oRs.HasMoreRecords())
					    {
						    iType = (oRs.FieldValueInt("file") == 1) ? IMG_FILE : IMG_FOLDER;
						    if(iType == IMG_FILE)
						    {
							    string s = oRs.FieldValueString("subdirectory");
							    e.Node.Nodes.Add(s, s, iType, iType);
						    }
						    oRs.MoveNext();
					    }
				    }
                }// end if node not expanded yet
			}
			catch(Exception ex)
			{
				DGControlErrors.OnError(this, ex);
			}
		}

		private void tvFileSystem_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			try
			{
				if (e.Node == tvFileSystem.Nodes[0])
				{
					if(tvFileSystem.Nodes.Count > 1)
					{//make sure there is in fact something left to act on.....
						tvFileSystem.SelectedNode = tvFileSystem.Nodes[1];
					}
				}
				else
				{
					string sPath = GetFilePath(e.Node);	
					if ((e.Node.ImageIndex == IMG_FOLDER)||(e.Node.ImageIndex == IMG_DRIVE))
					{
						sPath = sPath +  '\\';
					}
					_sPath = sPath;
					FireSelectionChanged();
				}
			}
			catch(Exception ex)
			{
				DGControlErrors.OnError(this, ex);
			}
		}
		private String GetFilePath(TreeNode curNode) 
		{
			string sPath = curNode.FullPath;
			//first node is the workstation name, second is the drive
			//so everything after the 1st node must be a valid path
			sPath = sPath.Substring(tvFileSystem.Nodes[0].Text.Length + 1);
			sPath = sPath.Trim();
			if(sPath.IndexOf('\\') == 0)
			{//strip off the leading '\\'
				sPath = sPath.Remove(0, 1);
			}
			return sPath;
		}

		private void WalkPath(TreeNode curNode, string strPath)
		{
			try
			{
				string sDir = "";
				if(strPath.Length > 0)
				{
					if(strPath.Contains("\\"))
					{
						sDir = strPath.Substring(0, strPath.IndexOf("\\"));
					}
					if(sDir.Length == 0)
					{
						sDir = strPath;
						strPath = "";
					}
					else
					{
						strPath = strPath.Substring(sDir.Length + 1);
					}
				}
				for(int x = 0; x < curNode.Nodes.Count; x++)
				{
					if(curNode.Nodes[x].Text.Trim().ToLower() == sDir.ToLower())
					{
						curNode.Nodes[x].Expand();
						this.tvFileSystem.SelectedNode = curNode.Nodes[x];
						if(strPath.Length > 0)
						{
							WalkPath(curNode.Nodes[x], strPath);
						}
						break;
					}
				}
			}
			catch(Exception ex)
			{
				DGControlErrors.OnError(this, ex);
			}
			return;
		}

		public void Activate()
		{
            try
            {
                string sSavePath = _sPath;
                _sPath = "";
                tvFileSystem.Nodes.Clear();
                //Populate SQL Server hard drives
                string sql = "exec master..xp_fixeddrives";
                DG.DB.Results oRs;
                TreeNode wkstnNode = null;
                if (!DG.DB.Connection.GetResults(sql, out oRs))
                {
                    throw new DG.Exceptions.InformationalException("No fixed drives found....");
                }

                int iImgType = 0;
                String sField;
                //Create "Server Node"
                sField = DG.Environment.Common.SqlServerName;
                iImgType = IMG_WKSTN;
                wkstnNode = tvFileSystem.Nodes.Add(sField, sField, iImgType);

                //Create a "drive node" for all the drives
                while (oRs.HasMoreRecords())
                {
                    sField = oRs.FieldValueString("drive");
                    sField += ':';
                    iImgType = IMG_DRIVE;
                    AddExpandableNode(wkstnNode, sField, iImgType);
                    oRs.MoveNext();
                }
                //Expand the server node to show its drives
                wkstnNode.Expand();
                tvFileSystem.SelectedNode = wkstnNode;
                //if we have a path now attempt to walk it
                if (sSavePath.Length > 0)
                {
                    WalkPath(wkstnNode, sSavePath);
                }
            }
			catch(Exception ex)
			{
				DGControlErrors.OnError(this, ex);
			}
		}

        //added temp node that does not look for recurring directories
        private void AddExpandableNode(TreeNode parent, string strField, int img)
        {
            TreeNode oTmp = new TreeNode();
            oTmp.Text = @"Temp";
            parent.Nodes.Add(strField, strField, img, img).Nodes.Add(oTmp);

        }
        private void InitializeComponent()
        {
            this.tvFileSystem = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // tvFileSystem
            // 
            this.tvFileSystem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvFileSystem.Location = new System.Drawing.Point(0, 0);
            this.tvFileSystem.Name = "tvFileSystem";
            this.tvFileSystem.Size = new System.Drawing.Size(150, 150);
            this.tvFileSystem.TabIndex = 0;
            this.tvFileSystem.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvFileSystem_BeforeExpand);
            this.tvFileSystem.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFileSystem_AfterSelect);
            // 
            // DGSQLBrowse
            // 
            this.Controls.Add(this.tvFileSystem);
            this.Name = "DGSQLBrowse";
            this.ResumeLayout(false);

        }
    }
}
