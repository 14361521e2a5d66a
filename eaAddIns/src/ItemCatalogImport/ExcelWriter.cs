/*
 * Streams a SpreadsheetML workbook through one XmlWriter. Callers must nest the Start and End
 * calls in order: the document, each worksheet, each row, and the cells inside a row. Each End
 * call just closes the innermost open element, and nothing checks the pairing. WriteStartDocument
 * also writes the one date style that auto-styled DateTime cells refer to by its ID. Close or
 * Dispose releases the file and sets the writer to null, so any later write throws.
 */
namespace eaAddIns.ItemCatalogImport
{
	#region Using

	using System;
	using System.Globalization;
	using System.Text;
	using System.Xml;

	#endregion

	/// <summary>
	/// Writes a workbook as Excel spreadsheet XML (SpreadsheetML): worksheets of rows of cells,
	/// started and ended in order. Unstyled cells are text; auto-styled cells take their type from
	/// the value (numbers as Number, dates as DateTime with a date style, everything else as text).
	/// </summary>
	public class ExcelWriter : IDisposable
	{
		private const string NS_SPREADSHEET = "urn:schemas-microsoft-com:office:spreadsheet";
		private const string STYLE_DATE = "DateLiteral";

		private XmlWriter _xmlWriter;

		public ExcelWriter(string fileName)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			// Passing false leaves out the byte order mark at the start of the file.
			settings.Encoding = new UTF8Encoding(false);
			_xmlWriter = XmlWriter.Create(fileName, settings);
		}

		public void WriteStartDocument()
		{
			_xmlWriter.WriteStartDocument();
			_xmlWriter.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
			_xmlWriter.WriteStartElement("", "Workbook", NS_SPREADSHEET);
			// Declaring the ss prefix on the root lets every ss: attribute below reuse it instead
			// of repeating a namespace declaration.
			_xmlWriter.WriteAttributeString("xmlns", "ss", null, NS_SPREADSHEET);
			_xmlWriter.WriteStartElement("", "Styles", NS_SPREADSHEET);
			_xmlWriter.WriteStartElement("", "Style", NS_SPREADSHEET);
			_xmlWriter.WriteAttributeString("ss", "ID", NS_SPREADSHEET, STYLE_DATE);
			_xmlWriter.WriteStartElement("", "NumberFormat", NS_SPREADSHEET);
			_xmlWriter.WriteAttributeString("ss", "Format", NS_SPREADSHEET, "General Date");
			_xmlWriter.WriteEndElement();
			_xmlWriter.WriteEndElement();
			// This closes Styles; Workbook stays open until WriteEndDocument.
			_xmlWriter.WriteEndElement();
		}

		public void WriteEndDocument()
		{
			// Closes the Workbook element opened in WriteStartDocument; every worksheet must be
			// ended before this call.
			_xmlWriter.WriteEndElement();
			_xmlWriter.WriteEndDocument();
		}

		public void WriteStartWorksheet(string name)
		{
			_xmlWriter.WriteStartElement("", "Worksheet", NS_SPREADSHEET);
			_xmlWriter.WriteAttributeString("ss", "Name", NS_SPREADSHEET, name);
			_xmlWriter.WriteStartElement("", "Table", NS_SPREADSHEET);
		}

		public void WriteEndWorksheet()
		{
			// Closes Table, then Worksheet, in the reverse of the order they were opened.
			_xmlWriter.WriteEndElement();
			_xmlWriter.WriteEndElement();
		}

		public void WriteStartRow()
		{
			_xmlWriter.WriteStartElement("", "Row", NS_SPREADSHEET);
		}

		public void WriteEndRow()
		{
			_xmlWriter.WriteEndElement();
		}

		/// <summary>A text cell without a style.</summary>
		public void WriteExcelUnstyledCell(string value)
		{
			WriteCell("String", value, null);
		}

		/// <summary>A cell typed by its value; null writes an empty text cell.</summary>
		public void WriteExcelAutoStyledCell(object value)
		{
			if (value is DateTime)
			{
				// Uses the fixed ISO-like form with milliseconds in the invariant culture, so the
				// text does not depend on the machine's date format.
				WriteCell("DateTime", ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture), STYLE_DATE);
			}
			else if (value is int || value is long || value is short || value is byte || value is double || value is float || value is decimal)
			{
				// The invariant culture writes 1.5 as "1.5" even on machines that use a comma as
				// the decimal separator, which a Number cell needs.
				WriteCell("Number", Convert.ToString(value, CultureInfo.InvariantCulture), null);
			}
			else
			{
				// Covers strings, booleans, other types and null; Convert.ToString of null gives
				// an empty string.
				WriteCell("String", Convert.ToString(value, CultureInfo.InvariantCulture), null);
			}
		}

		private void WriteCell(string type, string value, string styleID)
		{
			_xmlWriter.WriteStartElement("", "Cell", NS_SPREADSHEET);
			if (styleID != null)
			{
				_xmlWriter.WriteAttributeString("ss", "StyleID", NS_SPREADSHEET, styleID);
			}
			_xmlWriter.WriteStartElement("", "Data", NS_SPREADSHEET);
			_xmlWriter.WriteAttributeString("ss", "Type", NS_SPREADSHEET, type);
			_xmlWriter.WriteString(value ?? "");
			_xmlWriter.WriteEndElement();
			_xmlWriter.WriteEndElement();
		}

		public void Close()
		{
			// The null check makes a second Close or Dispose do nothing.
			if (_xmlWriter != null)
			{
				_xmlWriter.Close();
				_xmlWriter = null;
			}
		}

		public void Dispose()
		{
			Close();
		}
	}
}
