using System;

namespace DG.Common.Utils
{
    /// <summary>
    /// Values the hosting code shares with the rest of the program.
    /// </summary>
    public static class Consts
    {
        /// <summary>Hooks an application domain to the program's assembly resolution.</summary>
        public delegate void HookType(AppDomain oDomain);

        /// <summary>The hook the host set up (null until it does); used for domains created later.</summary>
        public static HookType Hooker;
    }
}
