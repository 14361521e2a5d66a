using System;

namespace DG.Utils
{
    /// <summary>
    /// Constants and enums shared by the whole program. Enums list every spelling used in the code;
    /// spellings of one meaning share its value.
    /// </summary>
    public static class Consts
    {
        /// <summary>The index of nothing (no list item, no position found).</summary>
        public const int INDEX_INVALID = -1;

        /// <summary>What a number field holds when the next number of its counter is to be taken on save.</summary>
        public const string NEXT_REG_COUNTER_KEY = "(Next)";

        /// <summary>The earliest date SQL Server's datetime holds.</summary>
        public static readonly DateTime SQLSERVER_MIN_DATE = new DateTime(1753, 1, 1);

        /// <summary>The date range reports use for "all dates".</summary>
        public static readonly DateTime REPORT_MIN_DATE = new DateTime(1900, 1, 1);
        public static readonly DateTime REPORT_MAX_DATE = new DateTime(9999, 12, 31);

        /// <summary>
        /// Whether sValue asks for the next number of a counter ("(Next)", in any case, blanks around ignored).
        /// </summary>
        public static bool IsNextRegCounterKey(string sValue)
        {
            return sValue != null && string.Equals(sValue.Trim(), NEXT_REG_COUNTER_KEY, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// How an entity form was opened.
        /// </summary>
        public enum DialogOpenMode
        {
            None = 0, COMODE_NA = 0, COMODE_NONE = 0, coIdle = 0, dlgModeNone = 0, eNoMode = 0, eUnknown = 0, enmNull = 0,

            Add = 1, New = 1, DataAdd = 1, NewRecord = 1, InsertMode = 1, AddNewValueFor = 1, FORM_OPENMODE_NEW = 1,
            OPEN_NEW_MODAL = 1, OpenNew = 1, coAddNew = 1, dgOpenNew = 1, dlgModeInsert = 1, doNew = 1, eAdd = 1,
            eInsert = 1, enmInsert = 1, enmModeAdd = 1,

            Edit = 2, DataEdit = 2, EditRecord = 2, Update = 2, UpdateMode = 2, FORM_OPENMODE_EDIT = 2, OPEN_EDIT_MODAL = 2,
            OpenEdit = 2, coEdit = 2, dlgModeUpdate = 2, doEdit = 2, eEdit = 2, eUpdate = 2, enmUpdate = 2,
            enmModeEdit = 2, RuleActionEdit = 2,

            View = 3, Read = 3, ViewOnly = 3, Browse = 3, WorkReadOnly = 3, FORM_OPENMODE_VIEW = 3, OPEN_PREVIEW = 3,
            coView = 3, dgOpenView = 3, doReadOnly = 3, enmModeView = 3,

            CopyMode = 4, EDIT_COPY = 4, FORM_OPENMODE_COPY = 4, OpenAsCopy = 4, dlgModeCopy = 4, doCopy = 4, eCopy = 4,
            eCopyAdd = 4, enmCopy = 4, enmModeCopy = 4,

            OPEN_DELETE_MODAL = 5, coDelete = 5, doDelete = 5,

            /// <summary>Shown read-only first; the user may switch to editing.</summary>
            OpenViewThenEdit = 6, ViewEditOnly = 6,

            /// <summary>Opened to search (a filter dialog).</summary>
            DIALOG_SEARCH = 7,

            /// <summary>Adding a record picked from a search.</summary>
            eAddFromSearch = 8,

            /// <summary>A form kept open and loaded again with another record.</summary>
            FORM_OPENMODE_REUSE = 9,

            /// <summary>Save the record and close the form.</summary>
            SaveAndClose = 10,

            /// <summary>Editing several records at once.</summary>
            enmModeMultiEdit = 11,
        }

        /// <summary>
        /// What must be selected in a list for a toolbar button (form capability) to be enabled.
        /// </summary>
        public enum ToolbarButtonReqs
        {
            Nothing = 0, None = 0, tbbReqNone = 0,
            EntitySelected = 1, tbrMustHaveSelection = 1,
            OnlyOneEntitySelected = 2,
            TwoOrMore = 3,
        }

        /// <summary>
        /// Export formats of reports (numbered as the report engine numbers its export formats).
        /// </summary>
        public enum ReportExportFormatType
        {
            NoFormat = 0,
            CrystalReport = 1,
            CrystalRTFFormat = 2,
            CrystalWordFormat = 3,
            CrystalXLSFormat = 4, Excel = 4,
            CrystalPortableDocFormat = 5, PDF = 5,
            CrystalHTML32Format = 6,
            CrystalHTML40Format = 7, CrystalHTML = 7,
            PlainTextP = 9,
        }

        /// <summary>
        /// Export formats as stored with documents (same numbers as ReportExportFormatType).
        /// </summary>
        public enum CrystalExportFormatType
        {
            Excel = ReportExportFormatType.Excel,
            PDF = ReportExportFormatType.PDF,
        }

        /// <summary>Capability bits a form factory reports for a form (see CoOtherFormCaps.AssignFormCapsByMask).</summary>
        public enum FormCapMask
        {
            mscFormNew = 1, mscFormEdit = 2, mscFormDelete = 4, mscFormCopy = 8, mscFormPrint = 16, mscFormView = 32,
            mscFormMerge = 64, mscFormEmail = 128, mscFormOther = 256, mscFormNotes = 512, mscFormQueue = 1024,
            mscFormOtherFormCaps = 2048, mscFormAttachments = 4096,
        }

        /// <summary>Which consumption taxes the company reports (registry eAddIns "ConsumptionTaxType").</summary>
        public enum TaxConsumptionTypes
        {
            NoConsumptionTax = 0, SalesTax = 1, VAT = 2, Both = 3,
        }

        /// <summary>Check groups of lookup menu items: the filters share one group, so one at a time is checked.</summary>
        public enum AddMenuItemMaskEnum
        {
            mnuInstanceOnly = 0,
            mnuFilter = 9998,
        }
    }
}
