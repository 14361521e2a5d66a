/*
 * Checks four in-memory import tables (contracts, equipment, meter groups and detail meters)
 * against the column dictionaries held by the form before a bulk copy, and builds sets of tags
 * from the rows that may be imported. CheckDataIsReadyForFastCopy runs the table checks in that
 * fixed order and stops at the first one that fails, so the issues stream only holds sections up
 * to that table. Each table check compares column names both ways. Only if the names match does it
 * go on to compare column types and look for nulls in columns that must have a value, collecting
 * text in a StringBuilder and writing it to the shared issues writer in one piece. The tag helpers
 * read only rows whose ToBeIgnored value is 0, and the Dispose override releases the designer
 * components before the base class.
 */
using DG.Utils.UI;
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace eaAddIns
{
    public partial class frmSCQContractBulkImport : DGFormBase
    {
        #region Bulk Contract Import methods
        /// <summary>
        /// Returns the distinct ContractTag values of the rows that passed validation (not marked to
        /// be ignored) as the keys of a Hashtable used as a set; the
        /// stored value is always true. With no ContractTag column the result is empty rather than
        /// an error.
        /// </summary>
        private Hashtable GetContractTags(DataTable importTable)
        {
            Hashtable hshTags = new Hashtable();
            if (importTable.Columns.Contains("ContractTag"))
            {
                // The filter "ToBeIgnored=0" needs a ToBeIgnored column in the table, and the
                // filter expression fails without one; rows with any other ToBeIgnored value are
                // left out of the set.
                foreach (DataRow row in importTable.Select("ToBeIgnored=0"))
                {
                    // Assigning through the indexer instead of calling Add makes a repeated tag
                    // overwrite its entry rather than throw, so duplicates collapse to one key; a
                    // DBNull tag fails the String cast and throws.
                    hshTags[(String)row["ContractTag"]] = true;
                }
            }
            return hshTags;
        }
        /// <summary>
        /// Builds a set of composite keys "contract::equipment", for example "C1" and "E7" give
        /// "C1::E7", of the rows that passed validation. It is empty unless both tag columns exist.
        /// </summary>
        private Hashtable GetEquipmentTags(DataTable importTable)
        {
            Hashtable hshTags = new Hashtable();
            if (importTable.Columns.Contains("ContractTag") && importTable.Columns.Contains("EquipmentTag"))
            {
                foreach (DataRow row in importTable.Select("ToBeIgnored=0"))
                {
                    // Duplicate contract and equipment pairs collapse to one key, as in
                    // GetContractTags; a null value in either tag column fails the String cast and
                    // throws.
                    hshTags[(String)row["ContractTag"] + "::" + (String)row["EquipmentTag"]] = true;
                }
            }
            return hshTags;
        }
        /// <summary>
        /// Builds the set of "contract::meter group" keys from rows with ToBeIgnored equal to 0,
        /// for example "C1" and "M3" give "C1::M3"; the set is empty unless both ContractTag and
        /// MeterGroupTag columns exist.
        /// </summary>
        private Hashtable GetMeterGroupTags(DataTable importTable)
        {
            Hashtable hshTags = new Hashtable();
            if (importTable.Columns.Contains("ContractTag") && importTable.Columns.Contains("MeterGroupTag"))
            {
                foreach (DataRow row in importTable.Select("ToBeIgnored=0"))
                {
                    // Repeated pairs overwrite one entry, so each contract and meter group
                    // combination appears once however many rows carry it.
                    hshTags[(String)row["ContractTag"] + "::" + (String)row["MeterGroupTag"]] = true;
                }
            }
            return hshTags;
        }
        /// <summary>
        /// Returns true only when all four table checks pass; each later check runs only when every
        /// earlier one returned true, so a contract failure leaves the other three tables unchecked
        /// and absent from the issues output.
        /// </summary>
        private Boolean CheckDataIsReadyForFastCopy(DataSet importData, StreamWriter issues)
        {
            Boolean bReady = true;
            try
            {
                // Looking up a table by name in importData.Tables gives null when no table has
                // that name, and the check then throws on reading its columns; that exception ends
                // in the catch below.
                bReady = CheckContractDataIsReadyForFastCopy(importData.Tables["BulkContractImports"], issues);
                if (bReady == true)
                {
                    bReady = CheckEquipmentDataIsReadyForFastCopy(importData.Tables["BulkEquipmentImports"], issues);
                }
                if (bReady == true)
                {
                    bReady = CheckMeterGroupDataIsReadyForFastCopy(importData.Tables["BulkMeterGroupImports"], issues);
                }
                if (bReady == true)
                {
                    bReady = CheckDetailMeterDataIsReadyForFastCopy(importData.Tables["BulkDetailMeterImports"], issues);
                }
            }
            catch (Exception ex)
            {
                // Any exception from a check, such as a missing table, a missing tag column or a
                // DBNull tag cast to String, is reported by its message alone; the failing check's
                // collected text is lost because it is written only at that check's end.
                issues.WriteLine(ex.Message);
                bReady = false;
            }
            return bReady;
        }
        /// <summary>
        /// Compares the contract table with _SCQContractColumnNames, whose entries are read as
        /// arrays holding the required Type at index 0 and a Boolean at index 1 that, when false,
        /// forbids nulls. It runs four passes: extra columns, missing columns, wrong types and
        /// forbidden nulls. The last two run only when the first two found nothing, because they
        /// index Columns[name] directly.
        /// </summary>
        private Boolean CheckContractDataIsReadyForFastCopy(DataTable importTable, StreamWriter issues)
        {
            Boolean bReady = true;
            // All findings collect here and reach the issues writer in a single Write at the end,
            // so sections from one table are never interleaved with another's.
            StringBuilder sbMessage = new StringBuilder();
            // Used only by the null pass, where it becomes a running row label.
            Int32 iLineCount = 0;

            // bFirstTime makes each section heading appear once, just before its first entry, and
            // is reset before every pass so a pass with no findings adds no heading.
            Boolean bFirstTime = true;
            foreach (DataColumn column in importTable.Columns)
            {
                // First pass: any in-memory column without a dictionary entry is listed and fails
                // the table; the dashed separator is part of this heading only, so a table whose
                // names all match has no separator before its footer.
                if (!_SCQContractColumnNames.ContainsKey(column.ColumnName))
                {
                    if (bFirstTime == true)
                    {
                        sbMessage.Append(Environment.NewLine);
                        sbMessage.Append("----------------------------------------------------------------");
                        sbMessage.Append(Environment.NewLine);
                        sbMessage.Append("----> The following contract columns are in memory and not in the eautomate table:");
                        sbMessage.Append(Environment.NewLine);
                        bFirstTime = false;
                    }
                    sbMessage.Append("    ");
                    sbMessage.Append(column.ColumnName);
                    sbMessage.Append(Environment.NewLine);
                    // One extra or missing column is enough to skip the type and null passes, so
                    // those findings only show up on a later run once the names agree.
                    bReady = false;
                }
            }
            bFirstTime = true;
            // Second pass: any dictionary column absent from the table is listed; together with
            // the first pass this makes the table's columns equal the key set before types are
            // compared.
            foreach (String key in _SCQContractColumnNames.Keys)
            {
                if (!importTable.Columns.Contains(key))
                {
                    if (bFirstTime == true)
                    {
                        sbMessage.Append(Environment.NewLine);
                        sbMessage.Append("The following contract columns are in the e-automate table and not in memory:");
                        sbMessage.Append(Environment.NewLine);
                        bFirstTime = false;
                    }
                    sbMessage.Append("    ");
                    sbMessage.Append(key);
                    sbMessage.Append(Environment.NewLine);
                    bReady = false;
                }
            }
            // The columns are indexed by name below, so this guard keeps the lookups to columns
            // proven present by the two name passes.
            if (bReady == true)
            {
                bFirstTime = true;
                // Check the data types of the columns in memory
                foreach (String name in _SCQContractColumnNames.Keys)
                {
                    // Types must be exactly equal with no widening; for example an Int64 column
                    // where Int32 is required is reported as "[Name] <System.Int64> not
                    // <System.Int32>!".
                    Type requiredType = (Type)_SCQContractColumnNames[name][0];
                    if (!requiredType.Equals(importTable.Columns[name].DataType))
                    {
                        if (bFirstTime == true)
                        {
                            sbMessage.Append(Environment.NewLine);
                            sbMessage.Append("The following contract columns do not have the required data type:");
                            sbMessage.Append(Environment.NewLine);
                            bFirstTime = false;
                        }
                        sbMessage.Append("    [");
                        sbMessage.Append(name);
                        sbMessage.Append("] <");
                        sbMessage.Append(importTable.Columns[name].DataType.ToString());
                        sbMessage.Append("> not <");
                        sbMessage.Append(requiredType.ToString());
                        sbMessage.Append(">!");
                        sbMessage.Append(Environment.NewLine);
                        bReady = false;
                    }
                }

                // Check the presence of column values
                bFirstTime = true;
                // This pass runs even when the type pass failed, because it sits in the same
                // block. The counter starts at 1 and is incremented before use, so the first data
                // row is reported as 2 and the second as 3.
                iLineCount = 1;
                foreach (DataRow row in importTable.Rows)
                {
                    // Read before the column loop so every finding on the row carries the tag; a
                    // missing BulkImportContractTag column or a null tag throws, and the caller
                    // then reports only the exception message.
                    String sContractTag = (String)row["BulkImportContractTag"];
                    iLineCount++;
                    foreach (String key in _SCQContractColumnNames.Keys)
                    {
                        // A row is reported once per offending column, so a row with three null
                        // required columns gives three lines.
                        if (!((Boolean)_SCQContractColumnNames[key][1]) && row.IsNull(key))
                        {
                            if (bFirstTime == true)
                            {
                                sbMessage.Append(Environment.NewLine);
                                sbMessage.Append("The following contract records contain null-valued columns when they should not be:");
                                sbMessage.Append(Environment.NewLine);
                                bFirstTime = false;
                            }
                            sbMessage.Append("**** [");
                            // The "N0" format adds group separators, for example row 1234 prints
                            // as "1,234" under an English culture.
                            sbMessage.Append(iLineCount.ToString("N0"));
                            sbMessage.Append("] ContractTag[");
                            sbMessage.Append(sContractTag);
                            sbMessage.Append("] column[");
                            sbMessage.Append(key);
                            sbMessage.Append("] should not be null but contains a NULL value!");
                            sbMessage.Append(Environment.NewLine);
                            bReady = false;
                        }
                    }
                }
            }
            // The footer is written in every case, so each checked table adds one True or False
            // line even when it has no other findings.
            sbMessage.Append("------------ Contract import data is ready: " + bReady.ToString() + " ------------");
            sbMessage.Append(Environment.NewLine);
            // Write rather than WriteLine is used because the footer already ends with a line
            // break.
            issues.Write(sbMessage.ToString());
            return bReady;
        }
        /// <summary>
        /// Runs the same four passes against _SCQContractDetailColumnNames. Unlike the meter group
        /// and detail meter checks, no tag column is exempt from the extra-column pass, so every
        /// in-memory column must have a dictionary entry.
        /// </summary>
        private Boolean CheckEquipmentDataIsReadyForFastCopy(DataTable importTable, StreamWriter issues)
        {
            Boolean bReady = true;
            StringBuilder sbMessage = new StringBuilder();
            Int32 iLineCount = 0;

            Boolean bFirstTime = true;
            // The extra-column pass for equipment; each name not found in
            // _SCQContractDetailColumnNames is listed under the equipment heading.
            foreach (DataColumn column in importTable.Columns)
            {
                if (!_SCQContractDetailColumnNames.ContainsKey(column.ColumnName))
                {
                    if (bFirstTime == true)
                    {
                        sbMessage.Append(Environment.NewLine);
                        sbMessage.Append("----------------------------------------------------------------");
                        sbMessage.Append(Environment.NewLine);
                        sbMessage.Append("----> The following equipment columns are in memory and not in the eautomate table:");
                        sbMessage.Append(Environment.NewLine);
                        bFirstTime = false;
                    }
                    sbMessage.Append("    ");
                    sbMessage.Append(column.ColumnName);
                    sbMessage.Append(Environment.NewLine);
                    bReady = false;
                }
            }
            bFirstTime = true;
            // Missing-column pass; any column listed in the dictionary but absent here blocks the
            // type and null passes below.
            foreach (String key in _SCQContractDetailColumnNames.Keys)
            {
                if (!importTable.Columns.Contains(key))
                {
                    if (bFirstTime == true)
                    {
                        sbMessage.Append(Environment.NewLine);
                        sbMessage.Append("The following equipment columns are in the e-automate table and not in memory:");
                        sbMessage.Append(Environment.NewLine);
                        bFirstTime = false;
                    }
                    sbMessage.Append("    ");
                    sbMessage.Append(key);
                    sbMessage.Append(Environment.NewLine);
                    bReady = false;
                }
            }
            if (bReady == true)
            {
                bFirstTime = true;
                // Check that the data types of the columns in memory are correct
                foreach (String name in _SCQContractDetailColumnNames.Keys)
                {
                    Type requiredType = (Type)_SCQContractDetailColumnNames[name][0];
                    // The equality is written from the column's side, unlike the contract check,
                    // and the outcome is the same: only an identical Type passes.
                    if (!importTable.Columns[name].DataType.Equals(requiredType))
                    {
                        if (bFirstTime == true)
                        {
                            sbMessage.Append(Environment.NewLine);
                            sbMessage.Append("The following equipment columns do not have the required data type:");
                            sbMessage.Append(Environment.NewLine);
                            bFirstTime = false;
                        }
                        sbMessage.Append("    [");
                        sbMessage.Append(name);
                        sbMessage.Append("] <");
                        sbMessage.Append(importTable.Columns[name].DataType.ToString());
                        sbMessage.Append("> not <");
                        sbMessage.Append(requiredType.ToString());
                        sbMessage.Append(">!");
                        sbMessage.Append(Environment.NewLine);
                        bReady = false;
                    }
                }

                // Check that we have values for the rows
                bFirstTime = true;
                // Numbering again starts at 2 for the first data row, so row labels line up across
                // all four tables.
                iLineCount = 1;
                foreach (DataRow row in importTable.Rows)
                {
                    // The label comes from BulkImportEquipmentTag, which has to be present and
                    // non-null in every row, or the cast throws and the whole check ends in the
                    // caller's catch.
                    String sEquipmentTag = (String)row["BulkImportEquipmentTag"];
                    iLineCount++;
                    foreach (String key in _SCQContractDetailColumnNames.Keys)
                    {
                        // QContractID is skipped whatever its nullability flag says, so a null
                        // there never fails this table.
                        if (key != "QContractID")
                        {
                            if (!((Boolean)_SCQContractDetailColumnNames[key][1]) && row.IsNull(key))
                            {
                                if (bFirstTime == true)
                                {
                                    sbMessage.Append(Environment.NewLine);
                                    sbMessage.Append("The following equipment records contain null-valued columns when they should not be:");
                                    sbMessage.Append(Environment.NewLine);
                                    bFirstTime = false;
                                }
                                sbMessage.Append("**** [");
                                sbMessage.Append(iLineCount.ToString("N0"));
                                sbMessage.Append("] Contract::Equipment Tag[");
                                sbMessage.Append(sEquipmentTag);
                                sbMessage.Append("] column[");
                                sbMessage.Append(key);
                                sbMessage.Append("] should not be null but contains a NULL value!");
                                sbMessage.Append(Environment.NewLine);
                                bReady = false;
                            }
                        }
                    }
                }
            }
            sbMessage.Append("------------ Equipment import data is ready: " + bReady.ToString() + " ------------");
            sbMessage.Append(Environment.NewLine);
            issues.Write(sbMessage.ToString());
            return bReady;
        }
        /// <summary>
        /// Checks the meter group table against _SCQContractMeterGroupColumnNames. ContractTag and
        /// MeterGroupTag may exist in memory without dictionary entries because the first pass
        /// skips them, and the null pass reads both for every row to label its findings.
        /// </summary>
        private Boolean CheckMeterGroupDataIsReadyForFastCopy(DataTable importTable, StreamWriter issues)
        {
            Boolean bReady = true;
            StringBuilder sbMessage = new StringBuilder();
            Int32 iLineCount = 0;

            Boolean bFirstTime = true;
            foreach (DataColumn column in importTable.Columns)
            {
                // The exemption covers only the extra-column pass; if the dictionary lists either
                // name, the missing-column pass still requires it.
                if (column.ColumnName != "ContractTag" && column.ColumnName != "MeterGroupTag")
                {
                    if (!_SCQContractMeterGroupColumnNames.ContainsKey(column.ColumnName))
                    {
                        if (bFirstTime == true)
                        {
                            sbMessage.Append(Environment.NewLine);
                            sbMessage.Append("----------------------------------------------------------------");
                            sbMessage.Append(Environment.NewLine);
                            sbMessage.Append("----> The following meter group columns are in memory and not in the eautomate table:");
                            sbMessage.Append(Environment.NewLine);
                            bFirstTime = false;
                        }
                        sbMessage.Append("    ");
                        sbMessage.Append(column.ColumnName);
                        sbMessage.Append(Environment.NewLine);
                        bReady = false;
                    }
                }
            }
            bFirstTime = true;
            // Missing-column pass for meter groups; a dictionary column absent from the table
            // fails the check here.
            foreach (String key in _SCQContractMeterGroupColumnNames.Keys)
            {
                if (!importTable.Columns.Contains(key))
                {
                    if (bFirstTime == true)
                    {
                        sbMessage.Append(Environment.NewLine);
                        sbMessage.Append("The following meter group columns are in the e-automate table and not in memory:");
                        sbMessage.Append(Environment.NewLine);
                        bFirstTime = false;
                    }
                    sbMessage.Append("    ");
                    sbMessage.Append(key);
                    sbMessage.Append(Environment.NewLine);
                    bReady = false;
                }
            }
            if (bReady == true)
            {
                bFirstTime = true;
                // Check that the data types of the columns in memory are correct
                foreach (String name in _SCQContractMeterGroupColumnNames.Keys)
                {
                    Type requiredType = (Type)_SCQContractMeterGroupColumnNames[name][0];
                    if (!importTable.Columns[name].DataType.Equals(requiredType))
                    {
                        if (bFirstTime == true)
                        {
                            sbMessage.Append(Environment.NewLine);
                            sbMessage.Append("The following meter group columns do not have the required data type:");
                            sbMessage.Append(Environment.NewLine);
                            bFirstTime = false;
                        }
                        sbMessage.Append("    [");
                        sbMessage.Append(name);
                        sbMessage.Append("] <");
                        sbMessage.Append(importTable.Columns[name].DataType.ToString());
                        sbMessage.Append("> not <");
                        sbMessage.Append(requiredType.ToString());
                        sbMessage.Append(">!");
                        sbMessage.Append(Environment.NewLine);
                        bReady = false;
                    }
                }

                // Check that we have values for the rows
                bFirstTime = true;
                iLineCount = 1;
                foreach (DataRow row in importTable.Rows)
                {
                    // Rows are labelled by the contract and meter group tags joined with "::", for
                    // example "C1::M3"; a null in either tag column fails the String cast.
                    String sResourceTag = (String)row["ContractTag"] + "::" + (String)row["MeterGroupTag"];
                    iLineCount++;
                    foreach (String key in _SCQContractMeterGroupColumnNames.Keys)
                    {
                        // QContractID is exempt from the null pass regardless of its flag, as in
                        // the equipment check.
                        if (key != "QContractID")
                        {
                            if (!((Boolean)_SCQContractMeterGroupColumnNames[key][1]) && row.IsNull(key))
                            {
                                if (bFirstTime == true)
                                {
                                    sbMessage.Append(Environment.NewLine);
                                    sbMessage.Append("The following meter group records contain null-valued columns when they should not be:");
                                    sbMessage.Append(Environment.NewLine);
                                    bFirstTime = false;
                                }
                                sbMessage.Append("**** [");
                                sbMessage.Append(iLineCount.ToString("N0"));
                                sbMessage.Append("] Contract::Equipment Tag[");
                                sbMessage.Append(sResourceTag);
                                sbMessage.Append("] column[");
                                sbMessage.Append(key);
                                sbMessage.Append("] should not be null but contains a NULL value!");
                                sbMessage.Append(Environment.NewLine);
                                bReady = false;
                            }
                        }
                    }
                }
            }
            // Footer line for meter groups, written whether or not any sections were produced.
            sbMessage.Append("------------ Meter Group import data is ready: " + bReady.ToString() + " ------------");
            sbMessage.Append(Environment.NewLine);
            issues.Write(sbMessage.ToString());
            return bReady;
        }
        /// <summary>
        /// Checks the detail meter table against _SCQContractDetailMeterColumnNames. Four tag
        /// columns are exempt from the extra-column pass, and the null pass skips QContractDetailID
        /// rather than QContractID.
        /// </summary>
        private Boolean CheckDetailMeterDataIsReadyForFastCopy(DataTable importTable, StreamWriter issues)
        {
            Boolean bReady = true;
            StringBuilder sbMessage = new StringBuilder();
            Int32 iLineCount = 0;

            Boolean bFirstTime = true;
            foreach (DataColumn column in importTable.Columns)
            {
                // These four tag names may sit in memory without dictionary entries; only
                // ContractTag and MeterTag are read below, to label rows.
                if (column.ColumnName != "ContractTag" &&
                    column.ColumnName != "EquipmentTag" &&
                    column.ColumnName != "MeterGroupTag" &&
                    column.ColumnName != "MeterTag")
                {
                    if (!_SCQContractDetailMeterColumnNames.ContainsKey(column.ColumnName))
                    {
                        if (bFirstTime == true)
                        {
                            sbMessage.Append(Environment.NewLine);
                            sbMessage.Append("----------------------------------------------------------------");
                            sbMessage.Append(Environment.NewLine);
                            sbMessage.Append("----> The following detail meter columns are in memory and not in the eautomate table:");
                            sbMessage.Append(Environment.NewLine);
                            bFirstTime = false;
                        }
                        sbMessage.Append("    ");
                        sbMessage.Append(column.ColumnName);
                        sbMessage.Append(Environment.NewLine);
                        bReady = false;
                    }
                }
            }
            bFirstTime = true;
            // Missing-column pass for detail meters; the tag exemption above does not apply here.
            foreach (String key in _SCQContractDetailMeterColumnNames.Keys)
            {
                if (!importTable.Columns.Contains(key))
                {
                    if (bFirstTime == true)
                    {
                        sbMessage.Append(Environment.NewLine);
                        sbMessage.Append("The following detail meter columns are in the e-automate table and not in memory:");
                        sbMessage.Append(Environment.NewLine);
                        bFirstTime = false;
                    }
                    sbMessage.Append("    ");
                    sbMessage.Append(key);
                    sbMessage.Append(Environment.NewLine);
                    bReady = false;
                }
            }
            if (bReady == true)
            {
                bFirstTime = true;
                // Check that the data types of the columns in memory are correct
                foreach (String name in _SCQContractDetailMeterColumnNames.Keys)
                {
                    Type requiredType = (Type)_SCQContractDetailMeterColumnNames[name][0];
                    if (!importTable.Columns[name].DataType.Equals(requiredType))
                    {
                        if (bFirstTime == true)
                        {
                            sbMessage.Append(Environment.NewLine);
                            sbMessage.Append("The following detail meter columns do not have the required data type:");
                            sbMessage.Append(Environment.NewLine);
                            bFirstTime = false;
                        }
                        sbMessage.Append("    [");
                        sbMessage.Append(name);
                        sbMessage.Append("] <");
                        sbMessage.Append(importTable.Columns[name].DataType.ToString());
                        sbMessage.Append("> not <");
                        sbMessage.Append(requiredType.ToString());
                        sbMessage.Append(">!");
                        sbMessage.Append(Environment.NewLine);
                        bReady = false;
                    }
                }

                // Check that we have values for the rows
                bFirstTime = true;
                // The first data row is again labelled 2.
                iLineCount = 1;
                foreach (DataRow row in importTable.Rows)
                {
                    // The label joins ContractTag and MeterTag, for example "C1" and "T9" give
                    // "C1::T9"; EquipmentTag and MeterGroupTag are not part of it, so two rows
                    // under one contract with the same meter tag print the same label.
                    String sResourceTag = (String)row["ContractTag"] + "::" + (String)row["MeterTag"];
                    iLineCount++;
                    foreach (String key in _SCQContractDetailMeterColumnNames.Keys)
                    {
                        // QContractDetailID is skipped in the null pass whatever its flag says.
                        if (key != "QContractDetailID")
                        {
                            if (!((Boolean)_SCQContractDetailMeterColumnNames[key][1]) && row.IsNull(key))
                            {
                                if (bFirstTime == true)
                                {
                                    sbMessage.Append(Environment.NewLine);
                                    sbMessage.Append("The following detail meter records contain null-valued columns when they should not be:");
                                    sbMessage.Append(Environment.NewLine);
                                    bFirstTime = false;
                                }
                                sbMessage.Append("**** [");
                                sbMessage.Append(iLineCount.ToString("N0"));
                                sbMessage.Append("] Contract::Equipment Tag[");
                                sbMessage.Append(sResourceTag);
                                sbMessage.Append("] column[");
                                sbMessage.Append(key);
                                sbMessage.Append("] should not be null but contains a NULL value!");
                                sbMessage.Append(Environment.NewLine);
                                bReady = false;
                            }
                        }
                    }
                }
            }
            // Last footer of the chain; it is reached only when the three earlier tables passed.
            sbMessage.Append("------------ Detail Meter import data is ready: " + bReady.ToString() + " ------------");
            sbMessage.Append(Environment.NewLine);
            issues.Write(sbMessage.ToString());
            return bReady;
        }
        #endregion

        #region Cleanup methodsss
        /// <summary>
        /// Disposes the designer components container only when disposing is true, then calls the
        /// base Dispose in every case.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
