/*
 * Collects a validation's messages, stored with value -1 for an error and 1 for a warning, and
 * answers whether any error or any warning is present.
 */
using DG.Utils;

namespace DG.EA.BL
{
    /// <summary>The messages a validation left on a document.</summary>
    public class CoValidateMessages : CoCollection<CoValidateMessage>
    {
        public void AddError(string sMessage) { Add(new CoValidateMessage(CoValidateMessage.ERROR, sMessage)); }
        public void AddWarning(string sMessage) { Add(new CoValidateMessage(CoValidateMessage.WARNING, sMessage)); }

        public bool ContainsError()
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Value == CoValidateMessage.ERROR) return true;
            return false;
        }

        /// <summary>
        /// Any value other than -1 counts, including 0 from the parameterless message constructor;
        /// an empty collection gives false.
        /// </summary>
        public bool ContainsWarning()
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Value != CoValidateMessage.ERROR) return true;
            return false;
        }
    }
}
