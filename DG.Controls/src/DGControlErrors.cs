/*
 * Static hub for two notifications: theme changes, which a message filter detects and raises as
 * ThemeChanged, and errors caught by the controls, raised as Errors or shown in a message box when
 * no handler is attached. The static constructor registers the filter, so the filter exists only
 * once DGControlErrors has been touched, for example by subscribing to an event.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Windows.Forms.VisualStyles;

namespace DG.Controls
{
    public static class DGControlErrors
    {
        public delegate void ExceptionEventHandler(object sender, Exception ex);
        public static event System.EventHandler ThemeChanged;
        /// <summary>
        /// Calls Utils.ResetShadePens before notifying, so handlers run after that call; sender and
        /// arguments are both null.
        /// </summary>
        public static void OnThemeChanged()
        {
            Utils.ResetShadePens();

            if (ThemeChanged != null)
            {
                ThemeChanged(null, null);
            }
        }

        public static event ExceptionEventHandler Errors;
        internal static void OnError(object sender, Exception ex)
        {
            if (Errors != null)
            {
                Errors(sender, ex);
            }
            else
            {
                MessageBox.Show("Unexpected error: " + ex.ToString());
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public class ThemeChangedMessageFilter : IMessageFilter
        {
            private readonly int WM_THEMECHANGED = 0x031A;

            [System.Diagnostics.DebuggerStepThrough()]
            public bool PreFilterMessage(ref Message m)
            {
                // Every top-level window receives the theme message, so matching only the first
                // open form's handle raises the event once per change. Handler exceptions are
                // swallowed, and returning false lets the message continue.
                if ((m.Msg == WM_THEMECHANGED) && (Application.OpenForms.Count > 0) && (m.HWnd == Application.OpenForms[0].Handle))
                {
                    try
                    {
                        DGControlErrors.OnThemeChanged();
                    }
                    catch
                    {
                    }
                }

                return false;
            }
        }
      
		static DGControlErrors()
        {
            if (VisualStyleInformation.IsSupportedByOS)
            {
                Application.AddMessageFilter(new ThemeChangedMessageFilter());
            }
        }
    }
}
