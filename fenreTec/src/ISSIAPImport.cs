/*
 * Declares the IDispatch-bound COM contract for the AP import object, whose Import can be called
 * plainly, in Xerox mode, or with a mode flag.
 */
namespace fenreTec
{
    using System;
    using System.Runtime.InteropServices;
    using DG.SSLib.ImportClasses;
    using DG.SSLib;
		
    [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("C5942520-6907-4d14-9B0B-4F3EA2DE3E0A")]
    [ComVisible(true)]
    public interface ISSIAPImport
    {
        void Import();
        void ImportXerox();
        void Import(bool bXeroxMode);
    }
}
