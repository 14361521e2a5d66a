using System;
using Microsoft.Office.Interop.Outlook;
using WinFaxWrapper;
using System.Collections.Generic;
using FAXCOMEXLib;

namespace comlayer
{
	///<summary>
	///This utility class provides helpers to format and check fax numbers.
	///</summary>

	public static class FaxUtils
	{

		public static string GetAreaCode(string FaxNumber)
		{
			string Retval = string.Empty;
			//- Take FaxNumber out of the equation, as bytref, this one variable culd have been changed
			var FormattedFaxNumber = FormatFaxNumber(ref FaxNumber);
			// Only numbers longer than 7 characters get an area code; "5551234567" gives "555", a
			// 7-character number gives "".
			if (FormattedFaxNumber.Length > 7)
			{
				Retval = FormattedFaxNumber.Substring(0, 3);
			}
			return Retval;

		}

		public static string GetFaxNumber(string FaxNumber)
		{
			//- Take FaxNumber out of the equation, as bytref, this one variable culd have been changed
			var FormattedFaxNumber = FormatFaxNumber(ref FaxNumber);
			if (FormattedFaxNumber.Length > 7)
			{
				// Pairs with GetAreaCode: the same length test decides whether the first three
				// characters are cut off, so area code plus this result always rebuilds the
				// formatted number.
				return FormattedFaxNumber.Substring(3);
			}
			// Numbers of 7 characters or fewer come back whole, or as "" when shorter than 7 after
			// formatting.
			return FormattedFaxNumber;
		}

		public static string FormatFaxNumber(ref string FaxNumber)
		{
			string Retval = string.Empty;
			// Strips only these separators; other characters, including letters, dots and a
			// leading "+", stay in the number.
			FaxNumber = FaxNumber.Replace("(", "");
			FaxNumber = FaxNumber.Replace(")", "");
			FaxNumber = FaxNumber.Replace("-", "");
			FaxNumber = FaxNumber.Replace(" ", "");
			FaxNumber = FaxNumber.Replace("/", "");
			FaxNumber = FaxNumber.Replace(@"\", "");
			// Below 7 characters the caller's variable is still stripped but the return value is
			// "", so callers must check the result, not the ref argument.
			if (FaxNumber.Length >= 7)
			{

				Retval = FaxNumber;
			}

			return Retval;
		}

		public static bool CheckFaxNumber(ref string FaxNumber)
		{
			// Overwrites the caller's string with the formatted value, so a number that fails the
			// check becomes "".
			FaxNumber = FormatFaxNumber(ref FaxNumber);
			return (FaxNumber.Length >= 7);
		}
	}

	///<summary>
	///MSFax class sends faxes through the Windows Fax Service.
	///</summary>
	public class MSFax
	{
		//- Fields
		private string strMessage = "";
		private string strSubject = "";
		private string strCoverPage = "";
		private string strCompanyNameText = "";


		//- Properties
		public string Message
		{ get { return strMessage; } set { strMessage = value; } }

		public string Subject
		{ get { return strSubject; } set { strSubject = value; } }

		public string CoverPage
		{ get { return strCoverPage; } set { strCoverPage = value; } }

		public string CompanyNameText
		{ get { return strCompanyNameText; } set { strCompanyNameText = value; } }


		public string SendMSFax(string strFileName, string strDescription
										, string strFaxNumber, string strFaxToAttn)
		{
			string strErrorMessage = "";
			FAXCOMEXLib.FaxServer fsMyFaxServer = null;
			FAXCOMEXLib.FaxDocument fdDocument = null;

			try
			{
				//-A lot of COM Interop required here:
				fsMyFaxServer = new FAXCOMEXLib.FaxServerClass();
				fdDocument = new FAXCOMEXLib.FaxDocumentClass();

				fsMyFaxServer.Connect("");

				fdDocument.Body = strFileName;
				fdDocument.DocumentName = strDescription;

				fdDocument.Priority = FAX_PRIORITY_TYPE_ENUM.fptNORMAL;
				// Joining area code and local part yields the formatted number, so the recipient
				// gets the digits without separators.
				fdDocument.Recipients.Add(FaxUtils.GetAreaCode(strFaxNumber) + FaxUtils.GetFaxNumber(strFaxNumber), strFaxToAttn);
				fdDocument.AttachFaxToReceipt = true;

				// "0" and "No Cover Page" are treated as choosing no cover page, the same as
				// empty.
				if (String.IsNullOrEmpty(strCoverPage) || strCoverPage == "0" || strCoverPage == "No Cover Page")
				{
					fdDocument.CoverPageType = FAX_COVERPAGE_TYPE_ENUM.fcptNONE;
				}
				else
				{
					// Non-empty names are looked up as server-side cover pages.
					fdDocument.CoverPageType = FAX_COVERPAGE_TYPE_ENUM.fcptSERVER;
					fdDocument.CoverPage = strCoverPage;
				}

				fdDocument.Note = strMessage;
				fdDocument.ReceiptType = FAX_RECEIPT_TYPE_ENUM.frtNONE;
				fdDocument.ScheduleType = FAX_SCHEDULE_TYPE_ENUM.fstNOW;
				fdDocument.Subject = strSubject;
				fdDocument.Sender.Name = CompanyNameText;
				fdDocument.Sender.Company = CompanyNameText;

				fdDocument.ConnectedSubmit(fsMyFaxServer);

				fsMyFaxServer.Disconnect();
				// An empty string means success; any failure returns error text instead of
				// throwing.
				return "";
			}
			catch (System.Runtime.InteropServices.COMException exc)
			{
				// Both substrings must appear; the non-short-circuit & still evaluates both, and
				// with bool operands the result matches &&.
				if (exc.Message.Contains("CDA8ACB0-8CF5-4F6C-9BA2-5931D40C8CAE") & exc.Message.Contains("80040154"))
				{
					strErrorMessage = "Windows Fax and Scan is not correctly installed.\r\n\r\nAdditional error information:\r\n\r\n" + exc.ToString();
				}
				else if (exc.Message.Contains("80070102") || exc.Message.Contains("80070483"))
				{
					// These two codes get a hint about the account and file handlers the process
					// runs under.
					strErrorMessage = "Faxing failed due a problem with your setup.  Ensure the process is running as a non-system windows user, and that you have the proper file handlers installed.\r\n\r\nAdditional error information:\r\n\r\n" + exc.ToString();
				}
				else
				{
					strErrorMessage = exc.ToString();
				}
				return strErrorMessage;
			}
			catch (System.Exception exc)
			{
				return exc.ToString();
			}
			finally
			{
				fdDocument = null;
				fsMyFaxServer = null;
			}
		}





	}//Class
	///<summary>
	///WinFax class provides an interface to the WinFax SDK.
	///</summary>
	public class WinFax
	{
		//- Fields
		private string strMessage = "";
		private string strSubject = "";
		private string strAttn = "";
		private string strCustomerName = "";
		private string strCoverPage = "";

		/// <summary>
		/// Get a list of cover page names in the WinFax cover page directory
		/// </summary>
		/// <returns>Returns the list of cover page names reported by WinFax</returns>
		public List<string> GetCoverPages()
		{
			clsWinfaxWrapperClass winFax = new clsWinfaxWrapperClass();
			string pagelist = winFax.GetCoverPages();
			// Empty entries are dropped, so neighbouring or trailing delimiters add no blank
			// names.
			Array coverPages = pagelist.Split(new string[] { winFax.GetCoverPageListDelimiter() }, StringSplitOptions.RemoveEmptyEntries);
			List<string> list = new List<string>();
			for (int i = 0; i <= coverPages.GetUpperBound(0); i++)
			{
				list.Add(coverPages.GetValue(i).ToString());
			}
			return list;

		}

		/// <summary>
		/// Sends a document by WinFax to the formatted number, with the message, subject, attention,
		/// customer and cover page set on this object. Returns "" on success, otherwise error text.
		/// </summary>
		public string SendWinFax(string strFileName, string strFaxNumber)
		{
			try
			{
				clsWinfaxWrapperClass winFax = new clsWinfaxWrapperClass();
				winFax.SendFax(strAttn, strCustomerName, FaxUtils.GetAreaCode(strFaxNumber), FaxUtils.GetFaxNumber(strFaxNumber), strSubject, strMessage, strCoverPage, strFileName);
				return "";
			}
			catch (System.Exception exc)
			{
				return exc.ToString();
			}
		}

		/// <summary>
		/// Prints an HTML document through the WinFax printer into the fax image strFaxImageName and
		/// sends that image as the attachment. Returns "" on success, otherwise error text.
		/// </summary>
		public string SendWinFaxWithHTMLAttachment(string strFileName, string strFaxNumber, string strFaxImageName, string strFaxPrinter)
		{
			try
			{
				clsWinfaxWrapperClass winFax = new clsWinfaxWrapperClass();
				string strImage = winFax.PrintToFaxImage(strFileName, strFaxImageName, strFaxPrinter);
				winFax.SendFax(strAttn, strCustomerName, FaxUtils.GetAreaCode(strFaxNumber), FaxUtils.GetFaxNumber(strFaxNumber), strSubject, strMessage, strCoverPage, strImage);
				return "";
			}
			catch (System.Exception exc)
			{
				return exc.ToString();
			}
		}


		//- Properties
		public string Message
		{ get { return strMessage; } set { strMessage = value; } }

		public string Subject
		{ get { return strSubject; } set { strSubject = value; } }

		public string Attn
		{ get { return strAttn; } set { strAttn = value; } }

		public string CustomerName
		{ get { return strCustomerName; } set { strCustomerName = value; } }

		public string CoverPage
		{ get { return strCoverPage; } set { strCoverPage = value; } }

	}//Class

	public class OutLook
	{

		///<summary>
		///This method uses interop to setup an Outlook meeting, required attendees seperate by ; and must be valid email addresses
		///</summary>
		public void SetupOutlookMeeting(string Subject, string Location, DateTime StartDateTime, int DurationinMinutes, string RequiredAttendees)
		{
			Recipient objRecipient = null;
			string RequiredAttendee = string.Empty;
			Application objApp = new Application();

			// Create a meeting request.
			AppointmentItem objMeetingRequest = (AppointmentItem)objApp.CreateItem(OlItemType.olAppointmentItem);

			//this will put the calendar item in the sender's calendar and update it on send
			objMeetingRequest.MeetingStatus = OlMeetingStatus.olMeeting;

			//specify the meeting properties
			objMeetingRequest.Subject = Subject;
			objMeetingRequest.Location = Location;
			objMeetingRequest.Start = StartDateTime;
			objMeetingRequest.Duration = DurationinMinutes;
			// The trailing ";" makes the last address end with a delimiter, so the loop takes it
			// and then leaves an empty remainder, which ends the loop.
			RequiredAttendees = RequiredAttendees + ";";

			do
			{
				RequiredAttendee = StrToken(RequiredAttendees, ";", ref RequiredAttendees);
				// Doubled or trailing semicolons yield empty tokens; they are skipped, not added
				// as recipients.
				if (RequiredAttendee != "")
				{
					// add the attendees            
					objRecipient = objMeetingRequest.Recipients.Add(RequiredAttendee);
					// Every attendee added here is marked as required; there is no optional
					// attendee list.
					objRecipient.Type = (int)OlMeetingRecipientType.olRequired;
				}
			} while (RequiredAttendees != "");
			// send the message
			((_AppointmentItem)objMeetingRequest).Send();
		}

		private static string StrToken(string strIn, string strDelimiter, ref string strOut)
		{
			string retval = string.Empty;
			// IndexOf returns -1 when the delimiter is absent, so i is 0 for "not found" and
			// otherwise one past the match start.
			var i = strIn.IndexOf(strDelimiter) + 1;
			if (i == 0)
			{
				retval = strIn;
				strOut = "";
			}
			else
			{
				retval = strIn.Substring(0, i - 1);
				strOut = strIn.Substring(i + strDelimiter.Length - 1);
			}
			return retval;
		}

	}

}//Namespace
