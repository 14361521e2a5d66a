using System.Collections.Generic;

namespace DG.DB.Parsing
{
    /// <summary>A parsed SELECT statement: its select list and where its FROM clause lies in the text.</summary>
    public class QueryPart
    {
        public class SelectPart
        {
            /// <summary>What stands between SELECT and the first field (DISTINCT, TOP n).</summary>
            public string selectCriteria = "";
            public List<SelectField> selectFields = new List<SelectField>();
        }

        public class FromPart
        {
            /// <summary>Offsets in the parsed text: from the FROM keyword to the end of the clause (before WHERE, GROUP BY, HAVING, ORDER BY or the end).</summary>
            public int StartIndex;
            public int EndIndex;
        }

        public SelectPart selectPart = new SelectPart();
        public FromPart fromPart = new FromPart();
    }
}
