using System;
using System.Data.SqlClient;
using System.Windows.Forms;

using DG.Utils;
using DG.Controls;
using DG.DB;
using DG.DB.Utils;
using DG.EA;
using DG.EA.BL;

using RPF;

namespace eaAddIns
{
    public class CoMain
    {
        #region Global Variables/Constants

        public static CoSHTaxFlags g_oTaxFlags = null;

        //------ Date Server/Client times ------

        #region Date Server/Client times

        //The number of seconds that the Server and client times differ
        public static int _iClientVersusServerTimeOffset = 0;
        //Flags whether the client versus server time offset has been set
        public static bool _bClientVersusServerTimeOffsetSet = false;

        #endregion

        //------ Period constants ------
        #region Period constants

        public const int CO_PERIOD_AR = 0;
        public const int CO_PERIOD_AP = 1;
        public const int CO_PERIOD_IC = 2;
        public const int CO_PERIOD_PR = 3;
        public const int CO_PERIOD_CB = 4;
        public const int CO_PERIOD_GL = 5;

        #endregion

        //------ Active Periods ------
        #region Active Periods

        public static System.Array g_aPeriods = System.Array.CreateInstance(typeof(CoGLPeriod), 6);

        #endregion

        #region Flags

        //Flags whether DQM is installed
        public static bool _bIsDQMInstalled = false;
        //Flags whether the isDQMInstalled parameter has been cached
        public static bool _bIsDQMInstalledValueCached = false;

        #endregion

        #region Reports

        private static CoReportRPF _g_rptrpf = null;
        public static CoReportRPF g_rptrpf
        {
            get
            {
                return _g_rptrpf;
            }
            set
            {
                _g_rptrpf = value;
                // The report library keeps its own copy of the global, so both must be set
                // together or reports would use a stale instance.
                RPF.CoMain.g_rptrpf = value;//Set the global value in the report library, as well.
            }
        }

        #endregion

        #endregion


        #region Client vs. Server Time

        public static System.DateTime GetServerTimeCached()
        {
            System.DateTime dClient;
            System.DateTime dServer;

            if (_bClientVersusServerTimeOffsetSet == false)
            {
                //Get the client time
                dClient = System.DateTime.Now;

                //Get the server time
                dServer = DG.DB.Utils.General.GetServerDate();

                //Get the number of seconds difference between the two times
                TimeSpan ts = dServer - dClient;
                // Fractional seconds are truncated toward zero, so the cached time can be up to
                // one second off the real server time.
                _iClientVersusServerTimeOffset = (int)ts.TotalSeconds;

                //Set the boolean variable to denote that we've set the client versus server time offset
                _bClientVersusServerTimeOffsetSet = true;
            }

            // The offset is measured once per process and then reused, so later calls cost no
            // database round trip; clock drift after the first call is not picked up. Example:
            // server 10:00:30, client 10:00:00 gives an offset of 30, so every later call returns
            // client time plus 30 seconds.
            return System.DateTime.Now.AddSeconds(_iClientVersusServerTimeOffset);
        }

        //Validates if a department is required for a Invoice/Request transaction
        public static bool IsDepartmentRequired()
        {
            string sValue = System.Convert.ToString((object)DG.DB.Utils.Core.GetRegValue(0, "Config", "RequireDepartments"));
            // Only "true" in any letter case, or exactly "1", counts as required; any other value,
            // including an empty string, means a department is optional.
            return sValue.ToLower() == "true" || sValue == "1";
        }

        #endregion

        #region Functions

        //------ DQM ------

        //Checks if the DQM quote details table exists.
        public static bool IsDQMInstalled()
        {
            if (_bIsDQMInstalledValueCached == false)
            {
                // The result is cached after the first query, so a table created or dropped while
                // the program is running is not seen until restart.
                _bIsDQMInstalled = (DG.DB.Connection.GetSingleDBValueInt("SELECT count(*) FROM sysobjects WHERE name = 'SAConfigQuoteDetails' AND type = 'U'") > 0);
                _bIsDQMInstalledValueCached = true;
            }

            return _bIsDQMInstalled;
        }


        //------ Date Time Pickers ------

        public static void SetDatePickerValue(DGDateTimePicker dtp, System.DateTime dDate)
        {
            // A null date shows the current server date as the default, and the control's checkbox
            // is cleared by the overload below so the value still reads back as null.
            if (DG.DB.Utils.Basic.IsDateNull(dDate))
            {
                SetDatePickerValue(dtp, dDate, DG.DB.Utils.General.GetServerDate());
            }
            else
            {
                SetDatePickerValue(dtp, dDate, DG.DB.Utils.Basic.DateNull);
            }
        }

        public static void SetDatePickerValue(DGDateTimePicker dtp, System.DateTime dDate, System.DateTime dDefaultDate, int iDayAdd)
        {
            if (DG.DB.Utils.Basic.IsDateNull(dDate))
            {
                // The shown value is only a placeholder when the date is null; GetDatePickerValue
                // returns DateNull for an unchecked picker, so the day offset here does not reach
                // the saved value.
                dtp.Value = dDefaultDate.AddDays(iDayAdd);
                if (dtp.ShowCheckBox)
                {
                    dtp.Checked = false;
                }
            }
            else
            {
                dtp.Value = dDate.AddDays(iDayAdd);
                if (dtp.ShowCheckBox)
                {
                    dtp.Checked = true;
                }
            }
        }

        public static void SetDatePickerValue(DGDateTimePicker dtp, System.DateTime dDate, System.DateTime dDefaultDate)
        {
            SetDatePickerValue(dtp, dDate, dDefaultDate, 0);
        }

        public static System.DateTime GetDatePickerValue(System.Windows.Forms.DateTimePicker dtp)
        {
            if (dtp.Checked)
            {
                return dtp.Value;
            }
            else
            {
                return DG.DB.Utils.Basic.DateNull;
            }
        }

        public static System.DateTime GetDatePickerValue(DGDateTimePicker dtp, int iDayAdd)
        {
            if (dtp.Checked)
            {
                // The day offset is applied on read, so a caller that added days when setting must
                // pass the opposite offset here to get the original date back.
                return dtp.Value.AddDays(iDayAdd);
            }
            else
            {
                return DG.DB.Utils.Basic.DateNull;
            }
        }

        /// <summary>How a two-digit year is read: NextCentury moves it forward (expiration dates).</summary>
        public enum CenturyAdvance
        {
            None = 0,
            NextCentury = 1
        }

        /// <summary>
        /// The picker's date, or DateNull when unchecked. The picker always holds a four-digit year,
        /// so there is no two-digit year for the century rule to move.
        /// </summary>
        public static System.DateTime GetDatePickerValue(DGDateTimePicker dtp, CenturyAdvance enmCenturyAdvance)
        {
            return GetDatePickerValue(dtp);
        }

        public static System.DateTime GetDatePickerValue(DGDateTimePicker dtp)
        {
            return GetDatePickerValue(dtp, 0);
        }


        //------ Control Based Functions ------

        public static bool Co_SetFocusToControl(Control objControl)
        {
            // Any exception from focusing is swallowed, and false tells the caller the focus was
            // not set.
            try
            {
                objControl.Focus();
                return true;
            }
            catch
            {
            }
            return false;
        }

        public static bool Co_EnableControl(Control objControl, bool bEnable)
        {
            try
            {
                objControl.Enabled = bEnable;

                if (bEnable)
                {
                    objControl.BackColor = System.Drawing.SystemColors.Window;
                }
                else
                {
                    objControl.BackColor = System.Drawing.SystemColors.Control;
                }
            }
            catch
            {
            }
            // This always returns false, even when the enabled state and colour were applied, so
            // callers cannot rely on the result.
            return false;
        }

        #endregion
    }
}
