/*
 * Declares the contracts shared by a task implementation and its host, all built around CoVWTask
 * and its CoVWTaskDetail parameters. ITaskBase runs a task, names it, localizes text and hooks
 * parameter save and load. ITaskCustomize renders, captures and checks custom parameters, using
 * IParamHelper to format and parse values. ICustomSchedule, ITaskHidable and ISettingsProvider
 * adjust the schedule, hide a task and hold named string settings, while both enums add alias
 * names that reuse existing values.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using DG.Resources;

namespace eAgent.TaskEngine {
/***** begin CustInterfaces.cs *****/

public interface ICustomSchedule {

	bool WillOverrideSchedule(
		CoVWTask task
	);

	void OverrideSchedule(
		CoVWTask task
	);

}



public interface ISettingsProvider
{

	string Get(string name);
	void Set(string name, string value);
	void Save();

}



public interface ITaskBase
{

	void OnExecute(CoVWTask task);
	string TaskTypeName {get;}
	string TaskCategoryName {get;}
	bool PreSaveParams(CoVWTask task);
	bool PostSaveTask(CoVWTask task, bool bWasInsert);
	bool PostLoadParams(CoVWTask task);
	string Localize(string DisplayKey);
	string Localize(string DisplayKey, Ops ops);
	string LocalizeMessage(string DisplayKey, params string[] args);

}

public interface ITaskCustomize
{

	int RenderCustomParam(
		CoVWTask task,
		CoVWTaskDetail param,
		IParamHelper helper,
		HtmlUtils.HTMLFragment fragHTML,
		StringBuilder sbScript
	);

	void CaptureCustomParam(
		CoVWTask task,
		CoVWTaskDetail param,
		IParamHelper helper,
		NameValueCollection Form
	);

	bool CustomParamDependentValueCheck(
		CoVWTaskDetail param,
		CoVWTaskDetail childParam
	);

	bool CustomParamDepends(
		 CoVWTaskDetail param,
		 CoVWTaskDetail childParam
	);

	bool IsCustomParamConfigured(
		 CoVWTaskDetail param
	);
}

public interface IParamHelper {

	string GetParamKey(CoVWTaskDetail param);
	string ParamValueFormatDate(DateTime dtVal);
	string ParamValueFormatPasswordMask(string sOldEncryptedVal);

	DateTime ParamValueParseDate(string sVal);
	int ParamValueParseInt(string sVal);
	double ParamValueParseDouble(string sVal);
	bool ParamValueParseBool(string sVal);
	string ParamValueParseString(string sVal);
	string ParamValueParseFilter(string sVal);
	string ParamValueParsePassword(string sNewVal, string sOldEncryptedVal);

}
/// <summary>
/// LABEL through FILENAME take the implicit values 0 to 22, giving 23 distinct values, and every
/// alias below reuses one of them.
/// </summary>
public enum TaskUIParamTypes {

	LABEL,
	TEXT,
	TEXTAREA,
	CHECK,
	EMAIL,
	DECIMAL,
	INTEGER,
	CURRENCY,
	PERCENT,
	IDFILTER,
	ID,
	PRINTERS,
	FAXGROUP,
	DATE,
	DATERANGE,
	DROPLIST,
	RADIOGROUP,
	RADIO,
	PASSWORD,
	FILE,
	HIDDEN,
	CUSTOM,
	/// <summary>
	/// Inserting a member above here renumbers every later member and the aliases bound to it, so
	/// code holding these as integers would read them differently.
	/// </summary>
	FILENAME,

	// The e-agent console's names (ConfigureTask.aspx.cs and its helper ConfigureTaskHelper.cs).
	Label = LABEL, Text = TEXT, TextArea = TEXTAREA, MultiLineText = TEXTAREA, Boolean = CHECK, YesNo = CHECK,
	Email = EMAIL, Double = DECIMAL, Integer = INTEGER, Int = INTEGER, Currency = CURRENCY, DoubleInt = PERCENT,
	/// <summary>
	/// DoubleInt and Calendar both equal PERCENT (8), so a switch or comparison cannot tell them
	/// apart, and ToString on that value may return any of the three names.
	/// </summary>
	Calendar = PERCENT, GenericFilter = IDFILTER, FilterList = IDFILTER, ListNumeric = ID, Lookup = ID,
	Printer = PRINTERS, Fax = FAXGROUP, Date = DATE, Daterange = DATERANGE, ListString = DROPLIST, ComboBox = DROPLIST,
	MultipleChoiceList = RADIOGROUP, ListID = RADIOGROUP, Radio = RADIO, Password = PASSWORD, File = FILE,
	TaskFilePath = HIDDEN, Folder = HIDDEN, Custom = CUSTOM, Filename = FILENAME

}

public interface ITaskHidable
{
	bool IsHidden();
}





/// <summary>
/// Initializing is 0, so default(LinkStatus) and an unset field read as Initializing, which is also
/// Ready.
/// </summary>
public enum LinkStatus {
	Initializing,
	Active,
	Inactive,
	// The application server's names (DGService): announced, answering the controller, gone.
	Ready = Initializing,
	Registered = Active,
	Unregistered = Inactive
}

/***** end CustInterfaces.cs *****/
}
