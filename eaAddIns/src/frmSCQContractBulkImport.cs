/*
 * Prepares data for a bulk import of service contract quotes. It caches code-to-ID lookups from
 * many reference tables in one caller-supplied Hashtable, so rows can be resolved without further
 * reads. It adds or drops the tag columns on the quote tables, copies location tax codes onto
 * quote details, and checks the four import sheets before any rows are processed. Each method that
 * returns a bool writes its problems to the shared issues writer and returns false rather than
 * throwing. Only FixupSCQEquipmentTaxCodeID lets a database exception propagate to its caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Linq;

using DG;
using DG.DB;
using DG.DB.Extensions;
using DG.Utils;
using DG.Utils.UI;
using DG.Utils.Data;

namespace eaAddIns
{
    public partial class frmSCQContractBulkImport : DGFormBase
    {
        #region private methods

        /// <summary>
        /// This method extracts all the lookup values necessary to process the bulk import so that all the currently available
        /// values in each relevant table column can be immediately checked without a database read.  This collection is both
        /// available for, and updated by, subsequent steps in the process; however, all new inserts must be done first as all
        /// lookups will be against what's already in each column's context appended with what was inserted into that column's
        /// context with this process.  No lookup is kept for what's inserted into a column's context by a foreign agent outside
        /// of this import process.
        /// </summary>
        /// <param name="lookupValues"></param>
        /// <param name="issues"></param>
        /// <returns></returns>
        private bool PreloadAllLookupValues(Hashtable lookupValues, StreamWriter issues)
        {
            // Stays true unless an exception is caught; a query that merely returns no result set
            // leaves it true and skips that table's lookups.
            bool result = true;
            // One result set variable is reused for every query below; each ExecuteSQLStringWithRs
            // call replaces it through the out parameter.
            Results rs = null;
            // Holds the query most recently built, so the catch block can log the statement that
            // was running when the exception occurred.
            SQLString sql = null;

            // A single try covers every table, so the first exception stops all later tables from
            // loading and leaves the Hashtable partly filled.
            try
            {
                // SCContracts
                sql = new SQLString("SELECT ContractID, ContractNumber FROM SCContracts");
                // When the query yields no result set, the block is skipped and no keys exist for
                // that table, so every later lookup against it misses.
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        // Keys are the table name, a colon and the lowercased code, which makes
                        // lookups case-insensitive: contract number "ABC-1" is stored as
                        // "SCContracts:abc-1" mapped to its ContractID. The indexer overwrites an
                        // existing key, so a repeated code keeps the last row's ID.
                        lookupValues["SCContracts:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // ARCustomers
                sql = new SQLString("SELECT CustomerID, CustomerNumber, Attn, Address, City, State, Zip, Country FROM ARCustomers");
                // Customers keep their address fields as well as the ID, so a customer number can
                // be resolved to its full address without another read.
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        // Slot 0 holds CustomerID and slots 1 to 6 hold Attn, Address, City,
                        // State, Zip and Country, in that order.
                        object[] l_values = new object[7];
                        l_values[0] = rs.FieldValueID(0);
                        // Result column i + 1 feeds slot i, skipping CustomerNumber in column 1: i
                        // = 1 reads Attn from column 2 and i = 6 reads Country from column 7.
                        for (int i = 1; i < 7; i++)
                        {
                            l_values[i] = rs.FieldValueString(i + 1);
                        }

                        // Add, unlike the indexer used for most tables, throws on a duplicate key.
                        // Two customer numbers that differ only in case would therefore end the
                        // whole preload through the catch block.
                        lookupValues.Add("ARCustomers:" + rs.FieldValueString(1).ToLower(), l_values);
                        rs.MoveNext();
                    }
                }

                // SCContractMiscChargeCodes
                sql = new SQLString("SELECT MiscChargeCodeID, MiscChargeCode, TaxFlag, GLID, ISNULL(DeptID, 0) AS DeptID FROM SCContractMiscChargeCodes");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        // Slot 0 is MiscChargeCodeID, and slots 1 to 3 are TaxFlag, GLID and
                        // DeptID as ints, read from result columns 2 to 4.
                        object[] l_values = new object[4];
                        l_values[0] = rs.FieldValueID(0);
                        for (int i = 1; i < 4; i++)
                        {
                            l_values[i] = rs.FieldValueInt(i + 1);
                        }

                        // Add is used here too, so a duplicate lowercased charge code throws and
                        // ends the preload with a false result.
                        lookupValues.Add("SCContractMiscChargeCodes:" + rs.FieldValueString(1).ToLower(), l_values);
                        rs.MoveNext();
                    }
                }

                // SCContractCodes
                sql = new SQLString("SELECT ContractCodeID, ContractCode FROM SCContractCodes");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SCContractCodes:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SCBillCodes
                sql = new SQLString("SELECT BillCodeID, BillCode FROM SCBillCodes");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SCBillCodes:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SCBillingCycles
                sql = new SQLString("SELECT BillingCycleID, BillingCycle FROM SCBillingCycles");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SCBillingCycles:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SCContractBillGroups
                sql = new SQLString("SELECT GroupID, BillGroup FROM SCContractBillGroups");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SCContractBillGroups:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // GLBranches
                sql = new SQLString("SELECT BranchID, BranchNumber FROM GLBranches");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["GLBranches:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // GLDivisions
                sql = new SQLString("SELECT DivisionID, DivisionNumber FROM GLDivisions");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["GLDivisions:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SHTaxCodes
                sql = new SQLString("SELECT TaxCodeID, TaxCode FROM SHTaxCodes");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SHTaxCodes:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SHTaxExemptCodes
                sql = new SQLString("SELECT TaxExemptCodeID, TaxExemptCode FROM SHTaxExemptCodes");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SHTaxExemptCodes:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SHTerms
                sql = new SQLString("SELECT TermID, Term FROM SHTerms");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SHTerms:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SHAgents
                sql = new SQLString("SELECT AgentID, AgentNumber FROM SHAgents");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SHAgents:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // RPReportDefinitionGroups
                sql = new SQLString("SELECT ReportDefinitionGroupID, ReportDefinitionGroup FROM RPReportDefinitionGroups");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["RPReportDefinitionGroups:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // ARChargeMethods
                sql = new SQLString("SELECT ChargeMethodID, ChargeMethod FROM ARChargeMethods");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["ARChargeMethods:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // ARChargeAccounts
                sql = new SQLString("SELECT ChargeAccountID, CardNumber, CustomerID FROM ARChargeAccounts");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        // The key combines the card number with the owning customer's ID, because
                        // the same card number may be stored for different customers. Card "4111"
                        // of customer 57 becomes "ARChargeAccounts:4111:57".
                        lookupValues["ARChargeAccounts:" + rs.FieldValueString(1).ToLower() + ":" + rs.FieldValueID(2).ToString().ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // CMContacts
                sql = new SQLString("SELECT ContactID, ContactNumber FROM CMContacts");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["CMContacts:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // ICJobs
                sql = new SQLString("SELECT JobID, JobNumber FROM ICJobs");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["ICJobs:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SHServiceHourCodes
                sql = new SQLString("SELECT ServiceHourCodeID, ServiceHourCode FROM SHServiceHourCodes");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SHServiceHourCodes:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SCContractAdjustmentCodes
                sql = new SQLString("SELECT ContractAdjCodeID, ContractAdjCode FROM SCContractAdjustmentCodes");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SCContractAdjustmentCodes:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // ICMakes
                sql = new SQLString("SELECT MakeID, Make FROM ICMakes");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        // Makes are stored both ways. The colon key maps a lowercased make name to
                        // its ID, and the "@" key maps the ID back to the make name in its stored
                        // case.
                        lookupValues["ICMakes:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        lookupValues["ICMakes@" + rs.FieldValueID(0).ToString()] = rs.FieldValueString(1);
                        rs.MoveNext();
                    }
                }

                // ICModels
                sql = new SQLString("SELECT ModelID, Model, MakeID FROM ICModels");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        object[] objAry = null;

                        // The forward entry maps a lowercased model name to [ModelID, MakeID], so
                        // a model's make can be checked without another read.
                        objAry = new object[] { rs.FieldValueID(0), rs.FieldValueInt(2) };
                        lookupValues["ICModels:" + rs.FieldValueString(1).ToLower()] = objAry;
                        // The reverse entry "ICModels@<ModelID>" maps to [Model name as stored,
                        // MakeID].
                        objAry = new object[] { rs.FieldValueString(1), rs.FieldValueInt(2) };
                        lookupValues["ICModels@" + rs.FieldValueID(0).ToString()] = objAry;
                        rs.MoveNext();
                    }
                }

                // ICItems
                sql = new SQLString("SELECT ItemID, Item, Serialized, ModelID FROM ICItems");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        // Each item maps to [ItemID, 1 if serialized else 0, ModelID or null]; a
                        // null ModelID is boxed as a null object rather than 0. Add throws on a
                        // duplicate lowercased item, which ends the preload.
                        lookupValues.Add("ICItems:" + rs.FieldValueString(1).ToLower(), new object[] { rs.FieldValueID(0), rs.FieldValueBool(2) ? 1 : 0, rs.FieldValueIsNull(3) ? null : rs.FieldValueInt(3) as object } );
                        rs.MoveNext();
                    }
                }

                // SCContractBaseDistCodes
                sql = new SQLString("SELECT BaseDistributionCodeID, BaseDistributionCode FROM SCContractBaseDistCodes");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SCContractBaseDistCodes:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SCContractMeterGroups
                sql = new SQLString("SELECT ContractMeterGroupID, ContractMeterGroup FROM SCContractMeterGroups");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SCContractMeterGroups:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SCOverageMethods
                sql = new SQLString("SELECT OverageMethodID, OverageMethod FROM SCOverageMethods");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SCOverageMethods:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SCContractOverageTypes
                sql = new SQLString("SELECT ContractOverageTypeID, ContractOverageType FROM SCContractOverageTypes");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["SCContractOverageTypes:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // MTMeterTypes
                sql = new SQLString("SELECT MeterTypeID, MeterType FROM MTMeterTypes");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        lookupValues["MTMeterTypes:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SCContracts
                sql = new SQLString("SELECT ContractID, ContractNumber FROM SCContracts");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        // The indexer is used, so keys already present are overwritten with the
                        // values read again here rather than raising a duplicate-key error.
                        lookupValues["SCContracts:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // SCEquipments
                sql = new SQLString("SELECT e.EquipmentID, e.EquipmentNumber, i.Item, e.SerialNumber, i.Serialized FROM SCEquipments e JOIN ICItems i ON e.ItemID=i.ItemID");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        // The plain key resolves an equipment number alone, for example
                        // "SCEquipments:e100".
                        lookupValues["SCEquipments:" + rs.FieldValueString(1).ToLower()] = rs.FieldValueID(0);
                        // The separator records whether the item is serialized: "$" for serialized
                        // and "!" for not. Equipment E100 with serialized item X5 gets
                        // "SCEquipments:e100$x5", and with a non-serialized item it gets
                        // "SCEquipments:e100!x5".
                        lookupValues["SCEquipments:" + rs.FieldValueString(1).ToLower() + (rs.FieldValueBool(4) ? "$" : "!") + rs.FieldValueString(2).ToLower()] = rs.FieldValueID(0);
                        // Only serialized items get keys that include the serial number after the
                        // item, since those keys are built only here.
                        if (rs.FieldValueBool(4))
                        {
                            // Equipment number, item and serial together, for example
                            // "SCEquipments:e100$x5@s9".
                            lookupValues["SCEquipments:" + rs.FieldValueString(1).ToLower() + "$" + rs.FieldValueString(2).ToLower() + "@" + rs.FieldValueString(3).ToLower()] = rs.FieldValueID(0);
                            // This key leaves out the equipment number and starts with "$" instead
                            // of a colon. Equipment can then be found from item and serial alone,
                            // as "SCEquipments$x5@s9".
                            lookupValues["SCEquipments$" + rs.FieldValueString(2).ToLower() + "@" + rs.FieldValueString(3).ToLower()] = rs.FieldValueID(0);
                        }
                        // Every equipment row, serialized or not, also gets a number-plus-serial
                        // key such as "SCEquipments:e100@s9"; with an empty serial this ends in
                        // "@".
                        lookupValues["SCEquipments:" + rs.FieldValueString(1).ToLower() + "@" + rs.FieldValueString(3).ToLower()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }

                // MTMeters
                sql = new SQLString("SELECT MeterID, EquipmentID, MeterTypeID FROM MTMeters");
                if (Connection.ExecuteSQLStringWithRs(sql, out rs))
                {
                    while (rs.HasMoreRecords())
                    {
                        // Meters are keyed by equipment ID and meter type ID rather than by a
                        // code. Meter type 3 on equipment 812 is stored as "MTMeters#812@3", which
                        // supports one meter per type per equipment.
                        lookupValues["MTMeters#" + rs.FieldValueID(1).ToString() + "@" + rs.FieldValueID(2).ToString()] = rs.FieldValueID(0);
                        rs.MoveNext();
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message and the failing query are logged; lookups already loaded stay
                // in the Hashtable.
                issues.WriteLine(">>>> Exception pre-loading lookup values: " + e.Message + Environment.NewLine);
                issues.WriteLine(sql.getSQLString());
                result = false;
            }

            // False means the lookup set is incomplete, because the tables after the failing query
            // were never read.
            return result;
        }

        /// <summary>
        /// Adds the columns used to tag the imported quote records.
        /// </summary>
        /// <param name="issues"></param>
        /// <returns></returns>
        private bool AddCustomSchema(StreamWriter issues)
        {
            // Becomes false on the first failing statement; the statements after it are not run.
            bool result = true;
            SQLString sql = null;

            try
            {
                // add ContractNumber and BulkImportContractTag columns
                sql = new SQLString(@"IF NOT Exists( SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='SCQContracts' AND COLUMN_NAME='ContractNumber' ) ALTER TABLE dbo.SCQContracts ADD ContractNumber VARCHAR(35) NULL");
                // Each ALTER is guarded by a column-existence check in INFORMATION_SCHEMA, so
                // running this again after a partial or complete earlier run adds only what is
                // missing and does not fail on existing columns.
                Connection.ExecuteSQLString(sql);
                // Both columns on SCQContracts are nullable VARCHAR(35), so existing quote rows
                // need no value when the column is added.
                sql = new SQLString(@"IF NOT Exists( SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='SCQContracts' AND COLUMN_NAME='BulkImportContractTag' ) ALTER TABLE dbo.SCQContracts ADD BulkImportContractTag VARCHAR(35) NULL");
                Connection.ExecuteSQLString(sql);

                // add BulkImportEquipmentTag column
                sql = new SQLString(@"IF NOT Exists( SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='SCQContractDetails' AND COLUMN_NAME='BulkImportEquipmentTag' ) ALTER TABLE dbo.SCQContractDetails ADD BulkImportEquipmentTag VARCHAR(75) NULL");
                // The equipment tag is nullable VARCHAR(75), wider than the contract tags.
                Connection.ExecuteSQLString(sql);

                // add BulkImportMeterGroupTag column
                sql = new SQLString(@"IF NOT Exists( SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='SCQContractMeterGroups' AND COLUMN_NAME='BulkImportMeterGroupTag' ) ALTER TABLE dbo.SCQContractMeterGroups ADD BulkImportMeterGroupTag VARCHAR(75) NULL");
                Connection.ExecuteSQLString(sql);
            }
            catch (Exception e)
            {
                // The log gets the exception text and the statement that failed, indented under
                // the message.
                issues.WriteLine(">>>> Failed to add the custom schema: " + e.Message);
                issues.WriteLine("    " + sql.getSQLString());
                result = false;
            }

            // A false result means some columns may exist and others not; because of the existence
            // guards, a later call can complete the set.
            return result;
        }

        /// <summary>
        /// Drops the BulkImportContractTag, BulkImportEquipmentTag and BulkImportMeterGroupTag
        /// columns, each only when it exists, so repeated calls do not fail. The ContractNumber
        /// column that AddCustomSchema adds is not dropped here.
        /// </summary>
        private bool RemoveCustomSchema(StreamWriter issues)
        {
            bool result = true;
            SQLString sql = null;

            try
            {
                // remove BulkImportContractTag column
                sql = new SQLString(@"IF Exists( SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='SCQContracts' AND COLUMN_NAME='BulkImportContractTag' ) ALTER TABLE dbo.SCQContracts DROP COLUMN BulkImportContractTag");
                // The same existence guard as in AddCustomSchema lets this run when the column was
                // never added or was already removed.
                Connection.ExecuteSQLString(sql);

                // remove BulkImportEquipmentTag column
                sql = new SQLString(@"IF Exists( SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='SCQContractDetails' AND COLUMN_NAME='BulkImportEquipmentTag' ) ALTER TABLE dbo.SCQContractDetails DROP COLUMN BulkImportEquipmentTag");
                Connection.ExecuteSQLString(sql);

                // remove BulkImportMeterGroupTag column
                sql = new SQLString(@"IF Exists( SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME='SCQContractMeterGroups' AND COLUMN_NAME='BulkImportMeterGroupTag' ) ALTER TABLE dbo.SCQContractMeterGroups DROP COLUMN BulkImportMeterGroupTag");
                Connection.ExecuteSQLString(sql);
            }
            catch (Exception e)
            {
                // Failure stops the remaining drops; the statement logged is the one that raised
                // the exception.
                issues.WriteLine(">>>> Failed to remove the custom schema: " + e.Message);
                issues.WriteLine("    " + sql.getSQLString());
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Copies the location customer's tax code onto quote details whose quote contract uses
        /// individual tax codes for its own billing or for overage billing. No exception handling
        /// is done here, so a database error propagates to the caller.
        /// </summary>
        private void FixupSCQEquipmentTaxCodeID()
        {
            // quote details of contracts using individual tax codes take the tax code of their location
            SQLString sqlUpdate0 = new SQLString(@"UPDATE qd SET
    qd.TaxCodeID = lc.TaxCodeID
FROM
    SCQContractDetails qd
JOIN
    SCQContracts qc
ON
    qd.QContractID=qc.QContractID
JOIN
    ARCustomers lc
ON
    qd.LocationID=lc.CustomerID
WHERE
    qc.UseIndividualTaxCodes=1
OR
    qc.OvgBillToUseIndividualTaxCodes=1");
            // Inner joins limit the update to details whose quote contract and location customer
            // both exist. A detail with no matching ARCustomers row keeps its TaxCodeID, and
            // details of contracts with neither flag set are left untouched.
            Connection.ExecuteSQLString(sqlUpdate0);
        }

        /// <summary>
        /// This ensures that the import sheets hold every expected column with its expected type, converting where allowed,
        /// removes the columns that are not part of the import and removes the empty rows.
        /// </summary>
        /// <param name="importData"></param>
        /// <param name="issues"></param>
        /// <returns></returns>
        private bool ValidateImportDataColumnsAndRemoveEmptyRows(DataSet importData, StreamWriter issues)
        {
            // Becomes false on any missing column or type mismatch. The column loops still finish
            // so that every problem is logged in one pass, but column removal and empty-row
            // removal run only while this stays true.
            bool result = true;

            // All four sheets are looked up by name and used without a null check, so the DataSet
            // must hold tables named Contracts, Equipment, MeterGroups and DetailMeters.
            DataTable ContractsTable = importData.Tables["Contracts"];
            DataTable EquipmentTable = importData.Tables["Equipment"];
            DataTable MeterGroupsTable = importData.Tables["MeterGroups"];
            DataTable DetailMetersTable = importData.Tables["DetailMeters"];

            // verify tables have appropriate columns and types in the appropriate context
            foreach (string key in _ContractImportSchema.Keys)
            {
                // Matches each schema key to a column of the same name; a schema key with no
                // matching column is reported below and fails validation.
                if (ContractsTable.Columns.Contains(key))
                {
                    Type schemaType = _ContractImportSchema[key];
                    Type columnType = ContractsTable.Columns[key].DataType;
                    
                    // Only an exact type match passes straight through; any other pairing is
                    // either converted in place or reported as a mismatch.
                    if (!schemaType.Equals(columnType))
                    {
                        // some conversion is strictly allowed, but most of all needs to be supplied as a string; however, some casting
                        // does make sense, especially double/float > Int -> keeping in mind that this all works by positioning of the
                        // value to the parsed value-type return functions removing the decimal position if necessary.
                        if ((schemaType.Equals(typeof(String)) || (columnType.Equals(typeof(double)) && schemaType.Equals(typeof(int)))))
                        {
                            // Conversion is attempted only when the schema wants a string, or when
                            // the sheet holds doubles and the schema wants ints. For example, a
                            // numeric column read as double where int is expected is converted,
                            // while a string column where int is expected is reported below.
                            try
                            {
                                ChangeColumnDataType(ContractsTable, key, schemaType);
                                issues.WriteLine("     Converted contract imports {" + key + "} from <" + columnType.ToString() + "> to <" +
                                                    schemaType.ToString() + ">.");
                                // A successful conversion counts as valid, so result is not
                                // changed and the mismatch message below is skipped.
                                continue;
                            }
                            catch (Exception e)
                            {
                                issues.WriteLine("**** Contract imports source: column {" + key + "} has data type <" + columnType.ToString() + "> when <" + schemaType.ToString() +                                    ">] was expected! Conversion failed!" + Environment.NewLine + "     " + e.Message);
                                result = false;
                                // A failed conversion is logged with the exception text and fails
                                // validation without also writing the plain mismatch message.
                                continue;
                            }
                        }

                        // Reached only for pairings that are not converted, such as a double
                        // column where the schema wants a DateTime.
                        issues.WriteLine("**** Contract imports source: column {" + key + "} has data type <" + columnType.ToString() + "> when <" + schemaType.ToString() +
                                            "> was expected!");
                        result = false;
                    }
                }
                else
                {
                    // A missing column is an error; extra columns are not, because they are
                    // removed later.
                    issues.WriteLine("**** Contract imports source: column {" + key + "} is not present!");
                    result = false;
                }
            }

            // Same checks as for contracts, against the equipment schema and sheet.
            foreach (string key in _EquipmentImportSchema.Keys)
            {
                if ( EquipmentTable.Columns.Contains( key ) )
                {
                    Type schemaType = _EquipmentImportSchema[key];
                    Type columnType = EquipmentTable.Columns[key].DataType;
                    
                    if ( !schemaType.Equals( columnType ) )
                    {
                        // some conversion is strictly allowed, but most of all needs to be supplied as a string; however, some casting
                        // does make sense, especially double/float > Int -> keeping in mind that this all works by positioning of the
                        // value to the parsed value-type return functions removing the decimal position if necessary.
                        if ((schemaType.Equals( typeof(String) ) || (columnType.Equals( typeof(double) ) && schemaType.Equals( typeof(int) ))))
                        {
                            try
                            {
                                ChangeColumnDataType( EquipmentTable, key, schemaType );
                                issues.WriteLine("     Converted equipment imports column {" + key + "} from <" + columnType.ToString() + "> to <" +
                                                    schemaType.ToString() + ">.");
                                continue;
                            }
                            catch (Exception e)
                            {
                                issues.WriteLine("**** Equipment imports source: column {" + key + "} has data type <" + columnType.ToString() + "> when <" + schemaType.ToString() +                                    "> was expected! Conversion failed!" + Environment.NewLine + "     " + e.Message);
                                result = false;
                                continue;
                            }
                        }

                        issues.WriteLine("**** Equipment imports source: column {" + key + "} has data type <" + columnType.ToString() + "> when <" + schemaType.ToString() +
                                            "> was expected!");
                        result = false;
                    }
                }
                else
                {
                    issues.WriteLine("**** Equipment imports source: column {" + key + "} is not present!");
                    result = false;
                }
            }

            // Same checks again for the meter group sheet.
            foreach (string key in _MeterGroupImportSchema.Keys)
            {
                if (MeterGroupsTable.Columns.Contains(key))
                {
                    Type schemaType = _MeterGroupImportSchema[key];
                    Type columnType = MeterGroupsTable.Columns[key].DataType;

                    if (!schemaType.Equals(columnType))
                    {
                        // some conversion is strictly allowed, but most of all needs to be supplied as a string; however, some casting
                        // does make sense, especially double/float > Int -> keeping in mind that this all works by positioning of the
                        // value to the parsed value-type return functions removing the decimal position if necessary.
                        if ((schemaType.Equals(typeof(String)) || (columnType.Equals(typeof(double)) && schemaType.Equals(typeof(int)))))
                        {
                            try
                            {
                                ChangeColumnDataType(MeterGroupsTable, key, schemaType);
                                issues.WriteLine("     Converted meter group imports column {" + key + "} from <" + columnType.ToString() + "> to <" +
                                                    schemaType.ToString() + ">.");
                                continue;
                            }
                            catch (Exception e)
                            {
                                issues.WriteLine("**** Meter Group imports source: column {" + key + "} has data type <" + columnType.ToString() + "> when <" + schemaType.ToString() +                                    "> was expected! Conversion failed!" + Environment.NewLine + "     " + e.Message);
                                result = false;
                                continue;
                            }
                        }

                        issues.WriteLine("**** Meter Group imports source: column {" + key + "} has data type <" + columnType.ToString() + "> when <" + schemaType.ToString() +
                                            "> was expected!");
                        result = false;
                    }
                }
                else
                {
                    issues.WriteLine("**** Meter group imports source: column }" + key + "} is not present!");
                    result = false;
                }
            }

            // Same checks again for the detail meter sheet.
            foreach (string key in _DetailMeterImportSchema.Keys)
            {
                if (DetailMetersTable.Columns.Contains(key))
                {
                    Type schemaType = _DetailMeterImportSchema[key];
                    Type columnType = DetailMetersTable.Columns[key].DataType;

                    if (!schemaType.Equals(columnType))
                    {
                        // some conversion is strictly allowed, but most of all needs to be supplied as a string; however, some casting
                        // does make sense, especially double/float > Int -> keeping in mind that this all works by positioning of the
                        // value to the parsed value-type return functions removing the decimal position if necessary.
                        if ((schemaType.Equals(typeof(String)) || (columnType.Equals(typeof(double)) && schemaType.Equals(typeof(int)))))
                        {
                            try
                            {
                                ChangeColumnDataType(DetailMetersTable, key, schemaType);
                                issues.WriteLine("     Converted detail meter imports column {" + key + "} from <" + columnType.ToString() + "> to <" +
                                                    schemaType.ToString() + ">.");
                                continue;
                            }
                            catch (Exception e)
                            {
                                issues.WriteLine("**** Detail Meter imports source: column {" + key + "} has data type <" + columnType.ToString() + "> when <" + schemaType.ToString() +                                    "> was expected! Conversion failed!" + Environment.NewLine + "     " + e.Message);
                                result = false;
                                continue;
                            }
                        }

                        issues.WriteLine("**** Detail Meter imports source: column {" + key + "} has data type <" + columnType.ToString() + "> when <" + schemaType.ToString() +
                                            "> was expected!");
                        result = false;
                    }
                }
                else
                {
                    issues.WriteLine("**** Detail meter imports source: column {" + key + "} is not present!");
                    result = false;
                }
            }


            // remove excess columns
            if (result)
            {
                // Column counts per table; the loops below walk each table's columns from the last
                // index down to 0.
                int columnCount = 0;
                DataColumn column = null;

                try
                {
                    columnCount = ContractsTable.Columns.Count;

                    // Walking backwards means removing the column at index n moves only columns
                    // already visited, so no column is skipped. With five columns, indexes 4 to 0
                    // are each checked exactly once.
                    while (columnCount > 0)
                    {
                        column = ContractsTable.Columns[columnCount - 1];
                        
                        if ( !_ContractImportSchema.Keys.Contains(column.ColumnName))
                        {
                            // Any column whose name is not a schema key is removed, so later steps
                            // see only the columns the import defines.
                            ContractsTable.Columns.Remove(column);
                            issues.WriteLine("----  Removed non-import column[" + column.ColumnName + "] from contract import table.");
                        }

                        columnCount--;
                    }
                }
                catch (Exception e)
                {
                    // A removal failure is logged but leaves result unchanged, so the empty-row
                    // pass still runs. The log names the column being handled, or its index when
                    // no column had been read yet.
                    issues.WriteLine("**** Failed to remove non-import column [" + (column == null ? (columnCount-1).ToString("N0") : column.ColumnName) + "] from contract import table: " + e.Message);
                }

                // Each table gets its own try block, so a failure on one table does not stop the
                // others from being trimmed.
                try
                {
                    columnCount = EquipmentTable.Columns.Count;
                    
                    while (columnCount > 0)
                    {
                        column = EquipmentTable.Columns[columnCount - 1];

                        if (!_EquipmentImportSchema.Keys.Contains(column.ColumnName))
                        {
                            EquipmentTable.Columns.Remove(column);
                            issues.WriteLine("----  Removed non-import column[" + column.ColumnName + "] from equipment import table.");
                        }

                        columnCount--;
                    }
                }
                catch (Exception e)
                {
                    issues.WriteLine("**** Failed to remove non-import column [" + (column == null ? (columnCount - 1).ToString("N0") : column.ColumnName) + "] from equipment import table: " + e.Message);
                }

                try
                {
                    columnCount = MeterGroupsTable.Columns.Count;

                    while (columnCount > 0)
                    {
                        column = MeterGroupsTable.Columns[columnCount - 1];

                        if (!_MeterGroupImportSchema.Keys.Contains(column.ColumnName))
                        {
                            MeterGroupsTable.Columns.Remove(column);
                            issues.WriteLine("----  Removed non-import column[" + column.ColumnName + "] from meter group import table.");
                        }

                        columnCount--;
                    }
                }
                catch (Exception e)
                {
                    issues.WriteLine("**** Failed to remove non-import column [" + (column == null ? (columnCount - 1).ToString("N0") : column.ColumnName) + "] from meter group import table: " + e.Message);
                }

                try
                {
                    columnCount = DetailMetersTable.Columns.Count;

                    while (columnCount > 0)
                    {
                        column = DetailMetersTable.Columns[columnCount - 1];

                        if (!_DetailMeterImportSchema.Keys.Contains(column.ColumnName))
                        {
                            DetailMetersTable.Columns.Remove(column);
                            issues.WriteLine("----  Removed non-import column[" + column.ColumnName + "] from detail meter import table.");
                        }

                        columnCount--;
                    }
                }
                catch (Exception e)
                {
                    issues.WriteLine("**** Failed to remove non-import column [" + (column == null ? (columnCount - 1).ToString("N0") : column.ColumnName) + "] from detail meter import table: " + e.Message);
                }
            }

            // remove empty rows (all column fields within the import need to be empty simultaneously)
            if (result)
            {
                // firstEmpty and lastEmpty track the current run of consecutive empty rows, so
                // each run is logged as one range rather than row by row; -1 means no run is open.
                int firstEmpty = -1;
                int lastEmpty = -1;
                // Starts at 1 and is incremented before use, so the first data row is reported as
                // 2, the second as 3, and so on.
                int i = 1;

                foreach (DataRow r in ContractsTable.Rows)
                {
                    i++;
                    // A row is deleted only when it is empty across all remaining columns; the
                    // column removal above keeps non-import columns from making a row count as
                    // filled.
                    if (RecordIsEmpty(r))
                    {
                        if (firstEmpty == -1)
                        {
                            firstEmpty = i;
                            lastEmpty = i;
                        }
                        else
                        {
                            lastEmpty = i;
                        }

                        // Deletion happens inside the loop over Rows; the AcceptChanges call after
                        // the loop commits the deletions, so later steps do not see these rows.
                        r.Delete();
                    }
                    else
                    {
                        // A filled row ends the open run of empty rows. With rows 3 and 4 empty
                        // and row 5 filled, "[3] to [4]" is logged when row 5 is reached.
                        if (firstEmpty >= 0)
                        {
                            issues.WriteLine("----  Removed empty " + r.Table.TableName + " records [" + firstEmpty.ToString("N0") + "] to [" + lastEmpty.ToString("N0") + "].");
                            firstEmpty = -1;
                            lastEmpty = -1;
                        }
                    }
                }

                // A run of empty rows that reaches the end of the sheet is never closed by a
                // filled row, so it is logged here after the loop.
                if (firstEmpty >= 0)
                {
                    issues.WriteLine("----  Removed empty " + ContractsTable.TableName + " records [" + firstEmpty.ToString("N0") + "] to [" + lastEmpty.ToString("N0") + "].");
                }
                // Commits the deletions, then the run markers and row counter are reset so the
                // next table's numbering starts again at 2.
                ContractsTable.AcceptChanges();
                firstEmpty = -1;
                lastEmpty = -1;
                i = 1;

                // Same empty-row pass for the equipment sheet, with its own numbering from 2.
                foreach (DataRow r in EquipmentTable.Rows)
                {
                    i++;
                    if (RecordIsEmpty(r))
                    {
                        if (firstEmpty == -1)
                        {
                            firstEmpty = i;
                            lastEmpty = i;
                        }
                        else
                        {
                            lastEmpty = i;
                        }

                        r.Delete();
                    }
                    else
                    {
                        if (firstEmpty >= 0)
                        {
                            issues.WriteLine("----  Remove empty " + r.Table.TableName + " records [" + firstEmpty.ToString("N0") + "] to [" + lastEmpty.ToString("N0") + "].");
                            firstEmpty = -1;
                            lastEmpty = -1;
                        }
                    }
                }

                if (firstEmpty >= 0)
                {
                    issues.WriteLine("----  Remove empty " + EquipmentTable.TableName + " records [" + firstEmpty.ToString("N0") + "] to [" + lastEmpty.ToString("N0") + "].");
                }
                EquipmentTable.AcceptChanges();
                firstEmpty = -1;
                lastEmpty = -1;
                i = 1;

                // Same empty-row pass for the meter group sheet.
                foreach (DataRow r in MeterGroupsTable.Rows)
                {
                    i++;
                    if (RecordIsEmpty(r))
                    {
                        if (firstEmpty == -1)
                        {
                            firstEmpty = i;
                            lastEmpty = i;
                        }
                        else
                        {
                            lastEmpty = i;
                        }

                        r.Delete();
                    }
                    else
                    {
                        if (firstEmpty >= 0)
                        {
                            issues.WriteLine("----  Removed empty " + r.Table.TableName + " records [" + firstEmpty.ToString("N0") + "] to [" + lastEmpty.ToString("N0") + "].");
                            firstEmpty = -1;
                            lastEmpty = -1;
                        }
                    }
                }

                if (firstEmpty >= 0)
                {
                    issues.WriteLine("----  Removed empty " + MeterGroupsTable.TableName + " records [" + firstEmpty.ToString("N0") + "] to [" + lastEmpty.ToString("N0") + "].");
                }
                MeterGroupsTable.AcceptChanges();
                firstEmpty = -1;
                lastEmpty = -1;
                i = 1;

                // Same empty-row pass for the detail meter sheet.
                foreach (DataRow r in DetailMetersTable.Rows)
                {
                    i++;
                    if (RecordIsEmpty(r))
                    {
                        if (firstEmpty == -1)
                        {
                            firstEmpty = i;
                            lastEmpty = i;
                        }
                        else
                        {
                            lastEmpty = i;
                        }

                        r.Delete();
                    }
                    else
                    {
                        if (firstEmpty >= 0)
                        {
                            issues.WriteLine("----  Removed empty " + r.Table.TableName + " records [" + firstEmpty.ToString("N0") + "] to [" + lastEmpty.ToString("N0") + "].");
                            firstEmpty = -1;
                            lastEmpty = -1;
                        }
                    }
                }

                if (firstEmpty >= 0)
                {
                    issues.WriteLine("----  Removed empty " + DetailMetersTable.TableName + " records [" + firstEmpty.ToString("N0") + "] to [" + lastEmpty.ToString("N0") + "].");
                }
                DetailMetersTable.AcceptChanges();
            }

            // True only when every schema column exists with an acceptable or converted type;
            // trimming and empty-row removal do not change the result.
            return result;
        }
        #endregion private methods
    }
}
