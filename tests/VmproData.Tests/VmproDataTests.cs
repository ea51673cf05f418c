/*
 * Each test builds its own VmproData, runs GetVMProData against VmproSample.xml, and checks the
 * table that one getter returns. The constructor runs before every test, so VMPRO_DATA is set
 * before any data is read. Run and RunGroupOne hold the long positional argument list in one
 * place.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Bralerio.Shared.VMGold.MI.Tests
{
    /// <summary>
    /// Runs VmproData through the stand-in wrapper on stubs/VmproSample.xml.
    /// </summary>
    public class VmproDataTests
    {
        public VmproDataTests()
        {
            // The file is looked up in the test output folder, so the sample XML must be copied
            // there. Environment variables are process-wide.
            Environment.SetEnvironmentVariable("VMPRO_DATA", Path.Combine(AppContext.BaseDirectory, "VmproSample.xml"));
        }

        /// <summary>
        /// Runs the calculation with every section asked for; branch details only with showBranches.
        /// </summary>
        private static bool Run(VmproData vmproData, string grouId, string poliNumb, bool showBranches)
        {
            // The member ID is always "", so only the group and the optional policy number narrow
            // the selection.
            return vmproData.GetVMProData(DateTime.Today, grouId, "", poliNumb, true, true, true, true, true, true, true,
                DateTime.Today, showBranches, false, "", "", false, false, false, false, false, false, false, 0, false,
                false);
        }

        private static VmproData RunGroupOne()
        {
            VmproData vmproData = new VmproData();
            // The result of the call is discarded here, and callers check only the tables.
            Run(vmproData, "G1", "", true);
            return vmproData;
        }

        [Fact]
        public void GetVMProDataTellsWhetherTheGroupHasPolicies()
        {
            VmproData vmproData = new VmproData();

            Assert.True(Run(vmproData, "G1", "", true));
            // G9 has no policy in the sample file, so the call reports false.
            Assert.False(Run(vmproData, "G9", "", true));
        }

        [Fact]
        public void BranchTableHoldsTheBranchRowsOfTheGroup()
        {
            DataTable table = RunGroupOne().GetBranchTable();

            DataRow row = Assert.Single(table.Rows.Cast<DataRow>());
            // 12'3 contains a single quote, and it is the only policy in G1 that has a branch row.
            Assert.Equal("12'3", row["PoliNumb"]);
            Assert.Equal("Mumbai Branch 905", row["BranName"]);
            Assert.Equal("Jeevan Prakash", row["address1"]);
        }

        [Fact]
        public void PolicyTableJoinsEachPolicyToItsBranchRow()
        {
            DataTable table = RunGroupOne().GetPolicyTable(true);

            Assert.Equal(2, table.Rows.Count);
            // 12'3 comes first, and its branch name and first address line appear as BranShorName
            // and BranAddr1.
            Assert.Equal("12'3", table.Rows[0]["PoliNumb"]);
            Assert.Equal("In Force", table.Rows[0]["Status"]);
            Assert.Equal("Mumbai Branch 905", table.Rows[0]["BranShorName"]);
            Assert.Equal("Jeevan Prakash", table.Rows[0]["BranAddr1"]);
            Assert.Equal("1001", table.Rows[1]["PoliNumb"]);
            // 1001 has no branch row, so its branch columns stay DBNull rather than being dropped
            // or filled.
            Assert.Equal(DBNull.Value, table.Rows[1]["BranShorName"]);
        }

        [Fact]
        public void RiderTableHoldsTheRidersOfTheGroup()
        {
            DataRow row = Assert.Single(RunGroupOne().GetRiderTable().Rows.Cast<DataRow>());

            Assert.Equal("12'3", row["PoliNumb"]);
            Assert.Equal("Accident Benefit", row["RiderName"]);
        }

        [Fact]
        public void CashFlowTableRenamesTheAmountsAndTypes()
        {
            DataRow row = Assert.Single(RunGroupOne().GetCashFlowTable().Rows.Cast<DataRow>());

            // The amounts are compared as text, not as numbers.
            Assert.Equal("250000", row["GuarAmount"]);
            Assert.Equal("90000", row["NonGuarAmount"]);
            Assert.Equal("Maturity", row["Type"]);
            Assert.Equal("Maturity claim", row["CashFlowDesc"]);
        }

        [Fact]
        public void AnnuityTableTrimsTheModeAndTypesTheStartDate()
        {
            DataRow row = Assert.Single(RunGroupOne().GetAnnuityTable().Rows.Cast<DataRow>());

            Assert.Equal("M", row["AnnuMode"]);
            // AnnuStartDate must be a DateTime, whereas DateOfPay in the deposit table stays text.
            Assert.Equal(new DateTime(2032, 4, 1), row["AnnuStartDate"]);
        }

        [Fact]
        public void PremiumDepositTableHoldsTheDeposits()
        {
            DataRow row = Assert.Single(RunGroupOne().GetPremiumDepositTable().Rows.Cast<DataRow>());

            Assert.Equal("2026-02-20", row["DateOfPay"]);
            Assert.Equal("12000", row["TotaAmou"]);
        }

        [Fact]
        public void UlipTransTableTypesTheTransactions()
        {
            DataRow row = Assert.Single(RunGroupOne().GetUlipTransTable().Rows.Cast<DataRow>());

            Assert.Equal(new DateTime(2026, 1, 10), row["TranDate"]);
            // Boxed values are equal only when their types match, so TranTypeID must be an Int32
            // and NumbOfUnits a Double.
            Assert.Equal(1, row["TranTypeID"]);
            Assert.Equal(233.645, row["NumbOfUnits"]);
        }

        [Fact]
        public void UniqueFundIDHoldsEachFundOnce()
        {
            DataRow row = Assert.Single(RunGroupOne().GetUniqueFundID().Rows.Cast<DataRow>());

            // Assert.Single shows that repeated fund IDs collapse into one row.
            Assert.Equal(7, row["FundID"]);
        }

        [Fact]
        public void FundLedgerTableHoldsEveryLedgerRowWithItsFractionalUnits()
        {
            DataTable table = RunGroupOne().GetFundLedgerTable();

            Assert.Equal(2, table.Rows.Count);
            // 1L makes PolicyNo an Int64 in the ledger, unlike the text policy numbers in the
            // other tables.
            Assert.Equal(1001L, table.Rows[0]["PolicyNo"]);
            Assert.Equal(250.0, table.Rows[0]["UnitClosBala"]);
            Assert.Equal(233.645, table.Rows[1]["NumbOfUnits"]);
            // 483.645 is the first row's closing balance of 250 plus the second row's 233.645
            // units.
            Assert.Equal(483.645, table.Rows[1]["UnitClosBala"]);
        }

        [Fact]
        public void SectionNotAskedForIsNull()
        {
            VmproData vmproData = new VmproData();
            // The branch flag is off, so the branch section is never produced.
            Run(vmproData, "G1", "", false);

            Assert.Null(vmproData.GetBranchTable());
        }

        [Fact]
        public void PolicyTableWithoutBranchDataLeavesTheBranchColumnsEmpty()
        {
            VmproData vmproData = new VmproData();
            Run(vmproData, "G1", "", false);

            // Even without branch data, both policies still come back.
            DataTable table = vmproData.GetPolicyTable(false);

            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(DBNull.Value, table.Rows[0]["BranShorName"]);
        }

        [Fact]
        public void BranchTableReadAfterThePolicyTableHoldsEveryBranchRow()
        {
            VmproData vmproData = RunGroupOne();
            // The policy table is built with branch columns first, and the branch table must still
            // hold its one row afterwards.
            vmproData.GetPolicyTable(true);

            DataRow row = Assert.Single(vmproData.GetBranchTable().Rows.Cast<DataRow>());
            Assert.Equal("12'3", row["PoliNumb"]);
        }

        [Fact]
        public void EmptySectionGivesAnEmptyTable()
        {
            VmproData vmproData = new VmproData();
            // Policy 1001 has no branch row, so the branch section is empty but keeps its columns.
            Run(vmproData, "G1", "1001", true);

            DataTable table = vmproData.GetBranchTable();

            Assert.Empty(table.Rows);
            Assert.Equal(9, table.Columns.Count);
        }

        [Fact]
        public void TableReadTwiceHoldsEveryRowAgain()
        {
            VmproData vmproData = RunGroupOne();
            // The first result is discarded, and the second read must hold both rows again.
            vmproData.GetFundLedgerTable();

            Assert.Equal(2, vmproData.GetFundLedgerTable().Rows.Count);
        }
    }
}
