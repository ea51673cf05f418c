/*
 * Runs a policy data request through a wrapper object and copies the ADO recordsets that wrapper
 * exposes into ADO.NET DataTables with fixed column sets. The constructor creates one wrapper
 * instance, and every method here works through it. GetVMProData passes the request parameters to
 * that instance. Each public Get method then reads one recordset property from the same instance,
 * builds a fresh table schema, and copies the rows across. Each built table is also kept in a
 * field, so a later call whose recordset is null returns the last table built. GetPolicyTable can
 * add branch columns by filtering the branch recordset once for each policy.
 */
using System;
using System.Data;
using Bralerio.Shared.VMGold;
using DWTCombinedChartWrapper;
using ADODB;

namespace Bralerio.Shared.VMGold.MI
{
	/// <summary>
	/// Summary description for DWT Gold Data
	/// </summary>
	public class VmproData
	{
        /// <summary>
        /// The single wrapper instance created by the constructor. The call forwarding in
        /// GetVMProData and every recordset read in the Get methods go through it, so all tables
        /// come from the state of this one object.
        /// </summary>
        private clsVmproWrapClass objVmproWrap;

        //Table declaration
        private DataTable branchTable;
        /// <summary>
        /// Like branchTable above, each of these fields holds the table its Get method built last.
        /// When the wrapper's recordset is null, the Get method returns that same table again, or
        /// null if it has never built one.
        /// </summary>
        private DataTable policyTable;
        private DataTable riderTable;
        private DataTable annuityTable;
        private DataTable cashFlowTable;
        private DataTable premDepositTable;
        private DataTable ulipTranTable;
        private DataTable uniqueFundIdTable;
        private DataTable fundLedgerTable;

        /// <summary>
        /// Constructor
        /// </summary>
        public VmproData()
        {
            // If the wrapper cannot be constructed, the exception propagates out of this
            // constructor, so no VmproData exists without a wrapper.
            CreateInstance();
        }

        /// <summary>
        /// This calls method GetVMproData of clsVmproWrapClass() class of Combined Chart Dll
        /// </summary>
        /// <returns></returns>
        public bool GetVMProData(DateTime CalcDate, string GrouId,  string MembID, string PoliNumb,
            bool ShowPoliDeta, bool ShowPoliRideDeta, bool ShowPoliPremDepoDeta, bool CashInOut, bool CashFlow,
            bool ShowULIPPoliFundLedger, bool ShowPoliAnnuDeta,DateTime CashFlowStarDate, bool ShowPoliBranDeta,
            bool ShowPoliAgencyDeta, string Agency, string PoliType, bool IncuLoyaAddi, bool IncuTermBonu,
            bool IntrimReversionaryBonu, bool ForeCastBonu, bool LAScenario, bool ULIPScenario, bool PastExpe,
            int FundIDForPastExpe, bool SurrValue, bool LoanAvailable)
        {
            // Every argument is passed through in the same order, and the wrapper's boolean result
            // is returned unchanged. The method does not touch any of the cached tables.
            return objVmproWrap.GetVMProData(CalcDate, GrouId, MembID, PoliNumb, ShowPoliDeta, 
                ShowPoliRideDeta,ShowPoliPremDepoDeta, CashInOut, CashFlow, ShowULIPPoliFundLedger, ShowPoliAnnuDeta,
                CashFlowStarDate, ShowPoliBranDeta, ShowPoliAgencyDeta, Agency, PoliType, IncuLoyaAddi, IncuTermBonu,
                IntrimReversionaryBonu, ForeCastBonu, LAScenario, ULIPScenario, PastExpe, FundIDForPastExpe, SurrValue,
                LoanAvailable);
        }

        /// <summary>
        /// method to create Instance
        /// </summary>
        private void CreateInstance()
        {
            try
            {
                // The catch below rethrows whatever this constructor call raises, so callers of
                // VmproData see the wrapper's own exception type.
                objVmproWrap = new clsVmproWrapClass();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region Methods to get each data table

        /// <summary>
        /// This method returns branch data table
        /// </summary>
        /// <returns></returns>
        public DataTable GetBranchTable()
        {
            // The same property is read again by FillPolicyTable when branch data is requested. A
            // Filter left on it would limit which rows this method copies.
            Recordset branchSet = objVmproWrap.PoliAgencyBranDetails;
            
            // When the property is null, the branch field is left as it is, so the method returns
            // the previous branch table or null.
            if (branchSet != null)
            {
                branchTable = null;
                InitialiseBranchTable();
                FillBranchTable(branchSet, branchTable);
            }

            // Each call that finds a recordset builds a new DataTable instance. A table handed out
            // earlier is not cleared or refilled.
            return branchTable;
        }

        /// <summary>
        /// Copies every branch record into the given table in recordset order and returns that same
        /// table. The caller ignores the return value and relies on the field that was passed in.
        /// </summary>
        private DataTable FillBranchTable(Recordset branchSet, DataTable branchTable)
        {
            DataRow branchRow;
            
            // If BOF is true, the cursor is before the first row or the recordset is empty, and
            // MoveFirst is skipped. Otherwise MoveFirst rewinds the cursor, so rows that an
            // earlier reader moved past are still copied.
            if (!branchSet.BOF)
            {
                branchSet.MoveFirst();
            }
            
            // The loop runs RecordCount times and calls MoveNext once per pass. If RecordCount
            // reports -1, because the cursor cannot tell how many rows there are, no rows are
            // added.
            for (int count = 0; count < branchSet.RecordCount; count++)
            {
                branchRow = branchTable.NewRow();
                // All branch columns are typed String, so each field value is stored in its string
                // form when it is assigned. A DBNull value stays DBNull.
                branchRow["PoliNumb"] = branchSet.Fields["PoliNumb"].Value;
                branchRow["InsuID"] = branchSet.Fields["InsuID"].Value;
                branchRow["BranchNo"] = branchSet.Fields["BranchNo"].Value;
                branchRow["BranName"] = branchSet.Fields["BranName"].Value;
                branchRow["address1"] = branchSet.Fields["address1"].Value;
                branchRow["address2"] = branchSet.Fields["address2"].Value;
                branchRow["address3"] = branchSet.Fields["address3"].Value;
                branchRow["address4"] = branchSet.Fields["address4"].Value;
                branchRow["TelNo"] = branchSet.Fields["TelNo"].Value;

                // The row must be added before MoveNext is called. Otherwise the next pass would
                // build a row for the following record while this one was lost.
                branchTable.Rows.Add(branchRow);
                branchSet.MoveNext();
            }
            
            // The returned table is the same object the caller passed in.
            return branchTable;
        }

        /// <summary>
        /// Defines the branch schema. Every column name must match a name written in
        /// FillBranchTable; a missing column makes that assignment throw.
        /// </summary>
        private void InitialiseBranchTable()
        {
            //Create new DataTable
            branchTable = new DataTable("Branches");

            //Declare DataColumns and add them to the DataTable
            branchTable.Columns.Add("PoliNumb", System.Type.GetType("System.String"));
            // All branch columns are String, so this table does no numeric or date typing.
            branchTable.Columns.Add("InsuID", System.Type.GetType("System.String"));
            branchTable.Columns.Add("BranchNo", System.Type.GetType("System.String"));
            branchTable.Columns.Add("BranName", System.Type.GetType("System.String"));
            branchTable.Columns.Add("address1", System.Type.GetType("System.String"));
            branchTable.Columns.Add("address2", System.Type.GetType("System.String"));
            branchTable.Columns.Add("address3", System.Type.GetType("System.String"));
            branchTable.Columns.Add("address4", System.Type.GetType("System.String"));
            branchTable.Columns.Add("TelNo", System.Type.GetType("System.String"));
        }

        /// <summary>
        /// This method returns policy data table
        /// </summary>
        /// <returns></returns>
        public DataTable GetPolicyTable(bool isBranchDataReqd)
        {
            // The isBranchDataReqd flag is passed on to FillPolicyTable, which decides whether the
            // branch recordset is read at all.
            Recordset policySet = objVmproWrap.PoliciesDetails;

            // A null recordset leaves policyTable unchanged, so the previous table, or null, is
            // returned.
            if (policySet != null)
            {
                policyTable = null;
                InitialisePolicyTable();
                // The new table is built from scratch on each call, so the branch columns reflect
                // only the current branch recordset.
                FillPolicyTable(isBranchDataReqd, policySet, policyTable);
            }

            return policyTable;
        }

        /// <summary>
        /// Branch columns are filled only when isBranchDataReqd is true and a matching branch row
        /// exists. Otherwise they stay DBNull.
        /// </summary>
        private DataTable FillPolicyTable(bool isBranchDataReqd, Recordset policySet, DataTable policyTable)
        {
            DataRow policyRow;
            // This reads the same wrapper property that GetBranchTable uses. The Filter set inside
            // the loop is cleared after the loop, so GetBranchTable still reads every branch row.
            Recordset branchSet = isBranchDataReqd ? objVmproWrap.PoliAgencyBranDetails : null;

            // MoveFirst is skipped when the policy recordset is at BOF, which includes the empty
            // case; otherwise it rewinds the cursor before reading.
            if (!policySet.BOF)
            {
                policySet.MoveFirst();
            }

            // One row is added per policy record, whether or not a branch match is found, so the
            // table has exactly RecordCount rows.
            for (int count = 0; count < policySet.RecordCount; count++)
            {
                policyRow = policyTable.NewRow();
                
                // The source field is named PolicyNo but is stored under PoliNumb. This is the
                // name the other tables use for the policy number.
                policyRow["PoliNumb"] = policySet.Fields["PolicyNo"].Value;
                policyRow["Term"] = policySet.Fields["Term"].Value;
                policyRow["PremTerm"] = policySet.Fields["PremTerm"].Value;
                policyRow["ExtraPrem"] = policySet.Fields["ExtraPrem"].Value;
                policyRow["Premium"] = policySet.Fields["Premium"].Value;
                policyRow["FUPDate"] = policySet.Fields["FUPDate"].Value;
                policyRow["PlanName"] = policySet.Fields["PlanName"].Value;
                policyRow["Sum"] = policySet.Fields["Sum"].Value;
                policyRow["Basicpremium"] = policySet.Fields["Basicpremium"].Value;
                // This Status value is replaced further down by StatusDesc, so the value written
                // here is not the one the row keeps.
                policyRow["Status"] = policySet.Fields["Status"].Value;

                policyRow["GroupCode"] = policySet.Fields["GroupCode"].Value;
                policyRow["Fullname"] = policySet.Fields["Fullname"].Value;
                policyRow["Radd1"] = policySet.Fields["Radd1"].Value;
                policyRow["Radd2"] = policySet.Fields["Radd2"].Value;
                policyRow["Radd3"] = policySet.Fields["Radd3"].Value;
                policyRow["Radd4"] = policySet.Fields["Radd4"].Value;
                policyRow["Rpin"] = policySet.Fields["Rpin"].Value;
                policyRow["Ctel"] = policySet.Fields["Ctel"].Value;
                policyRow["MobiNumb"] = policySet.Fields["MobiNumb"].Value;
                policyRow["DOBR"] = policySet.Fields["DOBR"].Value;
                policyRow["Desig"] = policySet.Fields["Desig"].Value;
                policyRow["HeadName"] = policySet.Fields["HeadName"].Value;
                policyRow["Nominee"] = policySet.Fields["Nominee"].Value;
                policyRow["Relation"] = policySet.Fields["Relation"].Value;
                policyRow["NomineeType"] = policySet.Fields["NomineeType"].Value;

                
                policyRow["AgenShorName"] = policySet.Fields["AgenShorName"].Value;
                policyRow["Insurer"] = policySet.Fields["Insurer"].Value;
                policyRow["ComDate"] = policySet.Fields["ComDate"].Value;
                policyRow["Relation"] = policySet.Fields["Relation"].Value;
                policyRow["Payment"] = policySet.Fields["Payment"].Value;
                // Status is assigned again here, from the StatusDesc field, so the description
                // overwrites the earlier Status value.
                policyRow["Status"] = policySet.Fields["StatusDesc"].Value;
                policyRow["CompletionDt"] = policySet.Fields["CompletionDt"].Value;
                policyRow["Rtel"] = policySet.Fields["Rtel"].Value;
                // The filter is reset for every policy. Each policy is therefore matched against
                // the whole branch recordset, not against what the previous filter left.
                if (isBranchDataReqd)
                {
                    // The policy number is converted to text, and each single quote is doubled so
                    // the filter literal stays well formed. For example, AB'1 becomes PoliNumb =
                    // 'AB''1'.
                    branchSet.Filter = "PoliNumb = '" + Convert.ToString(policySet.Fields["PolicyNo"].Value).Replace("'", "''") + "'";
                }

                // EOF right after the filter is applied means no branch row has this policy
                // number. The branch columns then stay DBNull.
                if (isBranchDataReqd && !branchSet.EOF)
                {
                    // MoveFirst moves to the first matching branch row. If several branch rows
                    // share the policy number, only the first one is copied.
                    branchSet.MoveFirst();
                    // BranShorName and BranFullName both take the same BranName field.
                    policyRow["BranShorName"] = branchSet.Fields["BranName"].Value;
                    policyRow["BranFullName"] = branchSet.Fields["BranName"].Value;
                    policyRow["BranAddr1"] = branchSet.Fields["Address1"].Value;
                    policyRow["BranAddr2"] = branchSet.Fields["Address2"].Value;
                    policyRow["BranAddr3"] = branchSet.Fields["Address3"].Value;
                    policyRow["BranAddr4"] = branchSet.Fields["Address4"].Value;
                    policyRow["BranTele"] = branchSet.Fields["TelNo"].Value;
                }

                // The policy row is added after the branch columns are set, so a match found above
                // is part of the stored row.
                policyTable.Rows.Add(policyRow);
                policySet.MoveNext();
            }
            
            // Clearing the filter returns the branch recordset to all of its rows for any later
            // reader, such as GetBranchTable.
            if (isBranchDataReqd)
            {
                branchSet.Filter = "";
            }

            return policyTable;
        }

        /// <summary>
        /// Defines the policy schema, which must include every name FillPolicyTable writes,
        /// including the branch columns.
        /// </summary>
        private void InitialisePolicyTable()
        {
            //Create new DataTable
            policyTable = new DataTable("PolicyData");

            //Declare DataColumns and add them to the DataTable
            policyTable.Columns.Add("PoliNumb", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Term", System.Type.GetType("System.String"));
            policyTable.Columns.Add("PremTerm", System.Type.GetType("System.String"));
            policyTable.Columns.Add("ExtraPrem", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Premium", System.Type.GetType("System.String"));
            policyTable.Columns.Add("FUPDate", System.Type.GetType("System.String"));
            policyTable.Columns.Add("PlanName", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Sum", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Basicpremium", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Status", System.Type.GetType("System.String"));
            policyTable.Columns.Add("GroupCode", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Fullname", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Radd1", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Radd2", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Radd3", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Radd4", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Rpin", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Ctel", System.Type.GetType("System.String"));
            policyTable.Columns.Add("MobiNumb", System.Type.GetType("System.String"));
            policyTable.Columns.Add("DOBR", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Desig", System.Type.GetType("System.String"));
            policyTable.Columns.Add("HeadName", System.Type.GetType("System.String"));
            // typeof(string) and System.Type.GetType("System.String") give the same column type,
            // so these columns behave like the ones above.
            policyTable.Columns.Add("Nominee", typeof(string));
            policyTable.Columns.Add("Relation", typeof(string));
            policyTable.Columns.Add("NomineeType", typeof(string));

            policyTable.Columns.Add("AgenShorName", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Insurer", System.Type.GetType("System.String"));
            policyTable.Columns.Add("ComDate", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Payment", System.Type.GetType("System.String"));
            policyTable.Columns.Add("CompletionDt", System.Type.GetType("System.String"));
            policyTable.Columns.Add("Rtel", System.Type.GetType("System.String"));

            // Only BranShorName, BranFullName, BranAddr1 to BranAddr4 and BranTele are filled, and
            // only when branch data is requested and a match exists.
            policyTable.Columns.Add("BranShorName", System.Type.GetType("System.String"));
            // HeadMembID, BranCity and BranEmailID are never assigned in FillPolicyTable, so they
            // are always DBNull.
            policyTable.Columns.Add("HeadMembID", typeof(string));
            policyTable.Columns.Add("BranFullName", typeof(string));
            policyTable.Columns.Add("BranAddr1", typeof(string));
            policyTable.Columns.Add("BranAddr2", typeof(string));
            policyTable.Columns.Add("BranAddr3", typeof(string));
            policyTable.Columns.Add("BranAddr4", typeof(string));
            policyTable.Columns.Add("BranCity", typeof(string));
            policyTable.Columns.Add("BranTele", typeof(string));
            policyTable.Columns.Add("BranEmailID", typeof(string));
        }




        /// <summary>
        /// This method returns rider data table
        /// </summary>
        /// <returns></returns>
        public DataTable GetRiderTable()
        {
            // Same build-or-keep pattern as the branch table. A null rider recordset returns the
            // previous riderTable.
            Recordset riderSet = objVmproWrap.RidersDetails;
            
            if (riderSet != null)
            {
                riderTable = null;
                InitialiseRiderTable();
                FillRiderTable(riderSet, riderTable);
            }
            
            return riderTable;
        }

        /// <summary>
        /// Copies each rider record into the string-typed rider schema and returns the table that
        /// was passed in.
        /// </summary>
        private DataTable FillRiderTable(Recordset riderSet, DataTable riderTable)
        {
            DataRow riderRow;
            
            if (!riderSet.BOF)
            {
                riderSet.MoveFirst();
            }
            
            // One row per rider record. A policy with several riders gives several rows that share
            // the same PoliNumb.
            for (int count = 0; count < riderSet.RecordCount; count++)
            {
                riderRow = riderTable.NewRow();
                // Each rider field name is read from the recordset under the same name it has in
                // the table.
                riderRow["PoliNumb"] = riderSet.Fields["PoliNumb"].Value;
                riderRow["RiderName"] = riderSet.Fields["RiderName"].Value;
                riderRow["ComDate"] = riderSet.Fields["ComDate"].Value;
                riderRow["RiderSum"] = riderSet.Fields["RiderSum"].Value;
                riderRow["RiderPrem"] = riderSet.Fields["RiderPrem"].Value;
                riderRow["RiderTerm"] = riderSet.Fields["RiderTerm"].Value;
                riderRow["RiderPremTerm"] = riderSet.Fields["RiderPremTerm"].Value;
                riderRow["ExpiryDate"] = riderSet.Fields["ExpiryDate"].Value;
                
                riderTable.Rows.Add(riderRow);
                riderSet.MoveNext();
            }
            
            return riderTable;
        }

        /// <summary>
        /// All rider columns are String, so dates and amounts arrive as text.
        /// </summary>
        private void InitialiseRiderTable()
        {
            //Create new DataTable
            riderTable = new DataTable("Riders");

            //Declare DataColumns and add them to the DataTable
            riderTable.Columns.Add("PoliNumb", System.Type.GetType("System.String"));
            riderTable.Columns.Add("RiderName", System.Type.GetType("System.String"));
            riderTable.Columns.Add("ComDate", System.Type.GetType("System.String"));
            riderTable.Columns.Add("RiderSum", System.Type.GetType("System.String"));
            riderTable.Columns.Add("RiderPrem", System.Type.GetType("System.String"));
            riderTable.Columns.Add("RiderTerm", System.Type.GetType("System.String"));
            riderTable.Columns.Add("RiderPremTerm", System.Type.GetType("System.String"));
            riderTable.Columns.Add("ExpiryDate", System.Type.GetType("System.String"));
        }

        /// <summary>
        /// This method returns Cash Flow data table
        /// </summary>
        /// <returns></returns>
        public DataTable GetCashFlowTable()
        {
            // A null cash flow recordset leaves cashFlowTable as it was.
            Recordset cashFlowSet = objVmproWrap.CashFlowDetails;
            
            if (cashFlowSet != null)
            {
                cashFlowTable = null;
                InitialiseCashFlowTable();
                FillCashFlowTable(cashFlowSet, cashFlowTable);
            }
            
            return cashFlowTable;
        }

        /// <summary>
        /// The column names here differ from some of the recordset field names. FillCashFlowTable
        /// does the mapping between them.
        /// </summary>
        private void InitialiseCashFlowTable()
        {
            //Create new DataTable
            cashFlowTable = new DataTable("CashFlowData");

            //Declare DataColumns and add them to the DataTable
            cashFlowTable.Columns.Add("policyno", System.Type.GetType("System.String"));
            cashFlowTable.Columns.Add("InflowDt", System.Type.GetType("System.String"));
            cashFlowTable.Columns.Add("GuarAmount", System.Type.GetType("System.String"));
            cashFlowTable.Columns.Add("NonGuarAmount", System.Type.GetType("System.String"));
            cashFlowTable.Columns.Add("Type", System.Type.GetType("System.String"));
            cashFlowTable.Columns.Add("CashFlowDesc", System.Type.GetType("System.String"));
            cashFlowTable.Columns.Add("Age", System.Type.GetType("System.String"));
        }

        /// <summary>
        /// Copies cash flow records and renames four fields on the way, as shown below.
        /// </summary>
        private DataTable FillCashFlowTable(Recordset cashFlowSet, DataTable cashFlowTable)
        {
            DataRow cashFlowRow;
            if (!cashFlowSet.BOF)
            {
                cashFlowSet.MoveFirst();
            }
            
            // If RecordCount is -1 or 0, the loop adds nothing and the returned table is empty but
            // has its schema.
            for (int count = 0; count < cashFlowSet.RecordCount; count++)
            {
                cashFlowRow = cashFlowTable.NewRow();
                cashFlowRow["policyno"] = cashFlowSet.Fields["policyno"].Value;
                cashFlowRow["InflowDt"] = cashFlowSet.Fields["InflowDt"].Value;
                // The recordset's Amount goes to GuarAmount and Bonus goes to NonGuarAmount. A
                // record with Amount 1000 and Bonus 250 therefore gives GuarAmount "1000" and
                // NonGuarAmount "250".
                cashFlowRow["GuarAmount"] = cashFlowSet.Fields["Amount"].Value;
                cashFlowRow["NonGuarAmount"] = cashFlowSet.Fields["Bonus"].Value;
                cashFlowRow["Type"] = cashFlowSet.Fields["RetuType"].Value;
                // The names cross over: RetuType fills the Type column, and the recordset's Type
                // field fills CashFlowDesc.
                cashFlowRow["CashFlowDesc"] = cashFlowSet.Fields["Type"].Value;
                cashFlowRow["Age"] = cashFlowSet.Fields["Age"].Value;

                cashFlowTable.Rows.Add(cashFlowRow);
                cashFlowSet.MoveNext();
            }
            
            return cashFlowTable;
        }

        /// <summary>
        /// Builds the annuity table in the same way as the other Get methods. A null recordset
        /// returns the previous annuityTable.
        /// </summary>
        public DataTable GetAnnuityTable()
        {
            // AnnuityDetails is read once per call, and the same recordset object is used both for
            // the null check and for filling the table.
            Recordset annuitySet = objVmproWrap.AnnuityDetails;
           
            if (annuitySet != null)
            {
                annuityTable = null;
                InitialiseAnnuityTable();
                FillAnnuityTable(annuitySet, annuityTable);
            }
            
            return annuityTable;
        }

        private void InitialiseAnnuityTable()
        {
            annuityTable = new DataTable("AnnuityData");

            annuityTable.Columns.Add("PoliNumb", System.Type.GetType("System.String"));
            // AnnuStartDate is typed DateTime, so the source value must convert to a date when it
            // is assigned, or the assignment throws.
            annuityTable.Columns.Add("AnnuStartDate", System.Type.GetType("System.DateTime"));
            annuityTable.Columns.Add("Annuity", System.Type.GetType("System.String"));
            annuityTable.Columns.Add("PurcPrice", System.Type.GetType("System.String"));
            annuityTable.Columns.Add("AnnuMode", System.Type.GetType("System.String"));
            annuityTable.Columns.Add("AnnuUptoDate", System.Type.GetType("System.DateTime"));
        }

        /// <summary>
        /// Copies the annuity records. It trims the mode text and always leaves AnnuUptoDate empty.
        /// </summary>
        private DataTable FillAnnuityTable(Recordset annuitySet, DataTable annuityTable)
        {
            DataRow annuityRow;
           
            if(!annuitySet.BOF)
            {
                annuitySet.MoveFirst();
            }
            
            for (int count = 0; count < annuitySet.RecordCount; count++)
            {
                annuityRow = annuityTable.NewRow();
                annuityRow["PoliNumb"] = annuitySet.Fields["PoliNumb"].Value;
                // This assignment needs a value convertible to DateTime or DBNull, because the
                // column is typed DateTime.
                annuityRow["AnnuStartDate"] = annuitySet.Fields["AnnuStartDate"].Value;
                annuityRow["Annuity"] = annuitySet.Fields["Annuity"].Value;
                annuityRow["PurcPrice"] = annuitySet.Fields["PurcPrice"].Value;
                // ToString turns a DBNull into an empty string, so AnnuMode is never DBNull. Trim
                // removes padding, so " Monthly " is stored as "Monthly".
                annuityRow["AnnuMode"] = annuitySet.Fields["AnnuMode"].Value.ToString().Trim();
                // AnnuUptoDate is set to DBNull for every row. Nothing in this file fills it.
                annuityRow["AnnuUptoDate"] = DBNull.Value;
                
                annuityTable.Rows.Add(annuityRow);
                annuitySet.MoveNext();
            }
            
            return annuityTable;
        }

        /// <summary>
        /// This method returns premium deposit data table
        /// </summary>
        /// <returns></returns>
        public DataTable GetPremiumDepositTable()
        {
            // Builds the premium deposit table in the same way as the other Get methods, keeping
            // the old table when the recordset is null.
            Recordset premiumDepositSet = objVmproWrap.PolicyPremDepoDetails;
            
            if (premiumDepositSet != null)
            {
                premDepositTable = null;
                InitialisePremDepositTable();
                FillPremDepositTable(premiumDepositSet, premDepositTable);
            }

            return premDepositTable;
        }

        /// <summary>
        /// The schema has eight columns, but FillPremDepositTable writes only seven of them.
        /// </summary>
        private void InitialisePremDepositTable()
        {
            premDepositTable = new DataTable("PremDepoData");

            premDepositTable.Columns.Add("PoliNumb", System.Type.GetType("System.String"));
            premDepositTable.Columns.Add("duedate", System.Type.GetType("System.String"));
            premDepositTable.Columns.Add("DateOfPay", System.Type.GetType("System.String"));
            premDepositTable.Columns.Add("NumbOfPrem", System.Type.GetType("System.String"));
            premDepositTable.Columns.Add("Premium", System.Type.GetType("System.String"));
            premDepositTable.Columns.Add("LateFee", System.Type.GetType("System.String"));
            premDepositTable.Columns.Add("TotaAmou", System.Type.GetType("System.String"));
            // Payment is declared here but never assigned, so it stays DBNull in every row.
            premDepositTable.Columns.Add("Payment", System.Type.GetType("System.String"));
        }

        /// <summary>
        /// Copies each deposit record field by field, using the same names in the recordset and in
        /// the table.
        /// </summary>
        private DataTable FillPremDepositTable(Recordset premiumDepositSet, DataTable premDepositTable)
        {
            DataRow premDepositRow;
            
            if (!premiumDepositSet.BOF)
            {
                premiumDepositSet.MoveFirst();
            }
            
            for (int count = 0; count < premiumDepositSet.RecordCount; count++)
            {
                premDepositRow = premDepositTable.NewRow();
                // All deposit columns are String, so amounts such as Premium and LateFee are
                // stored as text.
                premDepositRow["PoliNumb"] = premiumDepositSet.Fields["PoliNumb"].Value;
                premDepositRow["duedate"] = premiumDepositSet.Fields["duedate"].Value;
                premDepositRow["DateOfPay"] = premiumDepositSet.Fields["DateOfPay"].Value;
                premDepositRow["NumbOfPrem"] = premiumDepositSet.Fields["NumbOfPrem"].Value;
                premDepositRow["Premium"] = premiumDepositSet.Fields["Premium"].Value;
                premDepositRow["LateFee"] = premiumDepositSet.Fields["LateFee"].Value;
                premDepositRow["TotaAmou"] = premiumDepositSet.Fields["TotaAmou"].Value;
                
                premDepositTable.Rows.Add(premDepositRow);
                premiumDepositSet.MoveNext();
            }
            
            return premDepositTable;
        }

        /// <summary>
        /// This method returns ulip trans data table
        /// </summary>
        /// <returns></returns>
        public DataTable GetUlipTransTable()
        {
            // The ULIP transaction table comes from UnitFundTransDetails. A null value leaves
            // ulipTranTable unchanged.
            Recordset ulipTranSet = objVmproWrap.UnitFundTransDetails;
            
            if (ulipTranSet != null)
            {
                ulipTranTable = null;
                InitialiseUlipTranTable();
                FillUlipTranTable(ulipTranSet, ulipTranTable);
            }
            
            return ulipTranTable;
        }

        /// <summary>
        /// Unlike most tables in this file, this schema uses typed columns: DateTime, Int32 and
        /// Double.
        /// </summary>
        private void InitialiseUlipTranTable()
        {
            ulipTranTable = new DataTable("UlipTransData");

            // Because of these types, a source value that cannot convert to the column type makes
            // the row assignment throw.
            ulipTranTable.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
            ulipTranTable.Columns.Add("TranTypeID", System.Type.GetType("System.Int32"));
            ulipTranTable.Columns.Add("FundDesc", System.Type.GetType("System.String"));
            ulipTranTable.Columns.Add("NAV", System.Type.GetType("System.Double"));
            ulipTranTable.Columns.Add("NumbOfUnits", System.Type.GetType("System.Double"));
            ulipTranTable.Columns.Add("PolicyNo", System.Type.GetType("System.String"));
            ulipTranTable.Columns.Add("PlanName", System.Type.GetType("System.String"));
            ulipTranTable.Columns.Add("Remarks", System.Type.GetType("System.String"));
        }

        /// <summary>
        /// Copies the transaction records. The assignment order differs from the column order,
        /// which does not matter because each value is set by column name.
        /// </summary>
        private DataTable FillUlipTranTable(Recordset ulipTranSet, DataTable ulipTranTable)
        {
            DataRow ulipTranRow;
            
            if (!ulipTranSet.BOF)
            {
                ulipTranSet.MoveFirst();
            }

            for (int count = 0; count < ulipTranSet.RecordCount; count++)
            {
                ulipTranRow = ulipTranTable.NewRow();
                // PolicyNo is a String column here, while the fund ledger table types the same
                // name as Int64.
                ulipTranRow["PolicyNo"] = ulipTranSet.Fields["PolicyNo"].Value;
                ulipTranRow["PlanName"] = ulipTranSet.Fields["PlanName"].Value;
                // TranDate, NAV, NumbOfUnits and TranTypeID must be convertible to DateTime,
                // Double, Double and Int32, or be DBNull.
                ulipTranRow["TranDate"] = ulipTranSet.Fields["TranDate"].Value;
                ulipTranRow["FundDesc"] = ulipTranSet.Fields["FundDesc"].Value;
                ulipTranRow["NAV"] = ulipTranSet.Fields["NAV"].Value;
                ulipTranRow["NumbOfUnits"] = ulipTranSet.Fields["NumbOfUnits"].Value;
                ulipTranRow["TranTypeID"] = ulipTranSet.Fields["TranTypeID"].Value;
                ulipTranRow["Remarks"] = ulipTranSet.Fields["Remarks"].Value;
                
                ulipTranTable.Rows.Add(ulipTranRow);
                ulipTranSet.MoveNext();
            }
            
            return ulipTranTable;
        }

        /// <summary>
        /// This method returns unique fund id data table
        /// </summary>
        /// <returns></returns>
        public DataTable GetUniqueFundID()
        {
            // A null UniqueFundIDData recordset returns the previous uniqueFundIdTable.
            Recordset uniqueFundIDSet = objVmproWrap.UniqueFundIDData;

            if (uniqueFundIDSet != null)
            {
                uniqueFundIdTable = null;
                InitialiseUniqueFundIDTable();
                FillUniqueFundIDTable(uniqueFundIDSet, uniqueFundIdTable);
            }

            return uniqueFundIdTable;

        }

        /// <summary>
        /// The schema has a single Int32 column, FundID.
        /// </summary>
        private void InitialiseUniqueFundIDTable()
        {
            uniqueFundIdTable = new DataTable("UniqueFundIDData");

            // FundID values must convert to Int32. For example, a value of 12 is stored as 12, and
            // a non-numeric value makes the assignment throw.
            uniqueFundIdTable.Columns.Add("FundID", System.Type.GetType("System.Int32"));
        }

        /// <summary>
        /// Copies the fund IDs in recordset order. Nothing here removes duplicates, so the table
        /// holds whatever the recordset holds.
        /// </summary>
        private DataTable FillUniqueFundIDTable(Recordset uniqueFundIDSet, DataTable uniqueFundIdTable)
        {
            DataRow uniqueFundIdRow;
            
            if (!uniqueFundIDSet.BOF)
            {
                uniqueFundIDSet.MoveFirst();
            }
            
            // The number of rows added equals RecordCount, and no rows are added when it is -1 or
            // 0.
            for (int count = 0; count < uniqueFundIDSet.RecordCount; count++)
            {
                uniqueFundIdRow = uniqueFundIdTable.NewRow();
                // Only FundID is read, so any other fields in the recordset are ignored.
                uniqueFundIdRow["FundID"] = uniqueFundIDSet.Fields["FundID"].Value;
                
                uniqueFundIdTable.Rows.Add(uniqueFundIdRow);
                uniqueFundIDSet.MoveNext();
            }
            
            return uniqueFundIdTable;
        }

        /// <summary>
        /// This method returns fund ledger data table
        /// </summary>
        /// <returns></returns>
        public DataTable GetFundLedgerTable()
        {
            // The fund ledger comes from UnitLinkDetails, and a null value returns the previous
            // fundLedgerTable.
            Recordset fundLedgerSet = objVmproWrap.UnitLinkDetails;
            
            if (fundLedgerSet != null)
            {
                fundLedgerTable = null;
                InitialiseFundLedgerTable();
                FillFundLedgerTable(fundLedgerSet, fundLedgerTable);
            }

            return fundLedgerTable;
        }

        /// <summary>
        /// The ledger schema mixes String, Int32, Int64, DateTime and Double columns, so each
        /// assigned value has to fit its column type.
        /// </summary>
        private void InitialiseFundLedgerTable()
        {
            fundLedgerTable = new DataTable("REFundLedgerTable");

            // PolicyNo is typed Int64 here but String in the other tables. The source values must
            // be numeric.
            fundLedgerTable.Columns.Add("PolicyNo", System.Type.GetType("System.Int64"));
            fundLedgerTable.Columns.Add("FamilyCode", System.Type.GetType("System.String"));
            fundLedgerTable.Columns.Add("HeadName", System.Type.GetType("System.String"));
            fundLedgerTable.Columns.Add("Fullname", System.Type.GetType("System.String"));
            fundLedgerTable.Columns.Add("ComDate", System.Type.GetType("System.DateTime"));
            fundLedgerTable.Columns.Add("Plan", System.Type.GetType("System.Int32"));
            fundLedgerTable.Columns.Add("PlanName", System.Type.GetType("System.String"));
            fundLedgerTable.Columns.Add("FundID", System.Type.GetType("System.Int32"));
            fundLedgerTable.Columns.Add("FundDesc", System.Type.GetType("System.String"));
            fundLedgerTable.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
            fundLedgerTable.Columns.Add("TranTypeID", System.Type.GetType("System.Int32"));
            fundLedgerTable.Columns.Add("NAV", System.Type.GetType("System.Double"));
            fundLedgerTable.Columns.Add("NumbOfUnits", System.Type.GetType("System.Double"));
            // StatDate is declared but never filled by FillFundLedgerTable, so it stays DBNull.
            fundLedgerTable.Columns.Add("StatDate", System.Type.GetType("System.DateTime"));
            fundLedgerTable.Columns.Add("UnitClosBala", System.Type.GetType("System.Double"));
        }

        /// <summary>
        /// Copies every ledger record field by field into the typed schema and returns the table
        /// that was passed in.
        /// </summary>
        private DataTable FillFundLedgerTable(Recordset fundLedgerSet, DataTable fundLedgerTable)
        {
            DataRow fundLedgerRow;
            
            if (!fundLedgerSet.BOF)
            {
                fundLedgerSet.MoveFirst();
            }

            for (int count = 0; count < fundLedgerSet.RecordCount; count++)
            {
                fundLedgerRow = fundLedgerTable.NewRow();
                // The column is typed Int64, so a PolicyNo that is not numeric makes this
                // assignment throw.
                fundLedgerRow["PolicyNo"] = fundLedgerSet.Fields["PolicyNo"].Value;
                fundLedgerRow["FamilyCode"] = fundLedgerSet.Fields["FamilyCode"].Value;
                fundLedgerRow["HeadName"] = fundLedgerSet.Fields["HeadName"].Value;
                fundLedgerRow["Fullname"] = fundLedgerSet.Fields["Fullname"].Value;
                fundLedgerRow["ComDate"] = fundLedgerSet.Fields["ComDate"].Value;
                fundLedgerRow["Plan"] = fundLedgerSet.Fields["Plan"].Value;
                fundLedgerRow["PlanName"] = fundLedgerSet.Fields["PlanName"].Value;
                fundLedgerRow["FundID"] = fundLedgerSet.Fields["FundID"].Value;
                fundLedgerRow["FundDesc"] = fundLedgerSet.Fields["FundDesc"].Value;
                fundLedgerRow["TranDate"] = fundLedgerSet.Fields["TranDate"].Value;
                fundLedgerRow["TranTypeID"] = fundLedgerSet.Fields["TranTypeID"].Value;
                fundLedgerRow["NAV"] = fundLedgerSet.Fields["NAV"].Value;
                fundLedgerRow["NumbOfUnits"] = fundLedgerSet.Fields["NumbOfUnits"].Value;
                // UnitClosBala is the last field copied. StatDate is skipped, which leaves that
                // column empty in every row.
                fundLedgerRow["UnitClosBala"] = fundLedgerSet.Fields["UnitClosBala"].Value;
                
                fundLedgerTable.Rows.Add(fundLedgerRow);
                fundLedgerSet.MoveNext();
            }

            return fundLedgerTable;
        }
        #endregion
    }
}
