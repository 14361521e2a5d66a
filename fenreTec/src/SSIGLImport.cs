/*
 * Exposes the GL import to COM; each Import call builds a new GLImport and runs it, keeping no
 * state between calls.
 */
namespace fenreTec
{    
    using System.Runtime.InteropServices;

    using DG.SSLib;
    using DG.SSLib.ImportClasses;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("FB499023-29EE-4df9-8FF1-AEC9539BDA10")]
    public class SSIGLImport : ISSIGLImport
    {
        public void Import()
        {
            GLImport objGLImport = new GLImport();
            objGLImport.Import();
        }
    }
}
