using DG.DB;

namespace DG.EA.BL
{
    public static class CoDBUtilities
    {
        private static readonly CoClientRegistry s_registry = new CoClientRegistry();
        /// <summary>The company's settings and caches.</summary>
        public static CoClientRegistry ClientRegistry { get { return s_registry; } }

        /// <summary>Adds a note to a document: a row in the document's notes table (sDocument + "Notes", e.g. POReceiptNotes) under its key.</summary>
        public static void CreateEventNote(string sDocument, string sKeyField, int iID, string sNote)
        {
            SQLString sql = new SQLString("INSERT INTO " + sDocument + "Notes (" + sKeyField + ", Note, CreatorID, UpdatorID, LastUpdate) VALUES ([@ID], [@Note], [@User], [@User], NOW())");
            sql.addInt("ID", iID);
            sql.addString("Note", sNote);
            sql.addString("User", DG.Environment.Common.AppUserName);
            Connection.Execute(sql);
        }
    }
}
