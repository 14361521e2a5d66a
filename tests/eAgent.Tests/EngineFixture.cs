using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using DG.DB;
using eAgent.TaskEngine;
using Xunit;

namespace eAgent.Tests
{
    /// <summary>
    /// Shared setup: the company database of tests/App.config (loaded by database/load), and helpers
    /// to make a task through CoVWTask, run it through the engine and read the mail it wrote.
    /// </summary>
    public class EngineFixture
    {
        public string Company { get { return Connection.DefaultCompanyDatabase; } }
        public string MailDir { get; private set; }

        public EngineFixture()
        {
            Connection.OpenConnection(Connection.DefaultServer, Connection.DefaultCompanyDatabase, Connection.DefaultUser, Connection.DefaultPassword);
            DG.Environment.Common.CompanyDatabase = Connection.DefaultCompanyDatabase;
            DG.Environment.Common.Company = Connection.DefaultCompanyDatabase;
            MailDir = Path.GetFullPath(ConfigurationManager.AppSettings["SMTPPickupDirectory"]);
            Directory.CreateDirectory(MailDir);
            // Mails of an earlier run in this output folder would be read as this run's.
            foreach (string sOld in Directory.GetFiles(MailDir, "*.eml")) File.Delete(sOld);
        }

        /// <summary>A new task of the type run as Admin, with the settings given as name/value pairs, saved (an unscheduled task).</summary>
        public CoVWTask NewTask(int iTaskTypeID, string sName, params string[] settings)
        {
            CoVWTask task = new CoVWTask();
            task.LoadNew(iTaskTypeID);
            task.TaskName = sName + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
            task.Enabled = true;
            task.AssignedUser = "Admin";
            for (int i = 0; i < settings.Length; i += 2)
                task.Settings.AddOrUpdateString(settings[i], settings[i + 1]);
            task.Save();
            return task;
        }

        /// <summary>Runs the task through the engine's ExecuteTask; returns "" or the failure.</summary>
        public string Run(CoVWTask task)
        {
            return TaskEngine.TaskEngine.Instance.ExecuteTask("", Company, task.TaskID);
        }

        /// <summary>The text of the mails written with this subject (the task's name).</summary>
        public List<string> Mails(string sSubject)
        {
            return Directory.GetFiles(MailDir, "*.eml").Select(File.ReadAllText)
                .Where(s => s.Contains("Subject: " + sSubject)).ToList();
        }

        /// <summary>The body of the only mail with this subject, quoted-printable undone.</summary>
        public string Mail(string sSubject)
        {
            List<string> mails = Mails(sSubject);
            Assert.Single(mails);
            string s = mails[0];
            s = s.Substring(s.IndexOf("\r\n\r\n") + 4).Replace("=\r\n", "");
            return System.Text.RegularExpressions.Regex.Replace(s, "=([0-9A-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
        }

        /// <summary>The text of the attachment of the only mail with this subject (base64 undone).</summary>
        public string Attachment(string sSubject)
        {
            List<string> mails = Mails(sSubject);
            Assert.Single(mails);
            var m = System.Text.RegularExpressions.Regex.Match(mails[0], "content-disposition: attachment[^\r\n]*\r\n\r\n([A-Za-z0-9+/=\r\n]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            Assert.True(m.Success, "The mail has no attachment.");
            return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value.Replace("\r\n", "")));
        }

        /// <summary>Points ReportsPath at the report files beside the tests, where the tasks that print or mail reports read them.</summary>
        public void UseReports()
        {
            DG.DB.Utils.Core.SetRegValueEZString(DG.DB.Utils.Core.REG_SUBKEY_ENUM.Settings_General, "ReportsPath", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports"));
        }

        /// <summary>The text of each file the Crystal stand-in printed to the printer.</summary>
        public string[] Printed(string sPrinter)
        {
            return Directory.GetFiles(Path.Combine(Path.GetTempPath(), "CrystalPrinter", sPrinter)).Select(File.ReadAllText).ToArray();
        }

        public int Exec(string sSQL) { return Connection.Execute(sSQL); }
        public object Value(string sSQL) { return Connection.GetSingleDBValue(sSQL); }
    }

    [CollectionDefinition("engine")]
    public class EngineCollection : ICollectionFixture<EngineFixture> { }
}
