/*
 * Writes one contract meter group as a new row, then its overage tiers and its meters, each keyed
 * by the ID the group insert returns. The group row's MeterCount and ExpectedMonthlyVolume come
 * from the last ReCalculateCounts on the group's meter list, so that call has to run first. The
 * dirty flag is shared through ICoDirtyable. A meter list can raise it when a meter whose Parent
 * is this group is added, and Save lowers it.
 */
using System;
using System.Collections.Generic;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// A meter group of a contract (SCContractMeterGroups): covered copies, overage method and tiers
    /// (SCContractMeterGroupOverages), its own overage cycle, and the meters it counts.
    /// </summary>
    public class CoSCContractMeterGroup : ICoDirtyable
    {
        public int ContractMeterGroupID = DG.DB.Utils.Basic.IDNull;
        public string ContractMeterGroup = "";
        public string Description = "";
        public int OverageMethodID = DG.DB.Utils.Basic.IDNull;
        public double CreditRate;
        public bool ApplyToExpiration;
        public bool UseOverages = true;
        public double CoveredCopies;
        /// <summary>The overage distribution code.</summary>
        public int OverageDistID = DG.DB.Utils.Basic.IDNull;
        public bool BillMeterGroupBaseAmount;
        public double BaseRatePerCopy;
        public int RoundBaseAmountDigits = 2;
        public int BaseDistID = DG.DB.Utils.Basic.IDNull;
        public int OverageBillingCycleID = DG.DB.Utils.Basic.IDNull;
        public DateTime OverageLastBillingDate = DG.DB.Utils.Basic.DateNull;
        public DateTime OverageNextBillingDate = DG.DB.Utils.Basic.DateNull;
        /// <summary>The rate shown for the group (its first tier's rate as text).</summary>
        public string OverageRate = "";
        /// <summary>
        /// Tiers are inserted in list order, and each one gets its new row ID written back during
        /// Save.
        /// </summary>
        private readonly List<CoSCContractMeterGroupOverage> _overages = new List<CoSCContractMeterGroupOverage>();
        private readonly CoSCContractDetailMeters _meters = new CoSCContractDetailMeters();
        /// <summary>
        /// Starts true, so a group built in memory counts as changed until its first Save.
        /// </summary>
        private bool _bIsDirty = true;

        public List<CoSCContractMeterGroupOverage> Overages { get { return _overages; } }
        public CoSCContractDetailMeters Meters { get { return _meters; } }

        /// <summary>
        /// A CoSCContractDetailMeters.Add sets this to true when the added meter's Parent is this
        /// group and the list is not this group's own.
        /// </summary>
        public bool IsDirty
        {
            get { return _bIsDirty; }
            set { _bIsDirty = value; }
        }

        /// <summary>Writes the group, its overage tiers and its meters for the contract.</summary>
        internal void Save(int iContractID)
        {
            SQLStatement stmt = new SQLStatement("SCContractMeterGroups");
            stmt.addInt("ContractID", iContractID);
            stmt.addString("ContractMeterGroup", ContractMeterGroup);
            stmt.addString("Description", Description);
            stmt.addID("OverageMethodID", OverageMethodID);
            stmt.addDouble("CreditRate", CreditRate);
            stmt.addBool("ApplyToExpiration", ApplyToExpiration);
            stmt.addBool("UseOverages", UseOverages);
            stmt.addDouble("CoveredCopies", CoveredCopies);
            stmt.addID("OverageDistID", OverageDistID);
            stmt.addBool("BillMeterGroupBaseAmount", BillMeterGroupBaseAmount);
            stmt.addDouble("BaseRatePerCopy", BaseRatePerCopy);
            stmt.addInt("RoundBaseAmountDigits", RoundBaseAmountDigits);
            stmt.addID("BaseDistID", BaseDistID);
            stmt.addID("OverageBillingCycleID", OverageBillingCycleID);
            stmt.addZNDate("OverageLastBillingDate", OverageLastBillingDate);
            stmt.addZNDate("OverageNextBillingDate", OverageNextBillingDate);
            // Both values are those set by the last _meters.ReCalculateCounts. For example, 3
            // meters of which 2 are active at 1000 and 500 copies write MeterCount 3 and
            // ExpectedMonthlyVolume 1500. Without that call both stay 0.
            stmt.addInt("MeterCount", _meters.MeterCount);
            stmt.addDouble("ExpectedMonthlyVolume", _meters.ExpectedMonthlyVolume);
            // Save always inserts, and replaces ContractMeterGroupID with the new row's ID. The
            // tier rows and meter rows below need that ID, so this insert must come first.
            ContractMeterGroupID = Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);
            foreach (CoSCContractMeterGroupOverage o in _overages)
            {
                // The same statement is reset for each tier's table. Each tier row points at the
                // group row just inserted.
                stmt.Reset("SCContractMeterGroupOverages");
                stmt.addInt("ContractMeterGroupID", ContractMeterGroupID);
                stmt.addInt("DetailID", o.DetailID);
                stmt.addDouble("Rate", o.Rate);
                stmt.addDouble("RangeEnding", o.RangeEnding);
                o.ContractMeterGroupOverageID = Connection.ExecuteStatement(stmt, SQLStatement.StatementType.Insert, true);
            }
            // Meters are written after the group so they carry its new ID. The meter list clears
            // its own dirty flag as well.
            _meters.Save(iContractID, ContractMeterGroupID);
            _bIsDirty = false;
        }
    }
}
