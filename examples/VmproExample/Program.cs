/*
 * Reads a group ID and, optionally, a member ID and a policy number from the command line. It runs
 * GetVMProData once for today with every section flag set, and prints whether the call succeeded.
 * It then passes each of the nine tables that VmproData returns to Print, which writes the table's
 * row count and its rows.
 */
using System;
using System.Data;
using Bralerio.Shared.VMGold.MI;

namespace VmproExample
{
    /// <summary>
    /// Runs the calculation for the group (and optional member and policy) on the command line with
    /// every section asked for, then prints the nine tables.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // A missing member or policy argument becomes "", so args[0], the group, is the only
            // argument that must be given.
            string membID = args.Length > 1 ? args[1] : "";
            string poliNumb = args.Length > 2 ? args[2] : "";
            VmproData vmproData = new VmproData();

            bool success = vmproData.GetVMProData(DateTime.Today, args[0], membID, poliNumb, true, true, true, true, true,
                true, true, DateTime.Today, true, true, "", "", false, false, false, false, false, false, false, 0, false,
                false);
            Console.WriteLine("GetVMProData returned " + success);

            Print("Branches", vmproData.GetBranchTable());
            Print("Policies", vmproData.GetPolicyTable(true));
            Print("Riders", vmproData.GetRiderTable());
            Print("Cash flows", vmproData.GetCashFlowTable());
            Print("Annuities", vmproData.GetAnnuityTable());
            Print("Premium deposits", vmproData.GetPremiumDepositTable());
            Print("ULIP transactions", vmproData.GetUlipTransTable());
            Print("Unique fund IDs", vmproData.GetUniqueFundID());
            Print("Fund ledger", vmproData.GetFundLedgerTable());
        }

        static void Print(string name, DataTable table)
        {
            // A section whose flag was off comes back null, so only its name is printed and Rows
            // is never read.
            if (table == null)
            {
                Console.WriteLine(name + ": null");
                return;
            }

            Console.WriteLine(name + ": " + table.Rows.Count + " rows");
            foreach (DataRow row in table.Rows)
            {
                // ItemArray gives the row's values in column order, and a DBNull value prints as
                // empty text between the separators.
                Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
            }
        }
    }
}
