using System;
using System.Collections.Generic;
using System.IO;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// The files attached to the records of one master table (SHDBFiles; e.g. 11, SOOrders). Files read with
    /// CreateFileObject and added are stored on a record by Store.
    /// </summary>
    public class CoSHDBFiles
    {
        private int _iMasterTableID = DG.DB.Utils.Basic.IDNull;
        private readonly List<CoShDBFile> _lstFiles = new List<CoShDBFile>();

        public void InitData(int iMasterTableID, object oParent)
        {
            _iMasterTableID = iMasterTableID;
        }

        public void InitFiles()
        {
            _lstFiles.Clear();
        }

        public int Count { get { return _lstFiles.Count; } }

        /// <summary>Reads the file from disk; bFileExists tells a file of that name is already attached in this table.</summary>
        public CoShDBFile CreateFileObject(string sPath, ref bool bFileExists)
        {
            CoShDBFile o = new CoShDBFile();
            o.FileName = Path.GetFileName(sPath);
            o.Data = File.ReadAllBytes(sPath);
            SQLString sql = new SQLString("SELECT COUNT(*) FROM SHDBFiles WHERE MasterTableID = [@TableID] AND FileName = [@FileName]");
            sql.addInt("TableID", _iMasterTableID);
            sql.addString("FileName", o.FileName);
            bFileExists = Connection.GetSingleDBValueInt(sql) > 0;
            return o;
        }

        public void Add(CoShDBFile oFile)
        {
            _lstFiles.Add(oFile);
        }

        /// <summary>Stores the added files that are not stored yet on the record iRecordID.</summary>
        public void Store(int iRecordID)
        {
            if (iRecordID == DG.DB.Utils.Basic.IDNull)
                throw new InvalidOperationException("There is no record to attach the files to.");
            foreach (CoShDBFile o in _lstFiles)
            {
                if (o.FileID != DG.DB.Utils.Basic.IDNull) continue;
                SQLStatement st = new SQLStatement("SHDBFiles");
                st.addInt("MasterTableID", _iMasterTableID);
                st.addInt("RecordID", iRecordID);
                st.addString("FileName", o.FileName);
                st.addString("Description", o.Description);
                st.addInt("FileSize", o.Data.Length);
                st.addBinary("FileData", o.Data);
                st.addDateTime("CreateDate", DateTime.Now);
                st.addString("CreatorID", DG.Environment.Common.AppUserName);
                o.FileID = Connection.ExecuteStatement(st, SQLStatement.StatementType.Insert, true);
            }
        }
    }
}
