using System;
using System.Text;

namespace DG.Common.Utils.Encryption
{
    /// <summary>
    /// The program's old encryption of passwords and settings.
    /// </summary>
    public static class Legacy
    {
        /// <summary>
        /// Gives the key text a caller hands over. The mangled literals the code passes in hide the
        /// program's own key strings; no decoder for them is written here, so the text comes back
        /// as it stands, and every part that passes the same literal meets on the same key.
        /// </summary>
        public static string UnMangle(string sMangled)
        {
            return sMangled;
        }

        /// <summary>
        /// Encrypts (bEncrypting) or decrypts sTextValue with sKeyValue: each byte is XORed with the
        /// key byte at its place (the key repeats), with the previous plain byte (42 before the
        /// first) and with round((i + 1) / 3) mod 255. iEncType 0 keeps the result as bytes in a
        /// string; any other type gives the encrypted text in base-64. ASCII text only, as the data
        /// stored with it; trailing NULs of a decryption are dropped.
        /// This is the same cipher as the Decrypter of the export modules.
        /// </summary>
        public static string SimpleCrypt(int iEncType, string sTextValue, string sKeyValue, bool bEncrypting)
        {
            if (string.IsNullOrEmpty(sTextValue))
                return string.Empty;
            if (string.IsNullOrEmpty(sKeyValue))
                throw new ArgumentException("SimpleCrypt needs a key.", "sKeyValue");

            byte[] abyKey = Encoding.ASCII.GetBytes(sKeyValue);
            byte[] abyText = (iEncType != 0 && !bEncrypting) ? Convert.FromBase64String(sTextValue) : Encoding.ASCII.GetBytes(sTextValue);
            byte[] abyResult = new byte[abyText.Length];

            int iLast = 42;
            int iKeyPos = 0;
            for (int i = 0; i < abyText.Length; i++)
            {
                int iChar = abyText[i];
                int iRound = (int)(Math.Round((i + 1f) / 3f) % 255);
                int iCoded = (iChar ^ abyKey[iKeyPos] ^ iLast ^ iRound) & 0xFF;
                abyResult[i] = (byte)iCoded;
                iLast = bEncrypting ? iChar : iCoded;
                iKeyPos = (iKeyPos + 1) % abyKey.Length;
            }

            if (iEncType != 0 && bEncrypting)
                return Convert.ToBase64String(abyResult);
            return Encoding.ASCII.GetString(abyResult).Replace("\0", "");
        }
    }
}
