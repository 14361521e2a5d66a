using System;
using DG.DB;
using Xunit;

namespace DG.DB.Tests
{
    /// <summary>The adapter's rewrites of T-SQL batches and literals that the e-Agent tasks send.</summary>
    public class AdapterBatchTests : IDisposable
    {
        public AdapterBatchTests() { Connection.OpenConnection(); }
        public void Dispose() { Connection.CloseConnection(); }

        [Fact]
        public void UsDateLiteral_ComparesAsADate()
        {
            // As the auto accrue task asks: a contract without an expiry date runs until 12/31/2999.
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT CASE WHEN ISNULL(CAST(NULL AS DATETIME), '12/31/2999') > GETDATE() THEN 1 ELSE 0 END"));
            Assert.Equal(1, Connection.GetSingleDBValueInt("SELECT DATEDIFF(day, '1/2/2020', '01/03/2020 08:30')"));
        }

        [Fact]
        public void TempTables_SelectIntoThenReadTwiceInOneStatement()
        {
            Results rs;
            Assert.True(Connection.GetNestedResults("SET NOCOUNT ON " +
                "SELECT N = 1, Label = CONVERT(VARCHAR(10), 'one') INTO #AdapterNums " +
                "INSERT INTO #AdapterNums (N, Label) VALUES (2, 'two') " +
                "SELECT a.N, b.Label INTO #AdapterPairs FROM #AdapterNums a INNER JOIN #AdapterNums b ON b.N = a.N + 1 " +
                "UNION ALL SELECT n.N, n.Label FROM #AdapterNums n WHERE n.N = 2 " +
                "SELECT p.N, p.Label FROM #AdapterPairs p ORDER BY p.N, p.Label " +
                "DROP TABLE #AdapterPairs DROP TABLE #AdapterNums SET NOCOUNT OFF", out rs));
            Assert.Equal(2, rs.RecordCount());
            Assert.Equal(1, rs.FieldValueInt("N"));
            Assert.Equal("two", rs.FieldValueString("Label"));
            // Dropped at the end of the batch: the same batch runs again on this session.
            Assert.True(Connection.GetNestedResults("SELECT N = 1 INTO #AdapterNums SELECT COUNT(*) AS C FROM #AdapterNums DROP TABLE #AdapterNums", out rs));
            Assert.Equal(1, rs.FieldValueInt("C"));
        }
    }
}
