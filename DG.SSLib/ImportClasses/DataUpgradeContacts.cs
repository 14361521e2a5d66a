/*
 * Sheet importers for contacts: one creates CMContacts under customers, one refreshes existing
 * contacts, and several point a contact-ID column of equipment, contracts or customers at a
 * customer's contact found by name. Each constructor only declares its sheet, its required columns
 * and its lookups. ContactAssignment splits the work in two. ValidateRow resolves the contact and
 * leaves its ID in row.Fields. ImportRow then reads that ID, so it relies on ValidateRow having
 * run on the same row first.
 */
using DG.DB;

namespace DG.SSLib.ImportClasses
{
    // The 5.5 contact upgrade: contacts become records of their own (CMContacts, under a customer) and equipment,
    // contracts, meter reading and shipping refer to them by ID instead of holding names.

    /// <summary>"Migrate Contacts": makes the contacts (Customer, Contact, Phone, Fax, Email) the customers lack.</summary>
    public class DataUpgradeHelper_MigrateContacts : SheetImportExportBase
    {
        public DataUpgradeHelper_MigrateContacts() : base("Migrate Contacts")
        {
            Required.Add("Contact");
            // Turns the sheet's customer number into the CustomerID under which the contact is
            // made or looked up.
            AddLookup("Customer", "CustomerID", "ARCustomers", "CustomerNumber");
            MapTable("CMContacts", "CustomerID", "Contact");
        }
    }

    /// <summary>"Update Contacts": changes the phone, fax and e-mail of existing contacts.</summary>
    public class DataUpgradeHelper_UpdateContacts : DataUpgradeHelper_MigrateContacts
    {
        /// <summary>
        /// Inherits the Migrate Contacts lookups and table mapping and changes only the sheet name,
        /// so the same columns now update contacts instead of adding them.
        /// </summary>
        public DataUpgradeHelper_UpdateContacts()
        {
            SheetName = "Update Contacts";
        }

        protected override string ValidateRow(SheetRow row)
        {
            // Rows naming a contact the customer lacks are refused, so this sheet never creates
            // contacts.
            return ContactAssignment.FindContact((int)row.Fields["CustomerID"], row.Text("Contact")) == 0
                ? "Contact \"" + row.Text("Contact") + "\" does not exist for this customer." : null;
        }
    }

    /// <summary>
    /// A record (by its code) is given a contact of its customer (by name): sOwnerTable.sContactIDColumn is set. The
    /// customer is the record's own CustomerID, or the record itself for customers.
    /// </summary>
    public abstract class ContactAssignment : SheetImportExportBase
    {
        private readonly string _sTable, _sIDColumn, _sContactIDColumn;

        protected ContactAssignment(string sSheetName, string sCodeSheetColumn, string sTable, string sCodeColumn, string sIDColumn, string sContactIDColumn)
            : base(sSheetName)
        {
            _sTable = sTable;
            _sIDColumn = sIDColumn;
            _sContactIDColumn = sContactIDColumn;
            Required.Add("Contact");
            // Resolves the record's code on the sheet into Fields["OwnerID"], the value of
            // sIDColumn in sTable.
            AddLookup(sCodeSheetColumn, "OwnerID", sTable, sCodeColumn, true, sIDColumn);
        }

        internal static int FindContact(int iCustomerID, string sContact)
        {
            // MIN picks the lowest ID when a customer has two contacts with the same name; 0 means
            // none.
            SQLString sql = new SQLString("SELECT MIN(ContactID) FROM CMContacts WHERE CustomerID = [@Cust] AND Contact = [@Contact]");
            sql.addInt("Cust", iCustomerID);
            sql.addString("Contact", sContact);
            return Connection.GetSingleDBValueInt(sql);
        }

        protected override string ValidateRow(SheetRow row)
        {
            // Finds the customer whose contacts are searched. For ARCustomers it selects the
            // record's own ID back (the shipping and customer sheets); for other tables it selects
            // their CustomerID column, so an equipment's contact must belong to that equipment's
            // customer.
            SQLString sql = new SQLString("SELECT " + (_sTable == "ARCustomers" ? _sIDColumn : "CustomerID") + " FROM " + _sTable + " WHERE " + _sIDColumn + " = [@ID]");
            sql.addInt("ID", (int)row.Fields["OwnerID"]);
            int iContactID = FindContact(Connection.GetSingleDBValueInt(sql), row.Text("Contact"));
            if (iContactID == 0) return "Contact \"" + row.Text("Contact") + "\" does not exist for the customer.";
            // ImportRow reads this ID back from the row.
            row.Fields["ContactID"] = iContactID;
            return null;
        }

        protected override void ImportRow(SheetRow row)
        {
            // Table and column names come only from the subclasses' constructor arguments; the
            // values go in as parameters.
            SQLString sql = new SQLString("UPDATE " + _sTable + " SET " + _sContactIDColumn + " = [@Contact] WHERE " + _sIDColumn + " = [@ID]");
            sql.addInt("Contact", (int)row.Fields["ContactID"]);
            sql.addInt("ID", (int)row.Fields["OwnerID"]);
            Connection.ExecuteSQLString(sql);
        }
    }

    public class DataUpgradeHelper_SCEquipmentContacts : ContactAssignment
    {
        public DataUpgradeHelper_SCEquipmentContacts() : base("Equipment Contacts", "EquipmentNumber", "SCEquipments", "EquipmentNumber", "EquipmentID", "ContactID") { }
    }

    public class DataUpgradeHelper_SCContractContacts : ContactAssignment
    {
        public DataUpgradeHelper_SCContractContacts() : base("Contract Contacts", "Contract", "SCContracts", "ContractNumber", "ContractID", "ContactID") { }
    }

    public class DataUpgradeHelper_MeterReadingsContact : ContactAssignment
    {
        /// <summary>
        /// Same sheet column and table as the equipment contact sheet, but it sets MeterContactID.
        /// </summary>
        public DataUpgradeHelper_MeterReadingsContact() : base("Meter Reading Contacts", "EquipmentNumber", "SCEquipments", "EquipmentNumber", "EquipmentID", "MeterContactID") { }
    }

    public class DataUpgradeHelper_ShippingContact : ContactAssignment
    {
        public DataUpgradeHelper_ShippingContact() : base("Shipping Contacts", "Customer", "ARCustomers", "CustomerNumber", "CustomerID", "ShippingContactID") { }
    }

    public class DataUpgradeHelper_CustomerContacts : ContactAssignment
    {
        public DataUpgradeHelper_CustomerContacts() : base("Customer Contacts", "Customer", "ARCustomers", "CustomerNumber", "CustomerID", "ContactID") { }
    }
}
