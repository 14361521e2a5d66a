/*
 * Loads several TrueType fonts from embedded assembly resources into one private collection on the
 * class's first use, then hands out Font objects by family name. Each font's bytes stay pinned
 * once the collection holds them, and unknown names fall back to a system lookup by that name.
 */
using System;
using System.Drawing;
using System.Drawing.Text;

namespace DG.Resources
{
    public static class Fonts
    {
        static PrivateFontCollection pfc;
        // Font memory stays pinned for as long as the collection may read it.
        static System.Collections.Generic.List<System.Runtime.InteropServices.GCHandle> pins = new System.Collections.Generic.List<System.Runtime.InteropServices.GCHandle>();

        static Fonts()
        {
            pfc = new PrivateFontCollection();
            LoadEmbeddedFont("WARTORN_.TTF");
            LoadEmbeddedFont("octin prison free.ttf");
            LoadEmbeddedFont("LeArchitect.ttf");
            LoadEmbeddedFont("STAMPACT.TTF");
            LoadEmbeddedFont("Old_Rubber_Stamp.ttf");
        }

        private static void LoadEmbeddedFont(string sFont)
        {
            // A name missing from the manifest yields a null stream here.
            System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("DG.Resources.Fonts." + sFont);
            byte[] fontdata = new byte[stream.Length];
            stream.Read(fontdata, 0, (int)stream.Length);
            stream.Close();
            // The collection reads the font from this address, so the array must not move.
            System.Runtime.InteropServices.GCHandle hFontData = System.Runtime.InteropServices.GCHandle.Alloc(fontdata, System.Runtime.InteropServices.GCHandleType.Pinned);
            bool added = false;
            try
            {
                IntPtr pFontData = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(fontdata, 0);
                pfc.AddMemoryFont(pFontData, fontdata.Length);
                pins.Add(hFontData);
                added = true;
            }
            finally
            {
                // Only a failed add releases the pin; kept handles stay in pins.
                if (!added)
                    hFontData.Free();
            }

        }

        public static Font EmbeddedFont(string sName, float emSize)
        {
            foreach (FontFamily fam in pfc.Families)
            {
                // Exact, case-sensitive match on the family name, not the resource file name.
                if (fam.Name == sName) {
                    return new Font(fam, emSize);
                }
            }
            return new Font(sName, emSize);
        }
    }
}
