/*
 * Extends the standard date picker with a format chosen by resource key, a confirmation check for
 * dates outside a safe range, field-level security and forced redraws while the checkbox is
 * unchecked. The constructor applies the Short format, sets a safe range six months either side of
 * now and subscribes to the static ThemeChanged event, which re-reads the format; Dispose
 * unsubscribes. OnEnter snapshots Value and Text, OnLeave compares the text, and OnValidating uses
 * that flag to call Validate and to roll Value back when the user declines. OnValueChanged and
 * WndProc briefly check the box and move Value forward and back a day, with two flags keeping
 * those nested changes out of the events that subscribers see.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Diagnostics;

using DG.Common;
using DG.DB.Utils;

namespace DG.Controls
{
	public class DGDateTimePicker : DateTimePicker
	{
		#region Things
		private const string ME_NAME = "DGDateTimePicker";
		#region Fields
		/// <summary>
		/// Turned on by SetAutoSafeRangeValidation and off by DisableAutoSafeRangeValidation or by
		/// ticking the override box in the Validate dialog.
		/// </summary>
		private bool _bAutoSafeRangeValidation;
		/// <summary>
		/// Inclusive lower bound, always stored at midnight.
		/// </summary>
		private DateTime _dtRangeMin;
		/// <summary>
		/// Inclusive upper bound, stored as the last millisecond of its day.
		/// </summary>
		private DateTime _dtRangeMax;
		DGDateTimePickerCustomFormat _customFormat;
		/// <summary>
		/// True while OnValueChanged changes Checked and Value itself, so the nested OnValueChanged
		/// calls skip the whole notify-and-redraw block.
		/// </summary>
		bool _bInternalChangeToFixAnIdioticMicrosoftFrameworkBug;
		/// <summary>
		/// The Checked state at the last ValueChanged notification; TryToFireCheckedChanged
		/// compares it with the current state.
		/// </summary>
		bool _bCheckedSetting = false;
		bool _bToolWindowEnabled = true;
		ToolTip _toolTip = new ToolTip();
		/// <summary>
		/// Text and Value captured in OnEnter; OnLeave compares the text, and OnValidating restores
		/// the value.
		/// </summary>
		string _sEnteredText = "";
		bool _bTextChangedWhileFocused;
		DateTime _dtEnteredValue = DateTime.Now;
		#endregion
		#endregion






		#region Field level security
		/// <summary>
		/// Required right to view.
		/// </summary>
		[Category("RightToView"), Description("Required security right to view this control")]
		public long RightToView { get; set; }
		/// <summary>
		/// Required right to modify.
		/// </summary>
		[Category("RightToModify"), Description("Required security right to modify this control")]
		public long RightToModify { get; set; }
		#endregion

		#region Date Range Validation
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EnableSafeRangeValidation
		{
			get { return _bAutoSafeRangeValidation; }
			set { }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime DateRangeMinimum
		{
			get { return _dtRangeMin; }
			set { }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime DateRangeMaximum
		{
			get { return _dtRangeMax; }
			set { }
		}
		#endregion

		#region Date Range Validation
		/// <summary>
		/// Read-only views of the same range fields.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool SafeRangeValidationEnabled
		{
			get { return _bAutoSafeRangeValidation; }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime DateRangeMin
		{
			get { return _dtRangeMin; }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime DateRangeMax
		{
			get { return _dtRangeMax; }
		}
		#endregion


		public void DisableAutoSafeRangeValidation()
		{
			_bAutoSafeRangeValidation = false;
		}
		public void SetAutoSafeRangeValidation()
		{
			SetAutoSafeRangeValidation(DateTime.Now);
		}
		public void SetAutoSafeRangeValidation(DateTime dtTargetDate)
		{
			// A target of noon on some day gives midnight six months earlier through the end of
			// the day six months later.
			SetAutoSafeRangeValidation( dtTargetDate.AddMonths(-6), dtTargetDate.AddMonths(6) );
		}
		public void SetAutoSafeRangeValidation(DateTime dtTargetDate, TimeSpan tsRange)
		{
			SetAutoSafeRangeValidation( dtTargetDate.Subtract(tsRange), dtTargetDate.Add(tsRange) );
		}
		public void SetAutoSafeRangeValidation(DateTime dtRangeMin, DateTime dtRangeMax)
		{
			_bAutoSafeRangeValidation = true;
			_dtRangeMin = dtRangeMin.Date;
			// Example: a max of 14:30 on a given day becomes midnight of the next day less 1 ms,
			// which is 23:59:59.999 of that same day, so the whole last day passes.
			_dtRangeMax = dtRangeMax.AddDays( 1 ).Date.AddMilliseconds(-1);
		}

		[DefaultValue( true )]
		public bool ToolWindowEnabled
		{
			get { return _bToolWindowEnabled; }
			set { _bToolWindowEnabled = value; }
		}

		protected override void OnMouseHover( EventArgs e )
		{
			if( _bToolWindowEnabled )
			{
				// Chooses the tooltip from the DG format setting, not from the base pattern
				// string.
				switch( CustomFormat )
				{
				case DGDateTimePickerCustomFormat.Default:
				case DGDateTimePickerCustomFormat.Short:
					_toolTip.SetToolTip( this, Value.ToLongDateString() );
					break;
				case DGDateTimePickerCustomFormat.MonthAndYear:
					_toolTip.SetToolTip( this, Value.ToString( "Y" ) );
					break;
				default:
					_toolTip.SetToolTip( this, "" );
					break;
				}
			}
			else
				_toolTip.SetToolTip( this, "" );
			base.OnMouseHover( e );
		}

		public DGDateTimePickerCustomFormat CustomFormat
		{
			get { return _customFormat; }
			set
			{
				_customFormat = value;
				ResetCustomFormat();
			}
		}

		private void ResetCustomFormat()
		{
			// A one-character resource value is a standard specifier and is expanded to its full
			// pattern. A value containing '|' is split, each one-character part is expanded,
			// longer parts are kept, and the parts are joined with single spaces. For example, 'd
			// | T' becomes the pattern for d, a space, then the pattern for T.
			string s = (string)DG.Resources.Strings.StringGet( "DateTimePicker", _customFormat );
			if( s.Length == 1 )
			{
				s = DG.Common.Utils.Format.DateFormatStringFromSpecifier( s[0] );
			}
			else if( s.Contains( "|" ) )
			{
				string[] parts = s.Split( '|' );
				s = "";
				foreach( string part in parts )
				{
					string ls =part.Trim();
					if( ls.Length == 1 )
						s += DG.Common.Utils.Format.DateFormatStringFromSpecifier( ls[0] ) + " ";
					else
						s += ls + " ";
				}
				s = s.TrimEnd();
			}
			base.CustomFormat = s;
		}

		public string CustomFormatString { get { return base.CustomFormat; } }


		[Obsolete( "Note:  this is localized so use it only for UI display purpose.'" )]
		public string TextDisplayValue
		{
			get
			{
				// With the checkbox shown and unchecked, the control reads as empty.
				if( this.Checked || !this.ShowCheckBox )
				{
					return DateValueFormat( this.Value );
				}
				return "";
			}
		}

		public void CheckFLS()
		{
			// Both rights at -1 means no security applies; without a form or in the designer there
			// is nothing to check against.
			if( (RightToModify == -1 && RightToView == -1) ||
				FindForm() == null || DesignMode )
				return;

			// Hidden only when the user has neither the modify nor the view right. Setting Visible
			// re-enters CheckFLS through OnVisibleChanged, but the Visible test stops it there.
			if( Visible && !FieldLevelSecurity.IsUserAuthorized( this.RightToModify, this.FindForm() ) && !FieldLevelSecurity.IsUserAuthorized( this.RightToView, FindForm() ) )
			{
				Visible = false;
				this.Invalidate();
			}

			// Having the view right alone still leaves the control disabled.
			if( Enabled && !FieldLevelSecurity.IsUserAuthorized( this.RightToModify, this.FindForm() ) && !DesignMode )
			{
				Enabled = false;
				this.Invalidate();
			}
		}

		protected override void OnEnabledChanged( EventArgs e )
		{
			CheckFLS();
			base.OnEnabledChanged(e);
		}


		protected override void OnVisibleChanged( EventArgs e )
		{
			CheckFLS();
			base.OnVisibleChanged(e);
		}

		private string DateValueFormat( DateTime dtInput )
		{
			bool b = false;
			return DateValueFormat( dtInput, out b );
		}

		/// <summary>
		/// Chooses a pattern from Format, with 'g' as the fallback and the base pattern string for
		/// Custom. It then checks that the formatted text parses back. If it does not, it returns
		/// the default ToString text with bParsed false.
		/// </summary>
		private string DateValueFormat( DateTime dtInput, out bool bParsed )
		{
			bParsed = false;
			//setup format
			string sFormat = DG.Common.Utils.Format.DateFormatStringFromSpecifier( 'g' );
			switch( this.Format )
			{
			case DateTimePickerFormat.Short:
				sFormat = DG.Common.Utils.Format.DateFormatStringFromSpecifier( 'd' );
				break;
			case DateTimePickerFormat.Long:
				sFormat = DG.Common.Utils.Format.DateFormatStringFromSpecifier( 'D' );
				break;
			case DateTimePickerFormat.Time:
				sFormat = DG.Common.Utils.Format.DateFormatStringFromSpecifier( 'T' );
				break;
			case DateTimePickerFormat.Custom:
				sFormat = base.CustomFormat;
				break;
			}

			DateTime dtTemp;
			if( DateTime.TryParse( dtInput.ToString( sFormat ), out dtTemp ) )
			{
				bParsed = true;
				return dtInput.ToString( sFormat );
			}
			else
			{
				return dtInput.ToString();
			}
		}

		/// <summary>
		/// Both accessors ignore the stored value and derive the size from CustomFormat, so an
		/// assigned size is discarded.
		/// </summary>
		public override Size MinimumSize
		{
			get
			{
				return GetMinSizeForFormat();
			}
			set
			{
				base.MinimumSize = GetMinSizeForFormat();
			}
		}

		private Size GetMinSizeForFormat()
		{
			if( CustomFormat == DGDateTimePickerCustomFormat.Default )
				return new Size( 139, 20 );

			if( CustomFormat == DGDateTimePickerCustomFormat.Year )
				return new Size( 50, 20 );

			if( CustomFormat == DGDateTimePickerCustomFormat.Time )
				return new Size( 100, 24 );

			return new Size( 100, 20 );
		}



		public DGDateTimePicker()
			: base()
		{
			// Format must be Custom before CustomFormat is set, or the base control ignores the
			// pattern string.
			this.Format = DateTimePickerFormat.Custom;
			this.CustomFormat = DGDateTimePickerCustomFormat.Short;
			SetAutoSafeRangeValidation();
			_bCheckedSetting = Checked;
			DGControlErrors.ThemeChanged += DGControlErrors_ThemeChanged;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The event is static, so without this unsubscription its invocation list would
				// keep a reference to the disposed control.
				DGControlErrors.ThemeChanged -= DGControlErrors_ThemeChanged;
			}
			base.Dispose( disposing );
		}

		private void DGControlErrors_ThemeChanged( object sender, EventArgs e )
		{
			ResetCustomFormat();
		}

		public void SetDatePickerValue( DateTime dDate )
		{
			// For a null date the picker shows the server date unchecked; otherwise the second
			// default is never used.
			if( Basic.IsDateNull( dDate ) )
				this.SetDatePickerValue( dDate, General.GetServerDate() );
			else
				this.SetDatePickerValue( dDate, Basic.DateNull );
		}

		public void SetDatePickerValue( DateTime dDate, DateTime dDefaultDate )
		{
			if( Basic.IsDateNull( dDate ) )
			{
				this.Value = dDefaultDate;
				this.Checked = false;
			}
			else
			{
				this.Value = dDate;
				this.Checked = true;
			}
		}

		public DateTime GetDatePickerValue()
		{
			// This is the inverse of SetDatePickerValue: an unchecked box yields the null date.
			if( this.Checked || !ShowCheckBox )
				return this.Value;
			else
				return Basic.DateNull;
		}

		protected override void OnValueChanged( EventArgs eventargs )
		{
			bool bParsed = false;
			// Round-trips Value through the displayed pattern, which drops parts the pattern
			// lacks; for example, seconds are cleared when the pattern has none. The assignment
			// raises this handler again with the trimmed value.
			string dt = DateValueFormat( Value, out bParsed );
			if( bParsed )
				Value = DateTime.Parse( dt );

			if( !_bInternalChangeToFixAnIdioticMicrosoftFrameworkBug && this.Handle != IntPtr.Zero )
			{
				// During the WM_PAINT toggle, subscribers are not notified and the recorded
				// checked state stays as it was.
				if( !_bProtectedChange )
				{
					base.OnValueChanged( eventargs );
					_bCheckedSetting = Checked;
				}

				// While unchecked, this checks the box, moves Value forward and back a day and
				// unchecks it again. The flag stops those four nested changes from re-entering
				// this block.
				if( ShowCheckBox && Checked == false )//if we've hit that friggin bug
				{
					_bInternalChangeToFixAnIdioticMicrosoftFrameworkBug = true;
					this.Checked = true;
					this.Value = this.Value.AddDays( 1 );
					this.Value = this.Value.AddDays( -1 );
					this.Checked = false;
					_bInternalChangeToFixAnIdioticMicrosoftFrameworkBug = false;
				}
			}

		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			TryToFireCheckedChanged();
			base.OnMouseUp( e );
		}

		protected override void OnKeyUp( KeyEventArgs e )
		{
			if( e.KeyCode == Keys.Space )
				TryToFireCheckedChanged();
			base.OnKeyUp( e );
		}

		/// <summary>
		/// Mouse up and Space are the paths that toggle the checkbox. A difference from the last
		/// notified state is reported as a value change.
		/// </summary>
		private void TryToFireCheckedChanged()
		{
			if( ShowCheckBox && _bCheckedSetting != Checked )
			{
				OnCheckedChanged( new EventArgs() );
			}
		}

		private void OnCheckedChanged( EventArgs args )
		{
			// Checkbox toggles reach subscribers as ValueChanged, which also refreshes
			// _bCheckedSetting.
			OnValueChanged( args );
		}

		protected override void OnCloseUp( EventArgs eventargs )
		{
			base.OnCloseUp( eventargs );
			// Gives the control focus after the calendar closes, so OnEnter records the value
			// before any edit.
			this.Select();//to work with onenter eventhandler.
		}

		protected override void OnEnter( EventArgs e )
		{
			_dtEnteredValue = Value;
			_sEnteredText = Text;
			base.OnEnter( e );
		}
		protected override void OnLeave( EventArgs e )
		{
			// Any difference from the text on entry marks the value for range validation in
			// OnValidating.
			_bTextChangedWhileFocused = _sEnteredText.CompareTo( Text ) != 0;
			base.OnLeave( e );
		}
		protected override void OnValidating( System.ComponentModel.CancelEventArgs e )
		{
			if( _bTextChangedWhileFocused )
			{
				if( _bAutoSafeRangeValidation )
				{
					// On cancel, Value goes back to the value on entry, with CausesValidation off
					// during the assignment. Focus stays because Cancel remains true, and the flag
					// stays set so the next attempt validates again.
					e.Cancel = !Validate();
					if( e.Cancel )
					{
						bool bCausesValidation = this.CausesValidation;
						try
						{
							this.CausesValidation = false;
							Value = _dtEnteredValue;
						}
						finally
						{
							this.CausesValidation = bCausesValidation;
						}
					}
				}
			}
			base.OnValidating( e );
			// The flag is cleared only after accepted validation.
			if( !e.Cancel )
				_bTextChangedWhileFocused = false;
		}
		bool _bProtectedChange;
		[DebuggerStepThrough]
		protected override void WndProc( ref Message m )
		{
			try
			{
				// Before an unchecked control paints, this checks it, moves Value forward and back
				// a day, writes the formatted text and restores Checked. _bProtectedChange keeps
				// these changes from notifying subscribers.
				if( m.Msg == 0xf && ShowCheckBox && Checked == false )//WM_PAINT
				{
					bool bChecked = Checked;
					_bProtectedChange = true;
					try
					{
						Checked = true;
						Value = Value.AddDays( 1 );
						Value = Value.AddDays( -1 );
						Text = DateValueFormat( Value );
					}
					finally
					{
						Checked = bChecked;
						_bProtectedChange = false;
					}
				}
			}
			catch( Exception e )
			{
				// Errors are reported and the message is still passed to the base handler.
				DGControlErrors.OnError( this, e );
			}
			base.WndProc( ref m );
		}
		public bool Validate()
		{
			bool bResult = false;
			// Returns true when unchecked, when range checking is off or when Value is within the
			// inclusive bounds. Otherwise a modal dialog asks for confirmation and only Yes
			// accepts.
			if( Checked && _bAutoSafeRangeValidation )
			{
				//if out of range
				if( Value < _dtRangeMin || Value > _dtRangeMax )
				{
					using( frmOvrMessage frm = new frmOvrMessage() )
					{
						frm.Title = Resources.Strings.StringGet(ME_NAME, "DateValidation");
							frm.ErrMessage = "'" + DateValueFormat( Value ) + "' is out of the safe range of " +
								DateValueFormat( _dtRangeMin ) + " - " + DateValueFormat( _dtRangeMax ) + ".\r\n\r\n" +
								"Are you sure '" + DateValueFormat( Value ) + "' is the correct date?";
							frm.OvrMessage = Resources.Strings.StringGet( ME_NAME, "Dontshowthismessageagain" );
						frm.Override = false;
						frm.ShowDialog( TopLevelControl );
						bResult = frm.DialogResult == DialogResult.Yes;
						// Ticking the override box turns range checking off for this control from
						// then on.
						_bAutoSafeRangeValidation = !frm.Override;
					}
				}
				else
					bResult = true;
			}
			else
				bResult = true;
			return bResult;
		}

	}
}
