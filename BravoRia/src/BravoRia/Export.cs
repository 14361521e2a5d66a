/*
 * Writes one purchase order as an X12 850 text file, named after its PO number, in the configured
 * folder. ExportPO loads settings through a new Config and queries the order header joined to one
 * row per detail line. It then builds the file in three stages, GetPOHeader, GetPODetails and
 * GetPOFooter, which share m_iSegmentCount so that the closing SE carries the count from ST
 * through SE. The header stage also draws fresh control numbers, so each export consumes one set.
 * ExportPONoUI runs the same path after Init without message boxes and returns the last message as
 * text.
 */
using System;
using System.Data;
using DG.DB.SqlClient;
using System.IO;
using System.Text;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using VB = Microsoft.VisualBasic.Strings;

namespace BravoRia
{
    public class Export : DG.Utils.LBI.IExportModExport
    {
        // Class to perform the actual exporting of a purchase order.
        // Member variables
        private long m_lPOID;
        private BravoRia.Config m_oConfig;
        /// <summary>
        /// Running segment count for the current transaction set. GetPOHeader resets it to 1, and
        /// every helper that appends a segment adds to it.
        /// </summary>
        private int m_iSegmentCount;
        // Set by Init for the non-UI export; messages then go to m_sNoUIMessage instead of a box.
        private string m_sConnectString;
        private int m_iExportModuleID;
        private bool m_bNoUI;
        private string m_sNoUIMessage;

        /// <summary>
        /// The connection string is kept as given, still encrypted, because ExportPO decrypts it.
        /// Init must be called before ExportPONoUI.
        /// </summary>
        public void Init(string sConnectString, string eaConnectString, int iExportModule)
        {
            // non-UI export call
            m_sConnectString = sConnectString;
            m_iExportModuleID = iExportModule;
        }
        /// <summary>
        /// m_bNoUI is set only for the duration of the call, and the finally clears it so later
        /// direct ExportPO calls show boxes again. sResult gets the last message recorded, for
        /// example the success text with the file path or the error text.
        /// </summary>
        public bool ExportPONoUI(int iPOID, ref string sResult)
        {
            // non-UI export call
            m_bNoUI = true;
            m_sNoUIMessage = "";
            try
            {
                bool bRet = ExportPO(m_sConnectString, m_iExportModuleID, iPOID);
                sResult = m_sNoUIMessage;
                return bRet;
            }
            finally
            {
                m_bNoUI = false;
            }
        }
        /// <summary>
        /// In no-UI mode each message overwrites the previous one, so only the latest survives.
        /// </summary>
        private void ShowMessage(string sMessage, MsgBoxStyle style, string sTitle)
        {
            if (m_bNoUI) m_sNoUIMessage = sMessage;
            else Interaction.MsgBox(sMessage, style, sTitle);
        }
        public bool ExportPO(string sConnectString, int lExportModuleID, int lPOID)
        {
            // UI export call
            SqlDataAdapter objDA;
            DataSet dsData = new DataSet();
            // Store the POID in mem for shared access within this module
            m_lPOID = lPOID;
            // Store the configuration details
            sConnectString = Decrypter.DecryptConnectionString(sConnectString);
            m_oConfig = new BravoRia.Config();
            // Config reports its own load errors in message boxes, even during a no-UI export, and
            // this method adds none.
            if (!m_oConfig.LoadConfiguration(sConnectString, lExportModuleID)) return false;
            try
            {
                // Get the data for the purchase order that we are about to export
                lExportModuleID = lExportModuleID;
                SqlConnection sqlConn = new SqlConnection(sConnectString);
                // Returns one row per POOrderDetails line with the header columns repeated on each
                // row, so the header and footer read Rows[0] and the details loop reads every row.
                // Quantity is rounded to a whole number and Price to two decimals as text, and the
                // warehouse is joined only when ShipToTypeID is 1.
                objDA = new SqlDataAdapter("SELECT po.PONumber, po.Date, ISNULL(sc.ShippingCompanyName, '') [ShippingCompanyName], " +
                                          "pod.DetailID [LineNumber], ISNULL(iv.mfgNumber, i.Item) [mfgNumber], i.Item, Convert(INT, Round(pod.Quantity, 0)) [Quantity], CONVERT(VARCHAR, Round(pod.Price, 2)) [Price], " +
                                          "po.Remarks, pod.Remarks [DetailRemarks], ISNULL(w.Warehouse, '') [Warehouse], po.ShipToTypeID, " +
                                          "po.ReqDate, a.PrefFullName, a.WorkPhone, a.Email, pod.Description, b.BranchNameExternal, b.Address, b.City, b.State, b.Zip " +
                                          "FROM POOrders po  " +
                                          "INNER JOIN GLBranches b ON po.RemitBranchID = b.BranchID " +
                                          "INNER JOIN POOrderDetails pod ON po.POID = pod.POID  " +
                                          "INNER JOIN ICItems i ON pod.ItemID = i.ItemID  " +
                                          "LEFT JOIN ICItemVendors iv ON po.VendorID = iv.VendorID AND pod.ItemID = iv.ItemID  " +
                                          "LEFT JOIN SHShipMethods sm ON po.ShipMethodID = sm.ShipMethodID " +
                                          "LEFT JOIN SHShippingCompanies sc ON sm.ShippingCompanyID = sc.ShippingCompanyID " +
                                          "LEFT JOIN SHAgents a ON po.PurchaserID = a.AgentID " +
                                          "LEFT JOIN ICWarehouses w ON po.ShipToID = w.WarehouseID AND po.ShipToTypeID = 1 WHERE po.POID = @POID", sqlConn);
                objDA.SelectCommand.Parameters.AddWithValue("@POID", m_lPOID);
                sqlConn.Open();
                objDA.Fill(dsData);
                sqlConn.Close();
            }
            catch (Exception e)
            {
                ShowMessage("Failed to get purchase order information.  Error: " + e.Message, MsgBoxStyle.OkCancel, "DRALARIX Purchase Order Export");
                return false;
            }
            try
            {
                // Write the file
                if (dsData.Tables[0].Rows.Count > 0)
                {
                    // The path and the PO number are joined with a backslash, and any existing
                    // file of that name is deleted so the export replaces it.
                    string sFileName = m_oConfig.ExportPath + "\\" + dsData.Tables[0].Rows[0]["PONumber"] + ".txt";
                    if (!Directory.Exists(m_oConfig.ExportPath))
                    {
                        throw new Exception("Export file path '" + m_oConfig.ExportPath + "' does not exist.");
                    }
                    if (File.Exists(sFileName))
                    {
                        File.Delete(sFileName);
                    }
                    StreamWriter sr = File.CreateText(sFileName);
                    // The order matters: the header draws the control numbers and starts the
                    // segment count that the footer uses.
                    this.GetPOHeader(dsData, sr);
                    this.GetPODetails(dsData, sr);
                    this.GetPOFooter(dsData, sr);
                    sr.Close();
                    ShowMessage("Export Successful.  File located in " + sFileName, MsgBoxStyle.Information, "DRALARIX Purchase Order Export");
                }
            }
            catch (Exception e)
            {
                ShowMessage("Failed to write to file.  Error: " + e.Message, MsgBoxStyle.OkOnly, "DRALARIX Purchase Order Export");
                return false;
            }
            return true;
        }
        private void GetPOHeader(DataSet daPOData, StreamWriter sr)
        {
            StringBuilder sb;
            string sDate, sDateNY, sTime;

            try
            {
                // Runs first so ISA, GS and ST carry this export's numbers. If it fails it only
                // shows a box, and the numbers stay at zero on this new Config.
                m_oConfig.SetSeqNumbers();
                sDate = GetDateString(false);
                sDateNY = GetDateString(true);
                sTime = GetTimeString();
                sb = new StringBuilder();
                // Sender and receiver IDs are padded to 15 characters, the date is yyMMdd and the
                // time HHmm; the ISA control number is not padded.
                sb.Append("ISA*00*          *00*          *ZZ*" + m_oConfig.SenderID.PadRight(15) + "*ZZ*" + GetReceiverID().PadRight(15) + "*" + sDate +
                    "*" + sTime + "*U*00301*" + m_oConfig.ISASeqNum + "*0*" + GetTestIndicator() + "**" + GetCRLF());
                sb.Append("GS*PO*" + m_oConfig.SenderID + "*" + GetReceiverID() + "*" + sDate + "*" + sTime + "*" + m_oConfig.GSSeqNum +
                    "*X*003010" + GetCRLF());
                // The ST control number is left-padded to four digits, for example 7 becomes
                // "0007", and SE repeats the same value.
                sb.Append("ST*850*" + m_oConfig.STSeqNum.ToString().PadLeft(4, '0') + GetCRLF());
                // Counts the ST segment; it starts the count, so a second PO on this instance counts afresh.
                m_iSegmentCount = 1;
                // The PO number is cut to 22 characters and the order date is written as yyMMdd.
                sb.Append("BEG*00*SA*" + VB.Left(Conversions.ToString(daPOData.Tables[0].Rows[0]["PONumber"]), 22) + "**" +
                    VB.Format(Conversions.ToDate(daPOData.Tables[0].Rows[0]["Date"]), "yyMMdd") + GetCRLF());
                m_iSegmentCount += 1;
                // Segment order after BEG is header notes, then the requested date, then the buyer
                // name and address.
                GetRemarks(Conversions.ToString(daPOData.Tables[0].Rows[0]["Remarks"]), ref sb);
                GetReqDate(daPOData.Tables[0].Rows[0], ref sb);
                GetAddress(daPOData.Tables[0].Rows[0], ref sb);
                sr.Write(sb.ToString());
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        private void GetPOFooter(DataSet daPOData, StreamWriter sr)
        {
            StringBuilder sb;
            try
            {
                sb = new StringBuilder();
                // Counts SE itself before writing it, so the total covers ST through SE.
                m_iSegmentCount += 1;
                sb.Append("SE*" + m_iSegmentCount.ToString() + "*" + m_oConfig.STSeqNum.ToString().PadLeft(4, '0') + GetCRLF());
                // GE and IEA each declare one enclosed group or transaction set.
                sb.Append("GE*1*" + m_oConfig.GSSeqNum + GetCRLF());
                sb.Append("IEA*1*" + m_oConfig.ISASeqNum + GetCRLF());
                sr.Write(sb.ToString());
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        private void GetPODetails(DataSet daPOData, StreamWriter sr)
        {
            int iCount;
            StringBuilder sb = new StringBuilder();
            string sDesc;

            try
            {
                sb = new StringBuilder();
                iCount = 0;
                // Each row is one order line; iCount numbers them for the CTT total.
                foreach (DataRow dr in daPOData.Tables[0].Rows)
                {
                    iCount += 1;
                    // Hyphens and spaces are removed from mfgNumber before it is cut to 18
                    // characters, for example "AB-12 34" becomes "AB1234".
                    sb.Append("PO1*" + Conversions.ToString(dr["LineNumber"]) + "*" + Conversions.ToString(dr["Quantity"]) + "*EA*" + Conversions.ToString(dr["Price"]) + "**MF*" + VB.Left(Conversions.ToString(dr["mfgNumber"]).Replace("-", "").Replace(" ", ""), 18) + GetCRLF());
                    m_iSegmentCount += 1;
                    sDesc = Conversions.ToString(dr["Description"]);
                    // The description is split into 30-character PID segments. A 65-character text
                    // gives segments of 30, 30 and 5, and an empty one gives none.
                    while (sDesc.Length > 30)
                    {
                        sb.Append("PID*F****" + VB.Left(sDesc, 30) + GetCRLF());
                        sDesc = VB.Right(sDesc, sDesc.Length - 30);
                        m_iSegmentCount += 1;
                    }
                    if (sDesc.Length > 0)
                    {
                        sb.Append("PID*F****" + VB.Left(sDesc, 30) + GetCRLF());
                        m_iSegmentCount += 1;
                    }
                    // Detail remarks follow the description segments of the same line.
                    GetDetailRemarks(Conversions.ToString(dr["DetailRemarks"]), ref sb);
                }
                sb.Append("CTT*" + iCount + GetCRLF());
                m_iSegmentCount += 1;
                sr.Write(sb.ToString());
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Notes are chunked at 30 characters, and at least one NTE is always written, even for
        /// empty remarks. Exactly 30 characters gives a single NTE, while 31 gives two.
        /// </summary>
        private void GetRemarks(string sRemarks, ref StringBuilder sb)
        {
            while (sRemarks.Length > 30)
            {
                sb.Append("NTE**" + VB.Left(sRemarks, 30) + GetCRLF());
                sRemarks = Microsoft.VisualBasic.Strings.Right(sRemarks, sRemarks.Length - 30);
                m_iSegmentCount += 1;
            }
            sb.Append("NTE**" + sRemarks + GetCRLF());
            m_iSegmentCount += 1;
        }
        private void GetDetailRemarks(string sRemarks, ref StringBuilder sb)
        {
            string[] Str;
            int iLine;
            string[] sSep = { Constants.vbCrLf };

            // Remarks are split on CR LF, and each line is chunked into 50-character PID segments.
            // Blank lines produce no segment.
            Str = sRemarks.Split(sSep, StringSplitOptions.None);
            for (iLine = 0; iLine <= Str.GetUpperBound(0); iLine++)
            {
                while (Str[iLine].Length > 50)
                {
                    sb.Append("PID*F****" + VB.Left(Str[iLine], 50) + GetCRLF());
                    Str[iLine] = VB.Right(Str[iLine], Str[iLine].Length - 50);
                    m_iSegmentCount += 1;
                }
                if (Str[iLine].Length > 0)
                {
                    sb.Append("PID*F****" + VB.Left(Str[iLine], 50) + GetCRLF());
                    m_iSegmentCount += 1;
                }
            }
        }
        private void GetCarrier(string sCarrier, ref StringBuilder sb)
        {
            if (sCarrier.Length > 0)
            {
                sb.Append("N9*ZZ*" + sCarrier + GetCRLF());
            }
        }
        private void GetAddress(DataRow dr, ref StringBuilder sb)
        {
            string sAddr;

            sAddr = Conversions.ToString(dr["Address"]);
            // LF is removed first so that a lone CR marks the break. The text before the first CR
            // becomes one N3, and the rest, with any further CRs turned into spaces, becomes a
            // second N3, each cut to 35 characters. For example, "12 Main St" CR LF "Suite 4"
            // yields N3*12 Main St and N3*Suite 4. A CR at position 0 falls to the single-N3
            // branch.
            sAddr = sAddr.Replace(Constants.vbLf, "");
            sb.Append("N1*BY*" + VB.Left(Conversions.ToString(dr["BranchNameExternal"]), 35) + GetCRLF());
            m_iSegmentCount += 1;
            if (sAddr.IndexOf('\r') > 0)
            {
                sb.Append("N3*" + VB.Left(VB.Left(sAddr, sAddr.IndexOf('\r')), 35) + GetCRLF());
                sb.Append("N3*" + VB.Left(VB.Right(sAddr, sAddr.Length - sAddr.IndexOf('\r') - 1).Replace(Constants.vbCr, " "), 35) + GetCRLF());
                m_iSegmentCount += 2;
            }
            else
            {
                sb.Append("N3*" + VB.Left(sAddr, 35) + GetCRLF());
                m_iSegmentCount += 1;
            }
            // City, state and zip are cut to 30, 2 and 9 characters.
            sb.Append("N4*" + VB.Left(Conversions.ToString(dr["City"]), 30) + "*" + VB.Left(Conversions.ToString(dr["State"]), 2) + "*" + VB.Left(Conversions.ToString(dr["Zip"]), 9) + GetCRLF());
            m_iSegmentCount += 1;
        }
        private void GetReqDate(DataRow dr, ref StringBuilder sb)
        {
            // A null requested date writes no DTM and adds nothing to the count.
            if (!dr.IsNull("ReqDate"))
            {
                sb.Append("DTM*002*" + VB.Format(Conversions.ToDate(dr["ReqDate"]), "yyMMdd") + GetCRLF());
                m_iSegmentCount += 1;
            }
        }
        /// <summary>
        /// Builds yyMMdd, or yyyyMMdd when bLongyear is set, from the local date, padding month and
        /// day to two digits. For example, month 3 and day 5 append "0305".
        /// </summary>
        private string GetDateString(bool bLongyear = false)
        {
            DateTime dt = DateTime.Now;
            string ret;

            if (bLongyear)
            {
                ret = dt.Year.ToString();
            }
            else
            {
                ret = dt.Year.ToString().Substring(2, 2);
            }
            if (dt.Month < 10)
            {
                ret += "0" + dt.Month.ToString();
            }
            else
            {
                ret += dt.Month.ToString();
            }
            if (dt.Day < 10)
            {
                ret += "0" + dt.Day.ToString();
            }
            else
            {
                ret += dt.Day.ToString();
            }
            return ret;
        }
        /// <summary>
        /// Builds 24-hour HHmm from the local clock, for example 9:07 gives "0907".
        /// </summary>
        private string GetTimeString()
        {
            DateTime dt = DateTime.Now;
            string ret;

            if (dt.Hour < 10)
            {
                ret = "0" + dt.Hour.ToString();
            }
            else
            {
                ret = dt.Hour.ToString();
            }
            if (dt.Minute < 10)
            {
                ret += "0" + dt.Minute.ToString();
            }
            else
            {
                ret += dt.Minute.ToString();
            }
            return ret;
        }
        /// <summary>
        /// Every segment ends with CR LF.
        /// </summary>
        private string GetCRLF()
        {
            return Constants.vbCrLf;
        }
        /// <summary>
        /// Supplies the receiver ID used in both the ISA and GS segments.
        /// </summary>
        private string GetReceiverID()
        {
            if (m_oConfig.TestMode)
            {
                return "PELNENO002";
            }
            else
            {
                return "PELNENO002";
            }
        }
        /// <summary>
        /// The ISA usage indicator: "1" in test mode, "P" otherwise.
        /// </summary>
        private string GetTestIndicator()
        {
            if (m_oConfig.TestMode)
            {
                return "1";
            }
            else
            {
                return "P";
            }
        }
    }
}
