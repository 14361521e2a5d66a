/*
 * Holds an ordered, index-addressed list of CoRPReportObject items over a lazily created
 * CoCollection. Load replaces the whole list with one item per record returned by a query, letting
 * each item read its own fields before the cursor moves on. Create only builds a detached item,
 * and the caller must Add it to put it in the list.
 */
using System.Runtime.InteropServices;
using DG.Utils;
using DG.DB;
namespace RPF {
    [ProgId("CoRpReportObjects_NET.CoRpReportObjects")]
    public class CoRpReportObjects {
        private const string ME_NAME = "CoRPReportObjects";
        private CoCollection<CoRPReportObject> _m_col;
        /// <summary>
        /// The getter creates the backing collection on first use, so the other members never see a
        /// null collection.
        /// </summary>
        private CoCollection<CoRPReportObject> _col {
            get {
                //-------------------------------------------------
                // If the collection hasn't been created yet, then create
                // a new collection
                if (_m_col == null) {
                    _m_col = new CoCollection<CoRPReportObject>();
                }
                return _m_col;
            }
            set {
                //-------------------------------------------------
                _m_col = value;
            }
        }
        //-------------------------------------------------
        public void Add(CoRPReportObject vntItem) {
            //-------------------------------------------------
            _col.Add(vntItem);
        }
        //-------------------------------------------------
        public void Clear() {
            //-------------------------------------------------
            while (!(_col.Count == 0)) {
                _col.Remove(0);
            }
        }
        //-------------------------------------------------
        public CoRPReportObject Create() {
            //-------------------------------------------------
            CoRPReportObject Create = new CoRPReportObject();
            return Create;
        }
        //-------------------------------------------------
        public int Count {
            get {
                //-------------------------------------------------
                return _col.Count;
            }
        }
        //-------------------------------------------------
        public CoRPReportObject this[int i] {
            get {
                //-------------------------------------------------
                return _col[i];
            }
        }
        //-------------------------------------------------
        public void Remove(int vntIndex) {
            //-------------------------------------------------
            _col.Remove(vntIndex);
        }
        //-------------------------------------------------
        public void Load(string strQuery) {
            //-------------------------------------------------
            Results rs = null;
            CoRPReportObject rpt = null;
            // Existing items are dropped first, so an empty query string or a failed query leaves
            // an empty collection.
            _col = new CoCollection<CoRPReportObject>();
            if (strQuery.Length > 0) {
                // If GetResults reports failure no items are added, but CloseResults below still
                // runs.
                if (Connection.GetResults(strQuery, out rs)) {
                    while (rs.HasMoreRecords()) {
                        rpt = new CoRPReportObject();
                        rpt.Load(rs);
                        _col.Add(rpt);
                        // The advance happens here because CoRPReportObject.Load reads the current
                        // record without moving.
                        rs.MoveNext();
                    }
                }
                Connection.CloseResults(rs);
            }
        }
    }
}
