namespace VendorConnectorImportAddin {
    /// <summary>What 006's MainForm finds in this *Addin.dll: it lists the import screen by name and opens it.</summary>
    public class VendorConnectorImportAddinFactory : solvoFen.IAddinFactory {
        public string Name { get { return "VendorConnectorImport"; } }

        public solvoFen.IAddin CreateAddin(int sourceRecordId, string[] args) {
            return new frmVendorConnectorImportMain();
        }
    }
}
