/*
 * Handles the events of a dialog that edits one detail line of a service contract: its equipment,
 * item, model, make, location, base rate, dates and network settings. OK and Apply both post the
 * screen through ScreenValidateAndPost. OK then hides the form, while Apply switches the dialog to
 * new mode and loads a blank detail. Lookup events copy values from the chosen equipment or item
 * into the dependent lookups and then call SetControls, which sets visibility and enabled state
 * from the equipment source and the open mode and ends by recomputing the extended base rate.
 * Shared fields such as _bLoading, _bSerialized, _enmOpenMode, _oQContract and _oQContractDetail
 * tie these handlers together.
 */
using System;
using DG.EA.UI;
using DG.Utils;
using eaAddIns;

namespace eaAddIns
{
	public partial class frmSCQContractDetailEdit : DG.Utils.UI.DGFormEntityChild, DG.EA.UI.INavKeyEvents, DG.EA.UI.IFormEx
	{
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			// components stays null when the designer created no components, so the check avoids
			// disposing a missing container.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region	 Event_Handlers

        /// <summary>
        /// The form stays open when ScreenValidateAndPost returns false, so the user can correct
        /// the entry. Any exception is shown through DisplayError instead of leaving the event
        /// handler.
        /// </summary>
        private void cmdOK_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
                if(ScreenValidateAndPost())
                    DG.Utils.UI.FormManager.FormHide(this, System.Windows.Forms.DialogResult.OK);
			}
			catch (Exception ex)
			{
				DG.Utils.ErrMod.DisplayError(ex);
			}
		}
		
		private void cmdCancel_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				DG.Utils.UI.FormManager.FormHide(this, System.Windows.Forms.DialogResult.Cancel);
			}
			catch (Exception ex)
			{
				DG.Utils.ErrMod.DisplayError(ex);
			}
		}
		
		private void cmdApply_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				if (ScreenValidateAndPost())
				{
					// The index and open mode must be reset before ObjectLoad, so that the load
					// builds a fresh detail rather than the one just posted. ObjectToScreen then
					// fills the controls from that new detail.
					this._iDetailIndex = Consts.INDEX_INVALID;
					_enmOpenMode = Consts.DialogOpenMode.dgOpenNew;
					
					ObjectLoad();
					ObjectToScreen();
				}
			}
			catch (Exception ex)
			{
				DG.Utils.ErrMod.DisplayError(ex);
			}
		}

		private void lkupEquipment_LookupID(System.Object sender, DG.Controls.DGLookup.DGLookupIDEventArgs e)
		{
			try
			{
				// When the lookup is cleared, the dependent fields keep their current values and
				// only SetControls runs.
				if (lkupEquipment.ID != DG.DB.Utils.Basic.IDNull)
				{
					// EquipmentID is assigned first because the lines below read Item, Model,
					// serial number and location through _oQContractDetail.Equipment.
					_oQContractDetail.EquipmentID = lkupEquipment.ID;
					lkupItem.ID = _oQContractDetail.Equipment.ItemID;
					lkupModel.ID = _oQContractDetail.Equipment.ModelID;
					// Make is read from the model lookup's MakeID field, so the model ID has to be
					// set before this line.
					lkupMake.ID = (int)lkupModel.GetFieldValueInt("MakeID");
					txtSerialNumber.Text = _oQContractDetail.Equipment.SerialNumber;
					lkupLocation.ID = _oQContractDetail.Equipment.LocationID;
					_bSerialized = lkupItem.GetFieldValueBool("Serialized");
                    txtLocation.Text = lkupEquipment.GetFieldValueNZString("Location");

                    // This refreshes the address and tax code from the location that was just
                    // copied from the equipment.
                    FireLocationIDChange();
				}
				SetControls();

            }
			catch (Exception ex)
			{
				DG.Utils.ErrMod.DisplayError(ex);
			}
		}

		private void SetControls()
		{
			try
			{
				bool bEnable = false;
				// The equipment source index selects how the equipment is identified. Each case
				// shows either the text box or the lookup and decides whether create-on-save can
				// be ticked. View mode disables editing in every case.
				switch (cboEquipmentSource.SelectedIndex)
				{
					// Source 0 shows the placeholder "(Next)" read-only. A number the user typed
					// is saved in _sTempEquipmentNumber so that switching to source 1 can restore
					// it. The "(Next)" check keeps the placeholder itself from overwriting the
					// saved number.
					case 0:
						lkupEquipment.Visible = false;
						txtEquipment.Visible = true;
						txtEquipment.Enabled = false;
						if (txtEquipment.Text != "(Next)") this._sTempEquipmentNumber = txtEquipment.Text;
						txtEquipment.Text = "(Next)";
                        chkCreateOnSave.Enabled = _enmOpenMode != Consts.DialogOpenMode.dgOpenView;
						break;

					// Source 1 lets the user type an equipment number and restores any number
					// saved while source 0 was selected.
					case 1:
						lkupEquipment.Visible = false;
						txtEquipment.Visible = true;
                        txtEquipment.Enabled = _enmOpenMode != Consts.DialogOpenMode.dgOpenView;
						txtEquipment.Text = this._sTempEquipmentNumber;
                        chkCreateOnSave.Enabled = _enmOpenMode != Consts.DialogOpenMode.dgOpenView;
                        break;

					// Source 2 picks existing equipment through the lookup, so create-on-save is
					// disabled.
					case 2:
                        lkupEquipment.Visible = true;
						txtEquipment.Visible = false;
						lkupEquipment.Enabled = _enmOpenMode != Consts.DialogOpenMode.dgOpenView;
						chkCreateOnSave.Enabled = false;
						break;

					// Source 3 shows the lookup but keeps it disabled.
					case 3:
						lkupEquipment.Visible = true;
                        txtEquipment.Visible = false;
						lkupEquipment.Enabled = false;
						chkCreateOnSave.Enabled = false;
						break;
				}
				
                // bEnable is true when equipment already fixes the item data. Example: with
                // equipment chosen, the item, model, serial number and location are locked.
                // Otherwise model is editable only while no item is set, and make only while no
                // model is set.
                bEnable = ((lkupEquipment.ID != DG.DB.Utils.Basic.IDNull) || cboEquipmentSource.SelectedIndex == 3);
				lkupItem.Enabled = ((bEnable == false) && (_enmOpenMode != Consts.DialogOpenMode.dgOpenView));
                lkupItem.Enabled = ((bEnable == false) && (_enmOpenMode != Consts.DialogOpenMode.dgOpenView));
								
				lkupModel.Enabled = ((bEnable == false) && (lkupItem.ID == DG.DB.Utils.Basic.IDNull) && (_enmOpenMode != Consts.DialogOpenMode.dgOpenView));
				lkupMake.Enabled = ((lkupModel.ID == DG.DB.Utils.Basic.IDNull) && (_enmOpenMode != Consts.DialogOpenMode.dgOpenView));
				CoMain.Co_EnableControl(txtSerialNumber, (((bEnable == false) && (_enmOpenMode != Consts.DialogOpenMode.dgOpenView))));
				lkupLocation.Enabled = ((bEnable == false) && (_enmOpenMode != Consts.DialogOpenMode.dgOpenView));
				// The tax code is never edited here; FireLocationIDChange assigns it from the
				// location.
				lkupTaxCode.Enabled = false;

				SetQuantityAndUnitBaseRateControls();

            }
			catch (Exception ex)
			{
				DG.Utils.ErrMod.DisplayError(ex);
			}
		}

		private void SetQuantityAndUnitBaseRateControls()
		{
			// Unit-rate mode needs all four conditions: an item is chosen, it is not serialized,
			// the registry enables item contract rates, and the contract sums individual base
			// rates. If any one fails, the quantity and unit-rate controls are hidden.
			if (lkupItem.ID != DG.DB.Utils.Basic.IDNull && _bSerialized == false && DG.EA.BL.CoDBUtilities.ClientRegistry.EnableItemContractRates && _oQContract.SumIndividualBaseRates)
			{
				eCalcUnitBaseRate.Visible = true;
				lblUnitBaseRate.Visible = true;
				eCalcQuantity.Visible = true;
				lblQuantity.Visible = true;
				_bInUnitBaseRateMode = true;
			}
			else
			{
				eCalcUnitBaseRate.Visible = false;
				lblUnitBaseRate.Visible = false;
				eCalcQuantity.Visible = false;
				lblQuantity.Visible = false;
				_bInUnitBaseRateMode = false;
			}

			CalcExtBaseRate();
		}

		private void eCalcQuantity_ValueChange(System.Object sender, EventArgs e)
		{
			CalcExtBaseRate();
		}

		/// <summary>
		/// Runs whether or not the unit controls are visible. A nonzero unit rate drives the base
		/// rate and locks it, for example 12.50 × 3 = 37.50 after currency rounding. A zero unit
		/// rate leaves the base rate editable only outside view mode and only when the contract
		/// sums individual base rates.
		/// </summary>
		private void CalcExtBaseRate()
		{
			if (eCalcUnitBaseRate.NumericValue != 0)
			{
				eBaseRate.NumericValue = DG.Utils.Numeric.RoundCurrency(eCalcUnitBaseRate.NumericValue * eCalcQuantity.NumericValue);
				eBaseRate.Enabled = false;
			}
			else
			{
				eBaseRate.Enabled = (_enmOpenMode != Consts.DialogOpenMode.dgOpenView && this._oQContract.SumIndividualBaseRates);
			}
		}

		private void eCalcUnitBaseRate_ValueChange(System.Object sender, System.EventArgs e)
		{
			CalcExtBaseRate();
		}
		
		private void lkupItem_LookupID(System.Object sender, DG.Controls.DGLookup.DGLookupIDEventArgs e)
		{
			try
			{
				if (lkupItem.ID != DG.DB.Utils.Basic.IDNull)
				{
					// The model comes from the item's ModelID, read null-safe. The make then comes
					// from that model, so the order matters.
					lkupModel.ID = (int) lkupItem.GetFieldValueIntNz("ModelID");
					lkupMake.ID = (int) lkupModel.GetFieldValueInt("MakeID");
					_bSerialized = lkupItem.GetFieldValueBool("Serialized");
				}
				SetControls();
			}
			catch (Exception ex)
			{
				DG.Utils.ErrMod.DisplayError(ex);
			}
		}

		/// <summary>
		/// Builds SQL filters for the equipment and location lookups from the contract. Nothing is
		/// applied in view mode.
		/// </summary>
		private void SetLookupConstraints()
		{
			string sBase = string.Empty;
			string sAdd = string.Empty;

            if (_enmOpenMode == Consts.DialogOpenMode.dgOpenView) return;

            sBase = _oQContract.Details.get_EquipmentOnContractSQLStatement(true, _oQContract.ID);

            // The AND prefix is added only when the contract returns a clause, so an empty clause
            // does not leave a dangling AND.
            if (sBase.Length > 0) sBase = " AND " + sBase;

            // Equipment is limited to the contract's customer, or to customers whose LocationID
            // equals that customer ID. The "e." alias qualifies CustomerID for the equipment
            // query.
            sAdd = "( e.CustomerID = " + _oQContract.CustomerID.ToString() + " OR e.CustomerID IN " +
                        		    " ( SELECT CustomerID FROM ARCustomers WHERE LocationID = " + _oQContract.CustomerID.ToString() +
                            		    ")) ";

            Ex.LookupsHelper.SetAdditionalConstraintEx(lkupEquipment, sAdd + sBase);

            // The same customer filter is used for the location lookup, but without the alias.
            sAdd = "( CustomerID = " + _oQContract.CustomerID.ToString() + " OR CustomerID IN " +
                        		    " ( SELECT CustomerID FROM ARCustomers WHERE LocationID = " + _oQContract.CustomerID.ToString() +
                            		    ")) ";

            Ex.LookupsHelper.SetAdditionalConstraintEx(lkupLocation, sAdd);
		}
		
		private void lkupLocation_LookupID(System.Object sender, DG.Controls.DGLookup.DGLookupIDEventArgs e)
		{
			FireLocationIDChange();
		}

		private void FireLocationIDChange()
		{
			// When the location is cleared, the address object keeps its old values, but the label
			// below is still refreshed.
			if (lkupLocation.ID != DG.DB.Utils.Basic.IDNull)
			{
				_oAddress.Street = lkupLocation.GetFieldValueString("Address");
				_oAddress.City = lkupLocation.GetFieldValueString("City");
				_oAddress.State = lkupLocation.GetFieldValueString("State");
				_oAddress.Zip = lkupLocation.GetFieldValueString("Zip");
				_oAddress.Country = lkupLocation.GetFieldValueString("Country");
				_oAddress.SyncWithSource = true;
				_iTaxCodeID = (int) lkupLocation.GetFieldValueIntNz("TaxCodeID");

				// If the contract uses individual tax codes, force the individual tax code from the location.
				if (_oQContract.UseIndividualTaxCodes || _oQContract.OvgBillToUseIndividualTaxCodes)
				{
					lkupTaxCode.ID = this._iTaxCodeID;
					_sTaxCode = lkupTaxCode.DescriptionField;
				}
				else if (_iTaxCodeID != DG.DB.Utils.Basic.IDNull)
					_sTaxCode = DG.DB.Connection.GetSingleDBValueNZString("Description", "SHTaxCodes", "TaxCodeID = " + _iTaxCodeID.ToString());
				else
					_sTaxCode = "";
			}

			lblAddress.Text = _oAddress.StdAttnAddress;
		}


        #endregion
        #region	 Private_Procedures

		[System.Diagnostics.DebuggerStepThrough()]
        private void Localize()
		{
			// There is no catch, so errors propagate to the caller. LocalizeCommit in finally
			// still runs after LocalizeInit even if a string or image lookup throws.
			try
			{
                DG.Resources.Global.LocalizeInit(ME_NAME, this);
                this.cmdApply.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Apply", this.cmdApply);
				this.lblBaseRate.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "BaseRate", this.lblBaseRate, DG.Resources.Ops.dgLocTrim);
				this.lblQuantity.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Quantity", this.lblQuantity, DG.Resources.Ops.dgLocTrim);
				this.lblUnitBaseRate.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "UnitBaseRate", this.lblUnitBaseRate, DG.Resources.Ops.dgLocTrim);
				this.lblBillCode.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "BillCode", this.lblBillCode, DG.Resources.Ops.dgLocTrim);
                this.cmdCancel.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Cancel", this.cmdCancel, DG.Resources.Ops.dgLocBtn);
                this.lblItemLabel.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Item", this.lblItemLabel, DG.Resources.Ops.dgLocTrim);
                this.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "EditContractDetail", this);
                this._SSTab1_TabPage0.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Equipment", this._SSTab1_TabPage0, DG.Resources.Ops.dgLocTrim|DG.Resources.Ops.dgLocLabel);
				this.lblEquipment.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "EquipmentNumber", this.lblEquipment, DG.Resources.Ops.dgLocTrim);
				this.lblRemarks.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Note", this.lblRemarks, DG.Resources.Ops.dgLocTrim);
                this._SSTab1_TabPage3.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Notes", this._SSTab1_TabPage3, DG.Resources.Ops.dgLocBtn);
                this.cmdOK.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "OK", this.cmdOK, DG.Resources.Ops.dgLocBtn);
				this.lblSerialNumberLabel.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "SerialNumber", this.lblSerialNumberLabel, DG.Resources.Ops.dgLocTrim);
				this.Label26.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "ServiceHours", this.Label26, DG.Resources.Ops.dgLocTrim);
				this.lblStartDate.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "StartCoverageDate", this.lblStartDate, DG.Resources.Ops.dgLocTrim);
				this.lblTaxCode.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "TaxCode", this.lblTaxCode, DG.Resources.Ops.dgLocTrim);
				this.lblModel.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Model", this.lblModel, DG.Resources.Ops.dgLocTrim);
				this.lblMake.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Make", this.lblMake, DG.Resources.Ops.dgLocTrim);
				this.lblLocation.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Location", this.lblLocation, DG.Resources.Ops.dgLocTrim);
                this.lblLocationRemarks.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "LocationRemarks", this.lblLocation, DG.Resources.Ops.dgLocTrim);
				this.lblBaseDistributionCode.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "BaseDistCode", this.lblBaseDistributionCode, DG.Resources.Ops.dgLocTrim);
                this.lblDivision.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Division", this.lblDivision, DG.Resources.Ops.dgLocTrim);
                this.lblBranch.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Branch", this.lblBranch, DG.Resources.Ops.dgLocTrim);
                this.lblBillStartDate.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "StartBaseBillDate", this.lblStartDate, DG.Resources.Ops.dgLocTrim);
                this.lblIPAddress.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "IPAddress", this.lblIPAddress, DG.Resources.Ops.dgLocTrim);
                this.lblMACAddress.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "MACAddress", this.lblMACAddress, DG.Resources.Ops.dgLocTrim);
                this.lblQuote.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "DQMQuote", this.lblQuote, DG.Resources.Ops.dgLocTrim | DG.Resources.Ops.dgLocLabel);
                this.lblSONumber.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "SalesOrder", this.lblSONumber, DG.Resources.Ops.dgLocTrim | DG.Resources.Ops.dgLocLabel);
                this.lblInvoice.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "Invoice", this.lblInvoice, DG.Resources.Ops.dgLocTrim | DG.Resources.Ops.dgLocLabel);
                this.grpSource.Text = DG.Resources.Strings.StringGet(ME_NAME, "SourceTransactions");

                this.chkCreateOnSave.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "CreateEquipmentOnSave", this.chkCreateOnSave);
                this.lblEquipmentSource.Text = DG.Resources.Strings.ControlStringGet(ME_NAME, "EquipmentSource", this.lblEquipmentSource);
               
				this.imgItem.Image = DG.Resources.Images.ImageGet(ME_NAME, "cmdExclamationYellow.Image");
				// The item, location, make and model indicators all share the single image loaded
				// for imgItem.
				this.imgLocation.Image = this.imgItem.Image;
				this.imgMake.Image = this.imgItem.Image;
				this.imgModel.Image = this.imgItem.Image;
                this._Image_2.Image = DG.Resources.Images.ImageGet(ME_NAME, "Image2.Image");
                this.imgNetworkMsg.Image = DG.Resources.Images.ImageGet(ME_NAME, "imgWarning.Image");
            }
            finally
			{
				DG.Resources.Global.LocalizeCommit(this);
			}
		}

		#endregion

		private void cboEquipmentSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			// While _bLoading is set, the loading code controls when SetControls runs, so the
			// handler does nothing.
			if (!_bLoading) SetControls();
		}

		private void eBaseRate_ValueChange(object sender, EventArgs e)
		{
			try
			{
				// Both the loading flag and a null detail suppress the message update.
				if (!_bLoading && _oQContractDetail != null)
				{
					UpdateBaseRateMsg();
				}
			}
			catch (Exception ex)
			{
				DG.Utils.ErrMod.DisplayError(ex);
			}
		}

		

		private void UpdateBaseRateMsg()
		{
            // The label is cleared first, so it stays empty when the contract has no base billing
            // cycle.
            this.lblBaseRateMsg.Text = "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
			DG.DB.currency proratedBaseAmt = 0;


            if (_oQContract.BaseBillingCycle != null)
            {
                sb.Append(DG.Resources.Strings.StringGet(ME_NAME, "Cycle", DG.Resources.Ops.dgLocTrim | DG.Resources.Ops.dgLocLabel) + " " + _oQContract.BaseBillingCycle.Description + "\n");

                // When the contract sums individual rates, the entered base rate is prorated over
                // one cycle starting at BaseStartBillingDate. The result replaces the
                // [@BaseAmount] placeholder, formatted to two decimals.
                if (_oQContract.SumIndividualBaseRates)
                {
                    sb.Append(DG.Resources.Strings.StringGet(ME_NAME, "Base", DG.Resources.Ops.dgLocTrim | DG.Resources.Ops.dgLocLabel) + " [@BaseAmount]");
                    proratedBaseAmt = DG.EA.BL.CoConnection.Instance.SC.CalcBaseProratedAmount(this._oQContract.BaseStartBillingDate, this._oQContract.BaseBillingCycle.AddCycle(this._oQContract.BaseStartBillingDate), this._oQContract.BaseStartBillingDate, this._oQContract.BaseBillingCycle.AddCycle(this._oQContract.BaseStartBillingDate), this._oQContract.BaseStartBillingDate, this._oQContract.BaseBillingCycle.Months, this._oQContract.BaseBillingCycle.Days, this._oQContract.BaseRatePeriod, this._oQContract.BaseRatePeriodType, eBaseRate.NumericValue);
                    sb.Replace("[@BaseAmount]", DG.DB.currency.Format(proratedBaseAmt, 2));
                }
                else
                {
                    sb.Append(DG.Resources.Strings.StringGet(ME_NAME, "ContractBaseRateIsUsed"));
                }
            }

            this.lblBaseRateMsg.Text += sb.ToString();
		}


		private void DTStartDate_ValueChanged(object sender, System.EventArgs e)
		{
			try 
			{
				// The bill start date follows the start date. An unchecked start date passes
				// DateNull.
				DTBillStartDate.SetDatePickerValue(DTStartDate.Checked ? DTStartDate.Value : DG.DB.Utils.Basic.DateNull, DTStartDate.Value);
			}
			catch (Exception ex) 
			{
				DG.Utils.ErrMod.DisplayError(ex);
			}
		}

		private void DTBillStartDate_ValueChanged(object sender, System.EventArgs e)
		{
			try 
			{
				// Only the checked state is mirrored back, and only when it differs. This avoids
				// re-assigning a value that already matches.
				if (DTBillStartDate.Checked != DTStartDate.Checked) DTStartDate.Checked = DTBillStartDate.Checked;
			}
			catch (Exception ex) 
			{
				DG.Utils.ErrMod.DisplayError(ex);
			}
		}

		private void ShowBranch()
		{
			bool bShowBranching = false;
			// _BranchShown limits this setup to its first call. When branching is hidden and no
			// branch is set (negative ID), the default branch is assigned so that a branch still
			// exists.
			if (_BranchShown == false)
			{
				_BranchShown = true;
				bShowBranching = DG.EA.BL.CoDBUtilities.cocn.GL.Branches.ShowBranching;
				lkupBranch.ID = (lkupBranch.ID < 0 && bShowBranching == false ? DG.EA.BL.CoDBUtilities.cocn.GL.Branches.DefaultBranchID : lkupBranch.ID);
				lkupBranch.Visible = bShowBranching;
				this.lblBranch.Visible = bShowBranching;
			}
		}

		private void ShowDivision()
		{
			bool bShowDivision = false;
			// This follows the same once-only pattern as ShowBranch. When divisions are hidden, it
			// falls back to the main division.
			if (_DivisionShown == false)
			{
				_DivisionShown = true;
				bShowDivision = DG.EA.BL.CoDBUtilities.cocn.GL.Divisions.ShowDivisions;
				lkupDivision.ID = (lkupDivision.ID < 0 && bShowDivision == false ? DG.EA.BL.CoDBUtilities.cocn.GL.Divisions.MainDivisionID : lkupDivision.ID);
				lkupDivision.Visible = bShowDivision;
				this.lblDivision.Visible = bShowDivision;
			}
		}

		#region "Network Settings Validator"

		private void txtIPAddress_Leave(object sender, EventArgs e)
		{
			CheckNetworkSettingsAddressFormats();
		}

		private void txtMACAddress_Leave(object sender, EventArgs e)
		{
			CheckNetworkSettingsAddressFormats();
		}

		/// <summary>
		/// Called on leaving either address box; updates the shared network message and panel.
		/// </summary>
		private void CheckNetworkSettingsAddressFormats()
		{
			string ipText = txtIPAddress.Text.Trim();
			System.Net.IPAddress ipAdd = null;
			// A colon in the text selects the IPv6 wording of the IP message.
			bool ipVType = ipText.Contains(":");
			try
			{
				// Text of seven characters or fewer is never parsed, so ipAdd stays null. A parse
				// failure is swallowed in the inner catch, which also leaves ipAdd null.
				if (ipText.Length > 7)
				{
					try
					{
						ipAdd = System.Net.IPAddress.Parse(ipText);
					}
					catch (Exception)
					{
					} // catch
				}
			}
			catch (System.ArgumentNullException exNull)
			{
				DG.Utils.ErrMod.DisplayError(exNull);
			}

			catch (System.FormatException exFormat)
			{
				DG.Utils.ErrMod.DisplayError(exFormat);
			}

			catch (Exception exSystem)
			{
				DG.Utils.ErrMod.DisplayError(exSystem);
			}


			string macText = txtMACAddress.Text.Trim();
			string macModifiedText = "";

			// The first pattern matches six hex pairs separated by colons or hyphens, for example
			// "00:1A:2B:3C:4D:5E" (17 characters). The second pattern matches three groups of
			// four, for example "001A-2B3C-4D5E" (14 characters).
			System.Text.RegularExpressions.Regex remac52 = new System.Text.RegularExpressions.Regex(@"^([0-9a-fA-F][0-9a-fA-F][:-]){5}([0-9a-fA-F][0-9a-fA-F])$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			macModifiedText = remac52.Match(macText).Groups[0].Value;
			// The flag ends up true only for non-empty text that matches neither pattern. Empty or
			// matching text leaves it false.
			bool macAddressValid = false;

			if (macText.Length == 0)
			{
				macAddressValid = false;
			}
			else
			{
				if (macModifiedText.Length == 17) // 12 hex digits + 5 separators
				{
					macAddressValid = false;
				}
				else
				{
					System.Text.RegularExpressions.Regex remac42 = new System.Text.RegularExpressions.Regex(@"^([0-9a-fA-F][0-9a-fA-F][0-9a-fA-F][0-9a-fA-F][:-]){2}([0-9a-fA-F][0-9a-fA-F][0-9a-fA-F][0-9a-fA-F])$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					macModifiedText = remac42.Match(macText).Groups[0].Value;
					if (macModifiedText.Length == 14) // 12 hex digits + 2 separators
					{
						macAddressValid = false;
					}
					else
					{
						macAddressValid = true;
					}
				}
			}

			string returnErrorText = "";


			// Message choice, traced case by case. An unparsed non-empty IP with the flag true
			// gives the combined message. An unparsed IP with the flag false gives the IP message.
			// The flag true with the IP parsed or empty gives the MAC message. Every other case
			// gives an empty message.
			if ((ipAdd == null & ipText.Length > 0) & macAddressValid)
			{
				returnErrorText = DG.Resources.Strings.StringGet(ME_NAME, "NetworkMsgBoth");
			}
			else if ((ipAdd == null & ipText.Length > 0) & macAddressValid == false)
			{
				if (ipVType)
				{
				    returnErrorText = DG.Resources.Strings.StringGet(ME_NAME, "NetworkMsgIPAddressV6");
				}
				else
				{
				    returnErrorText = DG.Resources.Strings.StringGet(ME_NAME, "NetworkMsgIPAddress");
				}
			}
			else if ((ipAdd != null & ipText.Length > 0) & macAddressValid == true)
			{
				returnErrorText = DG.Resources.Strings.StringGet(ME_NAME, "NetworkMsgMACAddress");
			}
			else if ((ipAdd == null & ipText.Length == 0) & macAddressValid == true)
			{
				returnErrorText = DG.Resources.Strings.StringGet(ME_NAME, "NetworkMsgMACAddress");
			}

			this.lblNetworkValidationMsg.Text = returnErrorText;
			// The panel shows when a non-empty IP failed to parse or the MAC flag is true.
			// Otherwise it is hidden.
			this.pnlNetworkValidationMsg.Visible = ((ipAdd == null & ipText.Length > 0) | macAddressValid == true);

		}

        #endregion
	}
}
