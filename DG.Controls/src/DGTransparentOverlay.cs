using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;

namespace DG.Controls
{
    /// <summary>
    /// A text or image overlay that is semi-transparent over the top of controls on a form.
    /// 
    /// This control does not do drag and drop to set the position-instead, use the code to manually set the Offset property.
    /// This control does not project outside your form's client area.
    /// </summary>
    /// <remarks>
    /// A transparent label or picture box with a Color Key doesn't work, because the controls it's over only get drawn at design time, not runtime. The images look fine, but the underlying controls (including the form itself) aren't drawn.
    /// 
    /// Another option would be to set the form's TransparencyKey property and draw this overlay on a transparent form. The overlay would then not be "semi-transparent", but it would get the job done. The only catch is that if a style or theme other than "basic" (on Windows XP, at least) is used, then the form's TransparencyKey is apparently ignored.
    /// 
    /// When an image gets rotated 45 degrees or so, the portions to the right/below can start to be cut off.  As for the text mode, the angle can be less though-even 30 degrees will start to cut the text off.
    /// </remarks>
    public class DGTransparentOverlay : Component
    {
        #region Fields

        private Form _form;
        private List<Control> _controlList;
        private Control _parent;
        private Control _anchorControl;

        private Image _image;

        /// <summary>
        /// Cached rendering of the rotated text; set to null when any text-related property changes
        /// so the next paint rebuilds it.
        /// </summary>
        private Bitmap _bmp;

        private DisplayMode _displayMode = DisplayMode.Text;

        private Point _offset = new Point(0, 0);

        private bool _convertEscapeSequences = true;

        private bool _imageTransparency = true;

        #endregion

        #region Serialized Fields

        bool _visible = true;

        string _text = "";
        Font _font = new Font("Stencil", 20);
        Color _color = Color.Red;
        int _alpha = 220;
        /// <summary>
        /// 330 degrees tilts the text 30 degrees counterclockwise.
        /// </summary>
        int _rotationDegrees = 330;

        bool _borderVisible = true;
        int _borderWidth = 1;
        Color _borderColor = Color.Red;
        int _borderAlpha = 220;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DGTransparentOverlay"/> class.
        /// </summary>
        public DGTransparentOverlay()
        {
            InitializeComponent();
        }
        public DGTransparentOverlay(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }
        #endregion

        private void CheckFont()
        {
            if (!DesignMode)
            {
                // Only applied at run time; a null font is replaced keeping a 20 point size.
                if (_font == null || _font.Name.StartsWith("Microsoft"))
                {
                    // Vista "Verdana" and some other TrueType fonts are buggy here.
                    _font = new Font("Impact", _font != null ? _font.Size : 20);
                }
            }
        }

        #region Methods

        /// <summary>
        /// Invalidates this instance.
        /// </summary>
        public void Invalidate()
        {
            Invalidate(false);
        }
        /// <summary>
        /// Pass true only when the text bitmap itself must be rebuilt; position and visibility
        /// changes just repaint.
        /// </summary>
        private void Invalidate(bool resetBmp)
        {
            if (resetBmp)
            {
                _bmp = null;
            }
            if (_parent != null)
            {
                foreach (Control c in ControlList)
                {
                    c.Invalidate();
                }
            }
        }

        public void Add(Control c)
        {
            // Added controls are painted over but Invalidate reaches them only while ControlList
            // is not later rebuilt from the parent.
            ControlList.Add(c);
            c.Paint += new PaintEventHandler(Control_Paint);
        }
        public void Exclude(Control c, bool excludeSubControls)
        {
            c.Paint -= new PaintEventHandler(Control_Paint);
            ControlList.Remove(c);
            if (excludeSubControls)
            {
                // Recursion also removes descendants, matching the full subtree hooked from the
                // parent.
                foreach (Control _c in c.Controls)
                {
                    Exclude(_c, excludeSubControls);
                }
            }
        }

        private void Form_Resize(object sender, EventArgs e)
        {
            Invalidate(false);
        }

        private void Control_Paint(object sender, PaintEventArgs e)
        {
            Matrix gTransform = null;
            try
            {
                // The transform is copied element by element because restoring the original Matrix
                // object after it changes would not undo the translation.
                float[] elements = e.Graphics.Transform.Elements;
                gTransform = new Matrix(
                    elements[0], elements[1], elements[2],
                    elements[3], elements[4], elements[5]);

                if (_visible)
                {
                    Control c = (Control)sender;
                    if (c == _form)
                    {
                        Point p = c.Location;
                        OnPaint(sender, e);
                    }
                    else
                    {
                        // Moves the drawing origin so the overlay, placed in form client
                        // coordinates, lands at the same screen spot on this child.
                        Point p = _form.PointToClient(c.Parent.PointToScreen(c.Location));
                        // Half the size difference approximates the left/top border width,
                        // assuming borders are equal on both sides.
                        p += new Size((c.Width - c.ClientSize.Width) / 2, (c.Height - c.ClientSize.Height) / 2); // try to handle borders
                        e.Graphics.TranslateTransform(-p.X, -p.Y);
                        OnPaint(sender, e);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                // Restored in finally so other Paint handlers see the original transform even when
                // drawing fails.
                e.Graphics.Transform = gTransform;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            // this function is called many times (on our parent and its sub-controls), making it crucial to do nothing if not needed

            try
            {
                // Nothing is drawn until an anchor control is set; the form itself may be the
                // anchor.
                if (_anchorControl == null)
                {
                    return;
                }
                // Pass through (otherwise, transparent controls won't get redrawn and the overlay will be missing from them.
                if (Paint != null)
                {
                    Paint(sender, e);
                }

                // Choose the Bitmap

                Bitmap bitmap = null;

                if (_displayMode == DisplayMode.Image)
                {
                    // Cast throws for a non-Bitmap Image such as a Metafile and the paint is
                    // skipped by the catch.
                    bitmap = (Bitmap)_image;
                }
                else if (_displayMode == DisplayMode.Text)
                {
                    if (_bmp == null)
                    {
                        SizeF sf = e.Graphics.MeasureString(_convertEscapeSequences ? ConvertEscapes(_text) : this._text, _font);
                        // Padding of one border width on each side plus one pixel, e.g. 100x20
                        // text with border 1 gives a 103x23 box.
                        DrawAndRotate((int)(sf.Width + 2 * _borderWidth + 1), (int)(sf.Height + 2 * _borderWidth + 1));
                    }
                    bitmap = _bmp;
                }

                Point loc = new Point(0, 0);

                if (_anchorControl != _form)
                {
                    loc = _parent.FindForm().PointToClient(_anchorControl.Parent.PointToScreen(_anchorControl.Location));
                }
                loc.Offset(_offset);
                Rectangle rect = new Rectangle(loc.X, loc.Y, bitmap.Width, bitmap.Height);

                // Determine transparency (for text, always draw with transparency)

                ImageAttributes imgAttributes = new ImageAttributes();
                if (_imageTransparency || _displayMode == DisplayMode.Text)
                {
                    // The corner pixel is the Control-colored fill left by rotation, so keying it
                    // out makes the background see-through.
                    imgAttributes.SetColorKey(bitmap.GetPixel(0, 0), bitmap.GetPixel(0, 0));
                }

                // Draw over client control

                e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                e.Graphics.DrawImage(bitmap, rect, 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, imgAttributes);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Renders the text into _bmp rotated about its centre and cropped to the rotated bounding
        /// box.
        /// </summary>
        private void DrawAndRotate(int width, int height)
        {
            // Note: in terminal services session, draw fully opaque and without the border

            bool inRemoteTerminalSession = System.Windows.Forms.SystemInformation.TerminalServerSession;

            using (Matrix matrix = new Matrix())
            {
                using (StringFormat sf = new StringFormat())
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(inRemoteTerminalSession ? 255 : _alpha, _color)))
                    {
                        using (Pen borderPen = new Pen(Color.FromArgb(inRemoteTerminalSession ? 255 : _borderAlpha, _borderColor), _borderWidth))
                        {
                            sf.Alignment = StringAlignment.Center;

                            // First, calcuate the original-size bounding box of the text; store point values for each corner (pnts) and rotate them:

                            PointF[] pnts = new PointF[4];
                            pnts[0] = new PointF(0, 0);
                            pnts[1] = new PointF(width, 0);
                            pnts[2] = new PointF(0, height);
                            pnts[3] = new PointF(width, height);
                            // Rotating the corners about the centre gives the extent the rotated
                            // box needs, e.g. 100x20 at 90 degrees needs 20x100.
                            PointMath.RotatePoints(pnts, new PointF((float)width / 2, (float)height / 2), _rotationDegrees); // rotation rotates around 0,0 by default

                            // Next, use those values to adjust the size of our drawing surface to fit the rotated text:

                            Rectangle outerRect = PointMath.GetBounds(pnts);
                            // Throws if the rounded bounds are zero in either dimension.
                            _bmp = new Bitmap(outerRect.Width, outerRect.Height);

                            // Then, fill the background with the Control color:

                            using (Graphics g2 = Graphics.FromImage(_bmp))
                            {
                                // Solid fill that OnPaint later keys out by its corner colour.
                                g2.Clear(SystemColors.Control);
                                g2.SmoothingMode = SmoothingMode.HighQuality;
                                g2.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias; // we already have this image transparent because of rotation, so we can get antialias
                                matrix.RotateAt(_rotationDegrees, new PointF((float)width / 2, (float)height / 2));
                                // Move into visible bounds, since we're "shrink wrapping" the sides of the new image, which are determined by outerRect.
                                matrix.Translate(-outerRect.Left, -outerRect.Top, MatrixOrder.Append);

                                // Draw on the matrix

                                g2.Transform = matrix;
                                if (_borderVisible && !inRemoteTerminalSession)
                                {
                                    g2.DrawRectangle(borderPen, 1, 1, width - 2, height - 2);
                                }
                                // Centred alignment draws around the x point, so shifting by half
                                // the width centres the text in the box.
                                g2.TranslateTransform(width / 2, 0);
                                g2.DrawString(_convertEscapeSequences ? ConvertEscapes(_text) : this._text, _font, brush, new Point(_borderWidth + 1, _borderWidth + 1), sf); // just draw it into the upper left of the rectangle-RotateAt/Translate have taken care of the rest
                            }
                        }
                    }
                }
            }
        }

        private string ConvertEscapes(string str)
        {
            // Double backslash is replaced last; done first, "\\\\n" would turn into a newline
            // instead of a backslash and n.
            return str.Replace("\\n", "\n").Replace("\\r", "\r").Replace("\\t", "\t").Replace("\\v", "\v").Replace("\\'", "\'").Replace("\\\"", "\"").Replace("\\\\", "\\");
        }

        private List<Control> ControlList
        {
            get
            {
                // Built once from the parent subtree; controls added later are not hooked unless
                // the list is cleared by setting Parent or Form.
                if (_controlList == null)
                {
                    _controlList = new List<Control>();
                    if (_parent != null)
                    {
                        _controlList.Add(_parent);

                        if (_parent.Controls.Count > 0)
                        {
                            _controlList.AddRange(GetSubControls(_parent));
                        }
                    }
                }
                return _controlList;
            }
        }

        private List<Control> GetSubControls(Control c)
        {
            List<Control> list = new List<Control>();
            foreach (Control subct in c.Controls)
            {
                list.Add(subct);
                if (subct.Controls.Count > 0)
                {
                    list.AddRange(GetSubControls(subct));
                }
            }
            return list;
        }
        #endregion

        #region Static Helper Methods
        private static class PointMath
        {
            private static double DegreeToRadian(double degreeAngle)
            {
                return System.Math.PI * degreeAngle / 180.0;
            }

            public static PointF RotatePoint(PointF pnt, double degreeAngle)
            {
                return RotatePoint(pnt, new PointF(0, 0), degreeAngle);
            }
            /// <summary>
            /// Standard 2D rotation about origin; in screen coordinates with y down, positive
            /// angles turn clockwise.
            /// </summary>
            public static PointF RotatePoint(PointF pnt, PointF origin, double degreeAngle)
            {
                double a = DegreeToRadian(degreeAngle);
                PointF outPnt;
                outPnt = new PointF();
                double origX = pnt.X - origin.X;
                double origY = pnt.Y - origin.Y;
                outPnt.X = (float)(origin.X + (System.Math.Cos(a) * origX - System.Math.Sin(a) * origY));
                outPnt.Y = (float)(origin.Y + (System.Math.Sin(a) * origX + System.Math.Cos(a) * origY));
                return outPnt;
            }

            public static void RotatePoints(PointF[] pnts, double degreeAngle)
            {
                for (int i = 0; i < pnts.Length; i++)
                {
                    pnts[i] = PointMath.RotatePoint(pnts[i], degreeAngle);
                }
            }
            public static void RotatePoints(PointF[] pnts, PointF origin, double degreeAngle)
            {
                for (int i = 0; i < pnts.Length; i++)
                {
                    pnts[i] = PointMath.RotatePoint(pnts[i], origin, degreeAngle);
                }
            }

            public static Rectangle GetBounds(PointF[] pnts)
            {
                RectangleF boundsF = PointMath.GetBoundsF(pnts);
                return new Rectangle(
                                        (int)Math.Round(boundsF.Left),
                                        (int)Math.Round(boundsF.Top),
                                        (int)Math.Round(boundsF.Width),
                                        (int)Math.Round(boundsF.Height)
                                    );
            }
            /// <summary>
            /// Needs at least one point; an empty array throws.
            /// </summary>
            public static RectangleF GetBoundsF(PointF[] pnts)
            {
                float minX = pnts[0].X;
                float maxX = pnts[0].X;
                float minY = pnts[0].Y;
                float maxY = pnts[0].Y;
                for (int i = 1; i < pnts.Length; i++)
                {
                    // else-if is enough because a point cannot be both a new min and new max once
                    // min and max start equal.
                    if (pnts[i].X < minX)
                        minX = pnts[i].X;
                    else if (pnts[i].X > maxX)
                        maxX = pnts[i].X;
                    if (pnts[i].Y < minY)
                        minY = pnts[i].Y;
                    else if (pnts[i].Y > maxY)
                        maxY = pnts[i].Y;
                }

                return new RectangleF(minX, minY, Math.Abs(maxX - minX), Math.Abs(maxY - minY));
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the parent which the overlay is placed over.
        /// </summary>
        /// <value>The parent.</value>
        public Control Parent
        {
            set
            {
                // Handlers are unhooked with the old parent before it is replaced, so old controls
                // stop painting the overlay.
                ClearHandlers();
                _parent = value;
                if (_form == null)
                {
                    // The form is taken from the parent only if none was set; a parent not yet on
                    // a form leaves it null and no handlers are hooked.
                    _form = _parent.FindForm();
                }
                InitHandlers();
                Invalidate(false);
            }
            get
            {
                return _parent;
            }
        }

        public Form Form
        {
            set
            {
                ClearHandlers();
                _form = value;
                InitHandlers();
                Invalidate();
            }
            get
            {
                return _form;
            }
        }
        
        private void ClearHandlers()
        {
            // Hooks exist only when both parent and form were set, so nothing is unhooked
            // otherwise.
            if (_parent != null && _form != null)
            {
                _form.Resize -= new EventHandler(Form_Resize);
                foreach (Control c in ControlList)
                {
                    c.Paint -= new PaintEventHandler(Control_Paint); // hooking into the Paint event handler of the parent control
                }
                // Forces ControlList to be rebuilt from the new parent.
                _controlList = null;
            }
        }
        private void InitHandlers()
        {
            if (_parent != null && _form != null)
            {
                foreach (Control c in ControlList)
                {
                    c.Paint += new PaintEventHandler(Control_Paint); // hooking into the Paint event handler of the parent control
                }
                _form.Resize += new EventHandler(Form_Resize);
            }
        }

        /// <summary>
        /// Gets or sets whether the overlay is drawn.
        /// </summary>
        /// <value>The visibility.</value>
        public bool Visible
        {
            set
            {
                _visible = value;
                Invalidate(false);
            }
            get
            {
                return this._visible;
            }
        }
        public DisplayMode Mode
        {
            set
            {
                _displayMode = value;
                Invalidate(false);
            }
            get
            {
                return _displayMode;
            }
        }
        public Control AnchorControl
        {
            set
            {
                _anchorControl = value;
                Invalidate(false);
            }
            get
            {
                return _anchorControl;
            }
        }
        public Point Offset
        {
            set
            {
                _offset = value;
                Invalidate(false);
            }
            get
            {
                return _offset;
            }
        }
        public bool ConvertEscapeSequences
        {
            set
            {
                _convertEscapeSequences = value;
                Invalidate(true);
            }
            get
            {
                return _convertEscapeSequences;
            }
        }
        public Image Image
        {
            set
            {
                _image = value;
                Invalidate(false);
            }
            get
            {
                return this._image;
            }
        }
        public bool ImageTransparency
        {
            set
            {
                _imageTransparency = value;
                Invalidate(false);
            }
            get
            {
                return this._imageTransparency;
            }
        }
        
        public string Text
        {
            set
            {
                this._text = value;
                Invalidate(true);
            }
            get
            {
                return this._text;
            }
        }
        public Font Font
        {
            set
            {
                _font = value;
                CheckFont();
                Invalidate(true);
            }
            get
            {
                return this._font;
            }
        }
        public Color Color
        {
            set
            {
                _color = value;
                Invalidate(true);
            }
            get
            {
                return this._color;
            }
        }
        public int Alpha
        {
            set
            {
                _alpha = value;
                Invalidate(true);
            }
            get
            {
                return this._alpha;
            }
        }
        public int RotationDegrees
        {
            set
            {
                _rotationDegrees = value;
                Invalidate(true);
            }
            get
            {
                return this._rotationDegrees;
            }
        }
        public bool BorderVisible
        {
            get
            {
                return _borderVisible;
            }
            set
            {
                _borderVisible = value;
                Invalidate(true);
            }
        }
        public int BorderWidth
        {
            get
            {
                return _borderWidth;
            }
            set
            {
                _borderWidth = value;
                Invalidate(true);
            }
        }
        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                Invalidate(true);
            }
        }
        public int BorderAlpha
        {
            get
            {
                return _borderAlpha;
            }
            set
            {
                _borderAlpha = value;
                Invalidate(true);
            }
        }

        #endregion
        #region IDisposable Members and Related
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        private System.ComponentModel.IContainer components;
        #endregion
        #region Custom Events
        /// <summary>
        /// Occurs when the overlay paints over a control.
        /// </summary>
        public event EventHandler<PaintEventArgs> Paint;
        #endregion
        #region Public Inner Classes
        /// <summary>
        /// Specifies what to display over the parent.
        /// </summary>
        public enum DisplayMode
        {
            /// <summary>
            /// Draw an image. set Image and ImageTransparency.
            /// </summary>
            Image,
            /// <summary>
            /// Draw text. Set Text and Font.
            /// </summary>
            Text
        };
        #endregion
    }
}
