/*
 * Decrypts, and can encrypt, values with a chained XOR cipher keyed by a built-in constant. It is
 * mainly used to recover a password embedded in a connection string between ;password=<< and >>;
 * markers. SimpleCrypt is the cipher itself. Crypt and DecryptConnectionString both pass it the
 * key produced by running TOOL through an external unmangle routine, and both use Base64 as the
 * text form of ciphertext.
 */
using System.Runtime.InteropServices;
using System;
using System.Text;

namespace seller.importexport.vendorconnector.eautomate
{
    [ComVisible(false)]
    class Decrypter
    {
        const string TOOL = "ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ.";
        private static string UnMangle(string sMangled)
        {
            var byaBase = Encoding.Unicode.GetBytes(sMangled);
            var intUbound = byaBase.GetUpperBound(0);
            var byaWorkspace = new byte[intUbound + 1];

            for (int intCounter = 0; intCounter <= intUbound; intCounter++)
            {
                if (intCounter % 2 == 0)
                {
                    // Even byte
                    if (byaBase[intCounter] != '.')
                    {
                        if ((intCounter / 2 + 1) % 2 == 1)
                        {
                            byaWorkspace[intCounter] = (byte)(byaBase[intCounter] & 127);
                        }
                        else
                        {
                            byaWorkspace[intCounter] = (byte)(Convert.ToInt32((byaBase[intCounter] & 1073741823) / 2.0) & 127);
                        }
                    }
                    else
                    {
                        byaWorkspace[intCounter] = byaBase[intCounter];
                    }
                }
                else
                {
                    // Odd byte
                    byaWorkspace[intCounter] = byaBase[intCounter];
                }
            }

            return Encoding.Unicode.GetString(byaWorkspace);
        }
        /// <summary>
        /// Each output byte is input byte XOR key byte XOR previous plaintext byte (seeded with 42)
        /// XOR round((i+1)/3) % 255. The position term therefore runs 0,1,1,1,2,2,2 for i = 0..6.
        /// When iEncType is nonzero, ciphertext is Base64: it is decoded before decrypting and
        /// produced after encrypting.
        /// </summary>
        private static string SimpleCrypt(int iEncType, String sTextValue, String sKeyValue, Boolean bEncrypting)
        {
            float intWorkBuffer;
            short intCVal, intKVal, intLastCVal, intKeyPos;
            int i;
            byte[] base64KeyChars; // Key encoding array
            byte[] textBytes;
            byte[] resBytes;

            base64KeyChars = Encoding.ASCII.GetBytes(sKeyValue);

            if (iEncType != 0 && bEncrypting == false)
                textBytes = Convert.FromBase64String(sTextValue);
            else
                textBytes = Encoding.ASCII.GetBytes(sTextValue);
            // The buffer is sized from the input string, not from the decoded bytes. When
            // decrypting Base64 input this leaves trailing zero bytes, which the Replace further
            // down strips.
            resBytes = new byte[sTextValue.Length];

            intLastCVal = 42;
            intKeyPos = 0;
            short keyLen = (short)sKeyValue.Length;

            for (i = 0; i < textBytes.Length; i++)
            {
                intCVal = textBytes[i];
                intKVal = base64KeyChars[intKeyPos];

                intWorkBuffer = i + 1f;

                var movingBit = intCVal ^ intKVal ^ intLastCVal ^ (short)(Math.Round(intWorkBuffer / 3f) % 255);
                short encodedchar = (short)movingBit;

                resBytes[i] = (byte)(encodedchar);

                // Both branches chain on the plaintext byte, because while decrypting encodedchar
                // is the recovered plaintext. This is what keeps encryption and decryption inverse
                // to each other.
                if (bEncrypting == true)
                    intLastCVal = intCVal;
                else
                    intLastCVal = encodedchar;

                intKeyPos++;
                // The key repeats: with a 3-character key, positions go 0,1,2,0,1,2.
                if (intKeyPos == keyLen)
                    intKeyPos = 0;
            }

            string returnvalue = "";

            if (iEncType != 0 && bEncrypting == true)
            {
                returnvalue = Convert.ToBase64String(resBytes);
            }
            else
            {
                returnvalue = Encoding.ASCII.GetString(resBytes);
                returnvalue = returnvalue.Replace("\0", "");
            }

            return returnvalue;
        }        
        internal static String Crypt(String s, Boolean bEncrypt)
        {
                // Always uses Base64 mode (iEncType 1), so encrypted output is Base64 and input to
                // decrypt must be Base64.
                return SimpleCrypt(1, s, DG.Common.Utils.Encryption.Legacy.UnMangle(TOOL), bEncrypt);
        }
        internal static string DecryptConnectionString(string strCS)
        {
            string strRep = null;
            int start = 0;
            int end = 0;
            try
            {
                // For "a=1;password=<<XYZ>>;b=2", start lands just after <<, end lands at >>;, and
                // strRep is XYZ. The whole <<XYZ>> token, markers included, is then replaced by
                // the decrypted text.
                start = strCS.IndexOf(";password=<<") + ";password=<<".Length;
                end = strCS.IndexOf(">>;", start);
                strRep = strCS.Substring(start, end - start);
                strCS = strCS.Replace("<<" + strRep + ">>", SimpleCrypt(1, strRep, DG.Common.Utils.Encryption.Legacy.UnMangle(TOOL), false));
                return strCS;
            }
            catch (System.Exception)
            {                
                // Any failure returns an empty string instead of an exception. Examples are a null
                // input, or no >>; after start, which leaves end at -1 so Substring throws.
                return "";
            }
        }
    }    
}
