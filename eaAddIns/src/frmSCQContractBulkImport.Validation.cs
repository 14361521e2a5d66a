/*
 * Validates four related bulk-import tables (contracts, equipment, meter groups and detail meters)
 * row by row, then fills in database identifiers for the child tables. Rows are linked by tags: a
 * contract tag alone, contract and equipment or meter group tags joined by "::", and contract,
 * equipment and meter tags for detail meters. Each validation method buffers its messages in a
 * StringBuilder and writes them to the shared issues writer. It passes failing rows to
 * MarkRowToBeIgnored, and the importOnlyIfNoErrors flag decides whether one bad row fails the
 * whole table. The methods then pick the surviving rows with Select("ToBeIgnored=0") before
 * resolving lookups and translating yes/no values. The Update methods read the tag columns, or the
 * BulkImport tag columns set during validation, to write foreign keys, and some of them then
 * remove the tag columns, so they must run after validation.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.IO;
using DG;

namespace eaAddIns
{
    /// <summary>
    /// Imports contracts.
    /// </summary>
    public partial class frmSCQContractBulkImport: DG.Utils.UI.DGFormBase
    {
        #region Helper methods

        /// <summary>
        /// Returns false when importOnlyIfNoErrors is set and any row fails a check or a duplicate
        /// is found, or when no contract rows remain. Otherwise it returns true, with the failing
        /// rows marked to be ignored. Duplicate rows are counted but not marked here. Date messages
        /// go straight to issues, and all other messages are buffered and written as one block
        /// under issueHeader.
        /// </summary>
        private bool ContractImportContainsValidData(System.Data.DataTable importTable, System.Collections.Hashtable lookupValues, bool importOnlyIfNoErrors, System.IO.StreamWriter issues)
        {
            bool returnValue = true;
            // The counter is incremented before each row is checked, so the first data row is
            // reported as record 2 and the third as record 4. This lines up with a spreadsheet
            // whose first line holds the column names.
            int rowCount = 1; //include column names

            // Maps each contract tag seen for the first time to the formatted record number of its
            // first row. Later duplicates use it to name the earlier record. Keys are compared
            // exactly and case-sensitively.
            Hashtable tags                 = new Hashtable();
            // Maps each raw contract number, as typed and without the "-01" suffix, to the record
            // number where it first appeared. Only rows whose tag is new are added.
            Hashtable contractNumbers      = new Hashtable();
            // Keyed by record number, holding the row of each duplicate tag or contract number. Only its
            // count is used after the loop.
            Hashtable invalidContractCount = new Hashtable();

            // Written once in front of the buffered messages, so the log shows which table the
            // block belongs to.
            string      issueHeader     = Environment.NewLine + "Validating contract import data values; tags are the contract tag only." + Environment.NewLine;
            StringBuilder errorMessages = new StringBuilder();

            foreach (System.Data.DataRow dataRow in importTable.Rows)
            {
                // A null tag means empty or whitespace. IsEmptyOrNullString throws if the column
                // is missing or is not a string column.
                string tag = (IsEmptyOrNullString(dataRow, "ContractTag") ? null : dataRow["ContractTag"].ToString()   );
                // DBNull becomes an empty string, and the value is not trimmed, so " 123" and
                // "123" count as different numbers.
                string cnr = (dataRow.IsNull(     "ContractNumber"      ) ? ""   : dataRow["ContractNumber"].ToString());
                string cni = null;
                bool   recordNeedsProcessing = false;

                rowCount++;

                if (tag == null)
                {
                    errorMessages.Append("**** Contract record [" + rowCount.ToString("N0") + "] has no tag!" + Environment.NewLine);
                    recordNeedsProcessing = true;
                }
                else
                {
                    if (cnr.Length > 0)
                    {
                        // A value whose third-last character is a dash is taken as already
                        // suffixed. For example, "12345-02" is kept, while "12345" becomes
                        // "12345-01" and "ab" becomes "ab-01". Values of three characters or fewer
                        // always get the suffix.
                        if (cnr.Length > 3 && cnr[cnr.Length - 3] == '-') { cni = cnr;              }
                        else                                              { cni = cnr + "-01";      }
                        // Runs one database query per row that has a contract number, looking up
                        // QContractID in SCQContracts by the suffixed number. Any result other
                        // than DG.DB.Utils.Basic.IDNull is treated as an existing contract.
                        if (DG.DB.Connection.GetSingleDBValueNZInt("QContractID", "SCQContracts", "ContractNumber =" + DG.DB.Utils.Basic.SQLQuotedString(cni)) != DG.DB.Utils.Basic.IDNull)
                        {
                            errorMessages.Append("**** An import contract with this contract number [" + cni + "] already exists!" + Environment.NewLine);
                            recordNeedsProcessing = true;
                        }
                    }

                    // The customer number is required. Later messages print
                    // dataRow["CustomerNumber"].ToString(), which is empty when the value is
                    // DBNull.
                    if (IsEmptyOrNullString(dataRow   ,  "CustomerNumber" ))
                    {
                        errorMessages.Append("**** Contract record [" + rowCount.ToString("N0") + "] Tag(" + tag + ") is missing required [CustomerNumber] value!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }

                    // Every listed column is checked even after the first bad one, so all bad
                    // dates of the row are reported. These messages go directly to issues and
                    // appear ahead of this method's buffered block.
                    if (AnyDatesAreInvalid(rowCount,tag, dataRow,
                        new string[] { "StartDate", "ExpirationDate", "BaseStartBillingDate", "OverageStartBillingDate" },issues))
                    {
                        //errors are reported in called method!
                        recordNeedsProcessing = true;
                  
                    }
          
                    // Optional text columns are set to an empty string instead of DBNull, so later
                    // steps see a value. A missing column makes IsEmptyOrNull throw.
                    foreach (string columnName in new string[] { "Contact", "Phone", "FAX", "BlanketPO", "MiscChargeDescription" })
                    {
                        if (IsEmptyOrNull(dataRow, columnName)) { dataRow[columnName] = "";}
                    }

                    // For a DateTime column, only DBNull counts as empty. For a string column,
                    // empty or whitespace text also counts.
                    if (IsEmptyOrNullDate(dataRow, "StartDate"))
                    {
                        errorMessages.Append("**** Contract record [" + rowCount.ToString("N0") + "] Tag(" + tag + ") Customer(" + dataRow["CustomerNumber"].ToString() + ") has no start date!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }

                    // The base billing cycle and the base start billing date must come as a pair.
                    // Exactly one being present is an error, while both present or both absent
                    // passes.
                    if (IsEmptyOrNullString(dataRow, "BaseBillingCycle") && !IsEmptyOrNullDate(dataRow, "BaseStartBillingDate"))
                    {
                        errorMessages.Append("**** Contract record [" + rowCount.ToString("N0") + "] Tag(" + tag + ") Customer(" + dataRow["CustomerNumber"].ToString() + ") has BaseStartBillingDate and no BaseBillingCycle!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    else if (!IsEmptyOrNullString(dataRow, "BaseBillingCycle") && IsEmptyOrNullDate(dataRow, "BaseStartBillingDate"))
                    {
                        errorMessages.Append("**** Contract record [" + rowCount.ToString("N0") + "] Tag(" + tag + ") Customer(" + dataRow["CustomerNumber"].ToString() + ") has BaseBillingCycle and no BaseStartBillingDate!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }

                    // Uses the same pairing rule as the base cycle, applied to the overage billing
                    // cycle and its start date.
                    if (IsEmptyOrNullString(dataRow, "OverageBillingCycle") && !IsEmptyOrNullDate(dataRow, "OverageStartBillingDate"))
                    {
                        errorMessages.Append("**** Contract record [" + rowCount.ToString("N0") + "] Tag(" + tag + ") Customer(" + dataRow["CustomerNumber"].ToString() + ") has OverageStartBillingDate and no OverageBillingCycle!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    else if (!IsEmptyOrNullString(dataRow, "OverageBillingCycle") && IsEmptyOrNullDate(dataRow, "OverageStartBillingDate"))
                    {
                        errorMessages.Append("**** Contract record [" + rowCount.ToString("N0") + "] Tag(" + tag + ") Customer(" + dataRow["CustomerNumber"].ToString() + ") has OverageBillingCycle and no OverageStartBillingDate!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }

                    // The comparison ignores case through ToLower, so "Credit Card/ACH" also
                    // matches. Other charge methods do not require CardToBill.
                    if (!IsEmptyOrNull(dataRow, "ChargeMethod") && dataRow["ChargeMethod"].ToString().ToLower() == "credit card/ach" && IsEmptyOrNull(dataRow, "CardToBill"))
                    {
                        errorMessages.Append("**** Contract record [" + rowCount.ToString("N0") + "] Tag(" + tag + ") Customer(" + dataRow["CustomerNumber"].ToString() + ") has no [CardToBill] value when [ChargeMethod] indicates there should be!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }

                    // Applies the same card rule to the alternate overage bill-to charge method
                    // and its card column.
                    if (!IsEmptyOrNull(dataRow, "AlternateOverageBillToChargeMethod") && dataRow["AlternateOverageBillToChargeMethod"].ToString().ToLower() == "credit card/ach" && IsEmptyOrNull(dataRow, "AlternateOverageBillToCardToBill"))
                    {
                        errorMessages.Append("**** Contract record [" + rowCount.ToString("N0") + "] Tag(" + tag + ") Customer(" + dataRow["CustomerNumber"].ToString() + ") has no [AlternateOverageBillToCardToBill] value when [AlternateOverageBillToChargeMethod] indicates there should be!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }

                    // Because && binds tighter than ||, this fires only when exactly one of
                    // MiscChargeCode and MiscChargeRate is given.
                    if (IsEmptyOrNull(dataRow, "MiscChargeCode") && !IsEmptyOrNull(dataRow, "MiscChargeRate") ||
                        !IsEmptyOrNull(dataRow, "MiscChargeCode") &&  IsEmptyOrNull(dataRow, "MiscChargeRate"))
                    {
                        errorMessages.Append("**** Contract record [" + rowCount.ToString("N0") + "] Tag(" + tag + ") Customer(" + dataRow["CustomerNumber"].ToString() + ") [MiscChargeCode] and [MiscChargeRate] must both be blank or specified together; one cannot be blank when the other is not!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }

                    // When either misc charge column is given, the quantity must be present and
                    // greater than zero. For example, 0 or -1 fails and 2.5 passes.
                    if (!IsEmptyOrNull(dataRow, "MiscChargeCode") || !IsEmptyOrNull(dataRow, "MiscChargeRate"))
                    {
                        // Short-circuiting keeps DBNull from reaching the cast. The unboxing cast
                        // requires MiscChargeQuantity to hold a double, and any other stored type
                        // throws InvalidCastException.
                        if (IsEmptyOrNull(dataRow, "MiscChargeQuantity") || 0.0D >= (double)dataRow[ "MiscChargeQuantity"])
                        {
                            errorMessages.Append("**** Contract record [" + rowCount.ToString("N0") + "] Tag(" + tag + ") Customer(" + dataRow["CustomerNumber"].ToString() + ") [MiscChargeQuantity] must have a positive value when [MiscChargeCode] and/or [MiscChargeRate] are specified!" + Environment.NewLine);
                            recordNeedsProcessing = true;
                        }
                    }

                    // A repeated tag is reported with the record number of its first occurrence.
                    // The row is stored under its own record number, and only the count of stored
                    // rows is used later. This does not set recordNeedsProcessing, so the row is
                    // not marked ignored here.
                    if (tags.Contains(tag))
                    {
                        errorMessages.Append("**** Contract record [" + (string)tags[tag] + "] Tag(" + tag + ") has duplicate tag at record [" + rowCount.ToString("N0") + "]" + Environment.NewLine);
                        invalidContractCount[rowCount.ToString("N0")] = dataRow;
                    }
                    else
                    {
                        // The contract-number duplicate check is reached only for rows whose tag
                        // is new.
                        tags.Add(tag, rowCount.ToString("N0"));
                        if (cnr.Length > 0)
                        {
                            if (contractNumbers.Contains(cnr))
                            {
                                errorMessages.Append("**** Contract record [" + (string)contractNumbers[cnr] + "] Tag(" + tag + ") ContractNumber(" + cnr + ") has duplicate contract number at record [" + rowCount.ToString("N0") + "]" + Environment.NewLine);
                                invalidContractCount[rowCount.ToString("N0")] = dataRow;
                            }
                            else
                            {
                                contractNumbers.Add(cnr, rowCount.ToString("N0"));
                            }
                        }
                    }
                }

                // The loop keeps going after a failure in strict mode, so every bad row is
                // reported in one run.
                if (recordNeedsProcessing)
                {
                    MarkRowToBeIgnored(dataRow);

                    if (importOnlyIfNoErrors) { returnValue = false; }
                }
                else
                {
                    // Defaults are filled only on rows that passed: an empty Description becomes
                    // String.Empty and an empty BaseRate becomes 0.0.
                    if (IsEmptyOrNullString(dataRow, "Description"   )) { dataRow[ "Description"   ] = String.Empty;}
                    if (IsEmptyOrNull(       dataRow, "BaseRate"     )) { dataRow[ "BaseRate"       ] = 0.0;         }
                }
            }

            // In strict mode, duplicates fail the import and the buffered block is written here.
            // In lenient mode, only a warning is appended and processing goes on.
            if (invalidContractCount.Count > 0)
            {
                if (importOnlyIfNoErrors)
                {
                    errorMessages.Append("**** Cannot process contract imports: " + invalidContractCount.Count.ToString("N0") + " duplicates found!" + Environment.NewLine);
                    returnValue = false;
                    issues.WriteLine(issueHeader + errorMessages.ToString());
                }
                else
                {
                    errorMessages.Append("     Warning: " + invalidContractCount.Count.ToString(           "N0") + " duplicates encountered; attempting to process anyway." + Environment.NewLine);
                }
            }

            // The lookup and translation steps run only while the overall result is still true.
            // That happens in lenient mode, or in strict mode when nothing failed.
            if (returnValue)
            {
                // Selects the rows whose ToBeIgnored value is still 0, meaning rows not excluded
                // by the checks above.
                DataRow[] dataRows = importTable.Select("ToBeIgnored=0");
                // Having no usable rows fails the import in both modes.
                if (dataRows.Length == 0) { errorMessages.Append("**** No contract records to be processed!" + Environment.NewLine         ); returnValue = false; }
                else
                {
                    // Both steps receive errorMessages, so their messages are written in the same
                    // block under issueHeader.
                    ResolveContractLookupValues(   importTable, lookupValues, errorMessages);
                    TranslateContractYesNoDefaultValues(importTable,          errorMessages);
                }

                if (errorMessages.Length > 0)
                {
                    issues.WriteLine(issueHeader + errorMessages.ToString());
                }

                // The surviving rows are counted again after the resolve and translate steps, so
                // the reported number reflects any rows they change.
                dataRows = importTable.Select("ToBeIgnored=0");
                if (dataRows.Length == 0) { issues.WriteLine(                             "**** No contract records passed validation!"                                                                  ); returnValue = false; }
                else                      { issues.WriteLine("----> " + dataRows.Length.ToString("N0") + " contract records passed validation and are to be processed.");                                                                 }
            }
            else if (errorMessages.Length > 0)
            {
                issues.WriteLine(      issueHeader + errorMessages.ToString());
                issues.WriteLine("**** Not importing because contract records contain invalid data.");
            }
            return returnValue;
        }

        /// <summary>
        /// Validates equipment rows against the contract tags in validContractTags. The row key is
        /// "contractTag::equipmentTag", for example "C1::E7". Rows that fail are marked ignored.
        /// Rows that share a key are marked ignored after the loop. Each surviving row's key is
        /// stored in BulkImportEquipmentTag for the later identifier update.
        /// </summary>
        private bool EquipmentImportContainsValidData(System.Data.DataTable importTable, System.Collections.Hashtable validContractTags, System.Collections.Hashtable lookupValues, bool importOnlyIfNoErrors, System.IO.StreamWriter issues)
        {
            bool returnValue = true;
            int rowCount = 1; //include column names

            // Maps each composite contract and equipment tag to the record number of its first
            // row.
            Hashtable tags             = new Hashtable();
            // Maps the composite tag plus equipment number to the record number where that
            // combination first appeared.
            Hashtable equipmentNumbers = new Hashtable();
            // Keyed by the formatted record number, holding each row whose composite tag repeats
            // an earlier one.
            Hashtable invalidTagCount  = new Hashtable();

            string      issueHeader   = Environment.NewLine + "Validating equipment import data values; tags are the contract tag, a pair of colons and the equipment tag;" + Environment.NewLine;
            StringBuilder errorMessages = new StringBuilder();

            foreach (System.Data.DataRow dataRow in importTable.Rows)
            {
                string contractTag  = (IsEmptyOrNullString(dataRow, "ContractTag" ) ? null : dataRow["ContractTag" ].ToString());
                string equipmentTag = (IsEmptyOrNullString(dataRow, "EquipmentTag") ? null : dataRow["EquipmentTag"].ToString());
                // A null part becomes empty in the concatenation, giving "C1::" for example. Such
                // rows are caught by the missing-tag branch before the key is used.
                string tag          =  contractTag + "::" + equipmentTag;
                // Appends the equipment number, or nothing when it is DBNull. For example, tag
                // "C1::E7" with number "A100" gives "C1::E7::A100".
                string tagNumber    =  tag        + "::" + (dataRow.IsNull("EquipmentNumber") ? "" : dataRow["EquipmentNumber"].ToString());
                bool   recordNeedsProcessing = false;

                rowCount++;
      
                // Both missing tags are reported when both are absent, and the row is marked
                // ignored.
                if (contractTag == null || equipmentTag == null)
                {
                    //BadReferencesToContractParentRecords
                    if (contractTag == null)
                    {
                        errorMessages.Append("**** Equipment record [" + rowCount.ToString("N0") + "] has no contract tag!"  + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    if (equipmentTag == null)
                    {
                        errorMessages.Append("**** Equipment record [" + rowCount.ToString("N0") + "] has no equipment tag!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                }
                else if (!validContractTags.Contains(contractTag))
                {
                    errorMessages.Append("**** Equipment record [" + rowCount.ToString("N0") + "] does not reference a valid contract tag!" + Environment.NewLine);
                    recordNeedsProcessing = true;
                }
                else if (tags.Contains(tag))
                {
                    errorMessages.Append("**** Equipment record [" + (string)tags[tag] + "] Tag(" + tag + ") has duplicate tag at record [" + rowCount.ToString("N0") + "]" + Environment.NewLine);
                    invalidTagCount[rowCount.ToString("N0")] = dataRow;
                }
                else
                {
                    tags.Add(tag, rowCount.ToString("N0"));
                    if (tagNumber.Length > 0)
                    {
                        if (equipmentNumbers.Contains(tagNumber))
                        {
                            errorMessages.Append("**** Equipment record [" + (string)equipmentNumbers[tagNumber] + "] Tag(" + tag + ") EquipmentNumber(" + tagNumber + ") has duplicate tgs and equipment number at record [" + rowCount.ToString("N0") + "]" + Environment.NewLine);
                            recordNeedsProcessing = true;
                        }
                        else
                        {
                            equipmentNumbers.Add(tagNumber, rowCount.ToString("N0"));
                        }
                    }
                    // Optional text columns are set to an empty string instead of DBNull. A
                    // missing column makes IsEmptyOrNull throw.
                    foreach (string columnName in new string[] { "Make", "Model", "Item", "EquipmentNumber", "SerialNumber", "IPAddress", "MACAddress", "LocationRemarks", "Notes" })
                    {
                        if (IsEmptyOrNull(dataRow, columnName)) { dataRow[columnName] = ""; }
                    }
                    if (IsEmptyOrNull(dataRow, "BaseRate")) {dataRow["BaseRate"] = 0.0;}

                    // Date errors are written straight to issues by AnyDatesAreInvalid, using the
                    // composite tag in the message.
                    if (AnyDatesAreInvalid(rowCount, tag, dataRow,
                            new string[] { "StartCoverageDate", "StartBaseBillingDate" }, issues))
                    {
                        recordNeedsProcessing = true; //errors are reported in called method!
                    }
                }

                if (recordNeedsProcessing)
                {
                    MarkRowToBeIgnored(dataRow);

                    if (importOnlyIfNoErrors) { returnValue = false; }
                }
                else
                {
                    // Stores the composite tag so
                    // UpdateEquipmentImportWithContractImportIdentifiers can later split it to
                    // recover the contract tag.
                    dataRow["BulkImportEquipmentTag"] =  tag;
                }
            }

            if (invalidTagCount.Count > 0)
            {
                if (importOnlyIfNoErrors)
                {
                    errorMessages.Append("**** Cannot process equipment imports: " + invalidTagCount.Count.ToString("N0") + " duplicates found!" + Environment.NewLine);
                    returnValue = false;
                    issues.WriteLine(issueHeader + errorMessages.ToString());
                }
                else
                {
                    errorMessages.Append("     Warning: " + invalidTagCount.Count.ToString(           "N0") + " duplicates encountered; attempting to process anyway." + Environment.NewLine);
                }
                // Keys are record numbers and values are the duplicate rows, so each duplicate is
                // excluded even in lenient mode.
                foreach (string tag in invalidTagCount.Keys)
                {
                    MarkRowToBeIgnored((System.Data.DataRow)invalidTagCount[tag]);
                }
            }

            if (returnValue)
            {
                DataRow[] dataRows = importTable.Select("ToBeIgnored=0");
                // An empty equipment table only adds a message here and still returns true.
                if      (dataRows.Length == 0) { errorMessages.Append("---- No equipment records to be processed!" + Environment.NewLine                            ); }
                else
                {
                    ResolveEquipmentLookupValues(  importTable, lookupValues, errorMessages);
                    TranslateEquipmentYesNoValues( importTable);
                    
                    dataRows = importTable.Select("ToBeIgnored=0");
                    // The result becomes false only when rows existed but none survived the
                    // resolve and translate steps.
                    if      (dataRows.Length == 0) { errorMessages.Append("**** No equipment records passed validation!"                                      + Environment.NewLine); returnValue = false; }
                    else                           { errorMessages.Append("----> " + dataRows.Length.ToString("N0") + " equipment records passed validation and are to be processed." + Environment.NewLine);                                   }
                }
                if (errorMessages.Length > 0)
                {
                    issues.WriteLine(issueHeader + errorMessages.ToString());
                }
            }
            else if (errorMessages.Length > 0)
            {
                issues.WriteLine(      issueHeader + errorMessages.ToString());
                issues.WriteLine("**** Not importing because detail/equipment records contain invalid data.");
            }
            return returnValue;
        }

        /// <summary>
        /// Validates meter group rows against validContractTags. It enforces two uniqueness rules
        /// within a contract: the meter group tag and the meter group name. It fills defaults for
        /// rates and rounding, and stores "contractTag::meterGroupTag" in BulkImportMeterGroupTag
        /// on each row that passes.
        /// </summary>
        private bool MeterGroupImportContainsValidData(System.Data.DataTable importTable, System.Collections.Hashtable validContractTags, System.Collections.Hashtable lookupValues, bool importOnlyIfNoErrors, System.IO.StreamWriter issues)
        {
            bool returnValue = true;
            int rowCount = 1; //include column names

            // Maps each "contractTag::meterGroupTag" key to the record number of its first row.
            Hashtable uniqueTags      = new Hashtable();
            // Maps each "contractTag::meterGroup" name key to its first record. Two rows in one
            // contract with the same group name fail even when their tags differ.
            Hashtable metaDataHash    = new Hashtable();
            // Keyed by record number, holding each row whose tag repeats an earlier one. These
            // rows are marked ignored after the loop.
            Hashtable invalidTagCount = new Hashtable();

            string      issueHeader   = Environment.NewLine + "Validating meter group import data values; tags are the contract tag, a pair of colons and the meter group tag." + Environment.NewLine;
            StringBuilder errorMessages = new StringBuilder();
            foreach (System.Data.DataRow dataRow in importTable.Rows)
            {
                string contractTag   = (IsEmptyOrNullString(dataRow, "ContractTag"  ) ? null : dataRow["ContractTag"  ].ToString());
                string meterGroupTag = (IsEmptyOrNullString(dataRow, "MeterGroupTag") ? null : dataRow["MeterGroupTag"].ToString());
                string meterGroup    = (IsEmptyOrNullString(dataRow, "MeterGroup"   ) ? null : dataRow["MeterGroup"   ].ToString());

                string tag           =  contractTag + "::" + meterGroupTag;
                string metaData      =  contractTag + "::" + meterGroup;
                bool   recordNeedsProcessing = false;

                rowCount++;

                // A missing meter group name is reported only in this branch. In the other branch,
                // MeterGroup is checked by the required-column loop below.
                if (contractTag == null || meterGroupTag == null )
                {
                    //BadReferencesToContractParentRecords
                    if (contractTag  == null)
                    {
                        errorMessages.Append("**** Meter Group record [" + rowCount.ToString("N0") + "] has no contract tag!"    + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    if (meterGroupTag == null)
                    {
                        errorMessages.Append("**** Meter Group record [" + rowCount.ToString("N0") + "] has no meter group tag!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    if (meterGroup    == null)
                    {
                        errorMessages.Append("**** Meter Group record [" + rowCount.ToString("N0") + "] has no meter group name!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                }
                else
                {
                    // An invalid contract tag does not stop the checks that follow. The required
                    // columns and defaults below still run for this row.
                    if (!validContractTags.Contains(contractTag))
                    {
                        errorMessages.Append("**** Meter Group record [" + rowCount.ToString("N0") + "] does not reference a valid contract tag!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    else if (uniqueTags.Contains(tag))
                    {
                        errorMessages.Append("**** Meter Group record [" + (string)uniqueTags[tag] + "] Tag(" + tag + ") has duplicate tag at record [" + rowCount.ToString("N0") + "]" + Environment.NewLine);
                        invalidTagCount[rowCount.ToString("N0")] = dataRow;
                    }
                    else
                    {
                        uniqueTags.Add(tag, rowCount.ToString("N0"));
                    }

                    // Both MeterGroup and Description are required, and each missing one gets its
                    // own message.
                    foreach (string columnName in new string[] { "MeterGroup", "Description" })
                    {
                        if (IsEmptyOrNull(dataRow, columnName))
                        {
                            errorMessages.Append("**** Meter Group record [" + rowCount.ToString("N0") + "]  Tag(" + tag + ") is missing value for required column {" + columnName + "}!"  + Environment.NewLine);
                            recordNeedsProcessing = true;
                        }
                    }
                    // Empty values get defaults: RoundBaseAmountDigits becomes 2, and OverageRate
                    // and CreditRate become 0.
                    foreach (string columnName in new string[] { "OverageRate", "CreditRate", "RoundBaseAmountDigits" })
                    {
                        if (IsEmptyOrNull(dataRow, columnName)) { dataRow[columnName] = (columnName == "RoundBaseAmountDigits" ? 2 : 0); }
                    }
                    // An empty value becomes the text "No", which then goes through the yes/no
                    // translation step after the loop.
                    if (IsEmptyOrNull(dataRow, "BillMeterGroupBaseAmount")) { dataRow["BillMeterGroupBaseAmount"] = "No"; }
                    // Flags a second group with the same name in the same contract. The message
                    // reuses the "duplicate tag" wording even though the match is on the name. For
                    // example, tags C1/G1 and C1/G2 both named "Color" make the second row fail.
                    if (metaDataHash.Contains(metaData))
                    {
                        errorMessages.Append("**** Meter Group record [" + (string)metaDataHash[metaData] + "] Tag(" + tag + ") has duplicate tag at record [" + rowCount.ToString("N0") + "]" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    else
                    {
                        metaDataHash[metaData] = rowCount.ToString("N0");
                    }
                }

                if (recordNeedsProcessing)
                {
                    MarkRowToBeIgnored(dataRow);
          
                    if (importOnlyIfNoErrors) { returnValue = false; }
                }
                else
                {
                    // Rows that pass keep their composite tag here. The meter group tag column
                    // itself is removed later by
                    // UpdateMeterGroupImportWithContractImportIdentifiers.
                    dataRow["BulkImportMeterGroupTag"] = tag; //save this off to connect meter group primary key to rows
                }
            }

            // Duplicate tags fail the import in strict mode. In either mode, the duplicate rows
            // are marked ignored.
            if (invalidTagCount.Count > 0)
            {
                if (importOnlyIfNoErrors)
                {
                    errorMessages.Append("**** Cannot process meter group imports: " + invalidTagCount.Count.ToString("N0") + " duplicates found!" + Environment.NewLine);
                    returnValue = false;
                    issues.WriteLine(issueHeader + errorMessages.ToString());
                }
                else
                {
                    errorMessages.Append("     Warning: " + invalidTagCount.Count.ToString(           "N0") + " duplicates encountered; attempting to process anyway." + Environment.NewLine);
                }
                foreach (string tag in invalidTagCount.Keys)
                {
                    MarkRowToBeIgnored((System.Data.DataRow)invalidTagCount[tag]);
                }
            }

            if (returnValue)
            {
                DataRow[] dataRows = importTable.Select("ToBeIgnored=0");
                // An empty meter group table writes its message at once but still returns true.
                if (dataRows.Length == 0) { errorMessages.Append("----> No meter group records to be processed!" + Environment.NewLine); issues.WriteLine(issueHeader + errorMessages.ToString()); }
                else
                {
                    ResolveMeterGroupLookupValues( importTable, lookupValues, errorMessages);
                    TranslateMeterGroupYesNoValues(importTable);

                    if (errorMessages.Length > 0)
                    {
                        issues.WriteLine(issueHeader + errorMessages.ToString());
                    }

                    dataRows = importTable.Select("ToBeIgnored=0");
                    // Unlike the contract method, having no surviving meter group rows after the
                    // resolve step only logs a message and leaves the result true.
                    if (dataRows.Length == 0)
                    {
                        issues.WriteLine("----> No meter group records passed validation!");
                    }
                    else
                    {
                        issues.WriteLine("----> " + dataRows.Length.ToString("N0") + " meter group records passed validation and are to be processed.");
                    }
                }
            }
            else if (errorMessages.Length > 0)
            {
                issues.WriteLine(      issueHeader + errorMessages.ToString());
                issues.WriteLine("**** Not importing because meter group records contain invalid data.");
            }
            return returnValue;
        }

        /// <summary>
        /// Validates detail meter rows keyed by "contractTag::equipmentTag::meterTag". The contract
        /// must be in validContractTags and the "contract::equipment" pair in validEquipmentTags.
        /// When a meter group tag is given, the "contract::meterGroup" pair must be in
        /// validMeterGroupTags. Rows that pass get their defaults filled and
        /// StartMeterReadingActual copied from the display reading.
        /// </summary>
        private bool DetailMeterImportContainsValidData(System.Data.DataTable importTable, System.Collections.Hashtable validContractTags, System.Collections.Hashtable validEquipmentTags, System.Collections.Hashtable validMeterGroupTags, System.Collections.Hashtable lookupValues, bool importOnlyIfNoErrors, System.IO.StreamWriter issues)
        {
            bool returnValue     = true;
            int  rowCount        = 1; //include column name row
            Hashtable tags       = new Hashtable();
            Hashtable invalidTagCount = new Hashtable();

            string      issueHeader   = Environment.NewLine + "Validating detail meter import data values; tags are the contract, equipment and meter tags separated by pairs of colons;" + Environment.NewLine +
                                                              "an equipment key is the contract and equipment tags separated by a pair of colons;"                                          + Environment.NewLine +
                                                              "and a meter group key is the contract and meter group tags separated by a pair of colons."                                   + Environment.NewLine;
            StringBuilder errorMessages = new StringBuilder();
            foreach (System.Data.DataRow dataRow in importTable.Rows)
            {
                // The direct string casts are safe to reach because IsEmptyOrNullString has
                // already confirmed each column holds strings and is not null.
                string contractTag   = (IsEmptyOrNullString(dataRow, "ContractTag"  ) ? null : (string)dataRow["ContractTag"  ]);
                string equipmentTag  = (IsEmptyOrNullString(dataRow, "EquipmentTag" ) ? null : (string)dataRow["EquipmentTag" ]);
                string meterTag      = (IsEmptyOrNullString(dataRow, "MeterTag"     ) ? null : (string)dataRow["MeterTag"     ]);
                string meterGroupTag = (IsEmptyOrNullString(dataRow, "MeterGroupTag") ? null : (string)dataRow["MeterGroupTag"]);
                string meterType     = (IsEmptyOrNullString(dataRow, "MeterType"    ) ? null : (string)dataRow["MeterType"    ]);

                // Builds the composite keys. For example, contract "C1", equipment "E7", meter
                // "M2" and group "G1" give "C1::E7::M2", "C1::E7" and "C1::G1".
                string tag           =  contractTag  + "::" + equipmentTag  + "::" + meterTag;
                string equipmentTags =  contractTag  + "::" + equipmentTag;
                string meterGroupTags=  contractTag  + "::" + meterGroupTag;
                bool   recordNeedsProcessing = false;

                rowCount++;

                // Every missing tag is reported separately. Meter group and meter type are not
                // checked on this path.
                if (contractTag == null || equipmentTag == null || meterTag == null)
                {
                    //BadReferencesToAncestorParentRecords
                    if (contractTag == null)
                    {
                        errorMessages.Append("**** Detail Meter record [" + rowCount.ToString("N0") + "] has no contract tag!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    if (equipmentTag == null)
                    {
                        errorMessages.Append("**** Detail Meter record [" + rowCount.ToString("N0") + "] has no equipment tag!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    if (meterTag == null)
                    {
                        errorMessages.Append("**** Detail Meter record [" + rowCount.ToString("N0") + "] has no meter tag!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                }
                else
                {
                    // The equipment pair is checked only when the contract tag is valid, so a row
                    // with a bad contract gets one message, not two.
                    if (!validContractTags.Contains(contractTag))
                    {
                        errorMessages.Append("**** Detail Meter record [" + rowCount.ToString("N0") + "] does not reference a valid contract tag!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    else if (!validEquipmentTags.Contains(equipmentTags))
                    {
                        errorMessages.Append("**** Detail Meter record [" + rowCount.ToString("N0") + "] does not reference a valid contract & equipment tag pair!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    // A meter group is optional. Its key is checked only when a meter group tag is
                    // given.
                    if ( meterGroupTag != null && !validMeterGroupTags.Contains(meterGroupTags))
                    {
                        errorMessages.Append("**** Detail Meter record [" + rowCount.ToString("N0") + "] does not reference a valid contract & meter group tag pair!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    // Duplicate rows are stored by record number, marked ignored after the loop,
                    // and counted against strict mode.
                    if (tags.Contains(tag))
                    {
                        errorMessages.Append("**** Detail Meter record [" + (string)tags[tag] + "] Tag(" + tag + ") has duplicate tag at record [" + rowCount.ToString("N0") + "]" + Environment.NewLine);
                        invalidTagCount[rowCount.ToString("N0")] = dataRow;
                    }
                    else
                    {
                        tags.Add(tag, rowCount.ToString("N0"));
                    }
                    // A meter type is required for every row that has all three tags.
                    if (meterType == null)
                    {
                        errorMessages.Append("**** Detail Meter record [" + rowCount.ToString("N0") + "] has no meter type!" + Environment.NewLine);
                        recordNeedsProcessing = true;
                    }
                    if (AnyDatesAreInvalid(rowCount, tag, dataRow,
                                new string[] { "StartMeterReadingDate", "StartMeterReadingOverrideBillingDate" },
                                issues))
                    {
                        recordNeedsProcessing = true; //errors are reported in called method!
                    }
                    // Empty reading values default to 0.0. This runs before the display value is
                    // copied at the end of the loop.
                    if (IsEmptyOrNull(dataRow, "StartMeterReadingDisplay"  )) { dataRow["StartMeterReadingDisplay"  ] = 0.0; }
                    if (IsEmptyOrNull(dataRow, "StartMeterReadingIsEstimate")) { dataRow["StartMeterReadingIsEstimate"] = 0.0; }
                }
                if (!recordNeedsProcessing)
                {
                    // The expected monthly volume defaults to 0 only on rows that are still
                    // passing at this point.
                    if (IsEmptyOrNull(dataRow, "ExpectedMonthlyVolume")) { dataRow["ExpectedMonthlyVolume"] = 0; }
                }

                if (recordNeedsProcessing)
                {
                    MarkRowToBeIgnored(dataRow);

                    if (importOnlyIfNoErrors) { returnValue = false; }
                }
                else
                {
                    // The actual starting reading starts as a copy of the display reading, which
                    // is 0.0 when it was empty.
                    dataRow["StartMeterReadingActual"] = dataRow["StartMeterReadingDisplay"];
                }
            }

            if (invalidTagCount.Count > 0)
            {
                if (importOnlyIfNoErrors)
                {
                    errorMessages.Append("**** Cannot process detail meter imports: " + invalidTagCount.Count.ToString("N0") + " duplicates found!" + Environment.NewLine);
                    returnValue = false;
                    issues.WriteLine(issueHeader + errorMessages.ToString());
                }
                else
                {
                    errorMessages.Append("     Warning: " + invalidTagCount.Count.ToString(           "N0") + " duplicates encountered; attempting to process anyway." + Environment.NewLine);
                }
                // Marks every duplicate row ignored, in both strict and lenient mode.
                foreach (string tag in invalidTagCount.Keys)
                {
                    MarkRowToBeIgnored((System.Data.DataRow)invalidTagCount[tag]);
                }
            }

            if (returnValue)
            {
                DataRow[] dataRows = importTable.Select("ToBeIgnored=0");
                if (dataRows.Length == 0) { errorMessages.Append("----> No detail meter records to be processed!" + Environment.NewLine); issues.WriteLine(issueHeader + errorMessages.ToString()); }
                else
                {
                    ResolveDetailMeterLookupValues(importTable, lookupValues, errorMessages);
                    TranslateDetailMeterYesNoValues(importTable);

                    if (errorMessages.Length > 0)
                    {
                        issues.WriteLine(issueHeader + errorMessages.ToString());
                    }

                    dataRows = importTable.Select("ToBeIgnored=0");
                    if (dataRows.Length == 0)
                    {
                        issues.WriteLine("----> No detail meter records passed validation!");
                    }
                    else
                    {
                        issues.WriteLine("----> " + dataRows.Length.ToString("N0") + " detail meter  records passed validation and are to be processed.");
                    }
                }
            }
            else if (errorMessages.Length > 0)
            {
                issues.WriteLine(      issueHeader + errorMessages.ToString());
                issues.WriteLine("**** Not importing because detail meter records contain invalid data.");
            }
            return returnValue;
        }

        /// <summary>
        /// Sets QContractID on each equipment row from contractIdentifiers, found through the
        /// contract tag before the first "::" in BulkImportEquipmentTag. Each row must hold a
        /// string there, and its contract tag must map to an int. Otherwise the cast throws,
        /// including a NullReferenceException for a missing key.
        /// </summary>
        private void UpdateEquipmentImportWithContractImportIdentifiers(System.Data.DataTable importTable, System.Collections.Hashtable contractIdentifiers, System.IO.StreamWriter issues)
        {
            string[] parts = null;
            foreach (System.Data.DataRow dataRow in importTable.Rows)
            {
                // Replaces "::" with a carriage return and splits on it. For example, "C1::E7"
                // becomes ["C1", "E7"], and parts[0] is the contract tag.
                parts = ((string)dataRow["BulkImportEquipmentTag"]).Replace("::", "\r").Split(new char[] { '\r' });
                dataRow.BeginEdit();
                dataRow["QContractID"       ] = (int)contractIdentifiers[parts[0]];
                // Every row gets BalanceSheetGroupID 1.
                dataRow["BalanceSheetGroupID"] = 1;
                // AcceptChanges ends the edit and sets the row state to Unchanged, so these values
                // are not tracked as pending changes.
                dataRow.AcceptChanges();
            }
        }

        /// <summary>
        /// Sets QContractID on each meter group row from contractIdentifiers by its ContractTag,
        /// then removes the tag columns. The removal means this can run only once per table, and
        /// anything that reads ContractTag or MeterGroupTag must run before it. A row with a DBNull
        /// ContractTag or an unknown tag makes its cast throw.
        /// </summary>
        private void UpdateMeterGroupImportWithContractImportIdentifiers(System.Data.DataTable importTable, System.Collections.Hashtable contractIdentifiers, System.IO.StreamWriter issues)
        {
            string contractTag = null;
            foreach (System.Data.DataRow dataRow in importTable.Rows)
            {
                contractTag = (string)dataRow["ContractTag"];
                dataRow.BeginEdit();
                dataRow["QContractID"] = (int)contractIdentifiers[contractTag];
                dataRow.AcceptChanges();
            }
            //remove the unusable columns
            importTable.Columns.Remove("ContractTag");
            // BulkImportMeterGroupTag is kept, so rows can still be matched by their composite tag
            // after this removal.
            importTable.Columns.Remove("MeterGroupTag");
        }
    
        /// <summary>
        /// Fills each detail meter row's QContractDetailID and, where possible, MeterID and
        /// QContractMeterGroupID, using the "contract::equipment" and "contract::meterGroup" keys.
        /// It then removes all four tag columns, so it can run only once per table.
        /// QContractDetailID must be present for every row's equipment key, or the int cast throws.
        /// </summary>
        private void UpdateDetailMetersWithOtherImportIdentifiers(System.Data.DataTable importTable, System.Collections.Hashtable contractDetailIdentifiers, System.Collections.Hashtable equipmentIdentifiers, System.Collections.Hashtable meterGroupIdentifiers, System.Collections.Hashtable lookupValues, System.IO.StreamWriter issues)
        {
            string tag = null;
            string tig = null;
            int    equipmentIdentifier = 0;
            int    meterIdentifier = 0;
            foreach (System.Data.DataRow dataRow in importTable.Rows)
            {
                // Uses the "contract::equipment" key, for example "C1::E7", to look up both the
                // contract detail identifier and the equipment identifier.
                tig = (string)dataRow["ContractTag"] + "::" + (string)dataRow["EquipmentTag"];
                meterIdentifier = (dataRow.IsNull("MeterTypeID"   )    ? 0: (int)dataRow["MeterTypeID"   ]);
                // An unknown equipment key gives 0, which skips the meter lookup below rather than
                // throwing.
                equipmentIdentifier = (equipmentIdentifiers.Contains(tig) ? (int)equipmentIdentifiers[tig] : 0);
                dataRow.BeginEdit();
                dataRow["QContractDetailID"] = (int)contractDetailIdentifiers[tig];
                if (meterIdentifier > 0 && equipmentIdentifier > 0)
                {
                    // The lookup key combines both identifiers. For example, equipment 42 and
                    // meter type 3 give "MTMeters#42@3". MeterID is left unchanged when the key is
                    // absent.
                    string key = "MTMeters#" + equipmentIdentifier.ToString() + "@" + meterIdentifier.ToString();
                    if (lookupValues.ContainsKey(key)) { dataRow["MeterID"] = (int)lookupValues[key]; }
                }
                // A meter group identifier is needed only when the row names a meter group. A tag
                // with no entry in meterGroupIdentifiers makes the cast throw.
                if (!IsEmptyOrNullString(dataRow, "MeterGroupTag"))
                {
                    tag = (string)dataRow["ContractTag"] + "::" + (string)dataRow["MeterGroupTag"];
                    dataRow["QContractMeterGroupID"] = (int)meterGroupIdentifiers[tag];
                }
                dataRow.AcceptChanges();
            }
            //remove the unusable columns
            importTable.Columns.Remove("ContractTag");
            importTable.Columns.Remove("EquipmentTag");
            importTable.Columns.Remove("MeterGroupTag");
            importTable.Columns.Remove("MeterTag");
        }

        /// <summary>
        /// Throws if the column is missing. For string columns, DBNull or whitespace-only text
        /// counts as empty. For DateTime columns, DBNull or a value IsInvalidDate rejects counts as
        /// empty. For any other type, only DBNull counts, so a numeric 0 is not empty.
        /// </summary>
        private bool IsEmptyOrNull(System.Data.DataRow entry, string columnName)
        {
            bool returnValue = false;
            if (entry.Table.Columns.Contains(columnName))
            {
                // A DateTime column returns directly and so bypasses returnValue.
                if      (entry.Table.Columns[columnName].DataType.Equals(typeof(System.String  ))) { returnValue = (entry.IsNull(columnName) || ((string)  entry[columnName]).Trim().Length == 0); }
                else if (entry.Table.Columns[columnName].DataType.Equals(typeof(System.DateTime))) { return    (IsEmptyOrNullDate(entry,columnName) || IsInvalidDate(entry,columnName));  }
                else                                                                               { returnValue = (entry.IsNull(columnName)                                                  ); }
            }
            else
            {
                throw new ApplicationException("Unexpected: the table [" + entry.Table.TableName + "] does not contain the column {" + columnName + "}!");
            }
            return returnValue;
        }

        /// <summary>
        /// Throws rather than returning false when the column is missing or not typed as
        /// System.String. This makes callers fail loudly on a schema mismatch.
        /// </summary>
        private bool IsEmptyOrNullString(System.Data.DataRow entry, string columnName)
        {
            if (!entry.Table.Columns.Contains(columnName)             ) { throw new ApplicationException("Internal: no such column: [" + entry.Table.TableName + "." + columnName + "]"); }
            if (entry.Table.Columns[columnName].DataType.ToString() != "System.String") { throw new ApplicationException("Internal: ["  + entry.Table.TableName + "." + columnName + "] is not of type string!"); }
            return (entry.IsNull(columnName) || ((string)entry[columnName]).Trim().Length == 0);
        }

        /// <summary>
        /// A DateTime column is empty only when it is DBNull. Any other column type is handed to
        /// IsEmptyOrNullString, which throws unless the column is a string column, so date columns
        /// must be typed as DateTime or string.
        /// </summary>
        private bool IsEmptyOrNullDate(System.Data.DataRow entry, string columnName)
        {
            bool returnValue = false;
            if (!entry.Table.Columns.Contains(columnName)              ) { throw new ApplicationException("Internal: no such column: [" + entry.Table.TableName + "." + columnName + "]"); }
            if (entry.Table.Columns[columnName].DataType.ToString() != "System.DateTime") { returnValue = IsEmptyOrNullString(entry,columnName); }
            else                                                                          { returnValue = entry.IsNull(columnName)                 ; }
            return returnValue;
        }

        /// <summary>
        /// Checks every listed column and keeps going after a failure, returning true if any column
        /// failed. Each failure is written straight to issues, not to the caller's buffer. An
        /// exception, such as a missing column, is caught, written with its message, and counted as
        /// an invalid date.
        /// </summary>
        private bool AnyDatesAreInvalid(int recordNumber, string tag, System.Data.DataRow entry, string[] columnNames, System.IO.StreamWriter issues)
        {
            bool   returnValue   = false;
            foreach (string columNName in columnNames)
            {
                try
                {
                    if (IsInvalidDate(entry,columNName))
                    {
                        issues.WriteLine("**** Contract record [" + recordNumber.ToString("N0") + "] Tag(" + tag + ") has an invalid [" + columNName + "] value!");
                        returnValue = true;
                    }
                }
                catch (Exception ex)
                {
                    issues.WriteLine("**** Contract record [" + recordNumber.ToString("N0") + "] Tag(" + tag + "): " + ex.Message);
                    returnValue = true;
                }
            }
            return returnValue;
        }
        #endregion
    }
}
