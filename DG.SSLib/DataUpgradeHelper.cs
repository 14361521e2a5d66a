/*
 * Supplies the SQL that Common.Export runs and writes out for each contact upgrade sheet, chosen
 * by the exact spelling of the sheet name. Each query reads contacts either as text held on
 * equipment (DecisionMaker) or through a ContactID link into CMContacts.
 */
namespace DG.SSLib
{
    /// <summary>The export of a contact upgrade sheet: what is to be migrated or assigned, laid out as the sheet imports it.</summary>
    public class DataUpgradeHelper : ISheetExport
    {
        public DataUpgradeHelper(string sSheetName)
        {
            // A null name is stored as empty, so SheetName is never null and the exception message
            // then shows empty quotes.
            SheetName = sSheetName ?? string.Empty;
        }

        public string SheetName { get; private set; }

        public string GetExportQuery()
        {
            switch (SheetName)
            {
                case "Migrate Contacts":
                    // The contact names equipment still holds as text, that are no contact of the customer yet.
                    return "SELECT DISTINCT c.CustomerNumber AS Customer, e.DecisionMaker AS Contact, e.DecisionMakerPhone AS Phone FROM SCEquipments e " +
                           "JOIN ARCustomers c ON c.CustomerID = e.CustomerID WHERE e.DecisionMaker <> '' AND NOT EXISTS " +
                           "(SELECT 1 FROM CMContacts k WHERE k.CustomerID = e.CustomerID AND k.Contact = e.DecisionMaker) ORDER BY c.CustomerNumber";
                case "Equipment Contacts":
                    // COALESCE prefers the linked contact's name and falls back to the
                    // DecisionMaker text, so equipment reached by either route shows one name.
                    return "SELECT e.EquipmentNumber, COALESCE(k.Contact, e.DecisionMaker) AS Contact FROM SCEquipments e " +
                           "LEFT JOIN CMContacts k ON k.ContactID = e.ContactID WHERE e.ContactID IS NOT NULL OR e.DecisionMaker <> '' ORDER BY e.EquipmentNumber";
                case "Contract Contacts":
                    // The LEFT JOIN keeps every contract, and one with no linked contact gets a
                    // null Contact cell; the next two queries work the same way.
                    return "SELECT s.ContractNumber AS Contract, k.Contact FROM SCContracts s LEFT JOIN CMContacts k ON k.ContactID = s.ContactID ORDER BY s.ContractNumber";
                case "Meter Reading Contacts":
                    return "SELECT e.EquipmentNumber, k.Contact FROM SCEquipments e LEFT JOIN CMContacts k ON k.ContactID = e.MeterContactID ORDER BY e.EquipmentNumber";
                case "Shipping Contacts":
                    return "SELECT c.CustomerNumber AS Customer, k.Contact FROM ARCustomers c LEFT JOIN CMContacts k ON k.ContactID = c.ShippingContactID ORDER BY c.CustomerNumber";
                case "Customer Contacts":
                    return "SELECT c.CustomerNumber AS Customer, k.Contact FROM ARCustomers c LEFT JOIN CMContacts k ON k.ContactID = c.ContactID ORDER BY c.CustomerNumber";
                case "Update Contacts":
                    // The inner join lists only contacts tied to a customer, sorted by customer
                    // and then by contact.
                    return "SELECT c.CustomerNumber AS Customer, k.Contact, k.Phone, k.Fax, k.Email FROM CMContacts k JOIN ARCustomers c ON c.CustomerID = k.CustomerID ORDER BY c.CustomerNumber, k.Contact";
            }
            throw new DG.Exceptions.InformationalException("The sheet \"" + SheetName + "\" cannot be exported.");
        }
    }
}
