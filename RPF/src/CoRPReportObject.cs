/*
 * Maps one row of the RPReportObjects table to an object and writes it back. Load fills the fields
 * from the current record of a result set, and Store turns the object's state into one statement.
 * A set DeleteMe flag gives a DELETE. Otherwise a zero ReportObjectID gives an INSERT and any
 * other ID gives an UPDATE. SetAsCopy zeroes the ID so that the next Store adds a new row.
 * get_SQLInsertStmt only builds INSERT text and runs nothing.
 */
using DG.Utils;
using DG.DB;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace RPF {
    public class CoRPReportObject : ICoCollectable {
        private const string ME_NAME = "CoRPReportObject";
        public int ObjectTypeID;
        public string ReportObjectName = string.Empty; // Logical name such as AccnPart
        public string ObjectType = string.Empty; // Physical name such as ATabName
        // not saved in db to keep collections the same
        public bool DeleteMe;
        public int ObjectID;
        /// <summary>
        /// Zero means the object has no stored row yet, and Store chooses between INSERT and UPDATE
        /// on this value.
        /// </summary>
        private int _lngReportObjectID; // unique identifier for each attribute
        //-------------------------------------------------
        public void Load(Results rs) {
            //-------------------------------------------------
            if (rs.HasMoreRecords()) {
                _lngReportObjectID = rs.FieldValueInt("ReportObjectID");
                this.ReportObjectName = rs.FieldValueString("ReportObjectName");
                this.ObjectID = rs.NZFieldValueInt("ObjectID");
                this.ObjectType = rs.FieldValueString("ObjectType");
                this.ObjectTypeID = rs.FieldValueInt("ObjectTypeID");
            }
        }
        //-------------------------------------------------
        internal string get_SQLInsertStmt(string strReportID) {
            //-------------------------------------------------
            var sqlInsert = new SQLStatement();
            sqlInsert.Reset("RPReportObjects");
            // Unlike Store, this statement sets neither ObjectID nor ReportObjectID, and the
            // report ID goes in as a prepared string.
            sqlInsert.addPreparedString("ReportID", strReportID);
            sqlInsert.addString("ReportObjectName", this.ReportObjectName, 0);
            sqlInsert.addInt("ObjectTypeID", this.ObjectTypeID);
            return sqlInsert.getInsertStatement();
        }
        //-------------------------------------------------
        public int ReportObjectID {
            get {
                //-------------------------------------------------
                return _lngReportObjectID;
            }
        }
        //-------------------------------------------------
        public void Store(int lReportID, bool bUserValuesOnly) {
            //-------------------------------------------------
            SQLStatement sql = null;
            sql = new SQLStatement();
            if (DeleteMe) {
                // An object marked for deletion that was never stored writes nothing to the
                // database.
                if (_lngReportObjectID > 0) {
                    sql.Reset("RPReportObjects");
                    sql.Where.Append("ReportObjectID = [@ReportObjectID]");
                    sql.Where.addInt("@ReportObjectID", _lngReportObjectID);
                    Connection.ExecuteStatement(sql, SQLStatement.StatementType.DELETE, true);
                }
            } else if (bUserValuesOnly == false) {
                sql.Reset("RPReportObjects");
                sql.addString("ReportObjectName", this.ReportObjectName, 0);
                sql.addInt("ObjectTypeID", this.ObjectTypeID);
                // For example, a new object with ID 0 is inserted and keeps the value the INSERT
                // returns as its ID, so a second Store call updates that same row. ReportID is set
                // only on insert, so an update never moves the row to another report.
                if (_lngReportObjectID == 0) {
                    sql.addInt("ReportID", lReportID);
                    sql.addZNInt("ObjectID", this.ObjectID);
                    _lngReportObjectID = Connection.ExecuteStatement(sql, SQLStatement.StatementType.INSERT, true);
                } else {
                    // ObjectID is written on update as well as on first insert.
                    sql.addZNInt("ObjectID", this.ObjectID);
                    sql.Where.Append("ReportObjectID=[@ReportObjectID]");
                    sql.Where.addInt("@ReportObjectID", _lngReportObjectID);
                    Connection.ExecuteStatement(sql, SQLStatement.StatementType.UPDATE, true);
                }
            }
            sql = null;
        }
        //-------------------------------------------------
        public void Store(int lReportID) {
            //-------------------------------------------------
            Store(lReportID, false);
        }
        //-------------------------------------------------
        public void SetAsCopy() {
            //-------------------------------------------------
            _lngReportObjectID = 0;
        }
    }
}
