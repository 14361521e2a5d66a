namespace VendorConnectorImportAddin {
    /// <summary>
    /// The screen asks Strings.ControlStringGet for a control's text as Ops.enmAutoLocalize.enmText. DG.Resources.Ops is
    /// an enum (no nested types), so the name is given here, within this add-in's namespace, as the plain-text operation.
    /// </summary>
    static class Ops {
        public static class enmAutoLocalize {
            public const DG.Resources.Ops enmText = DG.Resources.Ops.Text;
        }
    }
}
