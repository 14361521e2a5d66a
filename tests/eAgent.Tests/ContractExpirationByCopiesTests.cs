/*
 * Checks that a task of type 10, run with ByCopies and AutoRenew set, handles a contract whose
 * meter has passed its copy allowance. The test expects that contract to be retired with one
 * contract event, and a renewal to take over its equipment. A contract still within its allowance
 * stays active, and only the retired contract is named in the mail. Every test in the "engine"
 * collection shares one EngineFixture, so each test uses its own row IDs.
 */
using System;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    [Collection("engine")]
    public class ContractExpirationByCopiesTests
    {
        private readonly EngineFixture f;
        public ContractExpirationByCopiesTests(EngineFixture fixture) { f = fixture; }

        [Fact]
        public void ContractExpirationByCopies_FinalBillsUsedUpContractAndRenewsIt()
        {
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName) VALUES (8301, 'COPY-A', 'Copy Heavy Co')");
            f.Exec("INSERT INTO SCContracts (ContractID, ContractNumber, CustomerID, ExpCopies, TermMonths, Renewable, Active) VALUES " +
                   "(8301, 'K-USED', 8301, 1000, 12, 1, 1), (8302, 'K-FRESH', 8301, 1000, 12, 1, 1)");
            f.Exec("INSERT INTO SCEquipments (EquipmentID, EquipmentNumber, CustomerID, ContractID, Active) VALUES (8301, 'EQ-8301', 8301, 8301, 1), (8302, 'EQ-8302', 8301, 8302, 1)");
            f.Exec("INSERT INTO MTMeters (MeterID, EquipmentID) VALUES (8301, 8301), (8302, 8302)");
            // Meter 8301 rises from 500 to 1700, which is 1200 copies against the 1000 ExpCopies
            // of K-USED; meter 8302 rises from 100 to 400, only 300 copies, so K-FRESH is still
            // within its allowance.
            f.Exec("INSERT INTO MTMeterReadings (MeterID, Display, IsValid) VALUES (8301, 500, 1), (8301, 1700, 1), (8302, 100, 1), (8302, 400, 1)");
            CoVWTask task = f.NewTask(10, "ByCopies", "Email", "contracts@contoso.example", "AutoRenew", "1");

            Assert.Equal("", f.Run(task));

            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT Active FROM SCContracts WHERE ContractID = 8301")));
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SCContractEvents WHERE ContractID = 8301")));
            // The renewal is looked up by a PreviousContractID that points at the retired contract
            // and by the old number with -R appended; the next line expects EQ-8301 to point at
            // it.
            object oNew = f.Value("SELECT ContractID FROM SCContracts WHERE PreviousContractID = 8301 AND Active = 1 AND ContractNumber = 'K-USED-R'");
            Assert.Equal(Convert.ToInt32(oNew), Convert.ToInt32(f.Value("SELECT ContractID FROM SCEquipments WHERE EquipmentID = 8301")));
            Assert.Equal(1, Convert.ToInt32(f.Value("SELECT Active FROM SCContracts WHERE ContractID = 8302")));
            string mail = f.Mail(task.TaskName);
            Assert.Contains("K-USED", mail);
            Assert.Contains("Ending meter readings set and renewed", mail);
            Assert.DoesNotContain("K-FRESH", mail);
        }
    }
}
