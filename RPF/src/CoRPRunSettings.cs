/*
 * Pairs an integer source form ID with a detail list created empty for each instance.
 */
using System.Runtime.InteropServices;


using DG.Exceptions.NET;
using DG.Common.Diagnostics;

namespace RPF
{
	[ProgId("CoRPRunSettings_NET.CoRPRunSettings")]
	public class CoRPRunSettings
	{
		const string ME_NAME = "CoRPRunSettings";
		public int SourceFormID;
		public CoRPRunSettingDetails Details = new CoRPRunSettingDetails();
	}
}
