/*
 * Paints an image over whatever lies behind it. The window gets WS_EX_TRANSPARENT and background
 * painting is suppressed, so OnPaint draws only the image, through DrawImage. A WinForms timer
 * calls Refresh on each tick to keep the backdrop current. DrawImage can key one color out of a
 * temporary copy of the image, then places it according to SizeMode. Setting SizeMode or
 * TransparentColor recreates the window handle; setting Image does neither and waits for the next
 * repaint.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace DG.Controls
{
    /// <summary>
    /// Picture control with transparent background that redraws itself on a timer so content behind
    /// it stays current.
    /// </summary>
    public class DGTransparentPictureBox : Control, ISupportInitialize
    {
        #region Interop-Defines

        /// <summary>
        /// Extended window style bits; only WS_EX_TRANSPARENT is used, in CreateParams.
        /// </summary>
        [Flags()]
        public enum WindowExStyles : uint
        {
            WS_EX_ACCEPTFILES = 0x00000010,
            WS_EX_APPWINDOW = 0x00040000,
            WS_EX_CLIENTEDGE = 0x00000200,
            WS_EX_COMPOSITED = 0x02000000,
            WS_EX_CONTEXTHELP = 0x00000400,
            WS_EX_CONTROLPARENT = 0x00010000,
            WS_EX_DLGMODALFRAME = 0x00000001,
            WS_EX_LAYERED = 0x00080000,
            WS_EX_LAYOUTRTL = 0x00400000,
            WS_EX_LEFT = 0x00000000,
            WS_EX_LEFTSCROLLBAR = 0x00004000,
            WS_EX_LTRREADING = 0x00000000,
            WS_EX_MDICHILD = 0x00000040,
            WS_EX_NOACTIVATE = 0x08000000,
            WS_EX_NOINHERITLAYOUT = 0x00100000,
            WS_EX_NOPARENTNOTIFY = 0x00000004,
            WS_EX_OVERLAPPEDWINDOW = 0x00000300,
            WS_EX_PALETTEWINDOW = 0x00000188,
            WS_EX_RIGHT = 0x00001000,
            WS_EX_RIGHTSCROLLBAR = 0x00000000,
            WS_EX_RTLREADING = 0x00002000,
            WS_EX_STATICEDGE = 0x00020000,
            WS_EX_TOOLWINDOW = 0x00000080,
            WS_EX_TOPMOST = 0x00000008,
            WS_EX_TRANSPARENT = 0x00000020,
            WS_EX_WINDOWEDGE = 0x00000100
        }
        #endregion

        #region Declarations


        /// <summary>
        /// Drawn directly and never disposed here; only keyed copies made in DrawImage are
        /// disposed.
        /// </summary>
        protected Image _Image;
        protected PictureBoxSizeMode _SizeMode;
        private System.Windows.Forms.Timer _Refresh;
        protected bool _bBackgroundTransparent = true;
        /// <summary>
        /// Color.Transparent means no keying; any other color is keyed out of a copy at paint time.
        /// </summary>
        protected Color _TransparentKey = Color.Transparent;

        #endregion

        #region Constructors

        public DGTransparentPictureBox() 
        {
            // UserPaint with AllPaintingInWmPaint routes all drawing through OnPaint, which paints
            // only the image.
            SetStyle(ControlStyles.UserPaint |
                  ControlStyles.SupportsTransparentBackColor |
                  ControlStyles.AllPaintingInWmPaint, true);

            _Refresh = new System.Windows.Forms.Timer();
            _Refresh.Tick += new EventHandler(_Refresh_Tick);
            // Repaints every 300 ms because a transparent window is not redrawn when controls
            // beneath it change.
            _Refresh.Interval = 300;
            _Refresh.Start(); 
        }

        void _Refresh_Tick(object sender, EventArgs e)
        {
            // Refresh still runs once on the tick that stops it.
            if (this.DesignMode)
                _Refresh.Stop();

            Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _Refresh.Stop();
                _Refresh.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Base Overrides
     
        // Draw the image transparently

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams; 
                // With this style the controls beneath paint first, so they show wherever the
                // image leaves pixels untouched.
                cp.ExStyle |= (int)WindowExStyles.WS_EX_TRANSPARENT; 
                return cp;
            }
        }

        /// <summary>
        /// Skipping base keeps BackColor from filling the client area and hiding what lies behind.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            //NOTE: Don't call base.
        }

        #endregion
        #region Properties

        public Image Image
        {
            get { return _Image; }
            set
            {
                // No Invalidate here, so a new image shows at the next timer tick or other
                // repaint.
                _Image = value;
            }
        }

        public PictureBoxSizeMode SizeMode 
        {
            get { return _SizeMode; }
            set
            {
                _SizeMode = value;
                // Recreating the handle reapplies CreateParams and forces a full repaint.
                RecreateHandle();
                Invalidate();
            }
        }

        public Color TransparentColor 
        {
            get { return _TransparentKey; }
            set
            {
                _TransparentKey = value;
                RecreateHandle();
            }
        }

        #endregion
        #region Methods

        protected void DrawImage(Graphics g)
        {
            Image image;

            if (_Image == null)
                return;

            // Color equality also compares the known-color state, so only the Color.Transparent
            // value itself turns keying off.
            if (_TransparentKey!=Color.Transparent)
            {
                // A copy is keyed so the caller's image is untouched; it is disposed after drawing.
                Bitmap bmp = new Bitmap(_Image);
                bmp.MakeTransparent(_TransparentKey);
                image = bmp;
            }
            else
            {
                image = _Image;
            }

            switch (_SizeMode)
            {
                case PictureBoxSizeMode.AutoSize:
                    // Resizing from inside paint triggers another layout and paint pass.
                    this.Size = _Image.Size;                    
                    // The control has just been set to the image size, so drawing at the origin
                    // fills it exactly.
                    g.DrawImage(image,0,0);
                    break;

                case PictureBoxSizeMode.CenterImage:                               
                    // Integer halves, so odd sizes are off by up to one pixel.
                    float x = _Image.Width / 2;
                    float y = _Image.Height / 2;
                    float x1 = this.Width / 2;
                    float y1 = this.Height / 2;
                    // Example: a 101x50 image in a 200x100 control gives x=50, y=25, x1=100,
                    // y1=50, so it is drawn at (50, 25).
                    g.DrawImage(image, x1 - x, y1 - y);
                    break;

                case PictureBoxSizeMode.StretchImage:
                case PictureBoxSizeMode.Zoom:
                    // Zoom is treated like Stretch here; the aspect ratio is not kept.
                    Bitmap bmp2 = new Bitmap(image, this.Size.Width, this.Size.Height);
                    using (bmp2)
                    {
                        g.DrawImage(bmp2, 0, 0);
                    }
                    break;

                case PictureBoxSizeMode.Normal:
                default:
                    
                    // Always true here, since a null _Image returns early and the keyed copy is
                    // never null.
                    if (image != null)
                        g.DrawImage(image, 0, 0);
                    break;
            }

            // Only the keyed copy differs from _Image, so the caller's image stays undisposed.
            if (image != _Image)
                image.Dispose();
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            // Runs for normal invalidation and for every timer Refresh.
            DrawImage(e.Graphics);
        }

        #region ISupportInitialize Members

        /// <summary>
        /// Empty, so designer initialization brackets have no effect on painting or the timer.
        /// </summary>
        public void BeginInit()
        {
            
        }

        public void EndInit()
        {
            
        }

        #endregion
    }
}
