using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DG.Common.Utils.Encryption
{
    /// <summary>
    /// Rijndael (AES-256, CBC) of text with a key derived from a passphrase (SHA-256 of its UTF-8 text); the random IV
    /// goes in front of the cipher text, and the result is base-64. Both ends that share the passphrase meet.
    /// </summary>
    public class RijndaelHelper
    {
        private readonly byte[] _arKey;

        public RijndaelHelper(string sPassphrase)
        {
            using (var sha = SHA256.Create())
                _arKey = sha.ComputeHash(Encoding.UTF8.GetBytes(sPassphrase));
        }

        public string Encrypt(string sPlain)
        {
            using (var aes = Rijndael.Create())
            {
                aes.Key = _arKey;
                aes.GenerateIV();
                using (var ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] arData = Encoding.UTF8.GetBytes(sPlain);
                        cs.Write(arData, 0, arData.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public string Decrypt(string sCipher)
        {
            byte[] arAll = Convert.FromBase64String(sCipher);
            using (var aes = Rijndael.Create())
            {
                aes.Key = _arKey;
                byte[] arIV = new byte[aes.BlockSize / 8];
                Array.Copy(arAll, arIV, arIV.Length);
                aes.IV = arIV;
                using (var dec = aes.CreateDecryptor())
                {
                    byte[] arPlain = dec.TransformFinalBlock(arAll, arIV.Length, arAll.Length - arIV.Length);
                    return Encoding.UTF8.GetString(arPlain);
                }
            }
        }
    }
}
