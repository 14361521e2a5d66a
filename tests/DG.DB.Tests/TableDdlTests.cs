using DG.DB;
using Xunit;

namespace DG.DB.Tests
{
    /// <summary>The adapter runs T-SQL table DDL as 006's accessory transfer list sends it (drop when it exists, create with an identity and named defaults).</summary>
    public class TableDdlTests : System.IDisposable
    {
        public TableDdlTests() { Connection.OpenConnection(); }
        public void Dispose() { Connection.CloseConnection(); }

        static void DropAndCreate()
        {
            Connection.Execute("\r\nIF dbo.ObjectExists('DBTestDdlA', 'U') = 1\r\n\tDROP TABLE DBTestDdlA\r\n\t\r\nIF dbo.ObjectExists('DBTestDdlB', 'U') = 1\r\n\tDROP TABLE DBTestDdlB");
            Connection.Execute("\r\nCREATE TABLE dbo.DBTestDdlA(\r\n\tWarehouseID INT\r\n)\r\n\r\nCREATE TABLE dbo.DBTestDdlB (\r\nRowID INT IDENTITY(1,1),\r\n--Left VARCHAR(32) NULL,\r\nName VARCHAR (30) NOT NULL,\r\nFlag BIT CONSTRAINT [DF_DBTestDdlB_Flag] DEFAULT (0))");
        }

        [Fact]
        public void Drop_if_it_exists_then_create_with_identity_and_named_default()
        {
            DropAndCreate();
            Connection.Execute("INSERT INTO DBTestDdlB (Name) VALUES ('a'), ('b')");
            Connection.Execute("INSERT INTO DBTestDdlA VALUES (7)");
            Assert.Equal(3, Connection.GetSingleDBValueInt("SELECT SUM(RowID) FROM DBTestDdlB WHERE Flag = 0"));
            Assert.True(Connection.GetSingleDBValueBool("SELECT dbo.ObjectExists('DBTestDdlA', 'U')"));

            // Run again: the tables are dropped and made empty, the identity starts over.
            DropAndCreate();
            Assert.Equal(0, Connection.GetSingleDBValueInt("SELECT COUNT(*) FROM DBTestDdlA"));
            Connection.Execute("INSERT INTO DBTestDdlB (Name) VALUES ('c')");
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT RowID FROM DBTestDdlB"));
            Connection.Execute("DROP TABLE DBTestDdlA; DROP TABLE DBTestDdlB");
            Assert.False(Connection.GetSingleDBValueBool("SELECT dbo.ObjectExists('DBTestDdlA', 'U')"));
        }
    }
}
