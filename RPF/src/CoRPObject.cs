/*
 * Holds one row of the RPObjects table and writes it back to the database. Load copies the current
 * result row into the fields, and Store then deletes, inserts or updates, depending on DeleteMe
 * and on whether the ID is still zero. After an insert, the new ObjectID is read back by looking
 * the row up by ObjectName. SetAsCopy clears the ID so that the next Store inserts a new row.
 * SaveObjectToDB writes a file's bytes into the Object column of the row with the current ID.
 */
using System;
using DG.DB.Utils;
using DG.DB;

namespace RPF
{
    public class CoRPObject
    {

        private const string ME_NAME = "CoRPObject";
        /// <summary>
        /// Zero means the object has no database row yet; Store and SetAsCopy both depend on this.
        /// </summary>
        private int _lngObjectID;
        public string ObjectName = string.Empty;
        public string ObjectType = string.Empty;
        public int ObjectTypeID;
        public bool DeleteMe;

        /// <summary>
        /// Copies fields only when rs reports records; with an empty result every field keeps its
        /// previous value.
        /// </summary>
        public void Load(Results rs)
        {
            if (rs.HasMoreRecords())
            {
                _lngObjectID = rs.FieldValueInt("ObjectID");
                ObjectName = rs.FieldValueString("ObjectName");
                ObjectType = rs.FieldValueString("ObjectType");
                ObjectTypeID = rs.FieldValueInt("ObjectTypeID");
            }
        }

        /// <summary>
        /// Only ObjectName and ObjectTypeID are written; ObjectType text and ObjectID are not part
        /// of the insert.
        /// </summary>
        internal string SQLInsertStmt
        {
            get
            {
                SQLStatement stmt = new SQLStatement();
                stmt.Reset("RPObjects");
                stmt.addString("ObjectName", ObjectName);
                stmt.addInt("ObjectTypeID", ObjectTypeID);
                return stmt.getInsertStatement();
            }
        }

        public int ObjectID
        {
            get { return this._lngObjectID; }
        }
        
        /// <summary>
        /// DeleteMe is checked first, so a flagged object is never inserted or updated, whatever
        /// its ID.
        /// </summary>
        public void Store()
        {
            SQLStatement Stmt = new SQLStatement();
            string sSQL = string.Empty;

            if (DeleteMe)
            {
                // An object flagged for deletion that was never stored (ID 0) produces no
                // statement at all.
                if (_lngObjectID > 0)
                {
                    sSQL = "DELETE FROM RPObjects WHERE ObjectID = " + _lngObjectID;
                    Connection.Execute(sSQL);
                }
            }
            else
            {
                if (_lngObjectID == 0)
                {
                    // This is a new object.
                    sSQL = SQLInsertStmt;
                    Connection.Execute(sSQL);
                    // The new ID is found by name, so it is only the right row when ObjectName is
                    // unique in RPObjects.
                    _lngObjectID = Connection.GetSingleDBValueInt("ObjectID", "RPObjects", "ObjectName = " + Basic.SQLQuotedString(ObjectName));
                }
                else
                {
                    // Existing object record.
                    Stmt.Reset("RPObjects");
                    Stmt.addString("ObjectName", ObjectName);
                    Stmt.addInt("ObjectTypeID", ObjectTypeID);
                    // The update is limited to this object's row through the bound @ObjectID
                    // parameter.
                    Stmt.Where.Append("ObjectID = [@ObjectID]");
                    Stmt.Where.addInt("@ObjectID", _lngObjectID);
                    Connection.ExecuteStatement(Stmt, SQLStatement.StatementType.stUpdate, false);
                }
            }
        }

        /// <summary>
        /// With the ID back at zero and DeleteMe false, the next Store takes the insert path and
        /// creates a separate row.
        /// </summary>
        public void SetAsCopy()
        {
            this._lngObjectID = 0;
        }

        /// <summary>
        /// Reads the whole file into memory and updates only the row matching the current ID, so
        /// Store must have given the object an ID first.
        /// </summary>
        public void SaveObjectToDB(string strImagePath)
        {
            byte[] byteBuffer;
            using (System.IO.FileStream fs = System.IO.File.OpenRead(strImagePath))
            {
                byteBuffer = new byte[fs.Length];
                fs.Read(byteBuffer, 0, (int)fs.Length);
            }

            SQLStatement Stmt = new SQLStatement();
            Stmt.Reset("RPObjects");
            Stmt.addBinary("Object", byteBuffer);
            Stmt.Where.Append("ObjectID = [@ObjectID]");
            Stmt.Where.addInt("@ObjectID", this._lngObjectID);
            Connection.ExecuteStatement(Stmt, SQLStatement.StatementType.stUpdate);
        }
    }
}
