// Stand-in for the FAX_*_ENUM types of the Windows Fax Service COM library (values as in fxscomex).
namespace FAXCOMEXLib
{
    public enum FAX_PRIORITY_TYPE_ENUM { fptLOW = 0, fptNORMAL = 1, fptHIGH = 2 }
    public enum FAX_COVERPAGE_TYPE_ENUM { fcptNONE = 0, fcptLOCAL = 1, fcptSERVER = 2 }
    public enum FAX_RECEIPT_TYPE_ENUM { frtNONE = 0, frtMAIL = 1, frtMSGBOX = 4 }
    public enum FAX_SCHEDULE_TYPE_ENUM { fstNOW = 0, fstSPECIFIC_TIME = 1, fstDISCOUNT_PERIOD = 2 }
}
