using System;
using DG.DB;

namespace DG.EA.BL
{
    /// <summary>
    /// Sales-order operations of CoConnection.Instance.SO.
    /// </summary>
    public class CoSOConnection
    {
    }
}
