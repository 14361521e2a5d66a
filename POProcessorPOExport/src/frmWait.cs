using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace POProcessorPOExport
{
	/// <summary>
	/// Borderless, top-most notice window. Callers Show it, let it paint, run the slow call and
	/// then Hide it.
	/// </summary>
	public class frmWait : System.Windows.Forms.Form
	{
		
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
                if ((components != null)) {
                    components.Dispose();
                }
            }
			base.Dispose(disposing);
		}
		
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.Label lblWait;
        public frmWait()
		{
			
			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		
		/// <summary>
		/// Replaces only the lower line of text. The "Please wait..." heading stays as it is.
		/// </summary>
		public void SetMessage(string sMsg)
		{
			lblMsg.Text = sMsg;
		}
		
		private void Wait_Load(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// The form has no border, so a 3-pixel black frame is drawn at its edge. For the 535x98
		/// client size the rectangle runs from (0,0) with size 534x97.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			
			base.OnPaint(e);
			
			//Create a black pen (the width is 3 so make sure that there is some room to draw)
			System.Drawing.Pen p = new System.Drawing.Pen(System.Drawing.Color.Black, 3);
			
			//create a graphics object from the form
			System.Drawing.Graphics g = this.CreateGraphics();
			
			//Subtract 1 because indexing starts @ 0
			g.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);
			
			//Dispose of the pen and graphics
			p.Dispose();
			g.Dispose();
		}
		
		private void InitializeComponent()
		{
            lblMsg = new Label();
            lblWait = new Label();
            SuspendLayout();
            // 
            // lblMsg
            // 
            lblMsg.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            lblMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblMsg.Location = new System.Drawing.Point(10, 53);
            lblMsg.Margin = new Padding(5, 5, 5, 20);
            lblMsg.Name = "lblMsg";
            lblMsg.Size = new System.Drawing.Size(521, 24);
            lblMsg.TabIndex = 0;
            lblMsg.Text = "Loading information from the vendor connector.";
            lblMsg.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblWait
            // 
            lblWait.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            lblWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblWait.Location = new System.Drawing.Point(10, 18);
            lblWait.Margin = new Padding(5, 20, 5, 5);
            lblWait.Name = "lblWait";
            lblWait.Size = new System.Drawing.Size(521, 25);
            lblWait.TabIndex = 1;
            lblWait.Text = "Please wait...";
            lblWait.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // frmWait
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            ClientSize = new System.Drawing.Size(535, 98);
            Controls.Add(lblWait);
            Controls.Add(lblMsg);
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmWait";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Wait";
            TopMost = true;
            TransparencyKey = System.Drawing.Color.White;
            Load += new System.EventHandler(Wait_Load);
            ResumeLayout(false);

        }
	}
}
