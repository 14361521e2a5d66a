/*
 * Detects the Crystal Reports runtime by creating a COM object from its ProgId. When the runtime
 * is missing, it either asks the user and opens an install dialog, or silently downloads the
 * installer and runs msiexec. Both install paths clear RPFSystem.MissingComponentCheckingEnabled
 * first, so later non-forced calls skip the attempt while that flag stays false. After a detection
 * or install succeeds, TryCRUFLReg checks for a helper COM object and registers its assembly if it
 * is absent, at most once per process. HandleCrystalException routes load failures into the
 * interactive path and rethrows any other exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

using DG.Environment;
using DG.Utils.COM;
using DG.Utils.UI;
using DG.Common.Diagnostics;

using EventLog = DG.Common.Diagnostics.EventLog;
using Path = System.IO.Path;

namespace RPF
{
	public class CrystalInstallHelper
	{
		/// <summary>
		/// Any exception, or a null inner object, counts as not installed; a positive check also
		/// triggers the one-time helper registration.
		/// </summary>
		public static bool CrystalIsInstalled
		{
			get
			{
				try
				{
					DGLateBoundComObject com = new DGLateBoundComObject("CrystalReports13.ObjectFactory.1");

					if (com.InternalObject != null)
					{
						com.Dispose();
						TryCRUFLReg();
						return true;
					}
				}
				catch (Exception)
				{
				}
				return false;
			}
		}



		public static bool TryCrystalInstall(Form frmParent)
		{
			return TryCrystalInstall(frmParent, false);
		}

		/// <summary>
		/// bForce bypasses the one-shot flag. Declining the prompt still leaves the flag cleared
		/// and returns false.
		/// </summary>
		public static bool TryCrystalInstall(Form frmParent, bool bForce)
		{

			if (CrystalIsInstalled == true)
			{
				return true;
			}
			else
			{
				if ((bForce == true) || (RPFSystem.MissingComponentCheckingEnabled == true))
				{
					RPFSystem.MissingComponentCheckingEnabled = false;

					if (DGMessagebox.Show(frmParent,
						Common.ExecutingAppName + " has detected that a needed component is not installed.  Would you like assistance with installing the component (Crystal Reports runtime)?",
						Common.ExecutingAppName,
						MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						frmCrystalInstallHelper frmCI = new frmCrystalInstallHelper();

						frmCI.ShowDialog(frmParent);
						// Success is judged by the dialog result alone, not by detecting the
						// runtime again.
						bool bRet = (frmCI.DialogResult == DialogResult.OK);
						if (bRet == true)
						{
							TryCRUFLReg();						
						}
						return bRet;
					}
				}
			}
			return false;

		}


		/// <summary>
		/// Appended to CrystalInstallerWebPath to form the download URL, and also used as the local
		/// file name.
		/// </summary>
		public static string CrystalInstallerName = "CRRuntime_32bit_13_0_5.msi";

		public static string CrystalInstallerWebPath
			= "http://downloads.example/CRC/downloads/CrystalRedist/";


		/// <summary>
		/// Offers no force option and no prompt; the result comes from running detection again
		/// after the install attempt.
		/// </summary>
		public static bool TrySilentCrystalInstall()
		{

			if (CrystalIsInstalled == true)
			{
				return true;
			}
			else
			{
				if (RPFSystem.MissingComponentCheckingEnabled == true)
				{
					RPFSystem.MissingComponentCheckingEnabled = false;

					PerformSilentDownloadAndInstall();

					bool bRet = CrystalIsInstalled;
					if (bRet == true)
					{
						TryCRUFLReg();
					}
					return bRet;			
				}
			}
			return false;

		}


		private static bool PerformSilentDownloadAndInstall()
		{
			try
			{
				EventLog.Information("Attempting automatic Crystal install...");

				string sSetupFilename = "";
				string sDownloadURL = CrystalInstallerWebPath + CrystalInstallerName;

				if (sDownloadURL.Length > 0)
				{
					WebClient oWebClient = new WebClient();

					Exception exThread = null;

					// Prefers a redist folder under the application path and falls back to the
					// application folder if that folder cannot be created.
					string sSetupPath = Path.Combine(Common.ExecutingAppPath, "redist");
					try
					{
						sSetupFilename = Path.Combine(sSetupPath, Path.GetFileName(sDownloadURL));

						if (Directory.Exists(sSetupPath) == false)
						{
							try
							{
								Directory.CreateDirectory(sSetupPath);
							}
							catch (Exception)
							{
								sSetupPath = Common.ExecutingAppPath;
							}
						}
						if (Directory.Exists(sSetupPath) == true)
						{
							// Deleting an old copy, or creating and deleting an empty file, tests
							// write access. An IOException or UnauthorizedAccessException switches
							// the target to the temp folder.
							if (File.Exists(sSetupFilename) == true)
							{
								File.Delete(sSetupFilename);
							}
							else
							{
								File.Create(sSetupFilename).Close();
								File.Delete(sSetupFilename);
							}
						}

					}
					catch (IOException)
					{
						sSetupFilename = Path.Combine(DG.Environment.Path.TempPathGet(), Path.GetFileName(sDownloadURL));
					}
					catch (UnauthorizedAccessException)
					{
						sSetupFilename = Path.Combine(DG.Environment.Path.TempPathGet(), Path.GetFileName(sDownloadURL));
					}

					EventLog.Information("Attempting to download " + sSetupFilename + " from " + sDownloadURL);

					// Downloads on a worker thread while this thread polls every 100 ms; a
					// download error is captured and rethrown here so the outer catch logs it.
					Thread t = new Thread(delegate()
					{
						try
						{
							oWebClient.DownloadFile(sDownloadURL, sSetupFilename);
						}
						catch (Exception ex)
						{
							exThread = ex;
						}
					});
					t.Start();


					while (t.IsAlive)
					{
						Thread.Sleep(100);
					}

					if (exThread != null)
					{
						throw exThread;
					}
				}

				// Runs a quiet MSI install with no UI and no restart, and waits for msiexec to
				// exit; success is judged by detection, not by the exit code.
				string sArg = " /i \"" + sSetupFilename + "\" /quiet /qn /norestart";

				EventLog.Information("Attempting to execute " + sSetupFilename);

				Process p = new Process();
				p.StartInfo.CreateNoWindow = true;
				p.StartInfo.UseShellExecute = true;
				p.StartInfo.FileName = "msiexec";
				p.StartInfo.Arguments = sArg;
				p.Start();
				p.WaitForExit();


				if (CrystalIsInstalled == true)
				{
					EventLog.Information("Crystal install completed, and Crystal is now detected.");
					return true;
				}
				else
				{
					EventLog.Warning("Crystal install completed, but Crystal still is not detected, try restarting the application.");
				}

			}
			catch (Exception ex)
			{
				// Every failure on this path is logged and turns into a false result.
				EventLog.Error("Crystal install was attempted, but failed: " + ex.Message);
			}
			return false;
		}



		/// <summary>
		/// Stays true until the first call to TryCRUFLReg finishes detection or a registration
		/// attempt; after that the method does nothing for the rest of the process.
		/// </summary>
		static bool _bCRUFLRegTry = true;
		public static void TryCRUFLReg()
		{
			if (_bCRUFLRegTry == true)
			{
				bool bTest = false;
				try
				{
					DGLateBoundComObject com = new DGLateBoundComObject("CRUFLdgi.CultureUtils");

					if (com.InternalObject != null)
					{
						com.Dispose();
						bTest = true;
						_bCRUFLRegTry = false;
					}
				}
				catch (Exception)
				{
					bTest = false;
				}

				if (bTest == false)
				{
					try
					{
						string sFilename = Common.ExecutingAppPath + "\\CRUFLdgi.dll";

						// bSilent is true for non-administrators, and its negation goes to
						// RegisterAssembly; registration failures are only written to the trace.
						bool bSilent = !Common.IsOSAdministrator;
						General.RegisterAssembly(sFilename, true, !bSilent);
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.ToString());
					}
					_bCRUFLRegTry = false;
				}
			}
		}


		public static bool HandleCrystalException(Form frmParent, Exception ex)
		{
		
			// Only these two exception types are treated as a missing runtime and lead to the
			// install offer; every other exception is rethrown through ReissuedException.
			if ((ex is TypeInitializationException) || (ex is FileNotFoundException))
			{
				if (TryCrystalInstall(frmParent) == true)
				{
					return true;
				}
				else
				{
					return false;
				}

			}
			else
			{
				throw DG.Exceptions.Utils.ReissuedException(ex);
			}

		}
	}
}
