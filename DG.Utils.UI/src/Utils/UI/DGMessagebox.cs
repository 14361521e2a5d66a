/*
 * Every overload ends in the six-argument Show, which passes the text on to MessageBox. The
 * defaults it fills in are an OK button, no icon and the first button as the default. Only the
 * overloads without a caption parameter fall back to the application name as the title. The
 * owner-less overloads pass a null owner, so the box is shown without an owner window; the
 * IWin32Window overloads tie it to the given window.
 */
using System.Windows.Forms;

namespace DG.Utils.UI
{
    /// <summary>The application's message box: MessageBox with the application name as default caption.</summary>
    public static class DGMessagebox
    {
        /// <summary>
        /// This is a getter, not a cached field, so each call reads ExecutingAppName again and the
        /// caption follows whatever it returns at that moment.
        /// </summary>
        private static string DefaultCaption
        {
            get { return DG.Environment.Common.ExecutingAppName; }
        }

        public static DialogResult Show(string sText)
        {
            return Show(null, sText, DefaultCaption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(string sText, string sCaption)
        {
            return Show(null, sText, sCaption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(string sText, string sCaption, MessageBoxButtons enmButtons)
        {
            return Show(null, sText, sCaption, enmButtons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(string sText, string sCaption, MessageBoxButtons enmButtons, MessageBoxIcon enmIcon)
        {
            return Show(null, sText, sCaption, enmButtons, enmIcon, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(string sText, string sCaption, MessageBoxButtons enmButtons, MessageBoxIcon enmIcon,
            MessageBoxDefaultButton enmDefault)
        {
            return Show(null, sText, sCaption, enmButtons, enmIcon, enmDefault);
        }

        public static DialogResult Show(IWin32Window owner, string sText)
        {
            return Show(owner, sText, DefaultCaption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(IWin32Window owner, string sText, string sCaption)
        {
            return Show(owner, sText, sCaption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(IWin32Window owner, string sText, string sCaption, MessageBoxButtons enmButtons)
        {
            return Show(owner, sText, sCaption, enmButtons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// This overload has no caption parameter, yet it still takes buttons and an icon. The
        /// title is the application name, read directly rather than through DefaultCaption but with
        /// the same result.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string sText, MessageBoxButtons enmButtons, MessageBoxIcon enmIcon)
        {
            return Show(owner, sText, DG.Environment.Common.ExecutingAppName, enmButtons, enmIcon, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(IWin32Window owner, string sText, string sCaption, MessageBoxButtons enmButtons,
            MessageBoxIcon enmIcon)
        {
            return Show(owner, sText, sCaption, enmButtons, enmIcon, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// A null owner picks the MessageBox.Show overload that takes no window. Any other owner is
        /// passed through to MessageBox.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string sText, string sCaption, MessageBoxButtons enmButtons,
            MessageBoxIcon enmIcon, MessageBoxDefaultButton enmDefault)
        {
            if (owner == null)
            {
                return MessageBox.Show(sText, sCaption, enmButtons, enmIcon, enmDefault);
            }
            return MessageBox.Show(owner, sText, sCaption, enmButtons, enmIcon, enmDefault);
        }
    }
}
