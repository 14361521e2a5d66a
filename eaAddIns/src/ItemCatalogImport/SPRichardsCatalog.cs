/*
 * Imports fixed-width item catalog text files into an in-memory DataSet and then writes items,
 * units, vendor links and price levels to the business layer. LoadCatalogFiles parses up to three
 * files in a fixed order into the tables "I" (items), "X" (cross references) and "P" (pricing),
 * joined by ItemRowID. It then rejects duplicate item numbers, works out each item's cost and
 * enabled flag, and builds lookup tables of the plans, units and class codes it has seen.
 * ImportCatalogFiles runs that load and then three database passes in order: unit registration,
 * deactivations, then creations and updates. Parsing state lives in instance fields, so one
 * instance handles one import at a time.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace eaAddIns.ItemCatalogImport {
    /// <summary>
    /// Holds the loaded catalog and the lookup sets between the loading step and the database
    /// passes; every collection except _unitExceptions is rebuilt by each LoadCatalogFiles call.
    /// </summary>
    class SPRichardsCatalog {
        /// <summary>
        /// Set by the constructor; nothing shown here reads it.
        /// </summary>
        private bool _isForCanada;
        /// <summary>
        /// Null until LoadCatalogFiles runs, then replaced with a new DataSet on every load, so
        /// earlier rows never carry over into a second import.
        /// </summary>
        private DataSet _catalog;
        /// <summary>
        /// Used as a set: each distinct trimmed PRCCODE seen in pricing records is stored as both
        /// key and value, and later copied into the "PricePlans" table.
        /// </summary>
        private Hashtable _pricePlans;
        /// <summary>
        /// Maps each distinct unit code to the name of the first field it was found in ("SUOM",
        /// "PKGUOM1", "PKGUOM2" or "PKGUOM3"); later copied into the "UnitsOfMeasure" table with
        /// that name as Source.
        /// </summary>
        private Hashtable _unitsOfMeasure;
        /// <summary>
        /// Set of trimmed product class codes; unlike the unit set, an empty code is also added, so
        /// one blank entry can appear.
        /// </summary>
        private Hashtable _productClassifications;
        /// <summary>
        /// Keyed by trimmed STCKNO and holding an ItemLoadContext. This lets a later catalog file
        /// attach its X and P rows to an item row created by an earlier file instead of adding a
        /// second item row.
        /// </summary>
        private Hashtable _itemRowIDs;
        /// <summary>
        /// Counts how often each item number occurs across all loaded files, built as
        /// EAutomateItemNumber builds it with the current prefix and butted options. Any count
        /// above 1 stops the load.
        /// </summary>
        private Hashtable _itemNumbers;
        /// <summary>
        /// Collects one text line per item whose unit layout HandleItemUnits could not match; it is
        /// only appended to here, never reset.
        /// </summary>
        private StringBuilder _unitExceptions;

        /// <summary>
        /// Null until LoadCatalogFiles has run; afterwards it holds the tables "I", "X", "P" and,
        /// when they are not empty, "PricePlans", "UnitsOfMeasure" and "ProductClassCode".
        /// </summary>
        public DataSet Catalog {
            get { return _catalog; }

        }

        /// <summary>
        /// Only the exception buffer is created here; the lookup tables and the DataSet are made by
        /// LoadCatalogFiles, which must run before any other pass.
        /// </summary>
        public SPRichardsCatalog(bool isCanadian) {
            _isForCanada = isCanadian;
            _catalog = null;

            _pricePlans = null;
            _unitsOfMeasure = null;
            _productClassifications = null;
            _unitExceptions = new StringBuilder();
        }

        /// <summary>
        /// Runs the whole import. Empty or null file names skip that catalog. If no item is left
        /// with Enabled 'Y' after loading, it throws before touching the database. Otherwise units
        /// are registered first, because the item pass later looks unit IDs up by name through
        /// DatabaseHelper.UOMID. Deactivations run next, then creations and updates.
        /// </summary>
        public void ImportCatalogFiles(string completeFileName, string standardFileName, string customFileName,
            ItemCatalogImportOptions options, ItemCatalogImportStatistics statistics, IImportProgress progress) {

            if (0 < LoadCatalogFiles(completeFileName, standardFileName, customFileName, options, 
                statistics, progress)) {

                RegisterUnitsOfMeasure(statistics, progress);
                ProcessItemDeactivations(options, statistics, progress);
                ProcessItemCreationAndUpdates(options, statistics, progress);
            } else {
                // Reached when every item was disabled (no price plan, no plan passing the filter,
                // or no cost) or no item record was read at all.
                throw new ApplicationException("No items found in the catlog(s) to be processed!");
            }
        }

        /// <summary>
        /// Loads the COMPLETE, STANDARD and CUSTOM files in that order, sharing one nextItemID
        /// counter by reference, so ItemRowID values stay unique across files. Because a stock
        /// number seen again in a later file reuses the first file's item row, that item's first
        /// file supplies its descriptive data and later files only add X and P rows. Returns the
        /// number of enabled items; for example 3 loaded items, one with no P rows, return 2.
        /// </summary>
        public int LoadCatalogFiles(string completeFileName, string standardFileName, string customFileName,
            ItemCatalogImportOptions options, ItemCatalogImportStatistics statistics, IImportProgress progress) {

            ///////
            // This code block combines the 3 catalogs into a single logical data entity, if more
            // than one catalog file is to be loaded. The trick is to keep the child/detail records,
            // especially in the case of items with multiple price plans, aligned with the correct
            // parent/item record.
            ///////
            int nextItemID = 1;

            // A new DataSet is built on each call, so tables from a previous load are dropped
            // together with their rows.
            _catalog = new DataSet("SPRichards");
            DefineItemTable();
            DefineCrossReferenceTable();
            DefinePricingTable();

            // All lookup collections are reset here; the loaders and ImportItemRecord fill them as
            // records are read.
            _pricePlans = new Hashtable();
            _unitsOfMeasure = new Hashtable();
            _productClassifications = new Hashtable();
            _itemRowIDs = new Hashtable();
            _itemNumbers = new Hashtable();

            // A name that is given but whose file does not exist stops the whole load with an
            // exception, even if other files were loaded already.
            if (null != completeFileName && 0 < completeFileName.Length) {
                if (File.Exists(completeFileName)) {
                    progress.AddSecondaryAction("Loading SPR COMPLETE catalog...");
                    LoadSingleCatalogFile(completeFileName, "COMPLETE", options, statistics, progress, ref nextItemID);
                } else {
                    throw new ApplicationException("SPR COMPLETE catalog file not found: " + completeFileName + "!");
                }
            }
            if (null != standardFileName && 0 < standardFileName.Length) {
                if (File.Exists(standardFileName)) {
                    progress.AddSecondaryAction("Loading SPR STANDARD catalog...");
                    LoadSingleCatalogFile(standardFileName, "STANDARD", options, statistics, progress, ref nextItemID);
                } else {
                    throw new ApplicationException("SPR STANDARD catalog file not found: " + standardFileName + "!");
                }
            }
            if (null != customFileName && 0 < customFileName.Length) {
                if (File.Exists(customFileName)) {
                    progress.AddSecondaryAction("Loading SPR CUSTOM catalog...");
                    LoadSingleCatalogFile(customFileName, "CUSTOM", options, statistics, progress, ref nextItemID);
                } else {
                    throw new ApplicationException("SPR CUSTOM catalog file not found: " + customFileName + "!");
                }
            }

            ///////
            // This code block assures that the joined set of catalog(s) file does not include the same
            // Item Number more than once. If they would, there is no sensible and programmatic way to
            // combine those items. So the EDI pro has to follow-up on this prior to proceeding with the
            // catalog import.
            ///////
            StringBuilder duplicateNumbers = new StringBuilder();
            // Counts distinct item numbers that occur more than once, not the extra rows; two
            // numbers seen three times each give dupCount 2.
            int dupCount = 0;

            // The value is the occurrence count kept in _itemNumbers; a line such as "item: 3" is
            // added for each number with a count of 2 or more.
            foreach (string iNo in _itemNumbers.Keys) {
                int qty = (int)_itemNumbers[iNo];
                if (1 < qty) {
                    duplicateNumbers.Append(iNo);
                    duplicateNumbers.Append(": ");
                    duplicateNumbers.Append(qty.ToString("N0"));
                    duplicateNumbers.Append(Environment.NewLine);
                    dupCount++;
                }
            }

            // Any duplicate stops the import here, before any cost or database work. The message
            // lists each duplicate with its count.
            if (0 < duplicateNumbers.Length) {
                throw new ApplicationException("Cannot process catalog file!\nWith the present options " 
                    + dupCount.ToString("N0") + " non-unique Item Numbers exist:\n" + duplicateNumbers.ToString());
            }

            ///////
            // This code block determines the number of associated records with the Item records. This
            // information will be used later on when processing the Active Item Number.
            ///////
            progress.AddSecondaryAction("Determining associated record counts and price plan inclusion...");

            // For each item the child rows are found with DataTable.Select on ItemRowID. This
            // works only because every X and P row got the ItemRowID of the item record that came
            // before it while loading.
            foreach (DataRow item in _catalog.Tables["I"].Rows) {
                DataRow[] xRows = _catalog.Tables["X"].Select("ItemRowID=" + ((int)item["ItemRowID"]).ToString());
                DataRow[] pRows = _catalog.Tables["P"].Select("ItemRowID=" + ((int)item["ItemRowID"]).ToString());
                // Only pricing rows with plan code 'ST' are handed to the cost step as the
                // preferred standard plan; the other plans are used only as a fall-back.
                DataRow[] sRows = _catalog.Tables["P"].Select("ItemRowID=" + ((int)item["ItemRowID"]).ToString() + " AND PRCCODE='ST'");
                double calculatedCost = 0;

                // These counts overwrite the zeroes set in ImportItemRecord and include child rows
                // added by every loaded file.
                item["XCount"] = xRows.Length;
                item["PCount"] = pRows.Length;

                // The bar code is taken from the first matching cross-reference row in table
                // order, which is its load order; an item without X rows keeps a DBNull bar code.
                if (0 < xRows.Length) {
                    item["BarCode"] = xRows[0]["UPCCAT"];
                }

                // An item without pricing rows is always disabled. With PricePlansToInclude "*"
                // the 'Y' set at import is kept for items that have plans.
                if (0 == pRows.Length) {
                    item["Enabled"] = "N";
                } else {
                    // With a filter, the item stays enabled only if at least one of its plan codes
                    // is found by String.Contains in the option text; for example with "ST,G1", an
                    // item whose plans are G2 and G3 becomes "N".
                    if (options.PricePlansToInclude != "*") {
                        bool empty = false;

                        foreach (DataRow pRow in pRows) {
                            string plan = (string) pRow["PRCCODE"];
                            if (options.PricePlansToInclude.Contains(plan)) {
                                empty = true;
                                break;
                            }
                        }
                        item["Enabled"] = (empty ? "Y" : "N");
                    }
                }

                // The cost check runs even for items already disabled above, so a missing cost can
                // add a warning for an item that would be skipped anyway.
                calculatedCost = CalculatedStandardCost(options, sRows, pRows);
                // A cost of zero or less turns the item off and records a warning naming it by
                // prefix plus unbutted stock number; ItemCost keeps the 0 set at import.
                if (calculatedCost <= 0) {
                    item["Enabled"] = false;
                    statistics.ExceptionOrWarning = "Exception: cost for " + EAutomateItemNumber(item, true, false)
                        + " could not be determined; skipping this item.";
                } else {
                    item["ItemCost"] = calculatedCost;
                }
            }
            // Counts distinct unit codes from the catalog, not units added to the database;
            // RegisterUnitsOfMeasure counts those separately.
            statistics.UnitOfMeasureCount = _unitsOfMeasure.Count;

            ///////
            // This code block handles the creation of the convenience lists: price plans, Units of Measure,
            // and Product Classification Code.
            ///////
            progress.AddSecondaryAction("Converting lists for review...");

            // Each list table is created only when its set is not empty, so later code that reads
            // one of these tables by name gets null when the catalog had no such values.
            if (0 < _pricePlans.Count) {
                DataTable planTable = _catalog.Tables["PricePlans"];
                bool makeCat = false;

                // On a new DataSet the table never exists yet, so it is created here and added to
                // the DataSet after it has been filled.
                if (null == planTable) {
                    planTable = new DataTable("PricePlans");
                    planTable.Columns.Add(new DataColumn("PricePlan", typeof(string)));
                    makeCat = true;
                }

                foreach (string plan in _pricePlans.Keys) {
                    DataRow row = planTable.NewRow();

                    row["PricePlan"] = plan;
                    planTable.Rows.Add(row);
                }
                if (makeCat) {
                    _catalog.Tables.Add(planTable);
                }
            }

            // Source holds the field name where the unit was first seen, as stored by
            // ImportItemRecord.
            if (0 < _unitsOfMeasure.Count) {
                DataTable uomTable = _catalog.Tables["UnitsOfMeasure"];
                bool makeCat = false;

                if (null == uomTable) {
                    uomTable = new DataTable("UnitsOfMeasure");
                    uomTable.Columns.Add(new DataColumn("UOM", typeof(string)));
                    uomTable.Columns.Add(new DataColumn("Source", typeof(string)));
                    makeCat = true;
                }

                foreach (string uom in _unitsOfMeasure.Keys) {
                    DataRow row = uomTable.NewRow();

                    row["UOM"] = uom;
                    row["Source"] = _unitsOfMeasure[uom];
                    uomTable.Rows.Add(row);
                }
                if (makeCat) {
                    _catalog.Tables.Add(uomTable);
                }
            }

            // Class codes are copied as stored, so one empty code can appear as a blank row.
            if (0 < _productClassifications.Count) {
                DataTable pccTable = _catalog.Tables["ProductClassCode"];
                bool makeCat = false;

                if (null == pccTable) {
                    pccTable = new DataTable("ProductClassCode");
                    pccTable.Columns.Add(new DataColumn("ClassCode", typeof(string)));
                    makeCat = true;
                }

                foreach (string classif in _productClassifications.Keys) {
                    DataRow row = pccTable.NewRow();

                    row["ClassCode"] = classif;
                    pccTable.Rows.Add(row);
                }
                if (makeCat) {
                    _catalog.Tables.Add(pccTable);
                }
            }

            // The result counts only rows whose Enabled text is exactly 'Y'; ImportCatalogFiles
            // treats zero as a failed load.
            return _catalog.Tables["I"].Select("Enabled='Y'").Length;
        }

        /// <summary>
        /// Reads one fixed-width file line by line and routes each line by its first character: 'I'
        /// item, 'X' cross reference, 'P' pricing. Child records belong to the nearest 'I' record
        /// before them, tracked in itemRowID and the per-item sequence counters. Any failure while
        /// reading, including parse errors and the duplicate-stock-number check, is wrapped into a
        /// single ApplicationException, so one bad record stops the whole file.
        /// </summary>
        private void LoadSingleCatalogFile(string catalogFileName, string sourceName,
            ItemCatalogImportOptions options, ItemCatalogImportStatistics statistics, IImportProgress progress, ref int nextItemID) {

            StreamReader sReader = null;

            long totalBytesRead = 0;

            ///////
            // This code block sets-up the process and input file, if anything fails at this
            // time an exception will be thrown. Anything that fails during the actual reading
            // and parsing of the catalog is logged silently, since that could be very numerious
            // problem records.
            ///////

            if (!File.Exists(catalogFileName)) {
                throw new ApplicationException("File not found: " + catalogFileName);
            }
            try {
                // Opens with byte-order-mark detection enabled; failing to open the file is
                // reported with the file name and the inner exception kept.
                sReader = new StreamReader(catalogFileName, true);
            } catch (Exception ex) {
                throw new ApplicationException("[" + catalogFileName + "]: " + ex.Message, ex);
            }
            ///////
            // Main loop.
            ///////
            try {
                // itemRowID stays 0 until the first 'I' record, so X or P lines before any item
                // record are stored with ItemRowID 0 and no item links to them.
                int itemRowID = 0;
                int nextXrefRowID = 0;
                int nextPlanRowID = 0;
                string currItemNumber = null;
                // True while a newly created item still waits to be recorded in _itemRowIDs; it is
                // recorded when the next 'I' line or the end of file arrives, so the stored
                // counters already include all of that item's X and P rows.
                bool scoreItem = false;

                while (!sReader.EndOfStream) {
                    string record = sReader.ReadLine();
                    // Counts characters, not bytes, and nothing shown here uses the total.
                    totalBytesRead += record.Length;

                    ///////
                    // Specific requirement of the SPR/Global One data feed files.
                    record = record.Replace("\x001A", "");

                    // Lines shorter than 256 characters are skipped without notice. The X and P
                    // parsers read up to column 255, so this check keeps their Substring calls in
                    // range.
                    if (256 <= record.Length) {     // XREFs may be a lower length, since there are prefixed entries!
                        switch (record[0]) {
                            case 'I':
                                ///////
                                // New item record, commit a previously being scored.
                                if (scoreItem && null != currItemNumber) {
                                    // Stores the row ID and the next XID/PID values reached for
                                    // the previous item, together with its source, so a later file
                                    // can carry on numbering from there.
                                    ItemLoadContext context = new ItemLoadContext(itemRowID, nextXrefRowID, nextPlanRowID, sourceName);

                                    _itemRowIDs[currItemNumber] = context;
                                    statistics.IncrementItemRecordCount();
                                    scoreItem = false;
                                }

                                ///////
                                // Extract the headline Item Number (STCKNO field)
                                currItemNumber = record.Substring(1, 15).Trim();
                                // Items already recorded by an earlier file are merged: no new
                                // item row is added, and the following X and P rows join the
                                // existing item row.
                                if (_itemRowIDs.ContainsKey(currItemNumber)) {
                                    ItemLoadContext context = (ItemLoadContext)_itemRowIDs[currItemNumber];

                                    // Seeing the same stock number twice in one file is fatal,
                                    // since the two children sets could not be told apart.
                                    if (context.catalogSource == sourceName) {
                                        throw new ApplicationException("Fatal: same prefixed and butted stock number [" + currItemNumber
                                            + "] seen more than once in the same catalog file [" + catalogFileName + "]!");
                                    }

                                    // We have seen this item-number before --> override to joint the sub-table rows!
                                    itemRowID = context.itemRowID;
                                    // Merged items continue their child numbering from the stored
                                    // counters. Their context is not stored again, so children
                                    // from a third file would start from the same stored values.
                                    nextXrefRowID = context.nextXrefRowID;
                                    nextPlanRowID = context.nextPlanRowID;
                                } else {
                                    // We have not seen this item before, transfer the item data into a DataTable row.
                                    itemRowID = nextItemID;
                                    // ImportItemRecord uses the current nextItemID as ItemRowID
                                    // and then advances it; itemRowID is copied beforehand so the
                                    // children get the same ID.
                                    ImportItemRecord(record, sourceName, ref nextItemID);

                                    ///////
                                    // Reset the counter for each sub-table.
                                    nextXrefRowID = 1;
                                    nextPlanRowID = 1;

                                    // Tell the parser to store the commit this record, but only if no further cross-
                                    // reference or price plan records for that item exists.
                                    scoreItem = true;

                                    // The row just added is the last row of "I", which is how its
                                    // prefix and stock number are read back to build the item
                                    // number.
                                    DataRow row = _catalog.Tables["I"].Rows[_catalog.Tables["I"].Rows.Count - 1];
                                    string itemNumber = EAutomateItemNumber(row, options.UsePrefixForItemNumber, options.UseButtedStockNumberForItemNumber);

                                    // Counts only items that created a new row; merged items are
                                    // not counted again because they share one row and one number.
                                    if (_itemNumbers.ContainsKey(itemNumber)) {
                                        _itemNumbers[itemNumber] = 1 + ((int)_itemNumbers[itemNumber]);
                                    } else {
                                        _itemNumbers[itemNumber] = 1;
                                    }
                                }
                                break;
                            case 'X':
                                // The XID counter is passed by reference and advanced inside, so
                                // the next X line of the same item gets the next number.
                                ImportCrossReferenceRecord(record, itemRowID, sourceName, ref nextXrefRowID);
                                statistics.IncrementXrefRecordCount();

                                break;
                            case 'P':
                                // The PRCCODE of each pricing line is also added to _pricePlans
                                // inside ImportPricingRecord.
                                ImportPricingRecord(record, itemRowID, sourceName, ref nextPlanRowID);
                                statistics.IncrementPricePlanRecordCount();

                                break;
                            // Lines of length 256 or more whose type is not I, X or P are ignored.
                            default:
                                break;
                        }
                    }
                }

                ///////
                // Commit last item? This actually happens if always an item has no Xref or Plan records at all!
                if (scoreItem && null != currItemNumber) {
                    // Records the last item of the file, which no following 'I' line would have
                    // recorded.
                    ItemLoadContext context = new ItemLoadContext(itemRowID, nextXrefRowID, nextPlanRowID, sourceName);

                    _itemRowIDs[currItemNumber] = context;
                    statistics.IncrementItemRecordCount();
                    scoreItem = false;
                }
            } catch (Exception ex) {
                // Any error is rethrown with only its message; the inner exception and the file
                // name are not kept here.
                throw new ApplicationException("Error reading catalog file: " + ex.Message);
            } finally {
                // Closes the reader whether the loop ended normally or by an exception.
                sReader.Close();
            }
        }

        /// <summary>
        /// Builds the item table. Its first columns are filled or updated by this class (row ID,
        /// child counts, source, enabled flag, action, stock number parts, cost, bar code, class
        /// code). The rest mirror fields of the item record.
        /// </summary>
        private void DefineItemTable() {
            DataTable itemTable = new DataTable("I");

            ///////
            // "I" denotes a Item type record.
            ///////
            itemTable.Columns.Clear();
            // The join key read by DataTable.Select on the "X" and "P" tables.
            itemTable.Columns.Add(new DataColumn("ItemRowID", typeof(int)));        // Tools use column
            itemTable.Columns.Add(new DataColumn("XCount", typeof(int)));           // Tools use column
            itemTable.Columns.Add(new DataColumn("PCount", typeof(int)));           // Tools use column
            itemTable.Columns.Add(new DataColumn("Source", typeof(string)));        // Tool use column

            // Holds the text 'Y' or 'N'; the final count and the item pass test it against 'Y'.
            itemTable.Columns.Add(new DataColumn("Enabled", typeof(string)));       // Tool use column
            itemTable.Columns.Add(new DataColumn("Action", typeof(string)));        // Tool use column

            // Prefix and StockNumberUnbutted come from STCKNO, StockNumberButted from STRPNO;
            // EAutomateItemNumber joins them according to the options.
            itemTable.Columns.Add(new DataColumn("Prefix", typeof(string)));
            itemTable.Columns.Add(new DataColumn("StockNumberButted", typeof(string)));
            itemTable.Columns.Add(new DataColumn("StockNumberUnbutted", typeof(string)));
            // Starts at 0 and is set only when a positive cost was found while loading.
            itemTable.Columns.Add(new DataColumn("ItemCost", typeof(double)));    // Tools processed column
            itemTable.Columns.Add(new DataColumn("BarCode", typeof(string)));     // Tools processed column
            itemTable.Columns.Add(new DataColumn("ProductClassCode", typeof(string)));  // Tools processed column
            itemTable.Columns.Add(new DataColumn("Separator", typeof(string)));

            itemTable.Columns.Add(new DataColumn("STCKNO", typeof(string)));
            itemTable.Columns.Add(new DataColumn("STRPNO", typeof(string)));
            itemTable.Columns.Add(new DataColumn("PDESC", typeof(string)));
            itemTable.Columns.Add(new DataColumn("PSTAT", typeof(string)));
            itemTable.Columns.Add(new DataColumn("NITEM", typeof(string)));
            itemTable.Columns.Add(new DataColumn("SUOM", typeof(string)));
            itemTable.Columns.Add(new DataColumn("CCPGNO", typeof(string)));
            itemTable.Columns.Add(new DataColumn("FLPGNO", typeof(string)));
            itemTable.Columns.Add(new DataColumn("FCPGNO", typeof(string)));
            itemTable.Columns.Add(new DataColumn("PKGQTY1", typeof(double)));
            itemTable.Columns.Add(new DataColumn("PKGUOM1", typeof(string)));
            itemTable.Columns.Add(new DataColumn("PKDUOM1", typeof(string)));
            itemTable.Columns.Add(new DataColumn("PKGQTY2", typeof(double)));
            itemTable.Columns.Add(new DataColumn("PKGUOM2", typeof(string)));
            itemTable.Columns.Add(new DataColumn("PKDUOM2", typeof(string)));
            itemTable.Columns.Add(new DataColumn("PKGQTY3", typeof(double)));
            itemTable.Columns.Add(new DataColumn("PKGUOM3", typeof(string)));
            itemTable.Columns.Add(new DataColumn("PKDUOM3", typeof(string)));
            itemTable.Columns.Add(new DataColumn("WEIGHT", typeof(double)));
            itemTable.Columns.Add(new DataColumn("HEIGHT", typeof(double)));
            itemTable.Columns.Add(new DataColumn("LENGTH", typeof(double)));
            itemTable.Columns.Add(new DataColumn("WIDTH", typeof(double)));
            itemTable.Columns.Add(new DataColumn("PRCLCD", typeof(string)));
            itemTable.Columns.Add(new DataColumn("COUNTRY", typeof(string)));
            itemTable.Columns.Add(new DataColumn("RTA", typeof(bool)));
            itemTable.Columns.Add(new DataColumn("RECYCLE", typeof(bool)));
            itemTable.Columns.Add(new DataColumn("UPSOK", typeof(string)));
            itemTable.Columns.Add(new DataColumn("BRKITM", typeof(bool)));
            itemTable.Columns.Add(new DataColumn("RETAIL", typeof(double)));
            itemTable.Columns.Add(new DataColumn("RUOM", typeof(string)));
            itemTable.Columns.Add(new DataColumn("RPACK", typeof(int)));
            itemTable.Columns.Add(new DataColumn("HAZMAT", typeof(string)));
            itemTable.Columns.Add(new DataColumn("SUBITEMS", typeof(string)));
            itemTable.Columns.Add(new DataColumn("OITEM", typeof(string)));
            itemTable.Columns.Add(new DataColumn("CATLIST", typeof(double)));
            itemTable.Columns.Add(new DataColumn("CATUOM", typeof(string)));
            itemTable.Columns.Add(new DataColumn("MINVEND", typeof(string)));
            itemTable.Columns.Add(new DataColumn("CUSTOM", typeof(bool)));
            itemTable.Columns.Add(new DataColumn("DTDGOODS", typeof(bool)));
            itemTable.Columns.Add(new DataColumn("QSUOM", typeof(int)));
            itemTable.Columns.Add(new DataColumn("NRTNABLE", typeof(bool)));
            itemTable.Columns.Add(new DataColumn("ALWAYSNET", typeof(bool)));
            itemTable.Columns.Add(new DataColumn("SPECIAL", typeof(bool)));

            // Tables are looked up by the names "I", "X" and "P" everywhere else in this class, so
            // those names must not change.
            _catalog.Tables.Add(itemTable);
        }

        /// <summary>
        /// Builds the cross-reference table; ItemRowID links a row to its item and XID numbers the
        /// rows within one item starting at 1.
        /// </summary>
        private void DefineCrossReferenceTable() {
            DataTable xReferenceTable = new DataTable("X");

            ///////
            // "X" denotes a Cross Reference type record.
            ///////
            xReferenceTable.Columns.Clear();
            xReferenceTable.Columns.Add(new DataColumn("ItemRowID", typeof(int)));
            xReferenceTable.Columns.Add(new DataColumn("XID", typeof(int)));
            xReferenceTable.Columns.Add(new DataColumn("Source", typeof(string)));
            xReferenceTable.Columns.Add(new DataColumn("STCKNO", typeof(string)));
            xReferenceTable.Columns.Add(new DataColumn("STRPNO", typeof(string)));
            xReferenceTable.Columns.Add(new DataColumn("UPCCAT", typeof(string)));
            xReferenceTable.Columns.Add(new DataColumn("UNITED", typeof(string)));
            xReferenceTable.Columns.Add(new DataColumn("MPCNUM", typeof(string)));
            xReferenceTable.Columns.Add(new DataColumn("MOORE", typeof(string)));
            xReferenceTable.Columns.Add(new DataColumn("#UPCPACK1", typeof(int)));
            xReferenceTable.Columns.Add(new DataColumn("#UPCNUM1", typeof(string)));
            xReferenceTable.Columns.Add(new DataColumn("#UPCPACK2", typeof(int)));
            xReferenceTable.Columns.Add(new DataColumn("#UPCNUM2", typeof(string)));
            xReferenceTable.Columns.Add(new DataColumn("#UPCPACK3", typeof(int)));
            xReferenceTable.Columns.Add(new DataColumn("#UPCNUM3", typeof(string)));
            xReferenceTable.Columns.Add(new DataColumn("DCSTAT", typeof(string)));
            xReferenceTable.Columns.Add(new DataColumn("OLDMODEL", typeof(string)));
            xReferenceTable.Columns.Add(new DataColumn("NEWMODEL", typeof(string)));

            _catalog.Tables.Add(xReferenceTable);
        }

        private void DefinePricingTable() {
            DataTable pricingTable = new DataTable("P");

            ///////
            // "P" denotes a Pricing type record.
            ///////
            pricingTable.Columns.Clear();
            // Pricing rows: ItemRowID links to the item, PID numbers the rows within one item, and
            // PRCCODE is the plan code used for filtering and for the 'ST' standard plan.
            pricingTable.Columns.Add(new DataColumn("ItemRowID", typeof(int)));
            pricingTable.Columns.Add(new DataColumn("PID", typeof(int)));
            pricingTable.Columns.Add(new DataColumn("Source", typeof(string)));
            pricingTable.Columns.Add(new DataColumn("STCKNO", typeof(string)));
            pricingTable.Columns.Add(new DataColumn("STRPNO", typeof(string)));
            pricingTable.Columns.Add(new DataColumn("PRCNAME", typeof(string)));
            pricingTable.Columns.Add(new DataColumn("PRCCODE", typeof(string)));
            // Blank or all-zero dates in the file are stored as the fixed placeholder date set in
            // ImportPricingRecord, never as DBNull.
            pricingTable.Columns.Add(new DataColumn("STARTDT", typeof(DateTime)));
            pricingTable.Columns.Add(new DataColumn("ENDDT", typeof(DateTime)));
            pricingTable.Columns.Add(new DataColumn("FCPGNO", typeof(string)));
            pricingTable.Columns.Add(new DataColumn("CSTQ1", typeof(int)));
            pricingTable.Columns.Add(new DataColumn("CSTP1", typeof(double)));
            pricingTable.Columns.Add(new DataColumn("CSTP3", typeof(double)));
            pricingTable.Columns.Add(new DataColumn("CSTP4", typeof(double)));
            pricingTable.Columns.Add(new DataColumn("PCSTQ1", typeof(int)));
            pricingTable.Columns.Add(new DataColumn("PCSTC1", typeof(double)));
            pricingTable.Columns.Add(new DataColumn("PCSTQ2", typeof(int)));
            pricingTable.Columns.Add(new DataColumn("PCSTC2", typeof(double)));
            pricingTable.Columns.Add(new DataColumn("PCSTQ3", typeof(int)));
            pricingTable.Columns.Add(new DataColumn("PCSTC3", typeof(double)));
            pricingTable.Columns.Add(new DataColumn("SALEQ1", typeof(int)));
            pricingTable.Columns.Add(new DataColumn("SALEP1", typeof(double)));
            pricingTable.Columns.Add(new DataColumn("SALEQ2", typeof(int)));
            pricingTable.Columns.Add(new DataColumn("SALEP2", typeof(double)));
            pricingTable.Columns.Add(new DataColumn("SALEQ3", typeof(int)));
            pricingTable.Columns.Add(new DataColumn("SALEP3", typeof(double)));
            pricingTable.Columns.Add(new DataColumn("CATLIST2", typeof(double)));
            pricingTable.Columns.Add(new DataColumn("CATUOM2", typeof(string)));
            pricingTable.Columns.Add(new DataColumn("PRCID", typeof(string)));
            pricingTable.Columns.Add(new DataColumn("FIRM", typeof(bool)));
            pricingTable.Columns.Add(new DataColumn("NET", typeof(bool)));

            _catalog.Tables.Add(pricingTable);
        }

        /// <summary>
        /// Turns one 'I' line into a row of "I" by fixed character positions and adds it, then
        /// advances nextItemID by one. Numeric fields that are blank or fail to parse become 0
        /// instead of failing the record. Money and size fields are read as whole numbers and
        /// divided by 1000, so "12500" becomes 12.5. As a side effect it adds unit codes and the
        /// product class code to the lookup sets.
        /// </summary>
        private void ImportItemRecord(string itemRecord, string sourceName, ref int nextItemID) {
            DataTable itemTable = _catalog.Tables["I"];
            DataRow itemRow = itemTable.NewRow();
            string baseString = null;
            int baseInt = 0;
            double baseDouble = 0;
            decimal baseDecimal = 0.0m;

            ///////
            // Sanity check. Should already be checked outside this method.
            if ('I' != itemRecord[0]) {
                // An exception here, like any Substring failure below, is caught by
                // LoadSingleCatalogFile and ends the load of the file.
                throw new ApplicationException("Internal: [" + itemRecord.Substring(0, 1) + " indicates this is not an item record!");
            }

            ///////
            // Virtual field assignments:
            //  - ItemRowID - virtual joint column
            //  - XCount - the number of associated (2nd level child) XREF records
            //  - PCount - the number of associated (2nd level child) PRICES records
            //  - Action - what to do with the Item
            //  - Prefix - first 3 characters of the STCKNO and STRPNO fields
            //  - StockNumberButted - everything from 4th character on of the STCKNO and STRPNO fields
            //  - ProductClassCode - convenience column, same as PRLCD but only the first 3 characters
            //  - Separator - what field delimiter is used in the actual import file
            // 
            itemRow["ItemRowID"] = nextItemID;
            // The row starts enabled with zero child counts and zero cost; LoadCatalogFiles fills
            // in the real values once all files are read.
            itemRow["Source"] = sourceName;
            itemRow["XCount"] = 0;
            itemRow["PCount"] = 0;
            itemRow["Enabled"] = "Y";
            itemRow["ItemCost"] = 0.0m;
            itemRow["Separator"] = "|";

            // Columns 1–15 hold STCKNO. The first three characters of the trimmed value become
            // Prefix and the rest the unbutted stock number. A trimmed value shorter than three
            // characters makes Substring throw, which ends the load of the file.
            baseString = itemRecord.Substring(1, 15).Trim();
            itemRow["Prefix"] = baseString.Substring(0, 3);
            itemRow["StockNumberUnButted"] = baseString.Substring(3);
            itemRow["STCKNO"] = baseString;

            // Columns 16–30 hold STRPNO; the part after its first three characters is the butted
            // stock number.
            baseString = itemRecord.Substring(16, 15).Trim();
            itemRow["StockNumberButted"] = baseString.Substring(3);
            itemRow["STRPNO"] = baseString;
            itemRow["PDESC"] = itemRecord.Substring(31, 30).Trim();

            baseString = itemRecord.Substring(61, 1);
            itemRow["PSTAT"] = baseString;
            // The trimmed one-character status becomes Action, which the deactivation pass ('D',
            // 'X') and the create/update pass ('A', 'C', 'U') select on.
            itemRow["Action"] = baseString.Trim();

            itemRow["NITEM"] = itemRecord.Substring(62, 15);
            baseString = itemRecord.Substring(77, 2).Trim();
            itemRow["SUOM"] = baseString;
            // Only unit codes that are not blank are added, and only the first field they appear
            // in is kept as Source.
            if (0 < baseString.Length && !_unitsOfMeasure.ContainsKey(baseString)) {
                _unitsOfMeasure.Add(baseString, "SUOM");
            }
            itemRow["CCPGNO"] = itemRecord.Substring(79, 4);
            itemRow["FLPGNO"] = itemRecord.Substring(83, 4);
            itemRow["FCPGNO"] = itemRecord.Substring(87, 4);

            // Package quantities are parsed as plain numbers without the divide-by-1000 scaling
            // used for the money and size fields below.
            baseString = itemRecord.Substring(99, 5).Trim();
            try {
                baseDouble = baseString.Length == 0 ? 0.0 : Double.Parse(baseString);
            } catch {
                baseDouble = 0.0;
            }
            itemRow["PKGQTY1"] = baseDouble;

            baseString = itemRecord.Substring(104, 2).Trim();
            itemRow["PKGUOM1"] = baseString;
            if (0 < baseString.Length && !_unitsOfMeasure.ContainsKey(baseString)) {
                _unitsOfMeasure.Add(baseString, "PKGUOM1");
            }

            itemRow["PKDUOM1"] = itemRecord.Substring(106, 2);

            baseString = itemRecord.Substring(108, 5).Trim();
            try {
                baseDouble = baseString.Length == 0 ? 0.0 : Double.Parse(baseString);
            } catch {
                baseDouble = 0.0;
            }
            itemRow["PKGQTY2"] = baseDouble;

            baseString = itemRecord.Substring(113, 2).Trim();
            itemRow["PKGUOM2"] = baseString;
            if (0 < baseString.Length && !_unitsOfMeasure.ContainsKey(baseString)) {
                _unitsOfMeasure.Add(baseString, "PKGUOM2");
            }

            itemRow["PKDUOM2"] = itemRecord.Substring(115, 2);

            baseString = itemRecord.Substring(117, 5).Trim();
            try {
                baseDouble = baseString.Length == 0 ? 0.0 : Double.Parse(baseString);
            } catch {
                baseDouble = 0.0;
            }
            itemRow["PKGQTY3"] = baseDouble;

            baseString = itemRecord.Substring(122, 2).Trim();
            itemRow["PKGUOM3"] = baseString;
            if (0 < baseString.Length && !_unitsOfMeasure.ContainsKey(baseString)) {
                _unitsOfMeasure.Add(baseString, "PKGUOM3");
            }

            itemRow["PKDUOM3"] = itemRecord.Substring(124, 2);

            // Weight, height and length are scaled by 1000 the same way as prices; "02500" gives
            // 2.5.
            baseString = itemRecord.Substring(126, 5).Trim();
            try {
                baseDecimal = baseString.Length == 0 ? 0.0m : decimal.Parse(baseString) / 1000;
            } catch {
                baseDecimal = 0.0m;
            }
            itemRow["WEIGHT"] = baseDecimal;

            baseString = itemRecord.Substring(131, 5).Trim();
            try {
                baseDecimal = baseString.Length == 0 ? 0.0m : decimal.Parse(baseString) / 1000;
            } catch {
                baseDecimal = 0.0m;
            }
            itemRow["HEIGHT"] = baseDecimal;

            baseString = itemRecord.Substring(136, 5).Trim();
            try {
                baseDecimal = baseString.Length == 0 ? 0.0m : decimal.Parse(baseString) / 1000;
            } catch {
                baseDecimal = 0.0m;
            }
            itemRow["LENGTH"] = baseDecimal;

            ///////
            // WARNING: Two columns overlap in SPR format !!!
            //  ProductClassCode: <from) 146 <to> 149
            //  Width:            <frpm> 240 <over 5 chars)
            /////// WARNING
            baseString = itemRecord.Substring(240, 5).Trim();
            try {
                baseDecimal = baseString.Length == 0 ? 0.0m : decimal.Parse(baseString) / 1000;
            } catch {
                baseDecimal = 0.0m;
            }
            // Width is read from columns 240–244 rather than after LENGTH, because columns 146–149
            // hold the product class code.
            itemRow["WIDTH"] = baseDecimal;

            // Columns 146–149 are stored both as ProductClassCode and PRCLCD.
            baseString = itemRecord.Substring(146, 4).Trim();
            itemRow["ProductClassCode"] = baseString;
            // The class code is added to the set even when blank.
            if (!_productClassifications.ContainsKey(baseString)) {
                _productClassifications.Add(baseString, baseString);
            }
            itemRow["PRCLCD"] = baseString;

            itemRow["COUNTRY"] = itemRecord.Substring(150, 3);
            // Flag fields are true only for an exact "Y"; any other character, including a blank,
            // gives false.
            itemRow["RTA"] = ("Y" == itemRecord.Substring(153, 1) ? true : false);
            itemRow["RECYCLE"] = ("Y" == itemRecord.Substring(154, 1) ? true : false);
            itemRow["UPSOK"] = itemRecord.Substring(155, 1);
            itemRow["BRKITM"] = ("Y" == itemRecord.Substring(156, 1) ? true : false);

            // The retail price also uses the divide-by-1000 scaling; CreateAndRemovePricePlans
            // later uses it as the 'ST' price and as a fall-back price.
            baseString = itemRecord.Substring(157, 7).Trim();
            try {
                baseDecimal = baseString.Length == 0 ? 0.0m : decimal.Parse(baseString) / 1000;
            } catch {
                baseDecimal = 0.0m;
            }
            itemRow["RETAIL"] = baseDecimal;
            itemRow["RUOM"] = itemRecord.Substring(164, 2);

            baseString = itemRecord.Substring(166, 5).Trim();
            try {
                baseDecimal = baseString.Length == 0 ? 0.0m : decimal.Parse(baseString) / 1000;
            } catch {
                baseDecimal = 0.0m;
            }
            itemRow["RPACK"] = baseDecimal;

            itemRow["HAZMAT"] = ("Y" == itemRecord.Substring(171, 1) ? true : false);
            itemRow["SUBITEMS"] = itemRecord.Substring(172, 30);
            itemRow["OITEM"] = itemRecord.Substring(202, 15);

            baseString = itemRecord.Substring(217, 7).Trim();
            try {
                baseDecimal = baseString.Length == 0 ? 0.0m : decimal.Parse(baseString) / 1000;
            } catch {
                baseDecimal = 0.0m;
            }
            itemRow["CATLIST"] = baseDecimal;
            itemRow["CATUOM"] = itemRecord.Substring(224, 2);
            itemRow["MINVEND"] = itemRecord.Substring(226, 1);
            itemRow["CUSTOM"] = ("Y" == itemRecord.Substring(227, 1) ? true : false);
            itemRow["DTDGOODS"] = ("Y" == itemRecord.Substring(228, 1) ? true : false);

            // QSUOM is read as a whole number without scaling.
            baseString = itemRecord.Substring(229, 5).Trim();
            try {
                baseInt = baseString.Length == 0 ? 0 : Int32.Parse(baseString);
            } catch {
                baseInt = 0;
            }
            itemRow["QSUOM"] = baseInt;

            itemRow["NRTNABLE"] = ("Y" == itemRecord.Substring(234, 1) ? true : false);
            itemRow["ALWAYSNET"] = ("Y" == itemRecord.Substring(235, 1) ? true : false);
            itemRow["SPECIAL"] = ("Y" == itemRecord.Substring(236, 1) ? true : false);

            // nextItemID is advanced only after the row was added, so a record that throws does
            // not use up an ID.
            itemTable.Rows.Add(itemRow);
            nextItemID = nextItemID + 1;
        }

        /// <summary>
        /// Turns one 'X' line into a row of "X" tied to the item row ID passed in. The rowID
        /// counter is passed by reference and advanced after use, so XIDs run 1, 2, 3… per item.
        /// Pack counts that are blank or fail to parse become 0.
        /// </summary>
        private void ImportCrossReferenceRecord(string itemRecord, int recordID, string sourceName, ref int rowID) {
            DataTable xRefTable = _catalog.Tables["X"];
            DataRow xrefRow = xRefTable.NewRow();
            string baseString = null;
            int baseInt = 0;

            ///////
            // Sanity check. Should already be checked outside this method.
            if ('X' != itemRecord[0]) {
                throw new ApplicationException("Internal: [" + itemRecord.Substring(0, 1) + " indicates this is not a cross reference record!");
            }

            xrefRow["ItemRowID"] = recordID;
            // Takes the current value as XID, then advances the caller's counter.
            xrefRow["XID"] = rowID++;
            xrefRow["Source"] = sourceName;
            xrefRow["STCKNO"] = itemRecord.Substring(1, 15).Trim();
            xrefRow["STRPNO"] = itemRecord.Substring(16, 15).Trim();
            // UPCCAT is trimmed; LoadCatalogFiles copies the UPCCAT of the item's first X row into
            // the item's BarCode.
            xrefRow["UPCCAT"] = itemRecord.Substring(31, 15).Trim();
            xrefRow["UNITED"] = itemRecord.Substring(46, 15);
            xrefRow["MPCNUM"] = itemRecord.Substring(61, 6);
            xrefRow["MOORE"] = itemRecord.Substring(67, 15);

            baseString = itemRecord.Substring(82, 6).Trim();
            try {
                baseInt = baseString.Length == 0 ? 0 : Int32.Parse(baseString);
            } catch {
                baseInt = 0;
            }
            xrefRow["#UPCPACK1"] = baseInt;
            xrefRow["#UPCNUM1"] = itemRecord.Substring(88, 15);

            baseString = itemRecord.Substring(103, 6).Trim();
            try {
                baseInt = baseString.Length == 0 ? 0 : Int32.Parse(baseString);
            } catch {
                baseInt = 0;
            }
            xrefRow["#UPCPACK2"] = baseInt;
            xrefRow["#UPCNUM2"] = itemRecord.Substring(109, 15);

            baseString = itemRecord.Substring(124, 6).Trim();
            try {
                baseInt = baseString.Length == 0 ? 0 : Int32.Parse(baseString);
            } catch {
                baseInt = 0;
            }
            xrefRow["#UPCPACK3"] = baseInt;
            xrefRow["#UPCNUM3"] = itemRecord.Substring(130, 15);

            xrefRow["DCSTAT"] = itemRecord.Substring(145, 15);
            // Columns 160–224 are not read; the model fields begin at column 225 and end at 254,
            // inside the 256-character minimum.
            xrefRow["OLDMODEL"] = itemRecord.Substring(225, 15);
            xrefRow["NEWMODEL"] = itemRecord.Substring(240, 15);

            xRefTable.Rows.Add(xrefRow);
        }

        /// <summary>
        /// Turns one 'P' line into a row of "P" tied to the item row ID passed in, with PID
        /// advanced through the caller's counter. Prices are divided by 1000 ("0004250" gives 4.25)
        /// and blank or bad numbers become 0. A bad date is not caught here, so it ends the load of
        /// the whole file.
        /// </summary>
        private void ImportPricingRecord(string itemRecord, int recordID, string sourceName, ref int rowID) {
            DataTable pricingTable = _catalog.Tables["P"];
            DataRow pricingRow = pricingTable.NewRow();
            string baseString = null;
            decimal baseDecimal = 0.0m;
            int baseInt = 0;

            ///////
            // Sanity check. Should already be checked outside this method.
            if ('P' != itemRecord[0]) {
                throw new ApplicationException("Internal: [" + itemRecord.Substring(0, 1) + " indicates this is not a pricing record!");
            }

            pricingRow["ItemRowID"] = recordID;
            pricingRow["PID"] = rowID++;
            pricingRow["Source"] = sourceName;

            // STCKNO and STRPNO are not trimmed here, unlike in the X and item records.
            pricingRow["STCKNO"] = itemRecord.Substring(1, 15);
            pricingRow["STRPNO"] = itemRecord.Substring(16, 15);
            pricingRow["PRCNAME"] = itemRecord.Substring(31, 30).Trim();

            // The trimmed plan code is both added to _pricePlans and stored as PRCCODE; 'ST' marks
            // the standard plan used for cost and retail pricing.
            baseString = itemRecord.Substring(61, 3).Trim();
            if (!_pricePlans.ContainsKey(baseString)) {
                _pricePlans.Add(baseString, baseString);
            }
            pricingRow["PRCCODE"] = baseString;

            baseString = itemRecord.Substring(66, 8).Trim();
            // Dates are parsed with the exact MMddyyyy pattern; blank or all-zero values get the
            // placeholder date instead of an exception.
            pricingRow["STARTDT"] = (0 == baseString.Length || "00000000" == baseString)
                ? new DateTime(1900, 1, 1)
                : DateTime.ParseExact(baseString, "MMddyyyy", CultureInfo.CurrentCulture, DateTimeStyles.None);
            baseString = itemRecord.Substring(74, 8).Trim();
            pricingRow["ENDDT"] = (0 == baseString.Length || "00000000" == baseString)
                ? new DateTime(1900, 1, 1)
                : DateTime.ParseExact(baseString, "MMddyyyy", CultureInfo.CurrentCulture, DateTimeStyles.None);

            pricingRow["FCPGNO"] = itemRecord.Substring(82, 4);

            // Columns 112–118 and 155–178 are not read; each quantity field is five characters and
            // each price field seven.
            baseString = itemRecord.Substring(86, 5).Trim();
            try {
                baseInt = (0 == baseString.Length ? 0 : Int32.Parse(baseString));
            } catch {
                baseInt = 0;
            }
            pricingRow["CSTQ1"] = baseInt;

            // CSTP1, CSTP3 and CSTP4 are the three cost levels; CalculatedStandardCost picks one
            // by the ProgramType option.
            baseString = itemRecord.Substring(91, 7).Trim();
            try {
                baseDecimal = (0 == baseString.Length ? 0.0m : decimal.Parse(baseString) / 1000);
            } catch {
                baseDecimal = 0.0m;
            }
            pricingRow["CSTP1"] = baseDecimal;

            baseString = itemRecord.Substring(98, 7).Trim();
            try {
                baseDecimal = (0 == baseString.Length ? 0.0m : decimal.Parse(baseString) / 1000);
            } catch {
                baseDecimal = 0.0m;
            }
            pricingRow["CSTP3"] = baseDecimal;

            baseString = itemRecord.Substring(105, 7).Trim();
            try {
                baseDecimal = (0 == baseString.Length ? 0.0m : decimal.Parse(baseString) / 1000);
            } catch {
                baseDecimal = 0.0m;
            }
            pricingRow["CSTP4"] = baseDecimal;

            baseString = itemRecord.Substring(119, 5).Trim();
            try {
                baseInt = (0 == baseString.Length ? 0 : Int32.Parse(baseString));
            } catch {
                baseInt = 0;
            }
            pricingRow["PCSTQ1"] = baseInt;

            baseString = itemRecord.Substring(124, 7).Trim();
            try {
                baseDecimal = (0 == baseString.Length ? 0.0m : decimal.Parse(baseString) / 1000);
            } catch {
                baseDecimal = 0.0m;
            }
            pricingRow["PCSTC1"] = baseDecimal;

            baseString = itemRecord.Substring(131, 5).Trim();
            try {
                baseInt = (0 == baseString.Length ? 0 : Int32.Parse(baseString));
            } catch {
                baseInt = 0;
            }
            pricingRow["PCSTQ2"] = baseInt;

            baseString = itemRecord.Substring(136, 7).Trim();
            try {
                baseDecimal = (0 == baseString.Length ? 0.0m : decimal.Parse(baseString) / 1000);
            } catch {
                baseDecimal = 0.0m;
            }
            pricingRow["PCSTC2"] = baseDecimal;

            baseString = itemRecord.Substring(143, 5).Trim();
            try {
                baseInt = (0 == baseString.Length ? 0 : Int32.Parse(baseString));
            } catch {
                baseInt = 0;
            }
            pricingRow["PCSTQ3"] = baseInt;

            baseString = itemRecord.Substring(148, 7).Trim();
            try {
                baseDecimal = (0 == baseString.Length ? 0.0m : decimal.Parse(baseString) / 1000);
            } catch {
                baseDecimal = 0.0m;
            }
            pricingRow["PCSTC3"] = baseDecimal;

            baseString = itemRecord.Substring(179, 5).Trim();
            try {
                baseInt = (0 == baseString.Length ? 0 : Int32.Parse(baseString));
            } catch {
                baseInt = 0;
            }
            pricingRow["SALEQ1"] = baseInt;

            baseString = itemRecord.Substring(184, 7).Trim();
            try {
                baseDecimal = (0 == baseString.Length ? 0.0m : decimal.Parse(baseString) / 1000);
            } catch {
                baseDecimal = 0.0m;
            }
            pricingRow["SALEP1"] = baseDecimal;

            baseString = itemRecord.Substring(191, 5).Trim();
            try {
                baseInt = (0 == baseString.Length ? 0 : Int32.Parse(baseString));
            } catch {
                baseInt = 0;
            }
            pricingRow["SALEQ2"] = baseInt;

            baseString = itemRecord.Substring(196, 7).Trim();
            try {
                baseDecimal = (0 == baseString.Length ? 0.0m : decimal.Parse(baseString) / 1000);
            } catch {
                baseDecimal = 0.0m;
            }
            pricingRow["SALEP2"] = baseDecimal;

            baseString = itemRecord.Substring(203, 5).Trim();
            try {
                baseInt = (0 == baseString.Length ? 0 : Int32.Parse(baseString));
            } catch {
                baseInt = 0;
            }
            pricingRow["SALEQ3"] = baseInt;

            baseString = itemRecord.Substring(208, 7).Trim();
            try {
                baseDecimal = (0 == baseString.Length ? 0.0m : decimal.Parse(baseString) / 1000);
            } catch {
                baseDecimal = 0.0m;
            }
            pricingRow["SALEP3"] = baseDecimal;

            // CATLIST2 is the price CalculatedCustomerPrice uses first when UseStreetPrice is set.
            baseString = itemRecord.Substring(241, 7).Trim();
            try {
                baseDecimal = (0 == baseString.Length ? 0.0m : decimal.Parse(baseString) / 1000);
            } catch {
                baseDecimal = 0.0m;
            }
            pricingRow["CATLIST2"] = baseDecimal;

            pricingRow["CATUOM2"] = itemRecord.Substring(248, 2);
            pricingRow["PRCID"] = itemRecord.Substring(250, 4);
            // FIRM and NET read the last two characters, columns 254 and 255, which is why lines
            // shorter than 256 are skipped.
            pricingRow["FIRM"] = ("Y" == itemRecord.Substring(254, 1) ? true : false);
            pricingRow["NET"] = ("Y" == itemRecord.Substring(255, 1) ? true : false);

            pricingTable.Rows.Add(pricingRow);
        }

        /// <summary>
        /// Passes every catalog unit code to DatabaseHelper.UnitOfMeasureAdded and counts those it
        /// reports as newly added. It reads the "UnitsOfMeasure" table, which LoadCatalogFiles
        /// creates only when at least one unit code was seen.
        /// </summary>
        private void RegisterUnitsOfMeasure(ItemCatalogImportStatistics statistics, IImportProgress progress) {
            ///////
            // This methods checks and attempts to add all not already defined units of measure
            // that are currently package and used with the items to be imported.
            ///////
            progress.AddSecondaryAction("Checking all unit of measure...");

            foreach (DataRow uomRow in _catalog.Tables["UnitsOfMeasure"].Rows) {
                // Units that already exist are expected to return false, so the counter reflects
                // only new units.
                if (DatabaseHelper.UnitOfMeasureAdded((string)uomRow["UOM"])) {
                    statistics.IncrementUOMAddedCount();
                }
            }
        }

        /// <summary>
        /// Deactivates, through DatabaseHelper.ItemDeactivated, every item whose Action is 'D' or
        /// 'X', using the same item-number formula as the load step. It ignores the Enabled flag,
        /// so items without price plans are still deactivated.
        /// </summary>
        private void ProcessItemDeactivations(ItemCatalogImportOptions options, ItemCatalogImportStatistics statistics, IImportProgress progress) {
            DataRow[] inactiveRows = null;

            int totalSteps = 10;
            int itemsPerStep = 0;
            int loopCounter = 0;
            int percent = 0;

            progress.AddSecondaryAction("Processing item deactivations...");

            // Action holds the trimmed PSTAT character, so a blank status matches neither this
            // pass nor the create/update pass.
            inactiveRows = _catalog.Tables["I"].Select("Action IN ('D', 'X')");
            statistics.DeactivationActionCount = inactiveRows.Length;

            // Number of items per 10 percent of progress; 500 rows give 500 * 10 / 100 = 50, so
            // every 50th item adds another "10%..". With fewer than 10 rows this is 0 and no
            // percentage is shown.
            itemsPerStep = inactiveRows.Length * totalSteps / 100;
            loopCounter = 0;

            foreach (DataRow item in inactiveRows) {
                ///////
                // Formula: [Item Prefix] + [Stock Number Butted]
                string itemNumber = EAutomateItemNumber(item, options.UsePrefixForItemNumber, 
                    options.UseButtedStockNumberForItemNumber);

                ///////
                // Reduce "progress-bar-jams" in the UI.
                loopCounter++;
                // The zero check avoids a modulo by zero for small lists.
                if (0 < itemsPerStep && 0 == (loopCounter % itemsPerStep)) {
                    percent = percent + totalSteps;
                    progress.AppendSecondaryAction(percent.ToString("N0") + "%..");
                }

                ///////
                // Take SPR's advise and deactivate all N.A. catalog items that are flagged as
                // deleted or out-dated.
                if (DatabaseHelper.ItemDeactivated(itemNumber)) {
                    // Counts only items the helper reports as deactivated; items not found are not
                    // counted.
                    statistics.IncrementDeactivationsCount();
                }
            }
        }

        /// <summary>
        /// Creates or updates each item whose Action is 'A', 'C' or 'U' and whose Enabled flag is
        /// 'Y'. New items get description, cost, weight, bar code, option-based codes, units, one
        /// vendor link and price plans, then are saved. Existing items are changed and saved only
        /// when description, unit, cost, weight or bar code differ from the catalog. Plan codes
        /// whose calculated price is zero or less are gathered into a single warning at the end.
        /// </summary>
        private void ProcessItemCreationAndUpdates(ItemCatalogImportOptions options, ItemCatalogImportStatistics statistics, IImportProgress progress) {
            DataRow[] actvieRows = null;

            int totalSteps = 5;
            int itemsPerStep = 0;
            int loopCounter = 0;
            int percent = 0;

            // The vendor is looked up once for all items; if it is missing the pass throws before
            // any item is written.
            int vendorID = DatabaseHelper.CatalogVendorID(options.SPRVendorNumber);
            StringBuilder priceZeroLog = new StringBuilder();

            if (DG.DB.Utils.Basic.IDNull == vendorID) {
                throw new ApplicationException("Could not find the vendor {" + options.SPRVendorNumber + "}!");
            }

            progress.AddSecondaryAction("Processing item additions and updates");

            // Rows are selected by Action only; the Enabled check happens inside the loop, so the
            // reported count includes disabled items.
            actvieRows = _catalog.Tables["I"].Select("Action IN ('A', 'C', 'U')");
            statistics.ActiveItemCount = actvieRows.Length;
            progress.AppendSecondaryAction("{" + actvieRows.Length.ToString("N0") + ")...");

            // Same progress scheme as the deactivation pass but in 5 percent steps; 1000 rows give
            // 1000 * 5 / 100 = 50 items per step.
            itemsPerStep = actvieRows.Length * totalSteps / 100;
            loopCounter = 0;

            foreach (DataRow item in actvieRows) {
                ///////
                // Formula: [Item Prefix] + [Stock Number Butted]
                string itemNumber = EAutomateItemNumber(item, options.UsePrefixForItemNumber, 
                    options.UseButtedStockNumberForItemNumber);
                // SUOM is the unit the supplier sells in; HandleItemUnits compares it with the
                // three package unit fields to pick the base unit.
                string basePurchasingUnit = (string) item["SUOM"];
                double factorToBase = 0;
                // The stock unit is first taken from the first package unit; for new items
                // HandleItemUnits may overwrite it.
                int itemUOMID = DatabaseHelper.UOMID((string) item["PKGUOM1"]);
                int itemWeightUOMID = DatabaseHelper.UOMID("LB");
                int itemRowID = (int) item["ItemRowID"];
                // All pricing rows of the item, from all loaded files, are handed to the price
                // plan step regardless of the plan filter.
                DataRow[] pricePlans = _catalog.Tables["P"].Select("ItemRowID=" + itemRowID.ToString());

                ///////
                // Reduce "progress-bar-jams" in the UI.
                loopCounter++;
                if (0 < itemsPerStep && 0 == (loopCounter % itemsPerStep)) {
                    percent = percent + totalSteps;
                    progress.AppendSecondaryAction(percent.ToString("N0") + "%..");
                }

                ///////
                // Only process those items to actually to be enabled (at least one plan) and to which
                // pass any inclusion/exclusion filter.
                if ("Y" == (string)item["Enabled"]) {
                    ///////
                    // Create a new item if it does not exist.
                    DG.EA.BL.CoICItem itemRecord = DatabaseHelper.GetItemRecord(itemNumber);
                    // GetItemRecord returns a record whose ItemID equals IDNull when no item with
                    // that number exists, and that decides between create and update.
                    if (DG.DB.Utils.Basic.IDNull == itemRecord.ItemID) {
                        itemRecord.Item = itemNumber;
                        itemRecord.Description = (string)item["PDESC"];
                        // The OEM number uses the item-number prefix option together with the
                        // vendor-number butted option, while the vendor link below uses both
                        // vendor-number options.
                        itemRecord.OEMNumber = EAutomateOEMNumber(item, options.UsePrefixForItemNumber, options.UseButtedStockNumberForVendorNumber);
                        itemRecord.UMID = itemUOMID;
                        itemRecord.Cost = (DG.DB.currency)(double)item["ItemCost"];
                        itemRecord.RoundPrice = "P";
                        itemRecord.PriceAdjustment = (DG.DB.currency)0.0;
                        itemRecord.Weight = (double)item["WEIGHT"];
                        // Convert.ToString turns the DBNull bar code of items without cross
                        // references into an empty string.
                        itemRecord.BarCode = Convert.ToString(item["BarCode"]);
                        itemRecord.OutCostGroupID = options.OutcostGroupID;
                        itemRecord.CategoryID = options.ItemCategoryID;
                        itemRecord.InventoryCodeID = options.InventoryCodeID;
                        itemRecord.SalesCodeID = options.SalesCodeID;
                        // The weight unit is set only when a unit named "LB" exists in the
                        // database.
                        if (itemWeightUOMID != DG.DB.Utils.Basic.IDNull)
                            itemRecord.WeightUMID = itemWeightUOMID;

                        // Adjusts the item's stock unit and selling units from the three package
                        // levels and sets factorToBase.
                        HandleItemUnits(itemRecord, basePurchasingUnit,
                            (double)item["PKGQTY1"], (string)item["PKGUOM1"], (string)item["PKDUOM1"],
                            (double)item["PKGQTY2"], (string)item["PKGUOM2"], (string)item["PKDUOM2"],
                            (double)item["PKGQTY3"], (string)item["PKGUOM3"], (string)item["PKDUOM3"],
                            ref factorToBase);

                        // The vendor link gets the item cost, the SUOM unit and the first package
                        // quantity as its conversion factor.
                        AssociateVendor(itemRecord, vendorID, (double) itemRecord.Cost, basePurchasingUnit, 
                            (double) item["PKGQTY1"], EAutomateOEMNumber(item, options.UsePrefixForVendorNumber, 
                                options.UseButtedStockNumberForVendorNumber));
                        // Price levels are linked before the first Save, so the new item is stored
                        // together with its prices, units and vendor.
                        CreateAndRemovePricePlans(itemRecord, pricePlans, item, options, statistics, priceZeroLog);

                        itemRecord.Save();
                        statistics.IncrementItemAddedCount();
                    } else {
                        // Only these five values are compared; when they all match, the item is
                        // left as it is and its price plans are not refreshed either.
                        if (itemRecord.Description != (string)item["PDESC"]
                            || itemRecord.UMID != itemUOMID
                            || itemRecord.Cost != (DG.DB.currency)(double)item["ItemCost"]
                            || itemRecord.Weight != (double)item["WEIGHT"]
                            || itemRecord.BarCode != Convert.ToString(item["BarCode"])) {

                            itemRecord.Description = (string)item["PDESC"];
                            itemRecord.UMID = itemUOMID;
                            itemRecord.Cost = (DG.DB.currency)(double)item["ItemCost"];
                            itemRecord.Weight = (double)item["WEIGHT"];
                            itemRecord.BarCode = Convert.ToString(item["BarCode"]);
                            // Units and vendor links of existing items are not changed; only the
                            // compared fields and the price plans are.
                            CreateAndRemovePricePlans(itemRecord, pricePlans, item, options, statistics, priceZeroLog);

                            itemRecord.Save();
                            statistics.IncrementItemUpdatedCount();
                        }
                    }
                }
            }
            // priceZeroLog holds one line per item with zero prices, each starting with a line
            // break and a tab.
            if (0 < priceZeroLog.Length) {
                statistics.ExceptionOrWarning = "Warning: these natural stock number price plans have no price value:" + priceZeroLog.ToString();
            }
        }

        /// <summary>
        /// Chooses the item's stock unit and selling-unit conversions from the supplier unit and
        /// three package levels (quantity, unit, from-unit). Four cases are checked in order: the
        /// supplier unit equals package unit 1, equals from-unit 1, equals from-unit 2 with a
        /// linked chain, or none of these. Example: supplier unit EA, level 1 is 12 EA per BX,
        /// level 2 is 10 BX per CS: the stock unit is EA, the factor 1, BX is registered at 12 and
        /// CS at 120.
        /// </summary>
        private void HandleItemUnits(DG.EA.BL.CoICItem item, 
                string purchasingUnit,
                double otherQty1, string otherUnit1, string otherFrom1,
                double otherQty2, string otherUnit2, string otherFrom2,
                double otherQty3, string otherUnit3, string otherFrom3,
                ref double purchasingFactor) {

            // The base unit chosen by each branch becomes the item's UMID.
            string baseUnit = "";

            ///////
            // There are 12 known combinations the SPR uses.
            // For now just log these exceptions separate for later troubleshooting.
            ///////
            if (purchasingUnit == otherUnit1) {
                // Supplier unit is the smallest package unit, so the factor is 1 and the larger
                // units are registered from the chained quantities.
                baseUnit = otherUnit1;
                item.UMID = DatabaseHelper.UOMID(baseUnit);
                purchasingFactor = 1.0;

                // Level 2 follows level 1 and level 3 follows level 2: the second unit gets qty1
                // and the third gets qty1 * qty2.
                if (otherUnit3 == otherFrom2 && otherUnit2 == otherFrom1) {             // EA/BX/M2/CS
                    RegisterSellingUnit(item, otherQty1, otherUnit2);
                    RegisterSellingUnit(item, otherQty1 * otherQty2, otherUnit3);
                } else if (otherUnit2 == otherFrom3 && otherUnit3 == otherFrom1) {      // EA/CS/M1/BX
                    RegisterSellingUnit(item, otherQty1, otherUnit3);
                    RegisterSellingUnit(item, otherQty1 * otherQty3, otherUnit2);
                } else if (otherUnit2 == otherFrom1 && 0 == otherQty3) {                // EA/ST/CS
                    // Only two levels are used, so just the second unit is registered; any other
                    // layout registers no selling units.
                    RegisterSellingUnit(item, otherQty1, otherUnit2);
                } else {                                                                // EA/M1/M2   or EA/ST/BX  or EA/ST/M1
                    ///////
                    // Do nothing --> no registration of units at all.
                }
            } else if (purchasingUnit == otherFrom1) {
                // Supplier unit is the package that level 1 counts, so the purchasing factor is
                // qty1; with 12 EA per BX bought in BX, the factor is 12.
                baseUnit = otherUnit1;
                item.UMID = DatabaseHelper.UOMID(baseUnit);
                purchasingFactor = otherQty1;

                if (otherUnit3 == otherFrom2 && otherUnit2 == otherFrom1) {             // M1/EA/M2/CS
                    RegisterSellingUnit(item, otherQty1, otherUnit2);
                    RegisterSellingUnit(item, otherQty1 * otherQty2, otherUnit3);
                } else if (otherUnit2 == otherFrom3 && otherUnit3 == otherFrom1) {      // M1/EA/CS/BX
                    RegisterSellingUnit(item, otherQty1, otherUnit3);
                    RegisterSellingUnit(item, otherQty1 * otherQty3, otherUnit2);
                } else if (otherUnit2 == otherFrom1 && 0 == otherQty3) {                // M1/EA/CS
                    RegisterSellingUnit(item, otherQty1, otherUnit2);
                } else {                                                                // M1/EA/M2   or M1/EA/BX  or M1/ST/ST
                    ///////
                    // Do nothing --> no registration of units at all.
                }
            } else if (purchasingUnit == otherFrom2 && otherUnit2 == otherFrom1) {      // M1/M2/EA/CS
                // Supplier unit is the top of a two-step chain, so the factor is qty1 * qty2; 12
                // EA per BX and 10 BX per CS bought in CS give 120.
                baseUnit = otherUnit1;
                item.UMID = DatabaseHelper.UOMID(baseUnit);
                purchasingFactor = otherQty1 * otherQty2;

                RegisterSellingUnit(item, otherQty1, otherUnit2);
                RegisterSellingUnit(item, otherQty1 * otherQty2, purchasingUnit);
            } else {
                // No known layout matched: the supplier unit itself becomes the stock unit with
                // factor 1, and no selling units are registered.
                baseUnit = purchasingUnit;
                item.UMID = DatabaseHelper.UOMID(baseUnit);
                purchasingFactor = 1;

                // A plain single level (EA counted in EA, no quantities in levels 2 or 3) is
                // accepted silently; every other unmatched layout is written to _unitExceptions
                // with all three levels.
                if ("EA" != otherUnit1 || otherUnit1 != otherFrom1 || 0 < otherQty2 || 0 < otherQty3) {
                    _unitExceptions.Append(Environment.NewLine);
                    _unitExceptions.Append(item.Item);
                    _unitExceptions.Append(" (");
                    _unitExceptions.Append(purchasingUnit);
                    _unitExceptions.Append(") ");
                    _unitExceptions.Append(otherQty1.ToString());
                    _unitExceptions.Append(" ");
                    _unitExceptions.Append(otherUnit1);
                    _unitExceptions.Append("/");
                    _unitExceptions.Append(otherFrom1);
                    _unitExceptions.Append(" and ");
                    _unitExceptions.Append(otherQty2.ToString());
                    _unitExceptions.Append(" ");
                    _unitExceptions.Append(otherUnit2);
                    _unitExceptions.Append("/");
                    _unitExceptions.Append(otherFrom2);
                    _unitExceptions.Append(" and ");
                    _unitExceptions.Append(otherQty3.ToString());
                    _unitExceptions.Append(" ");
                    _unitExceptions.Append(otherUnit3);
                    _unitExceptions.Append("/");
                    _unitExceptions.Append(otherFrom3);
                }
            }
        }

        /// <summary>
        /// Adds a selling unit to the item or corrects the factor of an existing unit with the same
        /// unit ID. A zero factor or an empty unit name does nothing, so missing package levels are
        /// never added.
        /// </summary>
        private void RegisterSellingUnit(DG.EA.BL.CoICItem item, double conversionFactor, string sellingUnit) {
            if (0 != conversionFactor && 0 < sellingUnit.Length) {
                DG.EA.BL.CoICItemUnits itemUnits = item.Units;
                DG.EA.BL.CoICItemUnit modifyingUnit = null;
                int modifyingUOMID = DatabaseHelper.UOMID(sellingUnit);

                // The loop stops at the first unit with a matching unit ID, so only that one is
                // updated.
                for (int unit = 0; unit < itemUnits.Count && null == modifyingUnit; unit++) {
                    if (itemUnits[unit].UMID == modifyingUOMID) {
                        modifyingUnit = itemUnits[unit];
                    }
                }

                if (null == modifyingUnit) {
                    modifyingUnit = new DG.EA.BL.CoICItemUnit();
                    modifyingUnit.UMID = modifyingUOMID;
                    modifyingUnit.ConvFactor = conversionFactor;
                    item.Units.Add(modifyingUnit);
                } else {
                    // The factor is written only when it differs, leaving unchanged units
                    // untouched.
                    if (modifyingUnit.ConvFactor != conversionFactor) {
                        modifyingUnit.ConvFactor = conversionFactor;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new vendor entry to the item each time it is called, without looking for an
        /// existing entry for the same vendor; it is only called for newly created items.
        /// </summary>
        private void AssociateVendor(DG.EA.BL.CoICItem item, int vendorID, double itemCost, string purchaseUnit, double conversionFactor, string vendorNumber) {
            DG.EA.BL.CoICItemVendor itemVendor = new DG.EA.BL.CoICItemVendor();

            itemVendor.VendorID = vendorID;
            itemVendor.Cost = (DG.DB.currency)itemCost;
            itemVendor.PurchaseUM = purchaseUnit;
            itemVendor.ConvFactor = conversionFactor;
            itemVendor.VendorItemNumber = vendorNumber;

            item.Vendors.Add(itemVendor);
        }

        /// <summary>
        /// Rebuilds the links between the item and its price levels. First it removes each link
        /// whose code is excluded by the filter or appears among the incoming plans. Then for each
        /// incoming plan that passes the filter, or is 'ST', it makes sure the price level exists
        /// and links it with a newly calculated price. Plan codes priced at zero or less are added
        /// to the caller's priceZero log.
        /// </summary>
        private void CreateAndRemovePricePlans(DG.EA.BL.CoICItem item, DataRow[] plans, DataRow record, 
                ItemCatalogImportOptions options, ItemCatalogImportStatistics statistics, StringBuilder priceZero) {
            double retailPrice = (double) record["RETAIL"];
            DG.EA.BL.CoICItemPrices itemPrices = item.Prices;
            string priceLevelsToInclude = options.PricePlansToInclude;
            StringBuilder noPrice = new StringBuilder();

            //////
            // Remove those item/price plan links that are to be (delete from the Item and exclude from
            // this import - not destroy the price level).
            if (0 < itemPrices.Count) {
                // The index advances only when nothing was removed, because Remove shifts the
                // later links down into the current position.
                for (int level = 0; level < itemPrices.Count; ) {
                    string planCode = itemPrices[level].PriceLevel;
                    // With filter "*" nothing is removed for filtering; otherwise a code not found
                    // by String.Contains in the filter text is dropped.
                    bool remove = "*" != priceLevelsToInclude && !priceLevelsToInclude.Contains(planCode);

                    if (!remove) {
                        // A link whose code also comes in with this catalog is removed as well, so
                        // it is added again below with the new price.
                        for (int plan = 0; !remove && plan < plans.Length; plan++) {
                            string testCode = (string)plans[plan]["PRCCODE"];
                            remove = planCode == testCode;
                        }
                    }

                    // Only the item's link is removed; the price level itself stays in the
                    // database.
                    if (remove) {
                        item.Prices.Remove(level);
                        statistics.IncrementItemPriceRemovedCount();
                    } else {
                        level++;
                    }
                }
            }

            ///////
            // Create each Price plan again.
            foreach (DataRow plan in plans) {
                string planCode = (string)plan["PRCCODE"];
                string planName = (string)plan["PRCNAME"];
                // Returns IDNull when no price level with this code exists yet; it is created
                // further down.
                int planID = DG.EA.BL.CoARPriceLevels.GetIDForNumber(planCode); ;
                int linkIdx = DG.DB.Utils.Basic.IDNull;
                bool alreadyLinked = false;
                double initPrice = 0.0;

                // The 'ST' plan is always linked, whatever the filter; other plans only with "*"
                // or when their code is in the filter text.
                if (planCode == "ST" || "*" == priceLevelsToInclude || priceLevelsToInclude.Contains(planCode)) {
                    initPrice = CalculatedCustomerPrice(options, plan, retailPrice);
                    // A plan with no positive price is still linked, with that price, and is also
                    // reported in the warning.
                    if (0 >= initPrice) {
                        noPrice.Append(", " + planCode);
                    }

                    ///////
                    // Make sure the Price Level entity exists!
                    if (DG.DB.Utils.Basic.IDNull == planID) {
                        // The new level is described by the plan name, or by its code when the
                        // name is empty. Only 'ST' is marked as the default price level.
                        DG.EA.BL.CoARPriceLevel itemLevel = new DG.EA.BL.CoARPriceLevel();

                        itemLevel.PriceLevel = planCode;
                        itemLevel.Description = ("" == planName ? planCode : planName);
                        if ("ST" == planCode) {
                            itemLevel.DefPrice = true;
                        }
                        itemLevel.Remarks = "From SPR Catalog";
                        itemLevel.Save();

                        planID = itemLevel.ID;
                        statistics.IncrementPricingLevelCount();
                    }

                    ///////
                    // Has this Plan been linked to the item? (only in edit mode, otherwise always "no"!)
                    if (0 < itemPrices.Count) {
                        // The loop runs to the end, so if several links point at the same level
                        // the last one is used.
                        for (int i = 0; i < itemPrices.Count; i++) {
                            if (itemPrices[i].PriceLevelID == planID) {
                                linkIdx = i;
                                alreadyLinked = true;
                            }
                        }
                    }

                    // Existing links get only their price updated, and only when it changed; the
                    // pricing method is set just for new links.
                    if (alreadyLinked) {
                        if (itemPrices[linkIdx].Price != (DG.DB.currency)initPrice) {
                            itemPrices[linkIdx].Price = (DG.DB.currency)initPrice;
                            statistics.IncrementItemPriceUpdateCount();
                        }
                    } else {
                        DG.EA.BL.CoICItemPrice itemPrice = new DG.EA.BL.CoICItemPrice();

                        itemPrice.PriceLevelID = planID;
                        itemPrice.Method = options.PricingMethod;
                        itemPrice.Price = (DG.DB.currency)initPrice;
                        item.Prices.Add(itemPrice);
                        statistics.IncrementItemPriceAddedCount();
                    }
                }
            }
            // Remove(0, 2) strips the leading ", " so the line reads like "item: G1, G2".
            if (0 < noPrice.Length) {
                priceZero.Append(Environment.NewLine + "\t" + EAutomateItemNumber(record, true, false) + ": " + noPrice.Remove(0, 2).ToString());
            }
        }

        /// <summary>
        /// Returns the item cost, or 0 when none can be found. Without UseBestCostAvailable and
        /// with an 'ST' row, it takes the first 'ST' row's cost column chosen by ProgramType (CCP3
        /// reads CSTP3, CCP4 reads CSTP4, anything else CSTP1). Otherwise it takes the lowest
        /// positive cost over all plans, using a sale price when a promo level is selected and that
        /// level's quantity is above 0, and the program cost column otherwise.
        /// </summary>
        private double CalculatedStandardCost(ItemCatalogImportOptions options, DataRow[] stdPlan, DataRow[] pricePlans) {
            double calcdCost = 0.0;

            ///////
            // This is the preferred way to get the cost. If the STANDARD plan is available, use it and
            // the Cost Level selected, except when the user has selected the check-box to derive the cost
            // "best".
            if (!options.UseBestCostAvailable && 0 != stdPlan.Length) {
                // Zero or negative values are returned as they are; the caller then disables the
                // item.
                switch (options.ProgramType) {     // case "CCP3": case CCP4: otherwise CCP1
                    case SPR_ProgramType.CCP3:
                        calcdCost = (double)stdPlan[0]["CSTP3"];
                        break;
                    case SPR_ProgramType.CCP4:
                        calcdCost = (double)stdPlan[0]["CSTP4"];
                        break;
                    case SPR_ProgramType.None:
                    default:
                        calcdCost = (double)stdPlan[0]["CSTP1"];
                        break;
                }
            } else {
                ///////
                // This method is fall-back for a item Cost if the STANDARD plan is not available.
                if (0 != pricePlans.Length) {
                    // Starts at the largest double so the first positive candidate always becomes
                    // the minimum.
                    calcdCost = Double.MaxValue;

                    foreach (DataRow plan in pricePlans) {
                        double costToTest = 0.0;

                        // With promo level P2, a plan with SALEQ2 = 10 and SALEP2 = 3.50 offers
                        // 3.50; a plan with SALEQ2 = 0 falls back to its cost column.
                        switch (options.SalesPromoLevel) {
                            case SPR_SalesPromoLevel.P1:
                                costToTest = (0 < (int)plan["SALEQ1"] ? (double)plan["SaleP1"] : 0.0);
                                break;
                            case SPR_SalesPromoLevel.P2:
                                costToTest = (0 < (int)plan["SALEQ2"] ? (double)plan["SaleP2"] : 0.0);
                                break;
                            case SPR_SalesPromoLevel.P3:
                                costToTest = (0 < (int)plan["SALEQ3"] ? (double)plan["SaleP3"] : 0.0);
                                break;
                            default:
                                costToTest = 0.0;   // None!
                                break;
                        }
                        // Also catches a sale level whose price is 0 although its quantity is set.
                        if (0 >= costToTest) {
                            switch (options.ProgramType) {     // case "CCP3": case CCP4: otherwise CCP1
                                case SPR_ProgramType.CCP3:
                                    costToTest = (double)plan["CSTP3"];
                                    break;
                                case SPR_ProgramType.CCP4:
                                    costToTest = (double)plan["CSTP4"];
                                    break;
                                case SPR_ProgramType.None:
                                default:
                                    costToTest = (double)plan["CSTP1"];
                                    break;
                            }
                        }

                        // Example: candidates 4.20, 0 and 3.95 give 3.95; zeros never win.
                        if (0 < costToTest && costToTest < calcdCost) {
                            calcdCost = costToTest;
                        }
                    }
                    // If no plan offered a positive cost, the MaxValue start value would remain,
                    // so it is turned back into 0.
                    if (0 >= calcdCost || double.MaxValue == calcdCost) {
                        calcdCost = 0.0;
                    }
                }
            }

            return calcdCost;
        }

        /// <summary>
        /// Works out the selling price for one plan. 'ST' always uses the item's retail price.
        /// Other plans try the street price (CATLIST2) when UseStreetPrice is set, then the
        /// selected promo sale price, and finally retail, so the result is 0 only when retail is 0
        /// too.
        /// </summary>
        private double CalculatedCustomerPrice(ItemCatalogImportOptions options, DataRow pricePlan, double retailPrice) {
            string planCode = (string)pricePlan["PRCCODE"];
            double calcdPrice = 0.0;

            // Example: retail 12.5 gives 12.5 for 'ST' regardless of the plan's own price fields.
            if ("ST" == planCode) {
                calcdPrice = retailPrice;
            } else {
                // With the option off, calcdPrice stays 0 and the promo step below always runs.
                if (options.UseStreetPrice) {
                    calcdPrice = (double)pricePlan["CATLIST2"];
                }

                // The promo price is used only when the quantity of that level is above 0; with no
                // promo level selected, retail is used.
                if (0.0 == calcdPrice) {
                    switch (options.SalesPromoLevel) {
                        case SPR_SalesPromoLevel.P1:
                            calcdPrice = (0 < (int)pricePlan["SALEQ1"] ? (double)pricePlan["SALEP1"] : 0);
                            break;
                        case SPR_SalesPromoLevel.P2:
                            calcdPrice = (0 < (int)pricePlan["SALEQ2"] ? (double)pricePlan["SALEP2"] : 0);
                            break;
                        case SPR_SalesPromoLevel.P3:
                            calcdPrice = (0 < (int)pricePlan["SALEQ3"] ? (double)pricePlan["SALEP3"] : 0);
                            break;
                        default:
                            calcdPrice = retailPrice;
                            break;
                    }
                }

                // Covers a promo level whose quantity or price is 0.
                if (0.0 == calcdPrice) {
                    calcdPrice = retailPrice;
                }
            }

            return calcdPrice;
        }

        /// <summary>
        /// Builds the item number as the optional three-character prefix followed by either the
        /// butted or the unbutted stock number. The same options must be used wherever one item is
        /// looked up, since load, deactivation and creation all compare against the numbers built
        /// here.
        /// </summary>
        private string EAutomateItemNumber(DataRow record, bool usePrefix, bool useButtedStockNumber) {
            StringBuilder numberToUse = new StringBuilder();

            // Prefix "ABC" with unbutted stock number "123" gives "ABC123"; with usePrefix false
            // it gives "123".
            if (usePrefix)
                numberToUse.Append((string)record["Prefix"]);

            // The butted number comes from STRPNO and the unbutted one from STCKNO, so the two
            // options can give different item numbers for the same record.
            if (useButtedStockNumber)
                numberToUse.Append((string)record["StockNumberButted"]);
            else
                numberToUse.Append((string)record["StockNumberUnbutted"]);

            return numberToUse.ToString();
        }

        /// <summary>
        /// Builds the OEM or vendor item number with the same prefix-plus-stock-number rule as
        /// EAutomateItemNumber; the callers pass the vendor-number options for these flags.
        /// </summary>
        private string EAutomateOEMNumber(DataRow record, bool usePrefix, bool useButtedStockNumber) {
            StringBuilder OEMNumber = new StringBuilder();

            if (usePrefix)
                OEMNumber.Append((string)record["Prefix"]);

            if (useButtedStockNumber)
                OEMNumber.Append((string)record["StockNumberButted"]);
            else
                OEMNumber.Append((string)record["StockNumberUnbutted"]);

            return OEMNumber.ToString();
        }
    }
}
