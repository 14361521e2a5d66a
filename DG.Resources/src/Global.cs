using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace DG.Resources
{
    /// <summary>
    /// The culture of the program's texts and formats, and the bracket around a form's localization.
    /// </summary>
    public static class Global
    {
        /// <summary>A container whose layout can be switched off while it is filled (DGTableLayoutPanel).</summary>
        public interface IDGLayoutControl
        {
            void EnableLayout(bool bEnable);
        }

        private static string _sCultureName;
        private static readonly HashSet<Control> _setLocalizing = new HashSet<Control>();

        /// <summary>The culture the program formats numbers, dates and money in.</summary>
        public static CultureInfo SystemCulture
        {
            get { return CultureInfo.CurrentCulture; }
        }

        /// <summary>The culture name of the texts ("en-US"); the current culture until ChangeResourceCulture.</summary>
        public static string CurrentResourceCultureName
        {
            get { return string.IsNullOrEmpty(_sCultureName) ? CultureInfo.CurrentUICulture.Name : _sCultureName; }
            internal set { _sCultureName = value; }
        }

        /// <summary>
        /// Begins setting the texts of frm (named sFormName in the resources): its layout waits
        /// until LocalizeCommit, so the new texts are laid out once.
        /// </summary>
        public static void LocalizeInit(string sFormName, Control frm)
        {
            if (frm == null)
                return;
            lock (_setLocalizing)
            {
                if (!_setLocalizing.Add(frm))
                    return;
            }
            frm.SuspendLayout();
        }

        /// <summary>Ends what LocalizeInit began: frm is laid out with its new texts.</summary>
        public static void LocalizeCommit(Control frm)
        {
            if (frm == null)
                return;
            lock (_setLocalizing)
            {
                if (!_setLocalizing.Remove(frm))
                    return;
            }
            frm.ResumeLayout(true);
        }
    }
}
