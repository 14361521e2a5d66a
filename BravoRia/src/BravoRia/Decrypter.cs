/*
 * Restores a password embedded in a connection string and also holds two private text routines:
 * UnMangle, which recodes each character, and SimpleCrypt, a chained XOR cipher with optional
 * Base64 wrapping. DecryptConnectionString replaces the password between "<<" and ">>;" with the
 * output of the DG.Common.Utils.Encryption.Legacy methods of the same names.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace BravoRia
{
	[ComVisible(false)]
	public class Decrypter
	{
		/// <summary>
		/// Passed to UnMangle, whose result is the key argument of the SimpleCrypt call in
		/// DecryptConnectionString.
		/// </summary>
		private const string TOOL = "ÅäòÞòt\u00A0ÆáÜ§è\u00A0ÞðÊî@ôÐå@óàåÆéÌéÊä@æÒìÊ.";

		public Decrypter()
		{
		}

		private static string UnMangle(string sMangled)
		{
			int i;
			int iNumChars;
			char[] sTempBuffer;
			string sData;

			iNumChars = sMangled.Length;
			i = 0;
			sData = sMangled;
			// One slot longer than the input, so the returned string ends with an extra '\0'
			// character.
			sTempBuffer = new char[iNumChars + 1];

			while (i < iNumChars)
			{
				if (Strings.Asc(sData[i]) != 46) 
				{
					// Periods are copied unchanged. Other characters at even zero-based indexes
					// keep their low seven bits, while those at odd indexes are shifted right
					// first, e.g. code 130 at index 1 becomes 65.
					if (((i + 1) % 2) == 1) 
					{
						sTempBuffer[i] = Strings.Chr(Strings.Asc(sData[i]) & 127);
					}
					else 
					{
						sTempBuffer[i] = Strings.Chr((Strings.Asc(sData[i]) >> 1) & 127);
					}
				}
				else 
				{
					sTempBuffer[i] = sData[i];
				}
				System.Threading.Interlocked.Increment(ref i);
			}
    			
			return new string(sTempBuffer);
		}

		private static string SimpleCrypt(long lEncType, string textvalue, string keyvalue, bool fEncrypting)
		{			
			int iByteValue;
			int[] key = new int[256];
			int intKeyLen, keylidx, classref;
			int intNoise = 42;

			// Key characters sit 1-based in a 256-slot table, so the key must be at most 255
			// characters long. An empty key leaves key[1] at 0.
			keylidx = 1;

			intKeyLen = Strings.Len(keyvalue);
			string strEncode = "";

			for (long i1 = 1, loopTo = Strings.Len(keyvalue); i1 <= loopTo; i1++)
			{
					key[(int) i1] = Strings.Asc(Strings.Mid(keyvalue, (int) i1, 1));
			};

			// decode the message from base64 if needed
			System.Text.ASCIIEncoding byteConverter = new System.Text.ASCIIEncoding();
			if (! (lEncType == 0) & ! fEncrypting)
			{
				textvalue = byteConverter.GetString(Convert.FromBase64String(textvalue));
			}

			for (long i2 = 1, loopTo1 = Strings.Len(textvalue); i2 <= loopTo1; i2++)
			{
				iByteValue = Strings.Asc(Strings.Mid(textvalue, (int) i2, 1));
				// The position term is i2/3 rounded to even, so i2 = 1, 2, 3, 4, 5 gives 0, 1, 1,
				// 1, 2.
				classref = (int) (iByteValue ^ key[keylidx] ^ intNoise ^ (long) System.Math.Round(i2 / 3.0 % 255.0));
				strEncode = strEncode + Conversions.ToString(Strings.Chr(classref));
				// Make Noise for decryption
				if (fEncrypting)
				{
					// Noise is always the previous plaintext character: the input when encrypting
					// and the output when decrypting, which keeps both directions in step.
					intNoise = iByteValue;
				}
				else
				{
					intNoise = classref;
				}

				keylidx = keylidx + 1;
				if (keylidx > intKeyLen)
				{
					keylidx = 1;
				}
			};

			// encode the Message to Base64 if needed
			if (! (lEncType == 0) & fEncrypting)
			{
				strEncode = Convert.ToBase64String(byteConverter.GetBytes(strEncode));
			}

			return strEncode;
		}

		public static string DecryptConnectionString(string strCS)
		{
			try
			{
				short iStrLen;
				// For "a;password=<<xyz>>;b" the offset is 1 + 12 = 13, ">>;" is found at 16, and
				// the password is "xyz".
				short iOffset = (short)(strCS.IndexOf(";password=<<") + Strings.Len(";password=<<"));
				iStrLen = (short)strCS.IndexOf(">>;", iOffset);
				string strPassword = strCS.Substring(iOffset, (short) unchecked(iStrLen - iOffset));
				strCS = strCS.Replace("<<" + strPassword + ">>", DG.Common.Utils.Encryption.Legacy.SimpleCrypt(1, strPassword, DG.Common.Utils.Encryption.Legacy.UnMangle(TOOL), false));
				return strCS;
			}
			catch(Exception e)
			{
				// Any failure is shown to the user and yields an empty string instead of an
				// exception.
				Interaction.MsgBox("Failed to get connection string.  Error: " + e.Message, MsgBoxStyle.OkOnly, "DRALARIX Purchase Order Export");
				return "";
			}
		}
	}
}
