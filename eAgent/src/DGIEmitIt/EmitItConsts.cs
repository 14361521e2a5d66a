/*
 * Holds string constants: task-setting key names matching those the contract invoice upload reads
 * as literal strings, a task name, a library version, and colour values written as six hex digits
 * with no leading '#'.
 */
namespace DGIEmitIt
{
	internal	class	EmitItConsts
	{
		/// <summary>
		/// Each key from here down to SUCCESSMSG is the same as the settings name used to index
		/// task.Settings.
		/// </summary>
		public	const	string	BRAND = "Brand";
		public	const	string	USERNAME = "Username";
		public	const	string	PASSWORD = "Password";
		public	const	string	EMAIL = "Email";
		public	const	string	BILLGROUPID = "BillGroupID";
		public	const	string	BILLTOID = "BillToID";
		public	const	string	USEBILLTOID = "UseBillToID";
		public	const	string	STARTDATE = "StartDate";
		public	const	string	SUCCESSMSG = "SuccessMsg";
		public	const	string	TASK_NAME = "Contract Invoice Billing";		
		public	const	string	LIBRARY_VERSION = "1.0";
		public	const	string	COLOR_BACKGROUND = "FFFFFF";
		public	const	string	COLOR_HEADER_FORECOLOR = "005581";
		public	const	string	COLOR_ROWHEADER_BACKCOLOR = "7FAAC0";
		public	const	string	COLOR_ROW_ONE_BACKCOLOR = "e9e9e9";
		public	const	string	COLOR_ROW_TWO_BACKCOLOR = "DFDFDF";
	}
}
