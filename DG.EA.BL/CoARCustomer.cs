using DG.DB;

namespace DG.EA.BL
{
    /// <summary>A customer or one of its locations (ARCustomers; a location's LocationID is its parent customer).</summary>
    public class CoARCustomer
    {
        public int CustomerID = DG.DB.Utils.Basic.IDNull;
        public string CustomerNumber = "";
        public string CustomerName = "";
        /// <summary>The parent customer of a location (IDNull for a customer).</summary>
        public int LocationID = DG.DB.Utils.Basic.IDNull;
        public int BranchID = DG.DB.Utils.Basic.IDNull;
        public int TaxCodeID = DG.DB.Utils.Basic.IDNull;
        /// <summary>The address and the defaults new documents of the customer take (SIF import).</summary>
        public string Attn = "";
        public string Address = "";
        public string City = "";
        public string State = "";
        public string Zip = "";
        public string Country = "";
        public bool Taxable;
        public int TermID = DG.DB.Utils.Basic.IDNull;

        /// <summary>Reads the customer from rs, or, when rs is null, from ARCustomers by iCustomerID.</summary>
        public void Load(Results rs, int iCustomerID)
        {
            Results rsOwn = null;
            try
            {
                if (rs == null)
                {
                    SQLString sql = new SQLString("SELECT CustomerID, CustomerNumber, CustomerName, LocationID, BranchID, TaxCodeID, Attn, Address, City, State, Zip, Country, Taxable, TermID FROM ARCustomers WHERE CustomerID = [@ID]");
                    sql.addInt("@ID", iCustomerID);
                    if (!Connection.GetResults(sql, out rsOwn) || !rsOwn.HasMoreRecords())
                        throw new DG.Exceptions.GeneralException("Customer " + iCustomerID + " does not exist.");
                    rs = rsOwn;
                }
                CustomerID = rs.FieldValueInt("CustomerID");
                CustomerNumber = rs.NZFieldValueString("CustomerNumber");
                CustomerName = rs.NZFieldValueString("CustomerName");
                LocationID = rs.NZFieldValueInt("LocationID");
                BranchID = rs.NZFieldValueInt("BranchID");
                TaxCodeID = rs.NZFieldValueInt("TaxCodeID");
                if (rsOwn != null)
                {
                    Attn = rs.NZFieldValueString("Attn");
                    Address = rs.NZFieldValueString("Address");
                    City = rs.NZFieldValueString("City");
                    State = rs.NZFieldValueString("State");
                    Zip = rs.NZFieldValueString("Zip");
                    Country = rs.NZFieldValueString("Country");
                    Taxable = rs.NZFieldValueBool("Taxable");
                    TermID = rs.NZFieldValueInt("TermID");
                }
            }
            finally { Connection.CloseResults(rsOwn); }
        }

        /// <summary>"Number - Name" of the customer, "---" when there is none.</summary>
        public string GetCodeAndDescription(int iCustomerID)
        {
            SQLString sql = new SQLString("SELECT CONCAT(COALESCE(CustomerNumber, ''), ' - ', COALESCE(CustomerName, '')) FROM ARCustomers WHERE CustomerID = [@ID]");
            sql.addInt("@ID", iCustomerID);
            string s = Connection.GetSingleDBValueString(sql);
            return s.Length == 0 ? "---" : s;
        }
    }
}
