/*
 * Edits the power provider settings held in an entity's DeviceBlock, as one configuration page
 * inside a parent form. LoadDataFromEntity finds the DeviceBlock and SystemBlock, turns stored
 * millisecond delays into seconds in the text boxes, and picks the provider and override radios.
 * The radio and checkbox CheckedChanged handlers enable or disable the delay boxes and reset the
 * override delay. TextChanged handlers show error icons while the user types, and Validating
 * handlers keep focus in a box until its text passes. SaveDataToEntity writes the chosen values
 * back in milliseconds and copies platform data from the SystemBlock, so it needs a successful
 * LoadDataFromEntity first.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using AMT_SW_GUI;
using Mono.Addins;
using log4net;

using ConfigGuiPluginInterface;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using Utils;
using Utils.Exceptions;
using PetsPowerDataStructure;
using PowerDataStructure;

namespace DeviceBlockUI
{
    /// <summary>
    /// Settings page for the device's power provider. Delays are edited in seconds and stored in
    /// the DeviceBlock in milliseconds.
    /// </summary>
    [Extension]
    public class ApsPage : UserControl, IConfigControl
    {
        /// <summary>
        /// Used as the fallback and display default in milliseconds. 10001 / 1000 shows as "10.001"
        /// in the override box, while the unselected default stores 10000.
        /// </summary>
        private readonly int _pboDefaultDelay = 10001;
        /// <summary>
        /// Shown in lbl_PBODefault next to the default radio. It is set independently of
        /// _pboDefaultDelay.
        /// </summary>
        private readonly int _pboDelayinSec = 10;
        /// <summary>
        /// Both catch blocks report exceptions here through ReportToDebugLog instead of letting
        /// them reach the parent form.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(ApsPage));
        /// <summary>
        /// Set by LoadDataFromEntity and kept for the life of the page.
        /// </summary>
        GenericEntity _entity;
        /// <summary>
        /// Set only when the entity holds a DeviceBlock; SaveDataToEntity reads and writes all of
        /// its values through this reference.
        /// </summary>
        DeviceBlock _block;
        /// <summary>
        /// Can be null, because the "as" cast in LoadDataFromEntity is not checked;
        /// SaveDataToEntity reads it for the platform type and version.
        /// </summary>
        SystemBlock _systemBlock;


        /// <summary>
        /// Overwritten from the block on every load and compared with the constant below to choose
        /// the override radio.
        /// </summary>
        int APS_UnconditionalPowerHoldTime = 10000;
        /// <summary>
        /// Stored whenever the default override radio is selected at save; any other stored value
        /// loads as a custom delay.
        /// </summary>
        const int PBO_DEFAULT_UPWRD_BUTTON_HOLD_TIME = 10000;

        //reference to the parent form, will be used
        //to call the save button event
        Form _parentForm;

        public ApsPage()
        {
            // InitializeComponent sets each radio's Checked before it attaches that radio's
            // CheckedChanged handler, so construction raises no handlers.
            InitializeComponent();
        }

        public void AllowEditing(bool allowEditing)
        {
            // Disabling the page also disables every child control, so the user can neither edit
            // nor trigger validation.
            Enabled = allowEditing;
        }

        /// <summary>
        /// Validates all data before saving it to the model.
        /// </summary>
        public bool ValidateFormat(ref string msg)
        {
            // The message is cleared first, so a caller never sees text left over from an earlier
            // call.
            msg = string.Empty;
            bool ret = true;

            // Only the provider choice is checked here. The delay boxes are checked by their own
            // Validating and TextChanged handlers.
            if (rb_APS3.Checked == false && rb_manual.Checked == false && rb_ttk2.Checked == false)
            {
                msg = "You must Choose APS"; //update with the error
                GeneralValidateError(rtb_info, msg);
                return false;
            }
            
                // A provider is chosen, so any earlier "choose APS" error on the info box is
                // removed.
                CancelErrorProvider(rtb_info);
          

            return ret;
        }

        public bool TestEnvironment()
        {
            return true;
        }

        /// <summary>
        /// Return a title of the page that will be displayed under the title
        /// Note: it's important to keep the title as short as possible.
        /// </summary>
        public string GetPageTitle()
        {
            return "PETS Power Provider";
        }

        /// <summary>
        /// This function initializes the UI by the data provided in the entity.
        /// </summary>
        public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
        {
            // A null entity returns false before any field is set.
            if (entity == null)
                return false;

            // Stored before the try block, because the APS2 branch below calls SaveClick on it.
            _parentForm = parentForm;

            _entity = entity;
            // The "as" cast yields null when the block is missing or is not a DeviceBlock, and the
            // page then reports a failed load.
            _block = _entity.Blocks.GetBlock(typeof(DeviceBlock)) as DeviceBlock;
            if (_block == null)
                return false;

            // Not checked for null here; only SaveDataToEntity needs it.
            _systemBlock = _entity.Blocks.GetBlock(typeof(SystemBlock)) as SystemBlock;

            try
            {
                // Setting this before the other radios matters, because each radio change can run
                // provider handlers that rewrite delays and tracing; the text boxes and checkbox
                // are assigned afterwards so stored values win.
                rb_manual.Checked = _block.Aps.ProviderType == PowerProviderType.Manual;

                if (_block.Aps.ProviderType == PowerProviderType.APS2)
                {
                    // The user is told first, then the model is changed and saved at once, so the
                    // stored provider is APS3 before the radios read it.
                    MessageManager.ShowErrorMessage("PETS is going to convert APS2 to APS3, because APS2 is not supported any more.",
                        "Illegal Data");
                    _block.Aps.ProviderType = PowerProviderType.APS3;
                    ((dynamic)_parentForm).SaveClick();
                }

                // Checking a radio here raises its CheckedChanged handler only when the value
                // actually changes. The designer starts rb_APS3 checked.
                rb_APS3.Checked = (_block.Aps.ProviderType == PowerProviderType.APS3);
                // At most one of the three provider radios ends up checked, because each
                // comparison tests a different provider type.
                rb_ttk2.Checked = _block.Aps.ProviderType == PowerProviderType.TTK2Device;

                // Milliseconds to seconds. For example, 2500 becomes "2.5". Convert.ToString uses
                // the current culture, the same culture double.Parse uses on save, so the text
                // round-trips.
                tb_CmosDelayAfterFirstG3.Text = Convert.ToString((double)_block.Aps.ApsConfiguration.ClearCmosDelayAfterFirstG3/1000);
                tb_pwbtndelay.Text = Convert.ToString((double)_block.Aps.ApsConfiguration.ShortPowerHoldTime / 1000);
                tb_rstDelay.Text = Convert.ToString((double)_block.Aps.ApsConfiguration.ShortResetHoldTime / 1000);
                tb_CmosDelaySecondG3.Text = Convert.ToString((double)_block.Aps.ApsConfiguration.ClearCmosDelayAfterSecondG3 / 1000);
                // If the parent form has no public SaveClick method, or is null, the dynamic call
                // above throws and the rest of loading is skipped.
                APS_UnconditionalPowerHoldTime = _block.Aps.ApsConfiguration.UnconditionalPowerHoldTime;
                // Manual mode always shows the default radio, whatever is stored. For example,
                // 15000 in APS3 mode checks the custom radio with "15", and a stored 10001 also
                // loads as custom and shows "10.001".
                if (APS_UnconditionalPowerHoldTime != PBO_DEFAULT_UPWRD_BUTTON_HOLD_TIME && !(rb_manual.Checked))
                {
                    // Checking this radio runs rbPBODelay_CheckedChanged, which sets the text to
                    // the default, so the stored value must be written after it.
                    rb_PBODelay.Checked = true;
                    tb_pwbtnoverrideDelay.Enabled = true;
                    tb_pwbtnoverrideDelay.Text = Convert.ToString((double)APS_UnconditionalPowerHoldTime / 1000);
                }
                else
                {
                    // CancelErrorProvider clears any error icon that the override box's
                    // TextChanged handler may have set.
                    rb_DefaultDelay.Checked = true;
                    tb_pwbtnoverrideDelay.Enabled = false;
                    CancelErrorProvider(tb_pwbtnoverrideDelay);
                    tb_pwbtnoverrideDelay.Text = Convert.ToString((double)_pboDefaultDelay / 1000);
                }

                // For example, a stored 500 shows as "0.5".
                txtRefreshRate.Text = Convert.ToString((double)(_block.Aps.APSRefreshFrequencyInMilliSeconds) / 1000);
                chkEnable.Checked = _block.Aps.APSRefreshEnabled;
                // Set directly because chkEnable_CheckedChanged runs only when the checkbox value
                // changes.
                txtRefreshRate.Enabled = chkEnable.Checked;
                

            }
            catch (Exception ex)
            {
                // Controls filled before the exception keep their new values, and the rest keep
                // what they had.
                ex.ReportToDebugLog(_debugLog);
            }

            // Returns true even when loading threw, as long as the entity and DeviceBlock exist.
            return true;
        }

        /// <summary>
        /// Save the current settingup in the Entitiy, this function should be called after
        /// the validation passed OK.
        /// </summary>
        public bool SaveDataToEntity()
        {
            try
            {
                // Manual is the fallback when neither automatic provider is checked.
                PowerProviderType providerType = PowerProviderType.Manual;
                // The designer puts all three provider radios in the page's own control
                // collection, so at most one is checked here.
                if (rb_APS3.Checked)
                {
                    providerType = PowerProviderType.APS3;
                }
                else if (rb_ttk2.Checked)
                {
                    providerType = PowerProviderType.TTK2Device;
                }

                // The provider is written to the block before anything that can throw.
                _block.Aps.ProviderType = providerType;

                // Copies the system platform onto the APS configuration; the other platform types
                // (Desktop, Mobile, ME, ...) are copied as they are. A missing SystemBlock throws,
                // and save ends in the catch and returns false.
                switch (_systemBlock.PlatformData.PlatformType)
                {
                    // Each named case assigns the same value the default branch would.
                    case PlatformType.MT: _block.Aps.ApsConfiguration.PlatformType = PlatformType.MT; break;
                    case PlatformType.IMT: _block.Aps.ApsConfiguration.PlatformType = PlatformType.IMT; break;
                    case PlatformType.IOT: _block.Aps.ApsConfiguration.PlatformType = PlatformType.IOT; break;
                    case PlatformType.VLV: _block.Aps.ApsConfiguration.PlatformType = PlatformType.VLV; break;
                    case PlatformType.BXT: _block.Aps.ApsConfiguration.PlatformType = PlatformType.BXT; break;
                    case PlatformType.NA: _block.Aps.ApsConfiguration.PlatformType = PlatformType.NA; break;
                    default: _block.Aps.ApsConfiguration.PlatformType = _systemBlock.PlatformData.PlatformType; break;
                }

                // Seconds to milliseconds. For example, "2.5" becomes 2500. Text that does not
                // parse, or that exceeds the Int32 range after scaling, throws and makes save
                // return false. Fields are written one by one, so values assigned before the
                // failure stay changed in the block.
                _block.Aps.APSRefreshFrequencyInMilliSeconds = Convert.ToInt32(double.Parse(txtRefreshRate.Text) * 1000);
                // Stored even when manual mode disabled the checkbox, so manual saves tracing as
                // off.
                _block.Aps.APSRefreshEnabled = chkEnable.Checked;
                _block.Aps.ApsConfiguration.ClearCmosDelayAfterFirstG3 = Convert.ToInt32(double.Parse(tb_CmosDelayAfterFirstG3.Text) * 1000);
                _block.Aps.ApsConfiguration.ClearCmosDelayAfterSecondG3 = Convert.ToInt32(double.Parse(tb_CmosDelaySecondG3.Text) * 1000);
                _block.Aps.ApsConfiguration.ShortPowerHoldTime = Convert.ToInt32(double.Parse(tb_pwbtndelay.Text) * 1000);
                _block.Aps.ApsConfiguration.ShortResetHoldTime = Convert.ToInt32(double.Parse(tb_rstDelay.Text) * 1000);
             
                // The custom delay is checked again here, because leaving the override box is not
                // blocked by any Validating handler.
                if (rb_PBODelay.Checked )
                {
                    if (Validator.ValidateApsPBODelay(tb_pwbtnoverrideDelay.Text, 360000, 7000))
                    {
                        _block.Aps.ApsConfiguration.UnconditionalPowerHoldTime = Convert.ToInt32(double.Parse(tb_pwbtnoverrideDelay.Text) * 1000);
                    }
                    else
                    {
                        // Invalid text falls back to 10001, not the 10000 default, so the next
                        // load shows the custom radio with "10.001".
                        _block.Aps.ApsConfiguration.UnconditionalPowerHoldTime = _pboDefaultDelay;
                    }
                    // Keeps the field that load compares in step with the saved custom delay.
                    APS_UnconditionalPowerHoldTime = _block.Aps.ApsConfiguration.UnconditionalPowerHoldTime;
                }
                else
                {
                    // The default radio stores exactly 10000, which load recognises as the
                    // default.
                    _block.Aps.ApsConfiguration.UnconditionalPowerHoldTime = PBO_DEFAULT_UPWRD_BUTTON_HOLD_TIME;
                }
                // ConfigurationManager returns null when this key is absent from the application
                // config.
                _block.Aps.ApsConfiguration.PlatformMappingTableDirectoryPath = ConfigurationManager.AppSettings["ApsSignalMappingDirecotry"];
                // PlatformVersion comes from the system block's Platform value, beside the
                // PlatformType copied above.
                _block.Aps.ApsConfiguration.PlatformVersion = _systemBlock.PlatformData.Platform;
                return true;
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
                return false;
            }
        }

        /// <summary>
        /// Return true if Pre Requisite are OK
        /// </summary>
        public bool PreRequisite()
        {
            return true;
        }




        //****************************
        // GUI Event Handlers  
        //****************************

        #region GUI Events

        #region Helper Method
        private void GeneralValidateError(Control control,  string msg)
        {
            // Clears the info icon first so that only the error icon shows on the control.
            infoProvider.SetError(control, "");
            // An empty string removes the icon; a non-empty message shows the error icon with that
            // message as its tooltip.
            errorProvider1.SetError(control, msg);
        }

        private void CancelErrorProvider(Control control)
        {
            // Only errorProvider1 is cleared; an info icon on the control is left as it is.
            errorProvider1.SetError(control, "");
        }
        #endregion

        private void rbManual_CheckedChanged(object sender, EventArgs e)
        {
            // Manual mode disables every delay and resets the override to its default. Unchecking
            // tracing also disables the rate box through chkEnable_CheckedChanged, and save then
            // stores APSRefreshEnabled as false.
            rtb_info.Text = "Note that power packages are not designed to be run in this mode";
            // This handler does not read rb_manual.Checked, so it also runs when manual is
            // unchecked; the state left depends on the provider handler that runs last.
            tb_CmosDelayAfterFirstG3.Enabled = false;
            tb_CmosDelaySecondG3.Enabled = false;
            tb_rstDelay.Enabled = false;
            tb_pwbtndelay.Enabled = false;

            grpPBO.Enabled = false;
            // Resets the override choice to the default before the group is disabled.
            SetDefaults();

            pnlRefreshRate.Enabled = false;
            chkEnable.Checked = false;
        }
        /// <summary>
        /// Called from both provider handlers, so switching provider discards any custom override
        /// delay.
        /// </summary>
        private void SetDefaults()
        {
            // rb_DefaultDelay and rb_PBODelay share grpPBO, so this unchecks the custom radio and
            // its handler disables the override box.
            rb_DefaultDelay.Checked = true;
            // Written here as well, because rbPBODelay_CheckedChanged runs only when the custom
            // radio was checked before.
            tb_pwbtnoverrideDelay.Text = Convert.ToString((double)_pboDefaultDelay / 1000);
            CancelErrorProvider(tb_pwbtnoverrideDelay);
        }


        private void rbAps3_CheckedChanged(object sender, EventArgs e)
        {
            // Runs for checks and unchecks alike; see AutomaticPowerProviderChecked.
            AutomaticPowerProviderChecked();
        }

        private void rb_ttk2_CheckedChanged(object sender, System.EventArgs e)
        {
            AutomaticPowerProviderChecked();
        }

        /// <summary>
        /// Shared by the APS3 and TTK2 radios. CheckedChanged fires on uncheck as well as check, so
        /// this runs on either change of either button.
        /// </summary>
        private void AutomaticPowerProviderChecked()
        {
            // This text replaces the manual-mode warning in the same info box.
            rtb_info.Text = "Uses USB port connection";
            tb_CmosDelayAfterFirstG3.Enabled = true;
            tb_CmosDelaySecondG3.Enabled = true;
            tb_rstDelay.Enabled = true;
            tb_pwbtndelay.Enabled = true;

            // Re-enables the override group that manual mode disabled; SetDefaults then selects
            // the default radio.
            grpPBO.Enabled = true;
            SetDefaults();

            pnlRefreshRate.Enabled = true;
            // Turns tracing on by default whenever an automatic provider handler runs.
            chkEnable.Checked = true;
            // Set directly, because chkEnable_CheckedChanged does not run when the checkbox was
            // already checked.
            txtRefreshRate.Enabled = true;
        }

        private void tb_CmosDelayAfterFirstG3_Validating(object sender, CancelEventArgs e)
        {
            // The overload without a message only decides; the TextChanged handler shows the
            // reason.
            if (!Validator.ValidateApsCmosDelay(tb_CmosDelayAfterFirstG3.Text, 360000))
            {
                // Cancelling keeps focus in the box until the text passes. Selecting all of it
                // lets the user retype directly.
                e.Cancel = true;
                tb_CmosDelayAfterFirstG3.Select(0, tb_CmosDelayAfterFirstG3.Text.Length);
            }
        }

        private void tb_CmosDelaySecondG3_Validating(object sender, CancelEventArgs e)
        {
            if (!Validator.ValidateApsCmosDelay(tb_CmosDelaySecondG3.Text, 360000))
            {
                e.Cancel = true;
                // Same focus-keeping rule as the first CMOS box.
                tb_CmosDelaySecondG3.Select(0, tb_CmosDelaySecondG3.Text.Length);
            }
        }

        /// <summary>
        /// Shows the validator's message live while typing. The Validating handler is what actually
        /// blocks leaving the box.
        /// </summary>
        private void tb_DelayAfterFisrt_TextChanged(object sender, EventArgs e)
        {
            string msg = "";
            // TextChanged also fires when code sets Text, so values assigned during load are
            // checked and flagged as well.
            if (!Validator.ValidateApsCmosDelay(tb_CmosDelayAfterFirstG3.Text, 360000, ref msg))
            {
                GeneralValidateError(tb_CmosDelayAfterFirstG3, msg);
            }
            else
            {
                CancelErrorProvider(tb_CmosDelayAfterFirstG3);
            }
        }
        private void tb_DelayAfterSecond_TextChanged(object sender, EventArgs e)
        {
            string msg = string.Empty;
            if (!Validator.ValidateApsCmosDelay(tb_CmosDelaySecondG3.Text, 360000, ref msg))
            {
                GeneralValidateError(tb_CmosDelaySecondG3, msg);
            }
            else
            {
                CancelErrorProvider(tb_CmosDelaySecondG3);
            }
        }

        /// <summary>
        /// The reset and power-button delays reuse the CMOS delay check with the same 360000 limit.
        /// </summary>
        private void tb_rstDelay_TextChanged(object sender, EventArgs e)
        {
            string msg = string.Empty;
            if (!Validator.ValidateApsCmosDelay(tb_rstDelay.Text, 360000, ref msg))
            {
                GeneralValidateError(tb_rstDelay, msg);
            }
            else
            {
                CancelErrorProvider(tb_rstDelay);
            }

        }

        private void tb_pwbtndelay_TextChanged(object sender, EventArgs e)
        {
            string msg = string.Empty;
            if (!Validator.ValidateApsCmosDelay(tb_pwbtndelay.Text, 360000, ref msg))
            {
                GeneralValidateError(tb_pwbtndelay, msg);
            }
            else
            {
                CancelErrorProvider(tb_pwbtndelay);
            }
        }

        private void tb_rstDelay_Validating(object sender, CancelEventArgs e)
        {
            if (!Validator.ValidateApsCmosDelay(tb_rstDelay.Text, 360000))
            {
                e.Cancel = true;
                // Keeps focus in the reset box and selects its text until it passes the check.
                tb_rstDelay.Select(0, tb_rstDelay.Text.Length);
            }
        }

        private void tb_pwbtndelay_Validating(object sender, CancelEventArgs e)
        {
            if (!Validator.ValidateApsCmosDelay(tb_pwbtndelay.Text, 360000))
            {
                e.Cancel = true;
                // Keeps focus in the power-button box and selects its text until it passes the
                // check.
                tb_pwbtndelay.Select(0, tb_pwbtndelay.Text.Length);
            }
        }

        private void rbPBODelay_CheckedChanged(object sender, EventArgs e)
        {
            // Both branches reset the text to the default. A custom delay therefore starts from
            // "10.001", and leaving custom mode drops the typed value.
            if (rb_PBODelay.Checked)
            {
                // The box is editable only while the custom radio is checked.
                tb_pwbtnoverrideDelay.Enabled = true;
                tb_pwbtnoverrideDelay.Text =Convert.ToString((double)_pboDefaultDelay / 1000);
            }
            else
            {
                tb_pwbtnoverrideDelay.Enabled = false;
                tb_pwbtnoverrideDelay.Text = Convert.ToString((double)_pboDefaultDelay / 1000);
                // Clears any error left from custom text, because the box is now disabled and
                // shows the default.
                CancelErrorProvider(tb_pwbtnoverrideDelay);
            }
        }
        /// <summary>
        /// Uses the same limits that SaveDataToEntity applies before storing a custom delay.
        /// </summary>
        private void tb_pwbtnoverrideDelay_TextChanged(object sender, EventArgs e)
        {
            string msg = string.Empty;
            // An error here only shows an icon; save repeats this check and stores 10001 when it
            // fails.
            if (!Validator.ValidateApsPBODelay(tb_pwbtnoverrideDelay.Text, 360000, 7000, ref msg))
            {
                GeneralValidateError(tb_pwbtnoverrideDelay, msg);
            }
            else
            {
                CancelErrorProvider(tb_pwbtnoverrideDelay);
            }
        }

        private void tb_pwbtnoverrideDelay_Validating(object sender, CancelEventArgs e)
        {

        }

        #endregion


        /// <summary>
        /// The minimum in the message is APSInfoLogger.LowestRefreshFrequency converted from
        /// milliseconds to seconds.
        /// </summary>
        private void txtRefreshRate_Validating(object sender, CancelEventArgs e)
        {
            // This is the only check on the refresh rate before save parses it.
            if (!Validator.ValidateAPSRefreshrate(txtRefreshRate.Text))
            {
                GeneralValidateError(txtRefreshRate, "Invalid Value . Value should be a valid number and greater than or equals " + (APSInfoLogger.LowestRefreshFrequency / 1000d));
                // Cancelling keeps focus in the box until the rate passes.
                e.Cancel = true;
            }
            else
            {
                CancelErrorProvider(txtRefreshRate);
                // Set explicitly so that a valid rate always lets focus leave, whatever value the
                // event arrived with.
                e.Cancel = false;
            }
        }

        /// <summary>
        /// This event handler is to determine refresh panel should eneable or disable
        /// </summary>
        private void chkEnable_CheckedChanged(object sender, EventArgs e)
        {
            // The rate box is editable only while tracing is enabled. Loading and both provider
            // handlers rely on this handler when they set the checkbox.
            txtRefreshRate.Enabled = chkEnable.Checked;
        }

        private void chkEnable_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// components owns both error providers and the info rich text box.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Child controls are disposed by the base Control.Dispose call below, which runs
                // in every case.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Builds the control tree and attaches handlers after each radio's initial Checked.
        /// lbl_PBODefault gets its text from _pboDelayinSec, and only the four fixed delay boxes
        /// have MaxLength 8; the override and refresh boxes have no length limit.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApsPage));
            this.rb_APS3 = new System.Windows.Forms.RadioButton();
            this.rb_manual = new System.Windows.Forms.RadioButton();
            this.rtb_info = new AMT_SW_GUI.AMT_RichTextbox(this.components);
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.infoProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.I_resetDelay = new System.Windows.Forms.Label();
            this.I_PowerButtonDelay = new System.Windows.Forms.Label();
            this.I_PwrBtnOvrdeDelay = new System.Windows.Forms.Label();
            this.I_ClearCmosDelayFirstG3 = new System.Windows.Forms.Label();
            this.I_ClearCmosDelaySecondG3 = new System.Windows.Forms.Label();
            this.tb_rstDelay = new System.Windows.Forms.TextBox();
            this.tb_pwbtndelay = new System.Windows.Forms.TextBox();
            this.tb_pwbtnoverrideDelay = new System.Windows.Forms.TextBox();
            this.tb_CmosDelayAfterFirstG3 = new System.Windows.Forms.TextBox();
            this.tb_CmosDelaySecondG3 = new System.Windows.Forms.TextBox();
            this.lblAPSDelays = new System.Windows.Forms.Label();
            this.lblDelyaUnitClearCmosBefore = new System.Windows.Forms.Label();
            this.lblDelyaUnitClearCmosAfter = new System.Windows.Forms.Label();
            this.lblDelyaUnitPower = new System.Windows.Forms.Label();
            this.lblDelyaUnitPowerOverride = new System.Windows.Forms.Label();
            this.lblDelyaUnitReset = new System.Windows.Forms.Label();
            this.rb_DefaultDelay = new System.Windows.Forms.RadioButton();
            this.grpPBO = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_PBODefault = new System.Windows.Forms.Label();
            this.rb_PBODelay = new System.Windows.Forms.RadioButton();
            this.txtRefreshRate = new System.Windows.Forms.TextBox();
            this.lblRefreshRate = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlRefreshRate = new System.Windows.Forms.Panel();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.rb_ttk2 = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            this.grpPBO.SuspendLayout();
            this.pnlRefreshRate.SuspendLayout();
            this.SuspendLayout();
            // 
            // rb_APS3
            // 
            this.rb_APS3.AutoSize = true;
            this.rb_APS3.Checked = true;
            this.rb_APS3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.rb_APS3.Location = new System.Drawing.Point(19, 38);
            this.rb_APS3.Name = "rb_APS3";
            this.rb_APS3.Size = new System.Drawing.Size(88, 17);
            this.rb_APS3.TabIndex = 3;
            this.rb_APS3.Text = "Intel® APS 3";
            this.rb_APS3.UseVisualStyleBackColor = true;
            this.rb_APS3.CheckedChanged += new System.EventHandler(this.rbAps3_CheckedChanged);
            // 
            // rb_manual
            // 
            this.rb_manual.AutoSize = true;
            this.rb_manual.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.rb_manual.Location = new System.Drawing.Point(19, 12);
            this.rb_manual.Name = "rb_manual";
            this.rb_manual.Size = new System.Drawing.Size(59, 17);
            this.rb_manual.TabIndex = 1;
            this.rb_manual.Text = "Manual";
            this.rb_manual.UseVisualStyleBackColor = true;
            this.rb_manual.CheckedChanged += new System.EventHandler(this.rbManual_CheckedChanged);
            // 
            // rtb_info
            // 
            this.rtb_info.BackColor = System.Drawing.Color.White;
            this.rtb_info.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtb_info.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtb_info.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.rtb_info.LabelMode = true;
            this.rtb_info.LineSpacing = AMT_SW_GUI.LineSpacingRule.auto;
            this.rtb_info.Location = new System.Drawing.Point(16, 293);
            this.rtb_info.Name = "rtb_info";
            this.rtb_info.ReadOnly = true;
            this.rtb_info.Size = new System.Drawing.Size(345, 22);
            this.rtb_info.TabIndex = 13;
            this.rtb_info.Text = "Uses USB port connection";
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // infoProvider
            // 
            this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider.ContainerControl = this;
            this.infoProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("infoProvider.Icon")));
            // 
            // I_resetDelay
            // 
            this.I_resetDelay.AutoSize = true;
            this.I_resetDelay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.I_resetDelay.Location = new System.Drawing.Point(13, 170);
            this.I_resetDelay.Name = "I_resetDelay";
            this.I_resetDelay.Size = new System.Drawing.Size(94, 13);
            this.I_resetDelay.TabIndex = 13;
            this.I_resetDelay.Text = "Short Reset Delay";
            // 
            // I_PowerButtonDelay
            // 
            this.I_PowerButtonDelay.AutoSize = true;
            this.I_PowerButtonDelay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.I_PowerButtonDelay.Location = new System.Drawing.Point(13, 195);
            this.I_PowerButtonDelay.Name = "I_PowerButtonDelay";
            this.I_PowerButtonDelay.Size = new System.Drawing.Size(131, 13);
            this.I_PowerButtonDelay.TabIndex = 15;
            this.I_PowerButtonDelay.Text = "Short Power Button Delay";
            // 
            // I_PwrBtnOvrdeDelay
            // 
            this.I_PwrBtnOvrdeDelay.AutoSize = true;
            this.I_PwrBtnOvrdeDelay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.I_PwrBtnOvrdeDelay.Location = new System.Drawing.Point(13, 220);
            this.I_PwrBtnOvrdeDelay.Name = "I_PwrBtnOvrdeDelay";
            this.I_PwrBtnOvrdeDelay.Size = new System.Drawing.Size(151, 13);
            this.I_PwrBtnOvrdeDelay.TabIndex = 17;
            this.I_PwrBtnOvrdeDelay.Text = "Power Button Override Delay:";
            // 
            // I_ClearCmosDelayFirstG3
            // 
            this.I_ClearCmosDelayFirstG3.AutoSize = true;
            this.I_ClearCmosDelayFirstG3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.I_ClearCmosDelayFirstG3.Location = new System.Drawing.Point(13, 118);
            this.I_ClearCmosDelayFirstG3.Name = "I_ClearCmosDelayFirstG3";
            this.I_ClearCmosDelayFirstG3.Size = new System.Drawing.Size(159, 13);
            this.I_ClearCmosDelayFirstG3.TabIndex = 19;
            this.I_ClearCmosDelayFirstG3.Text = "Clear Cmos Delay After First G3";
            // 
            // I_ClearCmosDelaySecondG3
            // 
            this.I_ClearCmosDelaySecondG3.AutoSize = true;
            this.I_ClearCmosDelaySecondG3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.I_ClearCmosDelaySecondG3.Location = new System.Drawing.Point(13, 143);
            this.I_ClearCmosDelaySecondG3.Name = "I_ClearCmosDelaySecondG3";
            this.I_ClearCmosDelaySecondG3.Size = new System.Drawing.Size(173, 13);
            this.I_ClearCmosDelaySecondG3.TabIndex = 21;
            this.I_ClearCmosDelaySecondG3.Text = "Clear Cmos Delay After Second G3";
            // 
            // tb_rstDelay
            // 
            this.tb_rstDelay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_rstDelay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_rstDelay.Location = new System.Drawing.Point(206, 162);
            this.tb_rstDelay.MaxLength = 8;
            this.tb_rstDelay.Name = "tb_rstDelay";
            this.tb_rstDelay.Size = new System.Drawing.Size(81, 21);
            this.tb_rstDelay.TabIndex = 7;
            this.tb_rstDelay.TextChanged += new System.EventHandler(this.tb_rstDelay_TextChanged);
            this.tb_rstDelay.Validating += new System.ComponentModel.CancelEventHandler(this.tb_rstDelay_Validating);
            // 
            // tb_pwbtndelay
            // 
            this.tb_pwbtndelay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_pwbtndelay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_pwbtndelay.Location = new System.Drawing.Point(206, 187);
            this.tb_pwbtndelay.MaxLength = 8;
            this.tb_pwbtndelay.Name = "tb_pwbtndelay";
            this.tb_pwbtndelay.Size = new System.Drawing.Size(81, 21);
            this.tb_pwbtndelay.TabIndex = 8;
            this.tb_pwbtndelay.TextChanged += new System.EventHandler(this.tb_pwbtndelay_TextChanged);
            this.tb_pwbtndelay.Validating += new System.ComponentModel.CancelEventHandler(this.tb_pwbtndelay_Validating);
            // 
            // tb_pwbtnoverrideDelay
            // 
            this.tb_pwbtnoverrideDelay.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_pwbtnoverrideDelay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_pwbtnoverrideDelay.Location = new System.Drawing.Point(206, 27);
            this.tb_pwbtnoverrideDelay.Name = "tb_pwbtnoverrideDelay";
            this.tb_pwbtnoverrideDelay.Size = new System.Drawing.Size(81, 21);
            this.tb_pwbtnoverrideDelay.TabIndex = 9;
            this.tb_pwbtnoverrideDelay.TextChanged += new System.EventHandler(this.tb_pwbtnoverrideDelay_TextChanged);
            // 
            // tb_CmosDelayAfterFirstG3
            // 
            this.tb_CmosDelayAfterFirstG3.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_CmosDelayAfterFirstG3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_CmosDelayAfterFirstG3.Location = new System.Drawing.Point(206, 110);
            this.tb_CmosDelayAfterFirstG3.MaxLength = 8;
            this.tb_CmosDelayAfterFirstG3.Name = "tb_CmosDelayAfterFirstG3";
            this.tb_CmosDelayAfterFirstG3.Size = new System.Drawing.Size(81, 21);
            this.tb_CmosDelayAfterFirstG3.TabIndex = 5;
            this.tb_CmosDelayAfterFirstG3.TextChanged += new System.EventHandler(this.tb_DelayAfterFisrt_TextChanged);
            this.tb_CmosDelayAfterFirstG3.Validating += new System.ComponentModel.CancelEventHandler(this.tb_CmosDelayAfterFirstG3_Validating);
            // 
            // tb_CmosDelaySecondG3
            // 
            this.tb_CmosDelaySecondG3.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_CmosDelaySecondG3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_CmosDelaySecondG3.Location = new System.Drawing.Point(206, 137);
            this.tb_CmosDelaySecondG3.MaxLength = 8;
            this.tb_CmosDelaySecondG3.Name = "tb_CmosDelaySecondG3";
            this.tb_CmosDelaySecondG3.Size = new System.Drawing.Size(81, 21);
            this.tb_CmosDelaySecondG3.TabIndex = 6;
            this.tb_CmosDelaySecondG3.TextChanged += new System.EventHandler(this.tb_DelayAfterSecond_TextChanged);
            this.tb_CmosDelaySecondG3.Validating += new System.ComponentModel.CancelEventHandler(this.tb_CmosDelaySecondG3_Validating);
            // 
            // lblAPSDelays
            // 
            this.lblAPSDelays.AutoSize = true;
            this.lblAPSDelays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblAPSDelays.Location = new System.Drawing.Point(16, 95);
            this.lblAPSDelays.Name = "lblAPSDelays";
            this.lblAPSDelays.Size = new System.Drawing.Size(115, 13);
            this.lblAPSDelays.TabIndex = 23;
            this.lblAPSDelays.Text = "Delays Settings:";
            // 
            // lblDelyaUnitClearCmosBefore
            // 
            this.lblDelyaUnitClearCmosBefore.AutoSize = true;
            this.lblDelyaUnitClearCmosBefore.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.lblDelyaUnitClearCmosBefore.Location = new System.Drawing.Point(299, 113);
            this.lblDelyaUnitClearCmosBefore.Name = "lblDelyaUnitClearCmosBefore";
            this.lblDelyaUnitClearCmosBefore.Size = new System.Drawing.Size(46, 13);
            this.lblDelyaUnitClearCmosBefore.TabIndex = 24;
            this.lblDelyaUnitClearCmosBefore.Text = "seconds";
            // 
            // lblDelyaUnitClearCmosAfter
            // 
            this.lblDelyaUnitClearCmosAfter.AutoSize = true;
            this.lblDelyaUnitClearCmosAfter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.lblDelyaUnitClearCmosAfter.Location = new System.Drawing.Point(299, 140);
            this.lblDelyaUnitClearCmosAfter.Name = "lblDelyaUnitClearCmosAfter";
            this.lblDelyaUnitClearCmosAfter.Size = new System.Drawing.Size(46, 13);
            this.lblDelyaUnitClearCmosAfter.TabIndex = 24;
            this.lblDelyaUnitClearCmosAfter.Text = "seconds";
            // 
            // lblDelyaUnitPower
            // 
            this.lblDelyaUnitPower.AutoSize = true;
            this.lblDelyaUnitPower.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.lblDelyaUnitPower.Location = new System.Drawing.Point(299, 190);
            this.lblDelyaUnitPower.Name = "lblDelyaUnitPower";
            this.lblDelyaUnitPower.Size = new System.Drawing.Size(46, 13);
            this.lblDelyaUnitPower.TabIndex = 24;
            this.lblDelyaUnitPower.Text = "seconds";
            // 
            // lblDelyaUnitPowerOverride
            // 
            this.lblDelyaUnitPowerOverride.AutoSize = true;
            this.lblDelyaUnitPowerOverride.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.lblDelyaUnitPowerOverride.Location = new System.Drawing.Point(299, 30);
            this.lblDelyaUnitPowerOverride.Name = "lblDelyaUnitPowerOverride";
            this.lblDelyaUnitPowerOverride.Size = new System.Drawing.Size(46, 13);
            this.lblDelyaUnitPowerOverride.TabIndex = 24;
            this.lblDelyaUnitPowerOverride.Text = "seconds";
            // 
            // lblDelyaUnitReset
            // 
            this.lblDelyaUnitReset.AutoSize = true;
            this.lblDelyaUnitReset.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.lblDelyaUnitReset.Location = new System.Drawing.Point(299, 165);
            this.lblDelyaUnitReset.Name = "lblDelyaUnitReset";
            this.lblDelyaUnitReset.Size = new System.Drawing.Size(46, 13);
            this.lblDelyaUnitReset.TabIndex = 24;
            this.lblDelyaUnitReset.Text = "seconds";
            // 
            // rb_DefaultDelay
            // 
            this.rb_DefaultDelay.AccessibleDescription = "";
            this.rb_DefaultDelay.AutoSize = true;
            this.rb_DefaultDelay.Checked = true;
            this.rb_DefaultDelay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_DefaultDelay.Location = new System.Drawing.Point(4, 11);
            this.rb_DefaultDelay.Name = "rb_DefaultDelay";
            this.rb_DefaultDelay.Size = new System.Drawing.Size(203, 17);
            this.rb_DefaultDelay.TabIndex = 25;
            this.rb_DefaultDelay.TabStop = true;
            this.rb_DefaultDelay.Text = "Default Power Button Override Delay";
            this.rb_DefaultDelay.UseVisualStyleBackColor = true;
            // 
            // grpPBO
            // 
            this.grpPBO.Controls.Add(this.label1);
            this.grpPBO.Controls.Add(this.lbl_PBODefault);
            this.grpPBO.Controls.Add(this.rb_PBODelay);
            this.grpPBO.Controls.Add(this.rb_DefaultDelay);
            this.grpPBO.Controls.Add(this.lblDelyaUnitPowerOverride);
            this.grpPBO.Controls.Add(this.tb_pwbtnoverrideDelay);
            this.grpPBO.Location = new System.Drawing.Point(0, 233);
            this.grpPBO.Name = "grpPBO";
            this.grpPBO.Size = new System.Drawing.Size(346, 59);
            this.grpPBO.TabIndex = 31;
            this.grpPBO.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label1.Location = new System.Drawing.Point(299, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 28;
            this.label1.Text = "seconds";
            // 
            // lbl_PBODefault
            // 
            this.lbl_PBODefault.AutoSize = true;
            this.lbl_PBODefault.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.lbl_PBODefault.Location = new System.Drawing.Point(203, 11);
            this.lbl_PBODefault.Name = "lbl_PBODefault";
            this.lbl_PBODefault.Size = new System.Drawing.Size(13, 13);
            this.lbl_PBODefault.TabIndex = 27;
            this.lbl_PBODefault.Text = _pboDelayinSec.ToString();
            // 
            // rb_PBODelay
            // 
            this.rb_PBODelay.AccessibleDescription = "";
            this.rb_PBODelay.AutoSize = true;
            this.rb_PBODelay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(86)))), ((int)(((byte)(137)))));
            this.rb_PBODelay.Location = new System.Drawing.Point(4, 31);
            this.rb_PBODelay.Name = "rb_PBODelay";
            this.rb_PBODelay.Size = new System.Drawing.Size(184, 17);
            this.rb_PBODelay.TabIndex = 26;
            this.rb_PBODelay.Text = "Set Power Button Override Delay";
            this.rb_PBODelay.UseVisualStyleBackColor = true;
            this.rb_PBODelay.CheckedChanged += new System.EventHandler(this.rbPBODelay_CheckedChanged);
            // 
            // txtRefreshRate
            // 
            this.txtRefreshRate.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtRefreshRate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.txtRefreshRate.Location = new System.Drawing.Point(130, 21);
            this.txtRefreshRate.Name = "txtRefreshRate";
            this.txtRefreshRate.Size = new System.Drawing.Size(59, 21);
            this.txtRefreshRate.TabIndex = 32;
            this.txtRefreshRate.Validating += new System.ComponentModel.CancelEventHandler(this.txtRefreshRate_Validating);
            // 
            // lblRefreshRate
            // 
            this.lblRefreshRate.AutoSize = true;
            this.lblRefreshRate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.lblRefreshRate.Location = new System.Drawing.Point(23, 25);
            this.lblRefreshRate.Name = "lblRefreshRate";
            this.lblRefreshRate.Size = new System.Drawing.Size(103, 13);
            this.lblRefreshRate.TabIndex = 33;
            this.lblRefreshRate.Text = "Refresh Frequency:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label2.Location = new System.Drawing.Point(195, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 34;
            this.label2.Text = "seconds";
            // 
            // pnlRefreshRate
            // 
            this.pnlRefreshRate.Controls.Add(this.chkEnable);
            this.pnlRefreshRate.Controls.Add(this.lblRefreshRate);
            this.pnlRefreshRate.Controls.Add(this.label2);
            this.pnlRefreshRate.Controls.Add(this.txtRefreshRate);
            this.pnlRefreshRate.Location = new System.Drawing.Point(130, 59);
            this.pnlRefreshRate.Name = "pnlRefreshRate";
            this.pnlRefreshRate.Size = new System.Drawing.Size(248, 50);
            this.pnlRefreshRate.TabIndex = 35;
            // 
            // chkEnable
            // 
            this.chkEnable.AutoSize = true;
            this.chkEnable.Location = new System.Drawing.Point(5, 4);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(153, 17);
            this.chkEnable.TabIndex = 36;
            this.chkEnable.Text = "Enable PETS Power Provider Tracing";
            this.chkEnable.UseVisualStyleBackColor = true;
            this.chkEnable.CheckedChanged += new System.EventHandler(this.chkEnable_CheckedChanged);
            this.chkEnable.Click += new System.EventHandler(this.chkEnable_Click);
            // 
            // rb_ttk2
            // 
            this.rb_ttk2.AutoSize = true;
            this.rb_ttk2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.rb_ttk2.Location = new System.Drawing.Point(19, 63);
            this.rb_ttk2.Name = "rb_ttk2";
            this.rb_ttk2.Size = new System.Drawing.Size(84, 17);
            this.rb_ttk2.TabIndex = 36;
            this.rb_ttk2.Text = "TTK2 Device";
            this.rb_ttk2.UseVisualStyleBackColor = true;
            this.rb_ttk2.CheckedChanged += new System.EventHandler(this.rb_ttk2_CheckedChanged);
            // 
            // ApsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.rb_ttk2);
            this.Controls.Add(this.pnlRefreshRate);
            this.Controls.Add(this.grpPBO);
            this.Controls.Add(this.lblDelyaUnitReset);
            this.Controls.Add(this.lblDelyaUnitPower);
            this.Controls.Add(this.lblDelyaUnitClearCmosAfter);
            this.Controls.Add(this.lblDelyaUnitClearCmosBefore);
            this.Controls.Add(this.lblAPSDelays);
            this.Controls.Add(this.tb_CmosDelaySecondG3);
            this.Controls.Add(this.tb_CmosDelayAfterFirstG3);
            this.Controls.Add(this.tb_pwbtndelay);
            this.Controls.Add(this.tb_rstDelay);
            this.Controls.Add(this.rtb_info);
            this.Controls.Add(this.I_ClearCmosDelaySecondG3);
            this.Controls.Add(this.I_ClearCmosDelayFirstG3);
            this.Controls.Add(this.I_PwrBtnOvrdeDelay);
            this.Controls.Add(this.I_PowerButtonDelay);
            this.Controls.Add(this.I_resetDelay);
            this.Controls.Add(this.rb_APS3);
            this.Controls.Add(this.rb_manual);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.Name = "ApsPage";
            this.Size = new System.Drawing.Size(383, 328);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            this.grpPBO.ResumeLayout(false);
            this.grpPBO.PerformLayout();
            this.pnlRefreshRate.ResumeLayout(false);
            this.pnlRefreshRate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private RadioButton rb_APS3;
        private RadioButton rb_manual;
        /// <summary>
        /// The target of the "choose APS" error in ValidateFormat and of the messages set by the
        /// provider handlers.
        /// </summary>
        private AMT_RichTextbox rtb_info;
        private ErrorProvider errorProvider1;
        /// <summary>
        /// Uses its own icon from the resources; GeneralValidateError clears it on a control before
        /// it shows an error there.
        /// </summary>
        private ErrorProvider infoProvider;
        private TextBox tb_CmosDelaySecondG3;
        private TextBox tb_CmosDelayAfterFirstG3;
        /// <summary>
        /// Holds the custom override delay in seconds; it is editable only while rb_PBODelay is
        /// checked.
        /// </summary>
        private TextBox tb_pwbtnoverrideDelay;
        private TextBox tb_pwbtndelay;
        private TextBox tb_rstDelay;
        private Label I_ClearCmosDelaySecondG3;
        private Label I_ClearCmosDelayFirstG3;
        private Label I_PwrBtnOvrdeDelay;
        private Label I_PowerButtonDelay;
        private Label I_resetDelay;
        /// <summary>
        /// Owns the two error providers and rtb_info, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label lblAPSDelays;
        private Label lblDelyaUnitReset;
        private Label lblDelyaUnitPowerOverride;
        private Label lblDelyaUnitPower;
        private Label lblDelyaUnitClearCmosAfter;
        private Label lblDelyaUnitClearCmosBefore;
        /// <summary>
        /// Paired with rb_PBODelay inside grpPBO; the designer starts this radio checked.
        /// </summary>
        private RadioButton rb_DefaultDelay;
        private GroupBox grpPBO;
        private RadioButton rb_PBODelay;
        private Label label1;
        private Label lbl_PBODefault;
        /// <summary>
        /// Holds the refresh frequency in seconds; it is enabled only while chkEnable is checked.
        /// </summary>
        private TextBox txtRefreshRate;
        private Label lblRefreshRate;
        private Panel pnlRefreshRate;
        private Label label2;
        /// <summary>
        /// Its CheckedChanged handler decides whether the refresh rate box can be edited.
        /// </summary>
        private CheckBox chkEnable;
        /// <summary>
        /// The third provider radio; it shares AutomaticPowerProviderChecked with rb_APS3.
        /// </summary>
        private RadioButton rb_ttk2;
    }
}
