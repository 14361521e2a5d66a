/*
 * Cleans up fax numbers and hands documents to four fax back ends. MSFax and WinFax copy their
 * settings onto a new comlayer object and forward each call to it, while VSIFax and GoldFax write
 * job files on disk. FaxUtils strips punctuation from a number and splits it into a
 * three-character prefix and the rest, and VSIFax and GoldFax join those pieces into the numbers
 * they write. The VSIFax and GoldFax send methods append to the file name that their SetUp method
 * chose and build paths by plain concatenation, so they rely on SetUp having run first. GoldFax's
 * MoveGoldFaxFileToFM then copies the finished ".temp" job under the configured extension and
 * deletes it.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace FaxUtils
{
    public static class FaxUtils
    {
        /// <summary>
        /// Returns the first three characters of the normalized number when it has more than seven
        /// characters, otherwise an empty string; "(555) 123-4567" becomes "5551234567" and yields
        /// "555", while "123-4567" yields "".
        /// </summary>
        public static string GetAreaCode(string FaxNumber)
        {
            string strReturn = string.Empty;
            string strNumber = FormatFaxNumber(ref FaxNumber);
            if (strNumber.Length > 7) { strReturn = strNumber.Substring(0, 3); }
            return strReturn;
        }

        /// <summary>
        /// Returns the normalized number minus its first three characters when it has more than
        /// seven, otherwise the whole normalized string, so GetAreaCode plus GetFaxNumber rebuilds
        /// the full number; "(555) 123-4567" gives "1234567".
        /// </summary>
        public static string GetFaxNumber(string FaxNumber)
        {
            string strFaxNumber = FormatFaxNumber(ref FaxNumber);

            if (strFaxNumber.Length > 7)
                return strFaxNumber.Substring(3);
            else
                return strFaxNumber;
        }

        /// <summary>
        /// Removes parentheses, hyphens, spaces and both kinds of slash, and writes the stripped
        /// value back through the ref parameter; it returns that value only when at least seven
        /// characters remain, otherwise an empty string. Plus signs and dots are kept.
        /// </summary>
        public static string FormatFaxNumber(ref string FaxNumber)
        {
            string strReturn = string.Empty;

            FaxNumber = FaxNumber.Replace("(", "");
            FaxNumber = FaxNumber.Replace(")", "");
            FaxNumber = FaxNumber.Replace("-", "");
            FaxNumber = FaxNumber.Replace(" ", "");
            FaxNumber = FaxNumber.Replace("/", "");
            FaxNumber = FaxNumber.Replace("\\", "");

            // "555-123" strips to six characters, so the method returns "" while FaxNumber still
            // holds "555123".
            if (FaxNumber.Length >= 7)
            {
                strReturn = FaxNumber;
            }

            return strReturn;
        }

        /// <summary>
        /// Replaces the caller's string with the normalized number, or with "" when it is too
        /// short, and reports whether at least seven characters remain.
        /// </summary>
        public static bool CheckFaxNumber(ref string FaxNumber)
        {
            bool boolReturn = false;

            // This assignment overrides the ref write made inside FormatFaxNumber, so short input
            // leaves the caller holding "" rather than the stripped digits.
            FaxNumber = FormatFaxNumber(ref FaxNumber);

            if (FaxNumber.Length >= 7) { boolReturn = true; }

            return boolReturn;
        }
    }

    /// <summary>
    /// Microsoft fax via COM
    /// </summary>
    public class MSFax
    {
        private string strMessage = "";
        private string strSubject = "";
        private string strCoverPage = "";
        private string strCompanyNameText = "";

        public string Message
        {
            get { return strMessage; }
            set { strMessage = value; }
        }
        public string Subject
        {
            get { return strSubject; }
            set { strSubject = value; }
        }
        public string CoverPage
        {
            get { return strCoverPage; }
            set { strCoverPage = value; }
        }
        public string CompanyNameText
        {
            get { return strCompanyNameText; }
            set { strCompanyNameText = value; }
        }

        /// <summary>
        /// Creates a new comlayer.MSFax on every call, copies the four text properties onto it and
        /// returns the string that its SendMSFax returns; nothing is kept between calls.
        /// </summary>
        public string SendMSFax(string strFileName, string strDescription, string strFaxNumber, string strFaxToAttn)
        {
            comlayer.MSFax comMSFax = new comlayer.MSFax();

            comMSFax.Message = this.Message;
            comMSFax.Subject = this.Subject;
            comMSFax.CoverPage = this.CoverPage;
            comMSFax.CompanyNameText = this.CompanyNameText;

            return comMSFax.SendMSFax(strFileName, strDescription, strFaxNumber, strFaxToAttn);
        }

        /// <summary>
        /// Nothing is caught here, so any exception from creating the comlayer object or setting
        /// Message reaches the caller.
        /// </summary>
        public void TestCom()
        {
            comlayer.MSFax comMSFax = new comlayer.MSFax();
            comMSFax.Message = "";
        }
    }

    /// <summary>
    /// WinFax via COM
    /// </summary>
    public class WinFax
    {
        private string strMessage = "";
        private string strSubject = "";
        private string strAttn = "";
        private string strCustomerName = "";
        private string strCoverPage = "";

        public string Message
        {
            get { return strMessage; }
            set { strMessage = value; }
        }
        public string Subject
        {
            get { return strSubject; }
            set { strSubject = value; }
        }
        public string Attn
        {
            get { return strAttn; }
            set { strAttn = value; }
        }
        public string CustomerName
        {
            get { return strCustomerName; }
            set { strCustomerName = value; }
        }
        public string CoverPage
        {
            get { return strCoverPage; }
            set { strCoverPage = value; }
        }

        /// <summary>
        /// Returns the list from a new comlayer.WinFax unchanged; none of this instance's
        /// properties are passed to it.
        /// </summary>
        public List<string> GetCoverPages()
        {
            comlayer.WinFax comWinFax = new comlayer.WinFax();
            return comWinFax.GetCoverPages();
        }

        /// <summary>
        /// Copies all five properties onto a new comlayer.WinFax on every call and returns its
        /// result string.
        /// </summary>
        public string SendWinFax(string strFileName, string strFaxNumber)
        {
            comlayer.WinFax comWinFax = new comlayer.WinFax();
            comWinFax.Message = this.Message;
            comWinFax.Subject = this.Subject;
            comWinFax.Attn = this.Attn;
            comWinFax.CustomerName = this.CustomerName;
            comWinFax.CoverPage = this.CoverPage;
            return comWinFax.SendWinFax(strFileName, strFaxNumber);
        }

        /// <summary>
        /// Passes two extra arguments, the image name and the printer, along with the same five
        /// properties.
        /// </summary>
        public string SendWinFaxWithHTMLAttachment(string strFileName, string strFaxNumber, string strFaxImageName, string strFaxPrinter)
        {
            comlayer.WinFax comWinFax = new comlayer.WinFax();
            comWinFax.Message = this.Message;
            comWinFax.Subject = this.Subject;
            comWinFax.Attn = this.Attn;
            comWinFax.CustomerName = this.CustomerName;
            comWinFax.CoverPage = this.CoverPage;
            return comWinFax.SendWinFaxWithHTMLAttachment(strFileName, strFaxNumber, strFaxImageName, strFaxPrinter);
        }

        public void TestCom()
        {
            comlayer.WinFax comWinFax = new comlayer.WinFax();
            comWinFax.Message = "";
        }
    }

    /// <summary>
    /// VSIFax
    /// </summary>
    public class VSIFax
    {
        private string strVSIBatFile = "";
        private string strVSIPath = "";

        public string VSIBatFile
        {
            get { return strVSIBatFile; }
            set { strVSIBatFile = value; }
        }

        public string VSIPath
        {
            get { return strVSIPath; }
            set { strVSIPath = value; }
        }

        /// <summary>
        /// Adds a trailing backslash to a non-empty VSIPath and creates the folder if it is
        /// missing. It then counts up from 1 until "&lt;n&gt;_&lt;MM-dd-yyyy&gt;_eAgentFaxes.bat"
        /// does not exist there; with 1_ and 2_ already present, the chosen name starts with "3_".
        /// The file itself is not created here.
        /// </summary>
        public void SetUpVSIFiles()
        {
            int intFileCount = 0;

            this.VSIBatFile = "";

            if (this.VSIPath.Length > 0) { if (!this.VSIPath.EndsWith("\\")) { this.VSIPath += "\\"; } }

            if (!Directory.Exists(this.VSIPath)) { Directory.CreateDirectory(this.VSIPath); }

            intFileCount = 0;
            do
            {
                intFileCount++;
                this.VSIBatFile = intFileCount.ToString() + "_" + DateTime.Now.ToString("MM-dd-yyyy") + "_eAgentFaxes.bat";

                // Clearing the name keeps the loop running, so it stops at the first free number.
                if (File.Exists(this.VSIPath + this.VSIBatFile)) { this.VSIBatFile = ""; }
            } while (this.VSIBatFile == "");
        }

        /// <summary>
        /// Returns an empty string on success, or "Error " plus the exception message.
        /// </summary>
        public string SendVSIFax(string strFileName, string strFaxNumber)
        {
            string strReturn = string.Empty;

            try
            {
                string strFaxCommand = "";

                // The copy is skipped only when strFileName is exactly VSIPath plus its file name.
                // Otherwise the document is copied into VSIPath, overwriting any file with the
                // same name.
                if (strFileName != (this.VSIPath + Path.GetFileName(strFileName)))
                {
                    File.Copy(strFileName, this.VSIPath + Path.GetFileName(strFileName), true);
                }

                // The "@+COMMON" header is written only while the batch file does not exist yet,
                // so it appears once at the top and each later call adds only its own block.
                if (!File.Exists(strVSIPath + strVSIBatFile))
                {
                    strFaxCommand = "@+COMMON\r\n";
                }

                // Prefix plus remainder rebuilds the normalized number, so "(555) 123-4567" is
                // written as "tfn=5551234567". Each block ends with "@+END".
                strFaxCommand = strFaxCommand + "tfn=" + FaxUtils.GetAreaCode(strFaxNumber) + FaxUtils.GetFaxNumber(strFaxNumber) + "\r\n" +
                    "fll=" + Path.GetFileName(strFileName) + "\r\n@+END\r\n";

                File.AppendAllText(VSIPath + VSIBatFile, strFaxCommand);
            }
            catch (Exception ex)
            {
                strReturn = "Error " + ex.Message;
            }

            return strReturn;
        }
    }

    /// <summary>
    /// GoldFax via file management
    /// </summary>
    public class GoldFax
    {
        private string strGoldFaxPath = "";
        private string strGoldFaxFMFile = "";
        private string strGoldFaxFMPath = "";
        private string strGoldFaxFMExt = "";

        public string GoldFaxPath
        {
            get { return strGoldFaxPath; }
            set { strGoldFaxPath = value; }
        }
        public string GoldFaxFMFile
        {
            get { return strGoldFaxFMFile; }
            set { strGoldFaxFMFile = value; }
        }
        public string GoldFaxFMPath
        {
            get { return strGoldFaxFMPath; }
            set { strGoldFaxFMPath = value; }
        }
        public string GoldFaxFMExt
        {
            get { return strGoldFaxFMExt; }
            set { strGoldFaxFMExt = value; }
        }
        /// <summary>
        /// Returns an empty string on success, or "Error " plus the exception message.
        /// </summary>
        public string SendGoldFax(string strFileName, string strFaxNumber)
        {
            string strReturn = string.Empty;
            string strDestFileName;

            try
            {
                // The file read by File.Copy is the ".pdf" counterpart of the name passed in, so
                // "C:\out\a.tmp" reads "C:\out\a.pdf", which must already exist.
                strDestFileName = strFileName.Replace(".tmp", ".pdf");
                if (strFileName.Replace(".tmp", ".pdf") != (strGoldFaxPath + Path.GetFileName(strDestFileName)))
                {
                    strDestFileName = EnsureUniqueFileName(strDestFileName);
                    // This File.Copy does not overwrite, so the uniqueness step above is what
                    // avoids an exception for a name that is already taken.
                    File.Copy(strFileName.Replace(".tmp", ".pdf"), strGoldFaxPath + Path.GetFileName(strDestFileName));
                }

                // The ATTACHMENT line names the possibly renamed copy, such as "a-1.pdf", and each
                // entry ends with two form-feed separators.
                File.AppendAllText(strGoldFaxFMPath + strGoldFaxFMFile,
                    "@>>DIAL=|" + FaxUtils.GetAreaCode(strFaxNumber) + FaxUtils.GetFaxNumber(strFaxNumber) + "|\r\n" +
"@>>ATTACHMENT=|" + strGoldFaxPath + Path.GetFileName(strDestFileName) + "|" +
"\r\n\f" +
"\r\n\f");
            }
            catch (Exception ex)
            {
                strReturn = "Error " + ex.Message;
            }

            return strReturn;
        }

        #region Private Functions

        /// <summary>
        /// Checks only the file-name part against GoldFaxPath and, while that name is taken,
        /// retries with "-1", "-2" and so on before the extension, keeping the original directory.
        /// With a.pdf and a-1.pdf present, "C:\out\a.pdf" returns "C:\out\a-2.pdf".
        /// </summary>
        private string EnsureUniqueFileName(string strFileName)
        {
            int iFileAppend = 0;
            string strReturnFilename = strFileName;
            while (File.Exists(this.GoldFaxPath + Path.GetFileName(strReturnFilename)))
            {
                // Each retry starts again from the original name, so suffixes replace one another
                // rather than stacking ("a-2", not "a-1-2").
                strReturnFilename = Path.GetDirectoryName(strFileName) + @"\" +
                    Path.GetFileNameWithoutExtension(strFileName) + "-" + (++iFileAppend).ToString() + Path.GetExtension(strFileName);
            }
            return strReturnFilename;
        }

        #endregion


        /// <summary>
        /// If the job file has content, it is copied beside itself with ".temp" replaced by "."
        /// plus GoldFaxFMExt. The original is then deleted, so an empty job simply disappears.
        /// </summary>
        public void MoveGoldFaxFileToFM()
        {
            FileInfo objFI = new FileInfo(this.GoldFaxFMPath + this.GoldFaxFMFile);
            if (objFI.Length > 0)
            {
                // File.Copy without overwrite throws if the target already exists, and then the
                // delete below is not reached.
                File.Copy(this.GoldFaxFMPath + this.GoldFaxFMFile, this.GoldFaxFMPath + this.strGoldFaxFMFile.Replace(".temp", "." + this.GoldFaxFMExt));
            }
            File.Delete(this.GoldFaxFMPath + this.GoldFaxFMFile);
        }

        /// <summary>
        /// Normalizes and creates both folders, then picks the lowest n for which neither
        /// "&lt;n&gt;_&lt;date&gt;_eAgentFax.&lt;ext&gt;" nor the same name ending in ".temp"
        /// exists. It creates that ".temp" file empty, and SendGoldFax appends to it.
        /// </summary>
        public void SetUpGoldFaxFiles()
        {
            int intFileCount = 0;

            this.GoldFaxFMFile = "";

            // The trailing backslash matters because later code joins folder and file name by
            // plain concatenation.
            if (this.GoldFaxPath.Length > 0) { if (!this.GoldFaxPath.EndsWith("\\")) { this.GoldFaxPath += "\\"; } }

            if (!Directory.Exists(this.GoldFaxPath)) { Directory.CreateDirectory(this.GoldFaxPath); }


            if (this.GoldFaxFMPath.Length > 0) { if (!this.GoldFaxFMPath.EndsWith("\\")) { this.GoldFaxFMPath += "\\"; } }

            if (!Directory.Exists(this.GoldFaxFMPath)) { Directory.CreateDirectory(this.GoldFaxFMPath); }


            intFileCount = 0;
            do
            {
                intFileCount++;
                this.GoldFaxFMFile = intFileCount.ToString() + "_" + DateTime.Now.ToString("MM-dd-yyyy") + "_eAgentFax." + this.GoldFaxFMExt;

                // Checking both names keeps a new job from colliding with either a finished job or
                // one still being built.
                if (File.Exists(this.GoldFaxFMPath + this.GoldFaxFMFile))
                {
                    this.GoldFaxFMFile = "";
                }
                else
                {
                    this.GoldFaxFMFile = intFileCount.ToString() + "_" + DateTime.Now.ToString("MM-dd-yyyy") + "_eAgentFax." + "temp";
                    if (File.Exists(this.GoldFaxFMPath + this.GoldFaxFMFile))
                    {
                        this.GoldFaxFMFile = "";
                    }
                }
            } while (this.GoldFaxFMFile == "");

            // Close releases the handle that File.Create opened, so later AppendAllText calls can
            // open the file.
            File.Create(strGoldFaxFMPath + strGoldFaxFMFile).Close();

        }
    }
}
