
namespace DG.Utils.UI
{
    using System;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DG.Controls;
    using DG.Controls.CustomLists;
    using DG.Environment;
    using DG.Resources;

    /// <summary>Common User Interface Functions (General)</summary>
    public static class General
    {
        /// <summary>Gets a rectangle describing the bounds of all screens combined</summary>
        public static Rectangle AllScreensSize()
        {
            // Starts empty so the first union takes the first screen's bounds unchanged; with no
            // screens the result stays empty.
            var AllScreensSize = Rectangle.Empty;

            // Screens left of or above the primary have negative coordinates, so the union's X and
            // Y can be negative. For example, screens at (-1920,0,1920,1080) and (0,0,1920,1080)
            // give (-1920,0,3840,1080).
            foreach (Screen s in Screen.AllScreens)
                AllScreensSize = Rectangle.Union(AllScreensSize, s.Bounds);
            
            return AllScreensSize;
        }

        /// <summary>Gets a rectangle describing the bounds/location of the primary screen</summary>
        public static Rectangle PrimaryScreenBounds()
        {
            // When PrimaryScreen is null, this falls back to the first entry of AllScreens. An
            // empty AllScreens array would throw here.
            return Screen.PrimaryScreen != null ? Screen.PrimaryScreen.Bounds : Screen.AllScreens[0].Bounds;
        }

        /// <summary>Gets a rectangle describing the working area (not including task bar) of the primary screen</summary>
        public static Rectangle PrimaryScreenWorkingArea()
        {
            // Uses the same fallback as PrimaryScreenBounds. WorkingArea leaves out the taskbar
            // and docked toolbars.
            return Screen.PrimaryScreen != null ? Screen.PrimaryScreen.WorkingArea : Screen.AllScreens[0].WorkingArea;
        }

        /// <summary>Sets a list ctrl's tabstop, backcolor, and enabled based on the virtuallistsize of the list</summary>
        public static void UpdateListUI(CustomVList lstCtrl)
        {
            UpdateListUI(lstCtrl, false);
        }

        /// <summary>Sets a list ctrl's tabstop, backcolor, and enabled based on the virtuallistsize of the list</summary>
        public static void UpdateListUI(CustomVList lstCtrl, bool bViewMode)
        {
            int iListSize = lstCtrl.VirtualListSize;
            // An empty list is disabled whatever the view mode. View mode alone only removes the
            // tab stop and greys the background, so a filled list stays enabled and scrollable.
            lstCtrl.Enabled = iListSize > 0;
            lstCtrl.TabStop = iListSize > 0 &&!bViewMode;
            lstCtrl.BackColor = iListSize > 0 && !bViewMode ? SystemColors.Window : SystemColors.Control;
        }

        /// <summary>Sets the tags for all labels on a form</summary>
        public static void InitLabelCaptionsToTags(DGFormBase frm)
        {
            // The tag keeps the designer caption, ampersands included. SetLabelMnemonics only
            // touches labels whose Tag is set, so it must run after this.
            foreach (Control c in new NestedControlEnumerator(frm.Controls))
                if (c is Label)
                    c.Tag = c.Text;
        }

        /// <summary>Finds & highlights mnemonic character labels</summary>
        public static void SetLabelMnemonics(DGFormBase frm)
        {
            // Every label rescans all controls, so the cost grows with the square of the control
            // count.
            var lastTabIndex = 0;
            foreach (Control labelControl in new NestedControlEnumerator(frm.Controls))
                if (labelControl is Label)
                {
                    lastTabIndex = labelControl.TabIndex;
                    foreach (Control control in new NestedControlEnumerator(frm.Controls))
                    {
                        //skip non-input controls
                        if (    !(control is Label) 
                            &&  !(control is GroupBox) 
                            &&  !(control is DGTabControl) 
                            &&  !(control is DGDividerLine) 
                            &&  !(control is Button) 
                            &&  !(control is PictureBox))                                                       
                        {
                            // This depends on the tab order pairing each label with an input whose
                            // TabIndex is exactly one higher. A label followed by a skipped
                            // control type, or by a gap in the order, is never paired. TabIndex is
                            // only unique among siblings, so a control in another container can
                            // match.
                            if (    control.TabIndex == (lastTabIndex + 1) //the next TabIndex is the input control of this label
                                &&  labelControl.Tag != null)
                            {
                                // A mnemonic on a label whose input can't take focus would move
                                // focus past that input. So the caption goes back to the tag text,
                                // and then the ampersand is stripped.
                                if (!control.Enabled)   //removing mnemonics disables tabstop, making a field not focusable (think multiselect)
                                {
                                    labelControl.Text = labelControl.Tag.ToString();    //restore "original" captions
                                    Forms.StripMnemonic((Label) labelControl);          //strip mnemonics
                                }
                                else
                                {
                                    // The tag text is put back only when the current text is
                                    // exactly the tag with its ampersands removed. A caption that
                                    // was changed at run time is left alone.
                                    if (    ((Label) labelControl).UseMnemonic 
                                        &&  labelControl.Text == labelControl.Tag.ToString().Replace("&", ""))
                                    {
                                        labelControl.Text = labelControl.Tag.ToString();
                                    }
                                }
                                // Only the first input that matches is handled for each label.
                                break;
                            }
                        }
                    }
                }
        }

        /// <summary>Write Message to Windows Event Log</summary>
        public static void WriteToEventLog(string Message, EventLogEntryType LogType)
        {
            // Creating an event source needs administrative rights, and SourceExists can throw
            // when some logs can't be read. Any failure drops the message without telling the
            // caller.
            try
            {
                const string evtLog = "Application";
                // The running application's name becomes the source. The first run registers it
                // under the Application log.
                var evtSrce = Common.ExecutingAppName;
                if (!EventLog.SourceExists(evtSrce))
                    EventLog.CreateEventSource(evtSrce, evtLog);

                EventLog.WriteEntry(evtSrce, Message, LogType);
            }
            catch (Exception)
            {
                // we're already logging something in the event log, so don't bubble up an error about our error
            }
        }

        /// <summary>Registers (or unregisters) a .NET assembly's classes for COM; errors shown when bShowErrors, else thrown.</summary>
        public static bool RegisterAssembly(string sFilename, bool bRegister, bool bShowErrors)
        {
            try
            {
                var oAssembly = System.Reflection.Assembly.LoadFrom(sFilename);
                var oServices = new System.Runtime.InteropServices.RegistrationServices();
                return bRegister ? oServices.RegisterAssembly(oAssembly, System.Runtime.InteropServices.AssemblyRegistrationFlags.SetCodeBase)
                                 : oServices.UnregisterAssembly(oAssembly);
            }
            catch (Exception ex)
            {
                if (!bShowErrors)
                    throw;
                DG.Utils.ErrMod.DisplayError(ex);
                return false;
            }
        }
    }
}
