using System;
using DG.Common.Utils.Encryption;

namespace POProcessorPOExport
{
	/// <summary>
	/// Decrypts the password of the connection string the host hands over (";password=&lt;&lt;...&gt;&gt;;"),
	/// with the key the hosts encrypt it with.
	/// </summary>
	internal static class Decrypter
	{
		const string TOOL = "ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ.";

		/// <summary>A connection string without an encrypted password gives "".</summary>
		internal static string DecryptConnectionString(string strCS)
		{
			try
			{
				int start = strCS.IndexOf(";password=<<") + ";password=<<".Length;
				int end = strCS.IndexOf(">>;", start);
				string strRep = strCS.Substring(start, end - start);
				return strCS.Replace("<<" + strRep + ">>", Legacy.SimpleCrypt(1, strRep, Legacy.UnMangle(TOOL), false));
			}
			catch (Exception)
			{
				return "";
			}
		}
	}
}
