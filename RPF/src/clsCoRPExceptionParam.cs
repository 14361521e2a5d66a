/*
 * Holds one name and one untyped value, each with a write-only Set property and a read-only Get
 * property. The name starts empty and the value null.
 */
#pragma warning disable 0414, 0108, 0162

using System.Runtime.InteropServices;
using DG.Utils;
namespace RPF
{
	[ProgId("clsCoRPExceptionParam_NET.clsCoRPExceptionParam")]
	public class clsCoRPExceptionParam
		: ICoCollectable
	{

		private const string ME_NAME = "clsCoRPExceptionParam";

		private string _sName = "";
		private object _vValue;

		public string GetName
		{
			get
			{
				return _sName;
			}
		}

		public string SetName
		{
			set
			{
				_sName = value;
			}
		}

		public object GetValue
		{
			get
			{
				return _vValue;
			}
		}

		public object SetValue
		{
			set
			{
				_vValue = value;
			}
		}
	}
}
