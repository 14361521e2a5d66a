/*
 * Supplies print IDs from a counter read through Core, wrapping the counter back to 1 once it
 * reaches one million.
 */
using Crystal_ = CrystalDecisions.CrystalReports.Engine;
using Shared_ = CrystalDecisions.Shared;
using Windows_ = CrystalDecisions.Windows.Forms;

using DG.Environment;
using DG.Common.BusinessObject;
using DG.Common.Engine;
using DG.Common.Structures;

using DG.Common.Data;
using DG.DB.Engine;
using DG.Common.Crystal;

using DG.Utils.UI;
using DG.Exceptions.NET;
using DG.Utils.COM;
using DG.Security.SEF.Engine;
using DG.DB.Utils;
using DG.Common.PanreportFind;

namespace RPF
{
	internal class CoUtilities
	{
		const string ME_NAME = "CoUtilities";

		public static int GetNextPrintID() {
			int nRet = 0;
			// int.Parse throws if the stored counter text is not a whole number.
			nRet = int.Parse(Core.GetRegCounterEZ(Core.REG_SUBKEY_ENUM.Settings_LocIDav, "PrintID"));
			// Values below 1000000 pass unchanged, so 999999 is returned as is; 1000000 or more
			// resets the stored value and returns 1.
			if (nRet >= 1000000) {
				Core.SetRegValueEZInt(Core.REG_SUBKEY_ENUM.Settings_LocIDav, "PrintID", 1);
				nRet = 1;
			}
			return nRet;
		}


	}
}
