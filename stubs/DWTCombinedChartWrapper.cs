// Stand-in for the maker's COM component clsVmproWrapClass, which can't be had. It does no
// actuarial calculation: it is the component's data side, reading its sections from the DataSet
// XML file named by the environment variable VMPRO_DATA and narrowing them to the selected policies.
using System;
using System.Collections.Generic;
using System.Data;
using ADODB;

namespace DWTCombinedChartWrapper
{
    /// <summary>
    /// Holds the sections of the last GetVMProData call; a section not asked for is null.
    /// </summary>
    public class clsVmproWrapClass
    {
        public Recordset PoliciesDetails { get; private set; }
        public Recordset PoliAgencyBranDetails { get; private set; }
        public Recordset RidersDetails { get; private set; }
        public Recordset CashFlowDetails { get; private set; }
        public Recordset AnnuityDetails { get; private set; }
        public Recordset PolicyPremDepoDetails { get; private set; }
        public Recordset UnitFundTransDetails { get; private set; }
        public Recordset UnitLinkDetails { get; private set; }
        public Recordset UniqueFundIDData { get; private set; }

        /// <summary>
        /// Selects the policies of the group, narrowed to the member and the policy where those are
        /// not empty, and produces each section asked for. Returns false when no policy is selected.
        /// The bonus, scenario, surrender, loan, agency and plan type parameters and both dates go unused.
        /// </summary>
        public bool GetVMProData(DateTime CalcDate, string GrouId, string MembID, string PoliNumb,
            bool ShowPoliDeta, bool ShowPoliRideDeta, bool ShowPoliPremDepoDeta, bool CashInOut, bool CashFlow,
            bool ShowULIPPoliFundLedger, bool ShowPoliAnnuDeta, DateTime CashFlowStarDate, bool ShowPoliBranDeta,
            bool ShowPoliAgencyDeta, string Agency, string PoliType, bool IncuLoyaAddi, bool IncuTermBonu,
            bool IntrimReversionaryBonu, bool ForeCastBonu, bool LAScenario, bool ULIPScenario, bool PastExpe,
            int FundIDForPastExpe, bool SurrValue, bool LoanAvailable)
        {
            DataSet data = new DataSet();
            data.ReadXml(Environment.GetEnvironmentVariable("VMPRO_DATA"));

            HashSet<string> policies = new HashSet<string>();
            foreach (DataRow row in (data.Tables["PoliciesDetails"] ?? new DataTable()).Rows)
            {
                if (Convert.ToString(row["GroupCode"]) == GrouId
                    && (string.IsNullOrEmpty(MembID) || Convert.ToString(row["MembID"]) == MembID)
                    && (string.IsNullOrEmpty(PoliNumb) || Convert.ToString(row["PolicyNo"]) == PoliNumb))
                {
                    policies.Add(Convert.ToString(row["PolicyNo"]));
                }
            }

            DataTable unitLinkTable = Section(data, "UnitLinkDetails", policies);
            DataTable uniqueFundIDTable = unitLinkTable.Columns.Contains("FundID")
                ? new DataView(unitLinkTable).ToTable(true, "FundID") : new DataTable();

            PoliciesDetails = Produce(ShowPoliDeta, Section(data, "PoliciesDetails", policies));
            PoliAgencyBranDetails = Produce(ShowPoliBranDeta || ShowPoliAgencyDeta, Section(data, "PoliAgencyBranDetails", policies));
            RidersDetails = Produce(ShowPoliRideDeta, Section(data, "RidersDetails", policies));
            CashFlowDetails = Produce(CashFlow, Section(data, "CashFlowDetails", policies));
            AnnuityDetails = Produce(ShowPoliAnnuDeta, Section(data, "AnnuityDetails", policies));
            PolicyPremDepoDetails = Produce(ShowPoliPremDepoDeta, Section(data, "PolicyPremDepoDetails", policies));
            UnitFundTransDetails = Produce(ShowULIPPoliFundLedger, Section(data, "UnitFundTransDetails", policies));
            UnitLinkDetails = Produce(ShowULIPPoliFundLedger, unitLinkTable);
            UniqueFundIDData = Produce(ShowULIPPoliFundLedger, uniqueFundIDTable);

            return policies.Count > 0;
        }

        /// <summary>
        /// The rows of the section whose policy number (PolicyNo, PoliNumb or policyno) is one of the
        /// policies. A section that the file lacks is empty.
        /// </summary>
        private static DataTable Section(DataSet data, string name, HashSet<string> policies)
        {
            DataTable table = data.Tables[name];
            if (table == null)
            {
                return new DataTable(name);
            }

            DataColumn policyColumn = table.Columns["PolicyNo"] ?? table.Columns["PoliNumb"];
            DataTable section = table.Clone();
            foreach (DataRow row in table.Rows)
            {
                if (policies.Contains(Convert.ToString(row[policyColumn])))
                {
                    section.ImportRow(row);
                }
            }
            return section;
        }

        private static Recordset Produce(bool asked, DataTable section)
        {
            return asked ? new Recordset(section) : null;
        }
    }
}
