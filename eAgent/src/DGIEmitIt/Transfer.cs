/*
 * Wraps one DGIEmitItTransfer row per generated file. Create inserts the row and reads back its
 * ID, Update writes the record count and file name, and Delete removes it. Update and Delete do
 * nothing while TransmissionID is IDNull. Create does nothing once an ID is set, so each instance
 * holds at most one row.
 */
using System;
using System.Data.SqlClient;
using DGDBUtis=DG.DB.Utils;

namespace DGIEmitIt
{
	public class	Transfer
	{
		public int TransmissionID = DGDBUtis.Basic.IDNull;
		public int RecordCount;
		/// <summary>
		/// The upload task treats an empty Filename as meaning no file was written and calls Delete
		/// instead of Update.
		/// </summary>
		public string Filename = "";

		public void Create(int lTaskID)
		{
			string strSQL = string.Empty;
			DG.DB.Results rs = null;

			if (TransmissionID != DGDBUtis.Basic.IDNull)
			{
				return;
			}
			// The ID of the inserted row is read back in the same batch as the insert.
			if (DG.DB.Connection.GetResults("INSERT DGIEmitItTransfer(TransmissionDate, RecordCount, Status, FileName, TaskID, CreatorID) VALUES(NULL, NULL, '', '', " + lTaskID + ", " + DGDBUtis.Basic.SQLQuotedString(DG.Environment.Common.AppUserName) + "); SELECT CAST(SCOPE_IDENTITY() AS int) AS TransmissionID", out rs))
			{
				TransmissionID = rs.FieldValueInt("TransmissionID");
			}
			else
			{
				// A failed insert leaves IDNull, which turns later Update and Delete calls into
				// no-ops.
				TransmissionID = DGDBUtis.Basic.IDNull;
			}
			DG.DB.Connection.CloseResults(rs);
		}
		public void Update()
		{
			if (TransmissionID == DGDBUtis.Basic.IDNull)
			{
				return;
			}
			DG.DB.Connection.Execute("UPDATE DGIEmitItTransfer SET RecordCount = " + RecordCount + ", FileName = " + DGDBUtis.Basic.SQLQuotedString(Filename) + " WHERE TransmissionID = " + TransmissionID);
		}
		public void Delete()
		{
			if (TransmissionID == DGDBUtis.Basic.IDNull)
			{
				return;
			}
			DG.DB.Connection.Execute("DELETE DGIEmitItTransfer WHERE TransmissionID = " + TransmissionID.ToString());
		}
	}
}
