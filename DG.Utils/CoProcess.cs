using System;
using System.Security.Cryptography;
using System.Text;

namespace DG.Utils
{
    /// <summary>
    /// The cipher of sensitive column values (vendor bank numbers): AES-256-CBC, PKCS7 padding, the
    /// 16-byte IV ahead of the cipher text; the key is the SHA-256 of the key text. Values are
    /// passed as hex (the form Connection.LoadBinaryToHex gives a binary column).
    /// </summary>
    public class CoProcess
    {
        private const string KEY_TEXT = "DG.Utils.CoProcess";

        public string DeProcess(string sHex)
        {
            if (string.IsNullOrEmpty(sHex))
                return "";
            if (sHex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                sHex = sHex.Substring(2);
            byte[] data = new byte[sHex.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = Convert.ToByte(sHex.Substring(i * 2, 2), 16);
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(KEY_TEXT));
                byte[] iv = new byte[16];
                Array.Copy(data, iv, 16);
                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform dec = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(data, 16, data.Length - 16));
            }
        }
    }
}
