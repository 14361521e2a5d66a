/*
 * Link label whose HyperJump opens a URL by starting an external process, showing the wait cursor
 * while it starts.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace DG.Controls
{
    public class DGLinkLabel : LinkLabel
    {
        /// <summary>
        /// Jumps to url
        /// </summary>
        /// <param name="URL">url to jump to</param>
        /// <returns></returns>
        public int HyperJump(String URL)
        {
            int returnValue = 0;
            try
            {
                String link = String.Empty;

                // An empty URL does nothing; a null URL throws from Length, though finally still
                // restores the default cursor. Everything from the first '#' on is dropped, and
                // embedded quotes become %22 so the link stays one quoted argument; the return
                // value is 0.
                if (URL.Length != 0)
                {
                    if (URL.IndexOf('#') >= 0)
                    {
                        link = URL.Substring(0, Math.Min(URL.Length, URL.IndexOf('#')));
                    }
                    else
                    {
                        link = URL;
                    }

                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                    Process.Start("IExplore.exe", "\"" + link.Replace("\"", "%22") + "\""); 
                }
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            return returnValue;
        }
    }
}
