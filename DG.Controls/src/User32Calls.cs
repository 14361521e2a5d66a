/*
 * The XplatUI type is looked up once. When it is absent, each call goes straight to the user32
 * export bound below. When it is present, caret calls are forwarded by reflection to XplatUI
 * methods found by name and argument count, and device contexts come from a Graphics on the
 * window. The caret window and the Graphics behind each handed-out DC are kept in static state.
 * CreateCaret must therefore come before SetCaretPos and DestroyCaret, and every GetDCEx must be
 * paired with a ReleaseDC.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DG.Controls
{
    /// <summary>
    /// Stands in for the user32 calls of the controls (caret and key state of DGTextboxBase, window DCs of DGTextbox): on Windows the real
    /// user32 functions, elsewhere (Mono) the caret of Mono's own window system layer.
    /// </summary>
    internal static class User32Calls
    {
        /// <summary>
        /// OnWindows is true exactly when this lookup finds no type.
        /// </summary>
        private static readonly Type _tXplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
        /// <summary>
        /// Kept because user32's SetCaretPos and DestroyCaret take no window, while the XplatUI
        /// caret calls are given one.
        /// </summary>
        private static IntPtr _hCaretWnd;

        private static bool OnWindows { get { return _tXplat == null; } }

        /// <summary>
        /// Picks the first static method with the given name and parameter count, without checking
        /// parameter types, and invokes it. When none is found the call does nothing.
        /// </summary>
        private static void Xplat(string sMethod, params object[] args)
        {
            foreach (MethodInfo mi in _tXplat.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (mi.Name == sMethod && mi.GetParameters().Length == args.Length)
                {
                    mi.Invoke(null, args);
                    return;
                }
        }

        public static bool CreateCaret(IntPtr hWnd, IntPtr hBmp, int w, int h)
        {
            if (OnWindows) return NativeCreateCaret(hWnd, hBmp, w, h);
            _hCaretWnd = hWnd;
            // Off Windows the bitmap is ignored and the result is always true.
            Xplat("CreateCaret", hWnd, w, h);
            return true;
        }

        public static bool SetCaretPos(int x, int y)
        {
            if (OnWindows) return NativeSetCaretPos(x, y);
            // Before CreateCaret, or after DestroyCaret, no window is recorded and the move is
            // skipped.
            if (_hCaretWnd != IntPtr.Zero) Xplat("SetCaretPos", _hCaretWnd, x, y);
            return true;
        }

        public static bool ShowCaret(IntPtr hWnd)
        {
            if (OnWindows) return NativeShowCaret(hWnd);
            Xplat("CaretVisible", hWnd, true);
            return true;
        }

        public static bool DestroyCaret()
        {
            if (OnWindows) return NativeDestroyCaret();
            if (_hCaretWnd != IntPtr.Zero) Xplat("DestroyCaret", _hCaretWnd);
            _hCaretWnd = IntPtr.Zero;
            return true;
        }

        /// <summary>Low bit set: the key is toggled on (as user32's GetKeyState).</summary>
        public static short GetKeyState(int nVirtKey)
        {
            if (OnWindows) return NativeGetKeyState(nVirtKey);
            // Only the toggle bit is reported here. Keys that IsKeyLocked cannot report throw
            // NotSupportedException and read as 0.
            try { return (short)(Control.IsKeyLocked((Keys)nVirtKey) ? 1 : 0); }
            catch (NotSupportedException) { return 0; }
        }

        /// <summary>
        /// Maps each handed-out DC to the Graphics that owns it, so ReleaseDC can release and
        /// dispose the right one.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<IntPtr, System.Drawing.Graphics> _dctDCs = new System.Collections.Generic.Dictionary<IntPtr, System.Drawing.Graphics>();

        /// <summary>A device context of the window (Mono: of a Graphics on the window, released by ReleaseDC).</summary>
        public static IntPtr GetDCEx(IntPtr hwnd, IntPtr hrgnclip, uint fdwOptions)
        {
            if (OnWindows) return NativeGetDCEx(hwnd, hrgnclip, fdwOptions);
            // The clip region and option flags are not used on this path.
            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(hwnd);
            IntPtr hdc = g.GetHdc();
            _dctDCs[hdc] = g;
            return hdc;
        }

        public static int ReleaseDC(IntPtr hwnd, IntPtr hDC)
        {
            if (OnWindows) return NativeReleaseDC(hwnd, hDC);
            System.Drawing.Graphics g;
            // A DC not handed out by GetDCEx is left alone, and 0 is returned.
            if (!_dctDCs.TryGetValue(hDC, out g)) return 0;
            _dctDCs.Remove(hDC);
            g.ReleaseHdc(hDC);
            g.Dispose();
            return 1;
        }

        /// <summary>
        /// Each import is bound by EntryPoint to a private Native name, so the public wrappers can
        /// keep the user32 names.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetDCEx")]
        private static extern IntPtr NativeGetDCEx(IntPtr hwnd, IntPtr hrgnclip, uint fdwOptions);
        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern int NativeReleaseDC(IntPtr hwnd, IntPtr hDC);
        [DllImport("user32.dll", EntryPoint = "CreateCaret", SetLastError = true)]
        private static extern bool NativeCreateCaret(IntPtr hWnd, IntPtr hBmp, int w, int h);
        [DllImport("user32.dll", EntryPoint = "SetCaretPos", SetLastError = true)]
        private static extern bool NativeSetCaretPos(int x, int y);
        [DllImport("user32.dll", EntryPoint = "ShowCaret", SetLastError = true)]
        private static extern bool NativeShowCaret(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "DestroyCaret", SetLastError = true)]
        private static extern bool NativeDestroyCaret();
        [DllImport("user32.dll", EntryPoint = "GetKeyState")]
        private static extern short NativeGetKeyState(int nVirtKey);
    }
}
