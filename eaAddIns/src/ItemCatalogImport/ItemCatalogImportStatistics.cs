/*
 * Collects counters and warning text during an item catalog import and formats them into a
 * fixed-width text report. Totals are assigned through write-only properties, while per-event
 * counts grow through the Increment methods, and warnings are appended a line at a time. The start
 * time is taken in the constructor and MarkAsCompleted records the end; ExportReport writes
 * Report's text to a timestamped file in a given folder.
 */
namespace eaAddIns.ItemCatalogImport
{
    #region Using

    using System;
    using System.Text;
    using System.IO;

    #endregion

    /// <summary>
    /// Item catalog import statistics summary.
    /// </summary>
    internal class ItemCatalogImportStatistics
    {
        #region Fields

        /// <summary>
        /// Column width used by IntegerToText; the report's header labels are spaced to line up
        /// with seven-character right-aligned numbers.
        /// </summary>
        private const int	_numberWidth = 7;

        private int			_itemRecordCount;
        private int			_xrefRecordCount;

        private int			_pricePlanRecordCount;
        private int			_UOMCount;
        private int			_UOMAddedCount;

        private int			_deactivationActionCount;
        private int			_deactivationDoneCount;

        private int			_addOrUpdateCount;
        private int			_itemsAddedCount;
        private int			_itemsUpdatedCount;

        private int			_pricingLevelCount;

        private int			_itemPriceAddedCount;
        private int			_itemPriceDropCount;
        private int			_itemPriceUpdateCount;

        /// <summary>
        /// _initiated is set when the object is created; _completed keeps the DateTime default
        /// until MarkAsCompleted, so calling Report before it passes that default to ElapsedTime.
        /// </summary>
        private DateTime	_initiated;
        private DateTime	_completed;

        /// <summary>
        /// Accumulates every text given to ExceptionOrWarning, one per line; Report prints that
        /// section only when this is non-empty.
        /// </summary>
        private StringBuilder _exceptions;

        #endregion

        /// <summary>
        /// Counters not assigned here also start at zero as int defaults.
        /// </summary>
        public ItemCatalogImportStatistics()
        {
            _itemRecordCount = 0;
            _xrefRecordCount = 0;

            _pricePlanRecordCount = 0;
            _UOMCount = 0;
            _UOMAddedCount = 0;

            _exceptions = new StringBuilder();

            _initiated = DateTime.Now;
        }

        /// <summary>
        /// Totals known up front are assigned, not counted; each set replaces the previous value.
        /// </summary>
        public int UnitOfMeasureCount
        {
            set { _UOMCount = value; }
        }

        public int DeactivationActionCount
        {
            set { _deactivationActionCount = value; }
        }

        public int ActiveItemCount
        {
            set { _addOrUpdateCount = value; }
        }

        /// <summary>
        /// Write-only: each assignment appends the text plus a newline instead of replacing, so
        /// assigning twice keeps both messages.
        /// </summary>
        public string ExceptionOrWarning
        {
            set
            {
                _exceptions.Append(value);
                _exceptions.Append(Environment.NewLine);
            }
        }

        public void IncrementItemRecordCount()
        {
            _itemRecordCount++;
        }

        public void IncrementXrefRecordCount()
        {
            _xrefRecordCount++;
        }

        public void IncrementPricePlanRecordCount()
        {
            _pricePlanRecordCount++;
        }

        public void IncrementUOMAddedCount()
        {
            _UOMAddedCount++;
        }

        public void IncrementDeactivationsCount()
        {
            _deactivationDoneCount++;
        }

        public void IncrementItemAddedCount()
        {
            _itemsAddedCount++;
        }

        public void IncrementItemUpdatedCount()
        {
            _itemsUpdatedCount++;
        }

        public void IncrementPricingLevelCount()
        {
            _pricingLevelCount++;
        }

        public void IncrementItemPriceAddedCount()
        {
            _itemPriceAddedCount++;
        }

        public void IncrementItemPriceRemovedCount()
        {
            _itemPriceDropCount++;
        }

        public void IncrementItemPriceUpdateCount()
        {
            _itemPriceUpdateCount++;
        }

        public void MarkAsCompleted()
        {
            _completed = DateTime.Now;
        }

        /// <summary>
        /// Adds a backslash only if missing, so C:\ stays C:\ and C:\Reports becomes C:\Reports\,
        /// then appends ItemImportStatistics_ with the current day, month, year, hour and minute.
        /// Two exports in the same minute target the same file, and append=false overwrites it.
        /// </summary>
        public string ExportReport(string folderName)
        {
            bool endsWithSlash = folderName.EndsWith("\\");
            string outputFile = folderName + (endsWithSlash ? "" : "\\") + 
                                "ItemImportStatistics_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm") + ".txt";
            StreamWriter outputText = null;
            try
            {
                outputText = new StreamWriter(outputFile, false, Encoding.UTF8);
            }
            catch (Exception exc)
            {
                // Only file creation is wrapped; a failure while writing the report text
                // propagates unchanged.
                throw new ApplicationException("Failed to create report file: " + exc.Message, exc);
            }

            outputText.Write(Report());
            outputText.Close();

            // Returns a short summary for the caller to show; the full report goes only to the
            // file.
            return "Item catalog import completed in " + CoItemCatalogImport.ElapsedTime(_initiated, _completed) +
                    Environment.NewLine + "Statistics report written to: " + outputFile;
        }

        /// <summary>
        /// Each number line starts with 32 spaces followed by seven-character columns, so numbers
        /// sit under the header labels. The first Total is the sum of item, xref and pricing
        /// records.
        /// </summary>
        public string Report()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Item Catalog Import Status Report: ");
            sb.Append(_initiated.ToString("ddd, dd-MMM-yyyy hh:mm tt"));
            sb.Append(Environment.NewLine);
            sb.Append("\tElapsed processing time: ");
            sb.Append(CoItemCatalogImport.ElapsedTime(_initiated, _completed));
            sb.Append(Environment.NewLine);

            sb.Append(Environment.NewLine);
            sb.Append("Records read:                     Total  Items   XRef Pricing");
            sb.Append(Environment.NewLine);
            sb.Append("                                ");
            sb.Append(IntegerToText(_itemRecordCount + _xrefRecordCount + _pricePlanRecordCount));
            sb.Append(IntegerToText(_itemRecordCount));
            sb.Append(IntegerToText(_xrefRecordCount));
            sb.Append(IntegerToText(_pricePlanRecordCount));
            sb.Append(Environment.NewLine);

            sb.Append(Environment.NewLine);
            sb.Append("Active item record stats:         Total  Added  Updated");
            sb.Append(Environment.NewLine);
            sb.Append("                                ");
            sb.Append(IntegerToText(_addOrUpdateCount));
            sb.Append(IntegerToText(_itemsAddedCount));
            sb.Append(IntegerToText(_itemsUpdatedCount));
            sb.Append(Environment.NewLine);

            sb.Append(Environment.NewLine);
            sb.Append("Deactivation item record stats:   Total  Deactivated");
            sb.Append(Environment.NewLine);
            sb.Append("                                ");
            sb.Append(IntegerToText(_deactivationActionCount));
            sb.Append(IntegerToText(_deactivationDoneCount));
            sb.Append(Environment.NewLine);

            sb.Append(Environment.NewLine);
            sb.Append("Unit of measure stats:            Total  Added");
            sb.Append(Environment.NewLine);
            sb.Append("                                ");
            sb.Append(IntegerToText(_UOMCount));
            sb.Append(IntegerToText(_UOMAddedCount));
            sb.Append(Environment.NewLine);

            sb.Append(Environment.NewLine);
            sb.Append("Pricing plan stats:              +Level +Price Updated Removed");
            sb.Append(Environment.NewLine);
            sb.Append("                                ");
            sb.Append(IntegerToText(_pricingLevelCount));
            sb.Append(IntegerToText(_itemPriceAddedCount));
            sb.Append(IntegerToText(_itemPriceUpdateCount));
            // The extra space keeps the removed count under its wider header label.
            sb.Append(" ");
            sb.Append(IntegerToText(_itemPriceDropCount));
            sb.Append(Environment.NewLine);

            // check for processing warnings/exceptions
            if (_exceptions.Length > 0)
            {
                sb.Append(Environment.NewLine);
                sb.Append("Some processing exceptions/warnings were encountered:");
                sb.Append(Environment.NewLine);
                sb.Append(_exceptions.ToString());
                sb.Append(Environment.NewLine);
            }

            sb.Append(Environment.NewLine);
            sb.Append("---- End of Report ----");
            sb.Append(Environment.NewLine);

            return sb.ToString();
        }

        /// <summary>
        /// Formats with N0 grouping and left-pads to _numberWidth. Example: 12345 gives 12,345 with
        /// the current culture's group separator, six characters, so one space is added. A value
        /// whose text exceeds seven characters, such as 10,000,000, makes the pad count negative
        /// and the string constructor throws.
        /// </summary>
        private string IntegerToText(int value)
        {
            string val = value.ToString("N0");

            StringBuilder sb = new StringBuilder(new string(' ', _numberWidth -val.Length));
            sb.Append(val);
            return sb.ToString();
        }
    }
}
