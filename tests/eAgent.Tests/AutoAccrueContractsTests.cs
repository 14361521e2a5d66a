/*
 * Runs the engine's accrual task on two prepaid contracts and checks that only one is accrued. One
 * contract is billed a year ahead; the other's billing ended ten days ago. The test then checks
 * the mail and its attached audit, and that a second run writes and attaches the audit again.
 */
using System;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    /// <summary>
    /// Shares EngineFixture with the other engine test classes, and IDs from 8001 keep this test's
    /// rows apart from theirs.
    /// </summary>
    [Collection("engine")]
    public class AutoAccrueContractsTests
    {
        private readonly EngineFixture f;
        public AutoAccrueContractsTests(EngineFixture fixture) { f = fixture; }

        [Fact]
        public void AutoAccrueContracts_PostsOneCycleOfUnearnedRevenue()
        {
            f.Exec("INSERT INTO ARCustomers (CustomerID, CustomerNumber, CustomerName) VALUES (8001, 'ACCR-A', 'Prepaid Co')");
            f.Exec("INSERT INTO GLBranches (BranchID) VALUES (8001)");
            f.Exec("INSERT INTO SCContractCodes (ContractCodeID, Description) VALUES (8001, 'Prepaid')");
            f.Exec("INSERT INTO SCBillingCycles (BillingCycleID, Description, Months) VALUES (8001, 'Quarterly', 3)");
            f.Exec("INSERT INTO SCBillCodes (BillCodeID, Description) VALUES (8001, 'Maintenance')");
            // Billed a year ahead: 1200 unearned, 300 a quarter. The second contract's period is not billed yet.
            f.Exec("INSERT INTO SCContracts (ContractID, ContractNumber, CustomerID, BillCodeID, BranchID, ContractCodeID, BaseAccrualCycleID, BaseNextAccrualDate, ExpDate, " +
                   "BaseBilledThruDate, BaseLastBillingDate, BaseAccrualAmount, UnearnedBalance, Active) VALUES " +
                   "(8001, 'ACC-PAID', 8001, 8001, 8001, 8001, 8001, CURDATE(), DATE_ADD(CURDATE(), INTERVAL 2 YEAR), DATE_ADD(CURDATE(), INTERVAL 1 YEAR), CURDATE(), 300, 1200, 1), " +
                   "(8002, 'ACC-UNBILLED', 8001, 8001, 8001, 8001, 8001, CURDATE(), DATE_ADD(CURDATE(), INTERVAL 2 YEAR), DATE_SUB(CURDATE(), INTERVAL 10 DAY), DATE_SUB(CURDATE(), INTERVAL 10 DAY), 300, 1200, 1)");
            f.UseReports();
            // Settings follow the type number and task name as alternating name and value strings;
            // TestMode 0 lets the run write its results.
            CoVWTask task = f.NewTask(11, "Accrue", "Email", "controller@contoso.example", "TestMode", "0");

            Assert.Equal("", f.Run(task));

            // One quarterly accrual of BaseAccrualAmount: 1200 - 300 = 900 left unearned.
            Assert.Equal(900m, Convert.ToDecimal(f.Value("SELECT UnearnedBalance FROM SCContracts WHERE ContractID = 8001")));
            // The next accrual date moves on by the cycle's 3 months.
            Assert.Equal(DateTime.Today.AddMonths(3), Convert.ToDateTime(f.Value("SELECT BaseNextAccrualDate FROM SCContracts WHERE ContractID = 8001")));
            // The batch is today's date in yyyyMMdd form with the suffix -1.
            Assert.Equal(DateTime.Today.ToString("yyyyMMdd") + "-1", f.Value("SELECT Batch FROM SCAccruals WHERE ContractID = 8001"));
            // ACC-UNBILLED's billed-through date lies ten days in the past, behind its accrual
            // date, so it gets no accrual row.
            Assert.Equal(0, Convert.ToInt32(f.Value("SELECT COUNT(*) FROM SCAccruals WHERE ContractID = 8002")));
            // Assert.Single requires exactly one mail for the task so far, and that mail must name
            // the audit attachment.
            Assert.Contains("filename=AccrualAuditReportEagent", Assert.Single(f.Mails(task.TaskName)));
            string mail = f.Mail(task.TaskName);
            Assert.Contains("The accrual period has not been fully billed.", mail);
            Assert.Contains("ACC-PAID", mail);
            // The attached audit lists the accruals queued, not the contract left out.
            string audit = f.Attachment(task.TaskName);
            Assert.Contains("ACC-PAID\tPrepaid Co\t", audit);
            Assert.DoesNotContain("ACC-UNBILLED", audit);
            // Its header names the company as CoSystem lists it.
            Assert.Contains("CompanyName = " + f.Value("SELECT CompanyName FROM CoSystem..CoCompanies WHERE DBName = DATABASE()") + Environment.NewLine, audit);

            // A second run in the same engine writes its audit file again: the first mail let go of it.
            Assert.Equal("", f.Run(task));
            // The mails of both runs are kept, so two audit attachments are expected here.
            Assert.Equal(2, f.Mails(task.TaskName).FindAll(m => m.Contains("filename=AccrualAuditReportEagent")).Count);
        }
    }
}
