using System;
using System.IO;
using System.Security.Cryptography;

namespace DG.Utils.Net.JalviVio
{
    /// <summary>Signatures of update packages: each content file carries an RSA/SHA-1 signature (base64) made with the publisher's key.</summary>
    public static class PackageBuilder
    {
        public class DigitalSignature
        {
            private readonly string _sKeyXml;

            public DigitalSignature(string sKeyXml) { _sKeyXml = sKeyXml; }

            public bool CheckSignature(byte[] arData, string sSignature)
            {
                using (var rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(_sKeyXml);
                    return rsa.VerifyData(arData, new SHA1CryptoServiceProvider(), Convert.FromBase64String(sSignature));
                }
            }
        }

        public static class Keys
        {
            /// <summary>The publisher's public key of the given version, installed as App_Data/keys/signature{n}.xml; none installed, no package passes.</summary>
            public static string GetSignatureKeyData(int iVersion)
            {
                string sPath = Path.Combine(Tools.WORKINGDIR, "keys", "signature" + iVersion + ".xml");
                if (!File.Exists(sPath))
                    throw new ApplicationException("Invalid package file:  no signature key of version " + iVersion + " is installed.");
                return File.ReadAllText(sPath);
            }
        }
    }
}
