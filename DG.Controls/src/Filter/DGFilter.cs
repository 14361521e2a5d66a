using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DG.DB.Utils;
using DG.DB.Utils.ControlBL;

namespace DG.Controls.Filter
{
    /// <summary>
    /// The filter of a list: rows of "field relation value(s)" joined by And/Or, kept as the state XML
    /// the filter rows write (&lt;filter&gt;&lt;row&gt;&lt;field value alias/&gt;&lt;relation value datatype/&gt;
    /// &lt;values from to/&gt;&lt;logic value/&gt;&lt;/row&gt;...), and turned into the WHERE condition of the
    /// list's query. The text shown is a summary of the conditions.
    /// </summary>
    public class DGFilter : UserControl
    {
        private readonly Label lblSummary;
        private XmlDocument _docState = NewState();

        public DGFilter()
        {
            lblSummary = new Label { Name = "lblSummary", Dock = DockStyle.Fill, AutoEllipsis = true };
            Controls.Add(lblSummary);
            Height = 24;
        }

        /// <summary>The name of the saved filter in use ("" for none).</summary>
        public string FilterName { get; set; } = string.Empty;

        private static XmlDocument NewState()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<filter/>");
            return doc;
        }

        public void SetStateXML(string sXML)
        {
            XmlDocument doc = NewState();
            if (!string.IsNullOrEmpty(sXML))
            {
                doc.LoadXml(sXML);
            }
            _docState = doc;
            XmlAttribute attName = doc.DocumentElement.Attributes["name"];
            FilterName = attName == null ? string.Empty : attName.Value;
            lblSummary.Text = GetWhere(out bool _);
            if (_oFilterSet != null)
                LoadRows();
        }

        public string GetStateXML()
        {
            if (_oFilterSet != null)
                _docState = RowsState();
            if (FilterName != "")
            {
                _docState.DocumentElement.SetAttribute("name", FilterName);
            }
            return _docState.OuterXml;
        }

        /// <summary>Removes every condition.</summary>
        public void Clear()
        {
            _docState = NewState();
            FilterName = string.Empty;
            lblSummary.Text = string.Empty;
        }

        /// <summary>The condition (without WHERE) of the filter's rows; "" for no filter (built, macros resolved, by
        /// CoListDialogFilterSet.CreateWhereStatementFromXML, as the list dialogs do).</summary>
        public string GetWhere(out bool bUseExtendedFrom)
        {
            return new CoListDialogFilterSet().CreateWhereStatementFromXML(_docState.OuterXml, out bUseExtendedFrom);
        }

        #region Filter rows (the editor: one FilterRow per condition, on the columns of a filter set)
        internal CoListDialogFilterSet _oFilterSet;
        internal readonly System.Collections.Generic.List<FilterRow> _colFilterRows = new System.Collections.Generic.List<FilterRow>();

        /// <summary>Raised when Enter is pressed in a row (run the filter).</summary>
        public event EventHandler FilterApply;

        /// <summary>Edits the filter as rows on the columns of oFilterSet, starting from the current state.</summary>
        public void InitFilterSet(CoListDialogFilterSet oFilterSet)
        {
            _oFilterSet = oFilterSet;
            lblSummary.Visible = false;
            AutoScroll = true;
            LoadRows();
        }

        internal void AddChildControl(Control ctl)
        {
            Controls.Add(ctl);
        }

        internal FilterRow GetSiblingRow(int iRowIndex)
        {
            return iRowIndex >= 0 && iRowIndex < _colFilterRows.Count ? _colFilterRows[iRowIndex] : null;
        }

        private void LoadRows()
        {
            foreach (FilterRow row in _colFilterRows.ToArray())
                row.Remove();
            foreach (XmlElement elRow in _docState.DocumentElement.SelectNodes("row"))
            {
                XmlElement elField = (XmlElement)elRow.SelectSingleNode("field");
                XmlElement elRelation = (XmlElement)elRow.SelectSingleNode("relation");
                XmlElement elValues = (XmlElement)elRow.SelectSingleNode("values");
                XmlElement elLogic = (XmlElement)elRow.SelectSingleNode("logic");
                if (elField == null && elLogic == null)
                    continue;
                FilterRow row = FilterRow.Create(this, _colFilterRows.Count, 0);
                row.SetGUIValuesDirect(elField == null ? "" : elField.GetAttribute("value"),
                    elRelation == null ? "" : elRelation.GetAttribute("value"),
                    elValues == null ? "" : elValues.GetAttribute("from"), elValues == null ? "" : elValues.GetAttribute("to"),
                    elLogic == null ? "" : elLogic.GetAttribute("value"));
            }
            if (_colFilterRows.Count == 0)
                FilterRow.Create(this, 0, 0);
            LayoutRows();
        }

        private XmlDocument RowsState()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter wr = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                wr.WriteStartElement("filter");
                foreach (FilterRow row in _colFilterRows)
                    row.GetStateXML(wr);
                wr.WriteEndElement();
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(sb.ToString());
            return doc;
        }

        /// <summary>Numbers the rows in order and stacks them from the top.</summary>
        private void LayoutRows()
        {
            int iTop = -VerticalScroll.Value;
            for (int i = 0; i < _colFilterRows.Count; i++)
            {
                _colFilterRows[i].RowIndex = i;
                _colFilterRows[i].Top = iTop;
                iTop += _colFilterRows[i].Height;
            }
        }

        internal void Row_Action(object sender, FilterRow.FilterRowActionEventArgs args)
        {
            switch (args.Action)
            {
                case FilterRow.FilterRowActions.INSERT:
                    FilterRow.Create(this, args.RowIndex + 1, 0);
                    break;
                case FilterRow.FilterRowActions.GROUP:
                    // ends the row's group: a logic-only row with the row's logic, then a new row
                    FilterRow rowLogic = FilterRow.Create(this, args.RowIndex + 1, 0);
                    rowLogic.SetGUIValuesDirect("", "", "", "", _colFilterRows[args.RowIndex].Logic);
                    FilterRow.Create(this, args.RowIndex + 2, 0);
                    break;
                case FilterRow.FilterRowActions.DELETE:
                    _colFilterRows[args.RowIndex].Remove();
                    if (_colFilterRows.Count == 0)
                        FilterRow.Create(this, 0, 0);
                    break;
                case FilterRow.FilterRowActions.DELETEFOLLOWING:
                    while (_colFilterRows.Count > args.RowIndex + 1)
                        _colFilterRows[_colFilterRows.Count - 1].Remove();
                    _colFilterRows[args.RowIndex].Logic = "";
                    break;
                case FilterRow.FilterRowActions.ENTERPRESSED:
                    if (FilterApply != null)
                        FilterApply(this, EventArgs.Empty);
                    break;
            }
            LayoutRows();
        }
        #endregion
    }
}
