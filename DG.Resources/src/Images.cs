using System.Drawing;
using System.Windows.Forms;

namespace DG.Resources
{
    /// <summary>
    /// The program's images by form and name. The original pictures are not part of the code, so
    /// each is a blank placeholder of the usual size: icons 32x32, images 16x16, and image lists of
    /// 16x16 images.
    /// </summary>
    public static class Images
    {
        private static readonly ImageList _imlShared = new ImageList();
        private static Icon _icoBlank;

        /// <summary>The image sKey of sForm (a blank 16x16 placeholder).</summary>
        public static Image ImageGet(string sForm, string sKey)
        {
            return new Bitmap(16, 16);
        }

        /// <summary>The icon sKey of sForm (a blank 32x32 placeholder).</summary>
        public static Icon IconGet(string sForm, string sKey)
        {
            lock (_imlShared)
            {
                if (_icoBlank == null)
                    using (Bitmap bmp = new Bitmap(32, 32))
                        _icoBlank = Icon.FromHandle(bmp.GetHicon());
                return _icoBlank;
            }
        }

        /// <summary>The image list sKey of sForm: one shared list (empty: the pictures are not part of the code).</summary>
        public static ImageList ImageListGet(string sForm, string sKey)
        {
            return _imlShared;
        }
    }
}
