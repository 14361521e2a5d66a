namespace DG.DB.Parsing
{
    /// <summary>One entry of a SELECT list: its expression (value), its alias or column name (name) and its token type.</summary>
    public class SelectField
    {
        public string value = "";
        public string name = "";
        /// <summary>NumericLiteral, StringLiteral, BooleanLiteral, Identifier or Expression.</summary>
        public string TokenType = "";
    }
}
