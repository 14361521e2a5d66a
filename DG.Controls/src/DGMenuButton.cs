/*
 * A split button control: the left button raises ButtonClick, while the narrow right button raises
 * ButtonDropDown and then pops up a context menu rebuilt from a private list of keyed items.
 * ArrangeControls places both buttons side by side at the control's height. It runs whenever the
 * control or either child resizes, or when the menu width, AutoSize or menu visibility changes. A
 * flag stops the child resize events from re-entering it. The item methods take an index, or a
 * negative index plus a key matched without regard to case. Picking a menu entry raises
 * ButtonMenuClick carrying that item's key.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;

namespace DG.Controls
{
   public partial class DGMenuButton : System.Windows.Forms.UserControl, ISupportInitialize
   {
      /// <summary>
      /// One context menu is reused for every popup; OpenMenu clears and refills it each time.
      /// </summary>
      ContextMenu Menu = new ContextMenu();
      /// <summary>
      /// True only while ArrangeControls runs, so the SizeChanged events it causes on the child
      /// buttons do not start another layout pass.
      /// </summary>
      bool _bArrangingControls = false;
      /// <summary>
      /// Ensures the extra visual-styles pixel is added to the button height only on the first
      /// layout pass.
      /// </summary>
      bool _bHeightCalculated = false;
      int _iMenuWidth = 18;

      public event EventHandler ButtonClick;
      public event EventHandler ButtonDropDown;

      /// <summary>
      /// Source of the menu content; changes made here appear only the next time the menu is
      /// opened.
      /// </summary>
      List<DGMenuButtonItem> _MenuItems = new List<DGMenuButtonItem>();

      bool _bMenuVisible = true;

      ToolTip _tip = new ToolTip();

      public DGMenuButton()
      {
         InitializeComponent();
         // The first layout runs before the child SizeChanged handlers are attached.
         ArrangeControls();
         btnMain.SizeChanged += new EventHandler(ChildButtonSizeChanged);
         btnMenu.SizeChanged += new EventHandler(ChildButtonSizeChanged);
      }

      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public Button MainButton { get { return btnMain; } }

      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public Button MenuButton { get { return btnMenu; } }

      private void btnMain_Click( object sender, EventArgs e )
      {
         try
         {
            // Exceptions from subscribers are handed to DGControlErrors.OnError instead of leaving
            // the click handler.
            if( null != ButtonClick ) ButtonClick.Invoke( this, new EventArgs() );
         }
         catch( Exception exp ) { DGControlErrors.OnError( this, exp ); }
      }

      private void btnMenu_Click( object sender, EventArgs e )
      {
         try
         {
            // Raised before the menu is built, so a subscriber can add, remove, enable or check
            // items and see the result in this same popup.
            if( null != ButtonDropDown ) ButtonDropDown.Invoke( this, new EventArgs() );

            OpenMenu();
         }
         catch( Exception exp ) { DGControlErrors.OnError( this, exp ); }
      }
      /// <summary>
      /// Each MenuItem stores the item's key in Name so MenuItem_Click can recover it; the menu
      /// appears at the menu button's left edge and bottom, in this control's coordinates.
      /// </summary>
      private void OpenMenu()
      {
         Menu.MenuItems.Clear();
         for( int i = 0; i < _MenuItems.Count; i++ )
         {
            MenuItem item = new MenuItem();
            item.Text = _MenuItems[i].Text;
            item.Name = _MenuItems[i].Key;
            item.Enabled = _MenuItems[i].Enabled;
            item.Checked = _MenuItems[i].Checked;
            item.Click += new EventHandler(MenuItem_Click);
            Menu.MenuItems.Add( item );
         }
         Point p = new Point();
         p.X = btnMenu.Left;
         p.Y = btnMenu.Height;
         Menu.Show( this, p );
      }

      public delegate void ButtonMenuClickEventHandler( Object sender, DGMenuButtonMenuClickEventArgs e );
      public event ButtonMenuClickEventHandler ButtonMenuClick;
      private void MenuItem_Click( object sender, EventArgs e )
      {
         if( null != ButtonMenuClick )
         {
            // With no subscriber the click does nothing; otherwise the key comes back from the
            // MenuItem's Name.
            string key = ((MenuItem)sender).Name;
            ButtonMenuClick.Invoke( this, new DGMenuButtonMenuClickEventArgs( key ) );
         }
      }

      public int MenuButtonWidth
      {
         get 
         {
            return _iMenuWidth; 
         }
         set 
         { 
            // The new width applies at once, but while the menu is hidden ArrangeControls keeps
            // the menu button at width 0.
            _iMenuWidth = value; 
            ArrangeControls(); 
         } 
      }
      private void DGMenuButton_SizeChanged( object sender, EventArgs e )
      {
         try
         {
            ArrangeControls();
         }
         catch( Exception exp ) { DGControlErrors.OnError( this, exp ); }
      }

      private void ChildButtonSizeChanged( object sender, EventArgs e )
      {
         if( !_bArrangingControls )
         {
            ArrangeControls();
         }
      }

      /// <summary>
      /// Example without AutoSize: Width 34, Height 21, visual styles on, first pass: both buttons
      /// get height 22, main width 34-18=16, menu Left 16, then shifted to 13.
      /// </summary>
      private void ArrangeControls()
      {
         try
         {
            _bArrangingControls = true;

            int iHeight = this.Height;
            if( Application.RenderWithVisualStyles && !_bHeightCalculated )
            {
               iHeight += 1;
               _bHeightCalculated = true;
            }

            btnMain.Left = 0;
            btnMain.Top = 0;
            btnMain.Height = iHeight;

            btnMenu.Top = 0;
            btnMenu.Height = iHeight;

            // Equal minimum and maximum heights pin the buttons' height, so AutoSize on the main
            // button can only change its width; this is skipped in the designer.
            if( !this.DesignMode )
            {
               btnMain.MaximumSize = new Size( 0, iHeight );
               btnMenu.MaximumSize = new Size( 0, iHeight );
               btnMain.MinimumSize = new Size( 0, iHeight );
               btnMenu.MinimumSize = new Size( 0, iHeight );
            }

            if( _bMenuVisible )
            {
               btnMenu.Width = _iMenuWidth;
            }
            else
            {
               btnMenu.Width = 0;
            }

            // With AutoSize the main button sizes to its content and the control's width follows;
            // otherwise the main button fills whatever the menu button leaves.
            if( this.AutoSize )
            {
               btnMain.AutoSize = true;
               this.Width = btnMenu.Width + btnMain.Width;
               btnMenu.Left = btnMain.Left + btnMain.Width;
            }
            else
            {
               btnMain.AutoSize = false;
               btnMain.Width = this.Width - btnMenu.Width;
               btnMenu.Left = btnMain.Left + btnMain.Width;
            }


            if( _bMenuVisible && Application.RenderWithVisualStyles )
            {
               // Under visual styles the menu button is moved 3 pixels left so it overlaps the
               // main button's edge.
               btnMenu.Left -= 3;
            }
         }
         finally
         {
            _bArrangingControls = false;
         }

      }

      /// <summary>
      /// Left empty, so scaling requests do not resize this control or its buttons.
      /// </summary>
      protected override void ScaleCore( float dx, float dy )
      {
      }

      protected override void OnAutoSizeChanged( EventArgs e )
      {
         ArrangeControls();
         base.OnAutoSizeChanged( e );
      }


      /// <summary>
      /// Comparison lowercases both sides; an empty key returns -1 and so never matches.
      /// </summary>
      private int getindexForKey( string key )
      {
         string keyLower = key.ToLower();
         if( keyLower.Length == 0 ) return -1;

         for( int i = 0; i < _MenuItems.Count; i++)
         {
            if( _MenuItems[i].Key.ToLower() == keyLower ) return i;
         }
         return -1;
      }


      /// <summary>
      /// A duplicate key returns -1. An index at or past the end appends and returns the real
      /// position; with 2 items, index 5 adds at 2 and returns 2. New items are enabled and
      /// unchecked.
      /// </summary>
      public int AddMenuItem( int index, string key, string text )
      {
         if( getindexForKey( key ) > -1 ) return -1;

         DGMenuButtonItem item = new DGMenuButtonItem( text, key, true );
         if( _MenuItems.Count > index )
         {
            _MenuItems.Insert( index, item );
         }
         else
         {
            index = _MenuItems.Count;
            _MenuItems.Add( item );
         }
         return index;
      }

      public bool RemoveMenuItem( int index, string key )
      {
         // A non-negative index is used directly and the key is ignored; the same rule holds for
         // the enable, check and text methods.
         if( index < 0 ) index = getindexForKey( key );
         if( index > -1 )
         {
            _MenuItems.RemoveAt( index );
            return true;
         }
         return false;
      }

      public bool EnableMenuItem( int index, string key, bool enable )
      {
         if( index < 0 ) index = getindexForKey( key );
         if( index > -1 )
         {
            _MenuItems[index].Enabled = enable;
            return true;
         }
         return false;
      }

      public bool CheckMenuItem( int index, string key, bool check )
      {
         if( index < 0 ) index = getindexForKey( key );
         if( index > -1 )
         {
            if( check )
            {
               // Only the MF_CHECKED bit changes; other flag bits are kept.
               _MenuItems[index].SetMenuItemFlag( DGMenuButtonItem.MF_CHECKED );
            }
            else
            {
               _MenuItems[index].ClearMenuItemFlag( DGMenuButtonItem.MF_CHECKED );
            }
            return true;
         }

         return false;
      }

      public string Text
      {
         get { return btnMain.Text; }
         set { btnMain.Text = value; }
      }

      public bool ClearMenuItems()
      {
         _MenuItems.Clear();
         return true;
      }

      public string GetMenuText( int index, string key )
      {
         if( index < 0 ) index = getindexForKey( key );
         if( index > -1 )
         {
            return _MenuItems[index].Text;
         }
         // An empty string is returned when the key is not found.
         return "";
      }

      public void HideMenuButton()
      {
         HideMenuButton( true );
      }

      public void HideMenuButton( bool bHide )
      {
         // Besides hiding the button, ArrangeControls gives it width 0, so the main button takes
         // the whole width.
         _bMenuVisible = !bHide;
         btnMenu.Visible = _bMenuVisible;
         ArrangeControls();
      }

      public System.Drawing.ContentAlignment TextAlignment
      {
         get { return btnMain.TextAlign; }
         set { btnMain.TextAlign = value; }
      }

      public System.Windows.Forms.TextImageRelation TextImageRelation
      {
         get { return btnMain.TextImageRelation; }
         set { btnMain.TextImageRelation = value; }
      }

      [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public bool IconAboveText
      {
         get { return btnMain.TextImageRelation == TextImageRelation.ImageAboveText; }
         set
         {
            if( value )
            {
               btnMain.TextImageRelation = TextImageRelation.ImageAboveText;
            }
            else
            {
               // Setting false always chooses Overlay, not the relation that was in place before.
               btnMain.TextImageRelation = TextImageRelation.Overlay;
            }
         }
      }

      public int MenuItemCount()
      {
         return _MenuItems.Count;
      }

      public Image Image
      {
         get { return btnMain.Image; }
         set { btnMain.Image = value; }
      }

      public string ToolTipText
      {
         get 
         { 
            // Only the main button's tip is read; the setter writes the same text to both buttons.
            return _tip.GetToolTip( btnMain ); 
         }
         set 
         { 
            _tip.SetToolTip( btnMain, value ); 
            _tip.SetToolTip( btnMenu, value ); 
         }
      }

      public bool ToolTipIsBalloon
      {
         get { return _tip.IsBalloon; }
         set { _tip.IsBalloon = value; }
      }


      #region ISupportInitialize Members

      public void BeginInit()
      {
      }

      public void EndInit()
      {
      }

      #endregion

      /// <summary>
      /// Holds one entry's text, key, enabled state and bit flags; Checked is derived from the
      /// MF_CHECKED bit.
      /// </summary>
      internal class DGMenuButtonItem
      {
         bool _bEnabled;
         string _strKey;
         string _strText;
         int _iFlags;

         public const int MF_CHECKED = 0x00000008;


         public bool Enabled
         {
            get { return _bEnabled; }
            set { _bEnabled = value; }
         }

         public bool Checked
         {
            get
            {
               if( (_iFlags & MF_CHECKED) == MF_CHECKED ) return true;
               return false;
            }
         }

         public string Key { get { return _strKey; } }

         public string Text
         {
            get { return _strText; }
            set { _strText = value; }
         }

         public int GetMenuItemFlags()
         {
            return _iFlags;
         }

         public void SetMenuItemFlag( int flag )
         {
            _iFlags |= flag;
         }

         public void ClearMenuItemFlag( int flag )
         {
            // Clears by ANDing with the complement: flags 0x0C with flag 0x08 leaves 0x04.
            _iFlags &= ~flag;
         }

         public DGMenuButtonItem( string strText, string strKey, bool bEnabled)
         {
            _strText = strText;
            _strKey = strKey;
            _bEnabled = bEnabled;
            _iFlags = 0;
         }
      }

      public class DGMenuButtonMenuClickEventArgs : System.EventArgs
      {
         /// <summary>
         /// Key of the clicked menu item.
         /// </summary>
         public string key;

         public DGMenuButtonMenuClickEventArgs( string sKey )
         {
            key = sKey;
         }
      }
   }
}
