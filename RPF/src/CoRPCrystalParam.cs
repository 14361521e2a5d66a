/*
 * Holds a Crystal Reports parameter's name and value kind as an ICoCollectable item.
 */
using DG.Utils;

namespace RPF
{
    public class CoRPCrystalParam : ICoCollectable
    {
        /// <summary>
        /// Starts empty, not null.
        /// </summary>
        public string Name = string.Empty;
        public CrystalDecisions.Shared.ParameterValueKind ParameterType;

        public CoRPCrystalParam()
        {
        }
    }
}
