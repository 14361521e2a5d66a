// Stand-in for the Crystal Reports for .NET runtime: the enums of CrystalDecisions.Shared that RPF uses.
namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        NoFormat = 0,
        CrystalReport = 1,
        RichText = 2,
        WordForWindows = 3,
        Excel = 4,
        PortableDocFormat = 5,
        HTML32 = 6,
        HTML40 = 7,
        ExcelRecord = 8,
        Text = 9,
        CharacterSeparatedValues = 10,
        TabSeperatedText = 11,
        EditableRTF = 12
    }

    public enum ParameterValueKind
    {
        NumberParameter = 0,
        CurrencyParameter = 1,
        BooleanParameter = 2,
        DateParameter = 3,
        StringParameter = 4,
        DateTimeParameter = 5,
        TimeParameter = 6
    }

    /// <summary>One parameter a report declares, with the value last given to it.</summary>
    public class ParameterField
    {
        public string Name = string.Empty;
        public ParameterValueKind ParameterValueType;
        public object CurrentValue;
    }
}

namespace CrystalDecisions.CrystalReports.ViewerObjectModel
{
    internal static class NamespaceMarker { }
}
