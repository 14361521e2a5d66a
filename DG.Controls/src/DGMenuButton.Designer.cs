namespace DG.Controls
{
   partial class DGMenuButton
   {
      private System.ComponentModel.IContainer components = null;
      private System.Windows.Forms.Button btnMenu;
      private System.Windows.Forms.Button btnMain;

      protected override void Dispose( bool disposing )
      {
         if( disposing && (components != null) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code

      private void InitializeComponent()
      {
         this.btnMenu = new System.Windows.Forms.Button();
         this.btnMain = new System.Windows.Forms.Button();
         this.SuspendLayout();
         // 
         // btnMenu
         // 
         this.btnMenu.BackColor = System.Drawing.SystemColors.Control;
         this.btnMenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
         this.btnMenu.Image = global::DG.Controls.Properties.Resources.menubttn;
         this.btnMenu.Location = new System.Drawing.Point( 17, 0 );
         this.btnMenu.Margin = new System.Windows.Forms.Padding( 0 );
         this.btnMenu.Name = "btnMenu";
         this.btnMenu.Size = new System.Drawing.Size( 18, 21 );
         this.btnMenu.TabIndex = 2;
         this.btnMenu.UseVisualStyleBackColor = false;
         this.btnMenu.Click += new System.EventHandler( this.btnMenu_Click );
         // 
         // btnMain
         // 
         this.btnMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.btnMain.BackColor = System.Drawing.SystemColors.Control;
         this.btnMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
         this.btnMain.Location = new System.Drawing.Point( 0, 0 );
         this.btnMain.Margin = new System.Windows.Forms.Padding( 0 );
         this.btnMain.Name = "btnMain";
         this.btnMain.Size = new System.Drawing.Size( 16, 21 );
         this.btnMain.TabIndex = 1;
         this.btnMain.UseVisualStyleBackColor = false;
         this.btnMain.Click += new System.EventHandler( this.btnMain_Click );
         // 
         // DGMenuButton
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.BackColor = System.Drawing.Color.Transparent;
         this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
         this.Controls.Add( this.btnMain );
         this.Controls.Add( this.btnMenu );
         this.Name = "DGMenuButton";
         this.Size = new System.Drawing.Size( 34, 21 );
         this.SizeChanged += new System.EventHandler( this.DGMenuButton_SizeChanged );
         this.ResumeLayout( false );
      }

      #endregion
   }
}
