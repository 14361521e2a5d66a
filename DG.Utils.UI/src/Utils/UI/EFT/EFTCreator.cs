/*
 * Builds a bank payment file in a folder from the checks flagged as EFT in the database, then
 * records the batch and can email each payee. CreateEFTFile drives a fixed sequence: CreateFile
 * picks a unique name and opens the stream, WriteHeader reads the bank account and opens the
 * shared writer, WriteDetails writes one entry per check plus prenote and self-debit entries,
 * WriteFooter writes control records and padding, and SaveFile closes the writer. These steps
 * share the result set, writer, trace number, entry count, amount total and hash held in fields,
 * so they must run in that order on one instance. The registry value EFTFormat switches between
 * the fixed-width 94-character record layout and the UK layout, which has no header or control
 * records. Check IDs and email texts gathered along the way are returned to the caller, and
 * SendEmail later sends the email for each check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace DG.Utils.UI.EFT
{
    /// <summary>
    /// Registers the class for COM clients under this ProgID.
    /// </summary>
    [ProgId("EFTCreator_NET.EFTCreator")]
    public class EFTCreator
    {
        /// <summary>
        /// Shared result set that WriteHeader and WriteDetails reuse for each query in turn;
        /// Cleanup closes it.
        /// </summary>
        DB.Results _rs;
        /// <summary>
        /// IDs of the checks written as entries; returned by CreateEFTFile and cleared if the user
        /// declines to post.
        /// </summary>
        List<int> _colCheckIDs = new List<int>();
        /// <summary>
        /// One queued notification per written check, found by CheckID in SendEmail and removed
        /// once handled.
        /// </summary>
        List<EmailMessage> _colEmails = new List<EmailMessage>();

        /// <summary>
        /// Outside the UK layout this holds the first 8 characters of the bank routing number,
        /// which end the batch header and start each entry's trace number; in the UK layout it
        /// holds the raw sort code.
        /// </summary>
        string _strTraceNumber = String.Empty;
        string _strAccountNumber = string.Empty;
        string _strFileID = string.Empty;
        string _strCompanyID = string.Empty;
        string _strFileLocation = string.Empty;
        string _strCompanyName = string.Empty;
        /// <summary>
        /// Comma-separated vendor IDs with a trailing ", " (for example "12, 34, "), collected from
        /// prenote entries and used by UpdatePreNoteVendors.
        /// </summary>
        string _strPreNoteVendors = string.Empty;
        string _strFileName = string.Empty;

        FileStream _eftFile;
        /// <summary>
        /// Running entry count, used for each entry's 7-digit sequence and in the control records.
        /// </summary>
        int _DetailCount;
        /// <summary>
        /// Sum of check amounts only; prenote and self-debit entries do not add to it.
        /// </summary>
        decimal _TotalAmount;
        /// <summary>
        /// Sum of the first 8 digits of every entry's 9-digit routing number; WriteFooter keeps its
        /// last 10 digits.
        /// </summary>
        UInt64 _hashValue;
        /// <summary>
        /// When set, WriteDetails adds an offsetting debit from the company's own account and the
        /// footers report the total as a debit too.
        /// </summary>
        Boolean _bIncludeSelfDebit;

        StreamWriter _eftFileWriter;

        /// <summary>
        /// Upper bound on the numeric suffix tried when looking for a free file name; parsed to an
        /// int where used.
        /// </summary>
        private const string MAX_INT = "32767";

        private string _sEFTFormat;
        /// <summary>
        /// Read once per instance from the registry value EFTFormat under Config\A/P and cached;
        /// "UK" selects the UK layout and any other value, including the empty string cached after
        /// a failed read, selects the fixed-width layout.
        /// </summary>
        private string EFTFormat
        {
            get
            {
                if (_sEFTFormat == null)
                {
                    try
                    {
                        var cmd = new DG.DB.Command();
                        cmd.SetProcedure("Co_GetRegValue", 5);
                        cmd.AddID("@vi_ParentID", 0);
                        cmd.AddString("@vs_SubKey", @"Config\A/P", 255);
                        cmd.AddString("@vs_Name", "EFTFormat", 50);
                        cmd.AddString("@rs_Type", "", 2, DB.Command.ParameterDirection.Output);
                        cmd.AddString("@rs_Value", "", 255, DB.Command.ParameterDirection.Output);
                        DB.Connection.ExecuteCommand(cmd);
                        // The output parameter @rs_Value carries the setting; @rs_Type is
                        // requested but not used.
                        _sEFTFormat = cmd.NZParameterString("@rs_Value");
                    }
                    catch (Exception)
                    {
                        // Caching "" means a failed lookup is not retried on later reads.
                        _sEFTFormat = "";
                    }
                }
                return _sEFTFormat;
            }
        }

        /// <summary>
        /// The first 10 characters of the file name, "yyyyMMdd-X" with X the file ID;
        /// UpdateLastBatchNumber stores it and the next CreateFile reads it to choose the next ID.
        /// </summary>
        public string Batch
        {
            get { return _strFileName.Substring(0, Math.Min(_strFileName.Length, 10)); }
        }

        /// <summary>
        /// Example of using the CreateFile method.  Note that you need to set your message handler.
        /// </summary>
        /// <param name="lAccountID">AccountID that will fet the debit</param>
        /// <param name="strSortBy">The field name string that we want to sort the result by</param>
        /// <param name="dtTranactionDate">The transaction date</param>
        /// <param name="dtEffectiveDate">The effective date</param>
        /// <param name="sFileLocation">The file location</param>
        /// <returns>The list of CheckIDs</returns>
        /// <remarks></remarks>
        public List<int> CreateEFTFile(int lAccountID, string strSortBy, DateTime dtTranactionDate, DateTime dtEffectiveDate, string sFileLocation)
        {
            // Stays null when any step throws, so callers get null rather than an empty list on
            // failure.
            List<int> vCheckIDs = null;

            try
            {
                _strFileLocation = sFileLocation;
                // A null location throws here too, and that exception is caught below.
                if ((_strFileLocation.Length == 0))
                {
                    throw new Exception("20, EFTCreator.CreateFile, File output location specified, , ");
                }

                // File names are appended directly to the location, so it must end with a
                // backslash.
                if((!_strFileLocation.EndsWith("\\")))
                {
                    _strFileLocation = _strFileLocation + "\\";
                }

                // Each step depends on state the previous one leaves in fields, so this order must
                // be kept.
                CreateFile();
                WriteHeader(lAccountID, dtEffectiveDate);
                WriteDetails(lAccountID, dtEffectiveDate, dtTranactionDate, strSortBy);
                WriteFooter();
                SaveFile();

                // With no check entries (for example a prenote-only file) the batch is recorded
                // without asking; otherwise posting waits for the user's Yes.
                if(_colCheckIDs.Count == 0)
                {
                    ErrMod.DisplayInfo("The EFT file was created successfully at " + _strFileLocation + _strFileName);
                    UpdatePreNoteVendors();
                    UpdateLastBatchNumber();
                }
                else if(ErrMod.DisplayQuestion("The EFT file was created successfully at " + _strFileLocation + _strFileName + ".\r\n" + "\r\n" + "Do you want to post the payments and send the email notifications?") == ErrMod.DGDialogButton.dbYes)
                {
                    UpdatePreNoteVendors();
                    UpdateLastBatchNumber();
                }
                else
                {
                    // On No, the batch number is not stored, so the next run the same day reuses
                    // the same file ID, and SendEmail finds nothing to send.
                    _colCheckIDs.Clear();
                    _colEmails.Clear();
                }

                // The caller receives the _colCheckIDs list itself, not a copy.
                vCheckIDs = _colCheckIDs;
            }
            catch(Exception ex)
            {
                // All failures, including the numbered exceptions thrown by the steps, end here as
                // a message; the file may already exist on disk.
                ErrMod.DisplayInfo("An error occured in " + "\r\n" + "EFTCreator.CreateEFTFile" + "\r\n" + ex.Message);
            }
            return vCheckIDs;
        }

        private void CreateFile()
        {
            String strFileName;

            strFileName = string.Empty;

            String strSQL;
            DB.Results rsResult = new DB.Results();
            
            // The stored value is the Batch string of the last posted file, "yyyyMMdd-X".
            strSQL = "SELECT Value [LastBatch] From CoRegValues WHERE Name = 'EFTLastBatchNumber'";
            string prevDate = string.Empty; ;
            if (DB.Connection.GetResults(strSQL, out rsResult))
            {
                prevDate = rsResult.FieldValueString("LastBatch");
                // DateParse gives midnight of the stored day; subtracting now yields a TimeSpan
                // with Days 0 only when that day is today, so earlier days and unparsable values
                // reset the file ID to "0".
                if (DateParse(prevDate.Substring(0, Math.Min(prevDate.Length, 8))).Subtract(System.DateTime.Now).Days == 0)
                {
                    // IDs run 0-9 then A-Z, 36 per day: "9" jumps to "A", other characters advance
                    // by one code point, and "Z" leaves no ID, which the check below turns into an
                    // error.
                    if (prevDate.EndsWith("9"))
                        _strFileID = "A";
                    else if (prevDate.EndsWith("Z"))
                        _strFileID = "";
                    else
                        _strFileID = ((char)(prevDate[prevDate.Length - 1] + 1)).ToString();
                }
                else
                {
                    _strFileID = "0";
                }
            }
            else
                _strFileID = "0";

            DB.Connection.CloseResults(rsResult);
            rsResult = null;

            // Thrown when all IDs for today have already been posted.
            if (_strFileID == "")
            {
                throw new Exception("21, EFTCreator.CreateFile, The system has used all available unique identifiers for EFT files for today., , ");
            }

            int i = 0;

            strFileName = DateTime.Now.ToString("yyyyMMdd") + "-" + _strFileID + "-" + i.ToString() + ".eft";
            // The name is rebuilt from i before i is incremented, so each test checks the previous
            // suffix; when the loop ends the name holds the first free suffix and i is one past
            // it, e.g. with "-0" and "-1" present the name ends as "-2".
            for (; File.Exists(_strFileLocation + strFileName) && i < Int32.Parse(MAX_INT); i++)
            {
                strFileName = DateTime.Now.ToString("yyyyMMdd") + "-" + _strFileID + "-" + i.ToString() + ".eft";
            }

            // Reaching the bound means every suffix tried was taken.
            if (i == Int32.Parse(MAX_INT))
            {
                throw new Exception("22, EFTCreator.CreateFile, The system could not find a free filename to use.  Delete any EFT files created today that have not been, and will not be, submitted to your ODFI., , ");
            }

            _strFileName = strFileName;
            // The name was just found not to exist, so OpenOrCreate creates a new file here.
            _eftFile = new System.IO.FileStream((_strFileLocation + _strFileName), System.IO.FileMode.OpenOrCreate);
        }

        private void WriteHeader(int lAccountID, DateTime dtEffectiveDate)
        {
            var strSQL = string.Empty;

            strSQL = "Select * From CBAccounts Where AccountID = " + lAccountID.ToString();
            if ((DB.Connection.GetResults(strSQL, out _rs)))
            {
                // The UK layout uses the bank router number unchanged as the debit sort code.
                if (EFTFormat == "UK")
                {
                    _strTraceNumber = _rs.FieldValueString("BankRouterNumber");
                }
                else
                {
                    // The routing number is zero-padded or cut to 9 characters and then cut to 8,
                    // e.g. "12345678" becomes "012345678" and then "01234567".
                    _strTraceNumber = PadLeft(_rs.FieldValueString("BankRouterNumber"), 9, "0").Substring(0, Math.Min(PadLeft(_rs.FieldValueString("BankRouterNumber"), 9, "0").Length, 8));
                }

                _strAccountNumber = _rs.FieldValueString("BankAccountNumber");
                _strCompanyID = _rs.FieldValueString("EFTCompanyID");
                _bIncludeSelfDebit = _rs.FieldValueBool("EFTIncludeSelfDebit");

                // This writer is shared with WriteDetails and WriteFooter and owns _eftFile;
                // SaveFile closes both.
                _eftFileWriter = new StreamWriter(_eftFile);
                
                //File Header
                if (EFTFormat != "UK")
                {
                    // The file header and the batch header are each built from fixed-width fields
                    // that add up to 94 characters, e.g. 3+10+10+10+1+6+23+23+8 for the file
                    // header; PadLeft and PadRight cut longer database values so the widths hold.
                    _eftFileWriter.WriteLine("101" +
                                            PadLeft(_rs.FieldValueString("EFTDestination"), 10, " ") +
                                            PadLeft(_rs.FieldValueString("EFTOrigin"), 10, " ") +
                                            DateTime.Now.ToString("yyMMddHHmm") +
                                            _strFileID +
                                            "094101" +
                                            PadRight(_rs.FieldValueString("EFTDestinationName"), 23, " ") +
                                            PadRight(_rs.FieldValueString("EFTOriginName"), 23, " ") +
                                            PadRight("", 8, " "));

                    //Folder Header
                    _eftFileWriter.WriteLine("5200" +
                                            PadRight(_rs.FieldValueString("EFTCompanyName"), 16, " ") +
                                            PadRight("AP PAYMENTS", 20, " ") +
                                            PadLeft(_strCompanyID, 10, "0") +
                                            "PPDPAYABLES  " +
                                            DateTime.Now.ToString("MMddyy") +
                                            dtEffectiveDate.ToString("yyMMdd") +
                                            "   1" + _strTraceNumber +
                                            "0000001");
                }
                // Read for both layouts because the notification emails name the company.
                _strCompanyName = _rs.FieldValueString("EFTCompanyName");

            }
            else
            {
                // Raised when the account row cannot be read; nothing has been written to the file
                // yet.
                throw new Exception("21, EFTCreator.WriteHeader, Could not retreive EFT information for the file header., , ");
            }

            // _rs is released and nulled so WriteDetails can reuse the field for its own query.
            DB.Connection.CloseResults(_rs);
            _rs = null;
        }

        private void WriteDetails(int lAccountID, DateTime dtEffectiveDate, DateTime dtTransactionDate, string strSortBy)
        {
            Boolean bError = false;

            bError = false;

            var proc = new CoProcess();

            String strRoutingNumber = "";
            String strAccountNumber = "";

            String strRTNCodeField = "EFTDebitPrenoteCode";
            string sSQL = string.Empty;

            // The left joins give one row per check detail, so a check paid against several
            // vouchers spans several rows; strSortBy is placed into the ORDER BY as given and must
            // keep rows of one check adjacent, since only a change of CheckID starts a new entry.
            sSQL = "SELECT c.CheckID, c.Description, c.Name, " + "CheckAmount = c.Amount, v.VendorAccountNumber, v.VendorNumber, v.VendorID, " + "v.EFTNotificationEmail, v.EFTNotificationBcc, " + "v.EFTBNAccountNumber, v.EFTBNRoutingNumber, " + "Code = t.EFTCreditCode, vo.InvoiceNumber, vo.VoucherNumber, DueDate = vo.Date, vo.Total, " + "cd.TermDiscount, AmountPaidOnInvoice = cd.Amount " + "FROM APChecks c INNER JOIN APVendors v on c.VendorID = v.VendorID LEFT JOIN APCheckDetails cd on c.CheckID = cd.CheckID LEFT Join APVouchers vo on cd.VoucherID = vo.VoucherID " + "LEFT JOIN CBAccountTypes t on v.EFTAccountTypeID = t.AccountTypeID " + "Where c.EFT = 1 " + "ORDER BY " + strSortBy;

            String strDetailRecord = String.Empty;

            Int32 iLastCheckID = 0;

            _DetailCount = 0;
            _TotalAmount = 0;

            strDetailRecord = "";
            // -1 never matches a real CheckID, so the first row always starts a new entry.
            iLastCheckID = -1;
            EmailMessage objEmailMessage = null;
            if ((DB.Connection.GetResults(sSQL, out _rs)))
            {
                // Once the check query succeeds, the self-debit entry later uses the account
                // type's debit code instead of the debit prenote code.
                strRTNCodeField = "EFTDebitCode";

                // A validation failure stops the loop, skips the prenote loop, and is raised as an
                // exception at the end of the method.
                while (_rs.HasMoreRecords() && bError == false)
                {
                    // Vendor account and routing numbers are read from binary columns as hex and
                    // passed through CoProcess.DeProcess, once per row including the continuation
                    // rows of a check.
                    strAccountNumber = proc.DeProcess(DB.Connection.LoadBinaryToHex("SELECT EFTBNAccountNumber FROM APVendors WHERE VendorID = " + _rs.FieldValueInt("VendorID").ToString()));
                    strRoutingNumber = proc.DeProcess(DB.Connection.LoadBinaryToHex("SELECT EFTBNRoutingNumber FROM APVendors WHERE VendorID = " + _rs.FieldValueInt("VendorID").ToString()));
                    //Create actual entry detail and link to previous record
                    if (Convert.ToDouble(_rs.FieldValueInt("CheckID")) != iLastCheckID)
                    {
                        //Detail
                        String sRoutingNumber = PadLeft(strRoutingNumber, 9, "0");
                        // Count, total and hash are updated before validation, so a failing check
                        // still counts; they only matter if no error is raised.
                        _DetailCount += 1;
                        _TotalAmount += (decimal)_rs.FieldValueDouble("CheckAmount");
                        if (EFTFormat != "UK")
                        {
                            // A non-numeric routing number makes ulong.Parse throw here, which
                            // aborts the whole file through the catch in CreateEFTFile.
                            _hashValue += ulong.Parse(sRoutingNumber.Substring(0, 8));
                        }

                        // Validation shows the missing-data message itself; here it only marks the
                        // error.
                        if (!ValidateDetailData(_rs, strRoutingNumber, strAccountNumber))
                        {
                            bError = true;
                        }
                        else
                        {
                            if (EFTFormat == "UK")
                            {
                                // The UK record carries the payee's name both as payment reference
                                // and as beneficiary, and the first invoice number of the check as
                                // beneficiary reference.
                                var ukEFTRecord = new UKEFTRecord()
                                {
                                    RecordType = "01", //constant
                                    CustomerPaymentReference = _rs.FieldValueString("Name"),
                                    DebitSortCode = _strTraceNumber,
                                    DebitAccountNumber = _strAccountNumber,
                                    PaymentAmount = Convert.ToDecimal((decimal)_rs.FieldValueCurrency("CheckAmount")),
                                    DatePaymentToArrive = dtEffectiveDate,
                                    TargetSortCode = strRoutingNumber,
                                    TargetAccountNumber = strAccountNumber,
                                    BeneficiaryName = _rs.FieldValueString("Name"),
                                    BeneficiaryReference = _rs.NZFieldValueString("InvoiceNumber")
                                };
                                strDetailRecord = ukEFTRecord.GetStandardDomesticPaymentRecord();
                            }
                            else
                            {
                                // Record type 6 followed by fixed-width fields totalling 94
                                // characters (1+2+9+17+10+15+22+3+8+7); the trace prefix plus the
                                // 7-digit entry count form a trace number unique within the file.
                                strDetailRecord = "6" +
                                      _rs.FieldValueString("Code") +
                                      sRoutingNumber +
                                      PadRight(strAccountNumber, 17, " ") +
                                      FormatAmount(Convert.ToDecimal((decimal)_rs.FieldValueCurrency("CheckAmount")), 10) +
                                      PadRight(_rs.FieldValueInt("VendorID").ToString(), 15, " ") +
                                      PadRight(_rs.FieldValueString("Name"), 22, " ") +
                                      "  0" +
                                      _strTraceNumber +
                                      PadLeft(_DetailCount.ToString(), 7, "0");
                            }

                            _eftFileWriter.WriteLine(strDetailRecord);

                            objEmailMessage = new EmailMessage();
                            objEmailMessage.CheckID = _rs.FieldValueInt("CheckID");
                            objEmailMessage.ToAddress = _rs.FieldValueString("EFTNotificationEmail");
                            objEmailMessage.BccAddress = _rs.FieldValueString("EFTNotificationBcc");
                            // Only the last three characters of the trimmed account number are
                            // shown, e.g. "12345678" gives "678"; the message ends with the column
                            // headings of an invoice table that the rows below fill in.
                            objEmailMessage.Message = "An electronic funds transfer has been sent from " + _strCompanyName + " to your account ending in " + strAccountNumber.Trim().Substring(strAccountNumber.Trim().Length - Math.Min(strAccountNumber.Trim().Length, 3)).Trim() + ".\r\n" + "\r\n" + "Vendor: " + _rs.FieldValueString("VendorNumber") + " - " + _rs.FieldValueString("Name") + "\r\n" + "Account number: " + (EFTFormat == "UK" ? strAccountNumber : _rs.FieldValueString("VendorAccountNumber")) + "\r\n" + "Total payment: " + _rs.FieldValueCurrency("CheckAmount") + "\r\n" + "Date: " + (EFTFormat == "UK" ? dtTransactionDate.ToString("dd-MM-yyyy") : dtTransactionDate.ToString("MM-dd-yyyy")) + "\r\n" + (_rs.FieldValueString("Description").Trim().Length > 0 ? "Note: " + _rs.FieldValueString("Description") + "\r\n" : "") + "\r\n" + PadLeft("Invoice Number", 20, " ") + PadLeft("Due Date", 12, " ") + PadLeft("Amount Due", 13, " ") + PadLeft("Discount", 13, " ") + PadLeft("Amount Paid", 13, " ") + "\r\n";
                            _colEmails.Add(objEmailMessage);
                            objEmailMessage = null;

                            // CheckIDs are added in the same order as their emails, one each per
                            // written check.
                            _colCheckIDs.Add(_rs.FieldValueInt("CheckID"));
                        }
                    }

                    if (!bError)
                    {
                        // Every row of a check, including its first, appends one invoice line to
                        // the most recent email, which belongs to the current check only because
                        // rows are grouped by check; voucher and detail columns come from left
                        // joins and can be null, so the NZ accessors are used for them.
                        _colEmails[_colEmails.Count - 1].Message = _colEmails[_colEmails.Count - 1].Message +
                                                                  PadLeft(_rs.NZFieldValueString("InvoiceNumber"), 20, " ") +
                                                                  "  " +
                                                                  PadLeft(EFTFormat == "UK" ? (_rs.NZFieldValueDateTime("DueDate").ToString("dd-MM-yyyy")) : (_rs.NZFieldValueDateTime("DueDate").ToShortDateString()), 10, " ") + "  " +
                                                                  PadLeft(_rs.NZFieldValueCurrency("Total").ToString(), 11, " ") +
                                                                  "  " +
                                                                  PadLeft(_rs.NZFieldValueCurrency("TermDiscount").ToString(), 11, " ") +
                                                                  "  " +
                                                                  PadLeft(_rs.NZFieldValueCurrency("AmountPaidOnInvoice").ToString(), 11, " ") +
                                                                  "\r\n";
                    }

                    // record the last added Check ID
                    iLastCheckID = _rs.FieldValueInt("CheckID");
                    // move to the next record
                    _rs.MoveNext();

                }

            }

            // Closed before the field is reused for the prenote query.
            DB.Connection.CloseResults(_rs);

            // Prenotes request verification of a vendor's bank details without moving money.
            string strPreNoteSQL = "SELECT v.VendorID, v.VendorName, v.EFTBNAccountNumber, v.EFTBNRoutingNumber, Code = t.EFTCreditPrenoteCode FROM APVendors v LEFT JOIN CBAccountTypes t on v.EFTAccountTypeID = t.AccountTypeID " + "WHERE EFTEnabled = 1 AND PendingPrenote = 1 ";

            //Pre-Note Records
            var sMissingInfo = new StringBuilder();
            sMissingInfo.Append(string.Empty);
            int missingCount = 0;
            if ((DB.Connection.GetResults(strPreNoteSQL, out _rs)))
            {
                while (_rs.HasMoreRecords() && bError == false)
                {

                    strAccountNumber = proc.DeProcess(DB.Connection.LoadBinaryToHex("SELECT EFTBNAccountNumber FROM APVendors WHERE VendorID = " + _rs.FieldValueInt("VendorID").ToString()));
                    strRoutingNumber = proc.DeProcess(DB.Connection.LoadBinaryToHex("SELECT EFTBNRoutingNumber FROM APVendors WHERE VendorID = " + _rs.FieldValueInt("VendorID").ToString()));

                    // Prenote validation skips the email check and shows no message; in the UK
                    // layout every pending vendor falls to the missing list below.
                    if (EFTFormat != "UK" && ValidateDetailData(_rs, strRoutingNumber, strAccountNumber, true))
                    {
                        String sRoutingNumber = PadLeft(strRoutingNumber, 9, "0");
                        _DetailCount += 1;
                        _hashValue += ulong.Parse(sRoutingNumber.Substring(0, 8));

                        // A prenote entry has the same layout as a payment entry but a zero
                        // amount, and it adds to the count and hash but not to the total.
                        strDetailRecord = "6" +
                                          _rs.FieldValueString("Code") +
                                          sRoutingNumber +
                                          PadRight(strAccountNumber, 17, " ") +
                                          "0000000000" +
                                          PadRight(_rs.FieldValueInt("VendorID").ToString(), 15, " ") +
                                          PadRight(_rs.FieldValueString("VendorName"), 22, " ") +
                                          "  0" +
                                          _strTraceNumber +
                                          PadLeft(_DetailCount.ToString(), 7, "0");
                        _eftFileWriter.WriteLine(strDetailRecord);
                        // Only vendors whose prenote entry was written are listed, so only they
                        // are cleared after posting.
                        _strPreNoteVendors = _strPreNoteVendors + _rs.FieldValueInt("VendorID").ToString() + ", ";
                    }
                    else
                    {
                        // At most ten names are listed; the rest are only counted and shown as
                        // "...more exist".
                        if (missingCount < 10)
                        {
                            sMissingInfo.Append(_rs.FieldValueString("VendorName") + "\r\n");
                        }

                        missingCount++;
                    }

                    _rs.MoveNext();
                }

                if (sMissingInfo.ToString().Length > 0)
                {
                    // Informational only: the file continues without these prenotes and their
                    // vendors stay pending.
                    ErrMod.DisplayInfo("One or more vendors have a pending prenote but insuffucient information to request the prenote." + "\r\n" + "Check the account numbers, routing numbers, and notification email addresses " + "on the following vendors:" + "\r\n" + sMissingInfo.ToString() + (missingCount > 10 ? "...more exist" : "") + "\r\n" + "\r\n" + "The EFT file will continue to be created without these prenotes.");
                }

            }

            DB.Connection.CloseResults(_rs);

            // The offsetting debit draws the total of all check entries from the company's own
            // account, so the file's debits and credits match; it adds to the count and hash but
            // not to _TotalAmount.
            if (_bIncludeSelfDebit && EFTFormat != "UK")
            {
                //Self Debit Detail Entry
                string strSQL = "SELECT Code = t." + strRTNCodeField + ", a.BankRouterNumber, a.BankAccountNumber, a.EFTCompanyID, " + "a.EFTCompanyName FROM CBAccounts a INNER JOIN CBAccountTypes t ON a.AccountTypeID = t.AccountTypeID " + "WHERE a.AccountID = " + lAccountID.ToString();

                if ((DB.Connection.GetResults(strSQL, out _rs)))
                {
                    // The company routing number is not validated, so a non-numeric value throws
                    // in ulong.Parse below.
                    String sRoutingNumber = PadLeft(_rs.FieldValueString("BankRouterNumber"), 9, "0");
                    _DetailCount += 1;
                    _hashValue += ulong.Parse(sRoutingNumber.Substring(0, 8));

                    strDetailRecord = "6" +
                                          _rs.FieldValueString("Code") +
                                          sRoutingNumber +
                                          PadRight(_rs.FieldValueString("BankAccountNumber"), 17, " ") +
                                          FormatAmount(_TotalAmount, 10) +
                                          PadRight(_rs.FieldValueString("EFTCompanyID"), 15, " ") +
                                          PadRight(_rs.FieldValueString("EFTCompanyName"), 22, " ") +
                                          "  0" +
                                          _strTraceNumber +
                                          PadLeft(_DetailCount.ToString(), 7, "0");
                    _eftFileWriter.WriteLine(strDetailRecord);
                }

                DB.Connection.CloseResults(_rs);
            }


            _rs = null;
            proc = null;

            // Raised after the file contents have been written; CreateEFTFile's catch reports it
            // and SaveFile is not reached.
            if (bError)
            {
                throw new Exception("31, EFTCreator.WriteDetails, Error processing vendore account information.  The EFT file could not be created., , ");
            }
        }

        private void WriteFooter()
        {
            // The UK layout has no control records or block padding.
            if (EFTFormat == "UK")
            {
                // Not required for UK EFT files
                return;
            }
            //hash --- make sure we keep only the last 10 digits only
            String hashTemp = _hashValue.ToString("D");
            // Zero-pads to at least 10 digits, then keeps the last 10, e.g. a hash of 12345678901
            // becomes "2345678901".
            String hashStr = hashTemp.Length >= 10 ? hashTemp : hashTemp.PadLeft(10, '0');
            String hashTotal = hashStr.Substring(hashStr.Length - 10);

            //Folder Control
            _eftFileWriter.WriteLine("8200" +
                   PadLeft(_DetailCount.ToString(), 6, "0") +
                   hashTotal +
                   (_bIncludeSelfDebit ? FormatAmount(_TotalAmount, 12) : "000000000000") +
                   FormatAmount(_TotalAmount, 12) +
                   PadLeft(_strCompanyID, 10, "0") +
                   "                         " +
                   _strTraceNumber +
                   "0000001");

            // The batch control (8200) and file control (9000001) records written around this code
            // both carry the count, hash and totals; debits are zeros unless the self-debit entry
            // was written, e.g. a 1234.56 total with self-debit gives "000000123456" for both.
            int lBlocks = 0;
            // The file holds the entries plus four fixed records and is counted in blocks of ten
            // lines, rounded up; e.g. 7 entries give 11 records, 1 full block plus one partial, so
            // 2 blocks.
            lBlocks = (_DetailCount + 4) / 10;
            if ((10 - ((_DetailCount + 4) % 10)) != 10)
            {
                lBlocks += 1;
            }

            //File Control
            _eftFileWriter.WriteLine("9000001" +
                   PadLeft(lBlocks.ToString(), 6, "0") +
                   PadLeft(_DetailCount.ToString(), 8, "0") +
                   hashTotal +
                   (_bIncludeSelfDebit ? FormatAmount(_TotalAmount, 12) : "000000000000") +
                   FormatAmount(_TotalAmount, 12) +
                   "                                       ");

            int lFillerLines = 0;
            // Pads the last block to ten lines with lines of nines; with 7 entries, 11 % 10 = 1 so
            // 9 filler lines are added, and when the count is already a multiple of ten the result
            // is 10 and none are added.
            lFillerLines = 10 - ((_DetailCount + 4) % 10);
            if (lFillerLines != 10)
            {
                for (int i = 1; i <= lFillerLines; i++)
                {
                    _eftFileWriter.WriteLine("9999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999999");
                }
            }

        }

        /// <summary>
        /// Write the file to the file system by closing the object.
        /// </summary>
        /// <remarks></remarks>
        private void SaveFile()
        {

            // Closing the StreamWriter flushes it and closes the underlying FileStream, so nothing
            // reaches disk reliably before this call.
            _eftFileWriter.Close();
        }

        /// <summary>
        /// Send an email given a specific checkid that's in the list.
        /// </summary>
        /// <param name="CheckID">The check ID to send an email on</param>
        /// <remarks></remarks>
        public void SendEmail(int CheckID)
        {
            Int32 idx = 0;
            // Linear search by CheckID; an ID not in the list (already sent, or cleared after a
            // No) leaves idx at Count and nothing happens.
            for (idx = 0; (idx < _colEmails.Count && CheckID != Convert.ToDouble(_colEmails[idx].CheckID)); idx++) ;
            if ((idx < _colEmails.Count))
            {
                bool bSendNow = false;

                Emailer objMailer = null;
                try
                {
                    objMailer = new Emailer();

                    // Server and sender settings come from EmailUtils before the per-check fields
                    // are filled.
                    EmailUtils.SetEmailerSettingsForEAuto(ref objMailer);

                    objMailer.Body = Convert.ToString(_colEmails[idx].Message);
                    objMailer.Subject = "EFT Payment";
                    objMailer.ToAddress = Convert.ToString(_colEmails[idx].ToAddress).Trim();
                    // Bcc is set only when the vendor has one.
                    if (_colEmails[idx].BccAddress.Length > 0)
                    {
                        objMailer.BCCAddress = Convert.ToString(_colEmails[idx].BccAddress).Trim();
                    }
                    objMailer.IsHTML = false;
                    // bSendNow stays false if sending returns false or any step throws, which
                    // leads to the offer to save the text.
                    bSendNow = objMailer.SendEmail();
                }
                catch (Exception ex)
                {
                    ErrMod.DisplayError(ex);
                }
                finally
                {
                    objMailer = null;
                }

                if (!bSendNow)
                {
                    if (ErrMod.DisplayQuestion("Would you like to save this message as a text file in the EFT folder?") == ErrMod.DGDialogButton.dbYes)
                    {
                        // The file is named after the EFT file plus the CheckID, e.g.
                        // "yyyyMMdd-0-0.eft" and check 42 give "yyyyMMdd-0-042.txt";
                        // FileMode.CreateNew makes this throw if that file already exists, and
                        // that exception is not caught here.
                        var sw = new StreamWriter(new FileStream(_strFileLocation + _strFileName.Replace(".eft", "") + CheckID.ToString() + ".txt", FileMode.CreateNew));
                        sw.WriteLine("To: " + Convert.ToString(_colEmails[idx].ToAddress).Trim());
                        sw.WriteLine("Bcc: " + Convert.ToString(_colEmails[idx].BccAddress).Trim());
                        sw.WriteLine();
                        sw.WriteLine();
                        sw.Write(_colEmails[idx].Message);
                        sw.Close();
                    }
                }

                // The message is removed whether it was sent, saved or dropped, so each check is
                // handled once.
                _colEmails.RemoveAt(idx);
            }
        }

        private void UpdatePreNoteVendors()
        {
            // Longer than 2 means at least one "ID, " entry was collected.
            if ((_strPreNoteVendors.Length > 2))
            {
                // Drops the trailing ", " and wraps the list for an IN clause, e.g. "12, 34, "
                // becomes "(12, 34)".
                _strPreNoteVendors = "(" + _strPreNoteVendors.Substring(0, _strPreNoteVendors.Length - 2) + ")";

                // Clears the pending flag and sets the active date to today plus PrenoteWaitDays
                // days, with the time removed by the round trip through SQL Server style 101 text.
                DB.Connection.Execute("UPDATE APVendors SET PendingPrenote = 0, ActivePrenoteDate = CONVERT(DATETIME,CONVERT(VARCHAR,DateAdd(dd, (SELECT Convert(INTEGER, Value) FROM CoRegValues WHERE [Name] = 'PrenoteWaitDays'), GetDate()),101)) WHERE VendorID IN " + _strPreNoteVendors);
            }

        }

        private void UpdateLastBatchNumber()
        {
            // Stores the batch so the next CreateFile the same day moves on to the next file ID.
            DB.Connection.Execute("UPDATE CoRegValues SET Value = " + DB.Utils.Basic.SQLQuotedString(Batch) + " WHERE Name = 'EFTLastBatchNumber'");
        }

        /// <summary>
        /// Inside the specific EFT cleanup routine.
        /// </summary>
        /// <remarks></remarks>
        private void Cleanup()
        {
            // Called from the finalizer; releases the shared result set and empties both lists.
            DB.Connection.CloseResults(_rs);
            _colEmails.Clear();
            _colCheckIDs.Clear();
        }


        private Boolean ValidateDetailData(DB.Results _rs, String strRoutingNumber, String strAccountNumber, Boolean IsPrenote)
        {
            var sMissingInfo = string.Empty;

            // The checks run as an else-if chain, so only the first missing item is reported;
            // outside the UK layout the code must be present and exactly two characters.
            if (EFTFormat != "UK" && (Convert.IsDBNull(_rs.FieldValue("Code")) || _rs.FieldValueString("Code").Length != 2))
            {
                sMissingInfo = "Account type" + "\r\n";
            }
            else if (strAccountNumber.Length == 0)
            {
                sMissingInfo = sMissingInfo + "Account number" + "\r\n";
            }
            else if (strRoutingNumber.Length == 0)
            {
                sMissingInfo = sMissingInfo + "Routing number" + "\r\n";
            }
            else if ((!IsPrenote))
            {
                // Payments require a notification address; prenotes do not.
                if (_rs.FieldValueString("EFTNotificationEmail").Length == 0)
                {
                    sMissingInfo = sMissingInfo + "Notification email address" + "\r\n";
                }
            }

            if (sMissingInfo.Length > 0)
            {
                // Prenote failures are collected and reported by the caller, so no message is
                // shown for them.
                if ((!IsPrenote))
                {
                    var sType = "unknown";
                    var msg = "The following data are missing from the vendor: ";
                    // The label is taken from whichever name column the current query has:
                    // VendorName in the prenote query, Name in the check query.
                    if (_rs._InternalRs.Tables[0].Columns.Contains("VendorName"))
                    {
                        sType = _rs.FieldValueString("VendorName");
                    }
                    else if (_rs._InternalRs.Tables[0].Columns.Contains("Name"))
                    {
                        sType = _rs.FieldValueString("Name");
                        msg = "The following data are missing from the check [vendor]: ";
                    }
                    if (_rs._InternalRs.Tables[0].Columns.Contains("VendorNumber"))
                    {
                        sType = sType + " [" + _rs.FieldValueString("VendorNumber") + "]";
                    }
                    ErrMod.DisplayInfo(msg + sType + "\r\n" + sMissingInfo);
                }

                return false;
            }

            return true;
        }

        private Boolean ValidateDetailData(DB.Results _rs, String strRoutingNumber, String strAccountNumber)
        {
            // Payment-entry validation: shows the message and requires an email address.
            return ValidateDetailData(_rs, strRoutingNumber, strAccountNumber, false);
        }

        private double GetCheckDigit(ref string strRoutingNumber)
        {
            double lCheckDigit = 0;


            int[] aTable = new int[8];
            strRoutingNumber = PadLeft(strRoutingNumber, 8, "0");
            double dblCheck = 0;
            int iSum = 0;

            if ((double.TryParse(strRoutingNumber, NumberStyles.Number, CultureInfo.CurrentCulture.NumberFormat, out dblCheck)))
            {
                aTable[0] = 3;
                aTable[1] = 7;
                aTable[2] = 1;
                aTable[3] = 3;
                aTable[4] = 7;
                aTable[5] = 1;
                aTable[6] = 3;
                aTable[7] = 7;

                iSum = 0;

                for (int i = 1; i <= 8; i++)
                {
                    iSum += aTable[i - 1] * int.Parse(strRoutingNumber[i - 1].ToString());
                }

                lCheckDigit = 10 - (iSum % 10);

                if (lCheckDigit == 10)
                {
                    lCheckDigit = 0;
                }
            }
            else
            {
                lCheckDigit = 0;
            }

            return lCheckDigit;

        }

        /// <summary>
        /// Helper function to format the numbers as fixed length string.
        /// </summary>
        /// <param name="curAmount"></param>
        /// <param name="iLength"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private string FormatAmount(decimal curAmount, int iLength)
        {
            int lDollars = 0;
            int lCents = 0;
            // Dollars are truncated toward zero and cents are the rounded remainder times 100,
            // written as iLength digits with no decimal point; e.g. 1234.56 with length 10 gives
            // "00001234" + "56" = "0000123456".
            lDollars = (int)(curAmount > 0 ? Math.Floor(curAmount) : Math.Ceiling(curAmount));
            lCents = System.Convert.ToInt32(Math.Round(((double)curAmount - lDollars) * 100, 2));

            // If the dollars need more than iLength - 2 digits, PadLeft keeps their leading digits
            // and drops the rest.
            return PadLeft(lDollars.ToString(), iLength - 2, "0") +
                  PadLeft(lCents.ToString(), 2, "0");

        }
        /// <summary>
        /// Pads the left side of a given string to size and returns the given padding character.
        /// 
        /// Used for padding left.
        /// </summary>
        /// <param name="strValue">The string to be padded</param>
        /// <param name="iLength">The length to pad to</param>
        /// <param name="strPadding">The character(s) to pad with</param>
        /// <returns>The padded string</returns>
        /// <remarks></remarks>
        private string PadLeft(string strValue, int iLength, string strPadding)
        {
            // Prepends strPadding until the length reaches iLength, e.g. "42" to 7 with "0" gives
            // "0000042"; with a single-character pad the result is exactly iLength long.
            if (strValue.Length < iLength)
            {
                // add characters to left
                while (strValue.Length < iLength)
                {
                    strValue = strPadding + strValue;
                }
            }
            else if (strValue.Length > iLength)
            {
                // Longer values keep their first iLength characters, e.g. "0123456789" to 9 gives
                // "012345678".
                strValue = strValue.Substring(0, Math.Min(strValue.Length, iLength));
            }

            return strValue;
        }

        /// <summary>
        /// Pads right side of a given string
        /// </summary>
        /// <param name="strValue">The value to Pad</param>
        /// <param name="iLength">The length to Pad to</param>
        /// <param name="strPadding">The character(s) to Pad with.</param>
        /// <returns>The padded string.</returns>
        /// <remarks></remarks>
        private string PadRight(string strValue, int iLength, string strPadding)
        {
            // Appends strPadding until the length reaches iLength, so text fields are left-aligned
            // in their fixed width.
            if (strValue.Length < iLength)
            {
                while (strValue.Length < iLength)
                {
                    strValue = strValue + strPadding;
                }
            }
            else if (strValue.Length > iLength)
            {
                // Longer values are cut to their first iLength characters so the record width
                // holds.
                strValue = strValue.Substring(0, Math.Min(strValue.Length, iLength));
            }

            return strValue;
        }

        private DateTime DateParse(String sDate)
        {
            // Any value that is not 8 characters gives the OLE Automation base date, which
            // CreateFile treats as not today.
            if (sDate.Length != 8)
                return DateTime.FromOADate(0);
            // Rearranges "yyyyMMdd" into "MM-dd-yyyy" and parses it with the invariant culture, so
            // the result does not depend on the machine's date settings.
            return DateTime.Parse(sDate.Substring(4, 2) + "-" + sDate.Substring(sDate.Length - Math.Min(sDate.Length, 2)) + "-" + sDate.Substring(0, Math.Min(sDate.Length, 4)), CultureInfo.InvariantCulture);
        }

        private string NullToStr(string v)
        {
            if ((Convert.IsDBNull(v)))
            {
                return "";
            }

            return v;
        }

        ~EFTCreator()
        {
            Cleanup();
        }

    }

    /// <summary>
    /// One pending notification for a written check; SendEmail finds it by CheckID.
    /// </summary>
    internal class EmailMessage
    {
        public Int32 CheckID;
        public String ToAddress = String.Empty;
        public String BccAddress = String.Empty;
        /// <summary>
        /// Starts with the payment summary and invoice table headings; WriteDetails appends one
        /// line per invoice row.
        /// </summary>
        public String Message = String.Empty;
    }
}
