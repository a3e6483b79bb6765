/*
 * A settings page that edits the low-power (Deep Sx / SUS well down) configuration held in the
 * SystemBlock of a GenericEntity, and is exposed as a Mono.Addins extension through
 * IConfigControl. LoadDataFromEntity must run first: it stores the entity, fills the policy combo
 * for the platform generation and turns the stored enable mode, BIOS policy, power source and
 * full-functional flag into radio-button and combo selections. SaveDataToEntity goes through
 * ExportDataToSut, which reads those controls back into the same four fields. The refresh button
 * reads the live settings from the SUT and shows them in the combo through DeepSxConfiguration.
 * The CheckedChanged handlers enable or disable each group of controls so that only the selected
 * mode can be edited.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigGuiPluginInterface;
using log4net;
using Mono.Addins;
using Utils;
using Utils.Exceptions;

namespace SystemBlockUI
{
    [Extension]
    public partial class PowerSettingsMobileDSx : UserControl, IConfigControl
    {
        /// <summary>
        /// These strings are both the combo items the user sees and the keys ExportDataToSut
        /// switches on, so changing one changes what is displayed and also how a selection is
        /// saved.
        /// </summary>
        private const string DEEP_SX_DISABLED = "DISABLED";
        private const string DEEP_S5_S4_DC_MOBILE = "S5_S4_DC_MOBILE";
        private const string DEEP_S5_S4_S3_DC_MOBILE = "S5_S4_S3_DC_MOBILE";
        private const string DEEP_S5_S4_DC_ACDC_MOBILE = "S5_S4_DC_ACDC_MOBILE";
        private const string DEEP_S5_S4_S3_DC_ACDC_MOBILE = "S5_S4_S3_DC_ACDC_MOBILE";
        private const string DEEP_S5_S4_S3_DC_ACDC_MOBILE_FF = "S5_S4_S3_DC_ACDC_MOBILE_FF";
        private const string DEEP_S5_S4_DC_ACDC_MOBILE_FF = "S5_S4_DC_ACDC_MOBILE_FF";
        private const string DEEP_S5_DC_MOBILE = "S5_DC_MOBILE";
        private const string DEEP_S5_DC_ACDC_MOBILE = "S5_DC_ACDC_MOBILE";
        private const string DEEP_S4_DC_MOBILE = "S4_DC_MOBILE";
        private const string DEEP_S4_DC_ACDC_MOBILE = "S4_DC_ACDC_MOBILE";

        /// <summary>
        /// Null until LoadDataFromEntity runs; _block, PreRequisite, SaveDataToEntity and the
        /// refresh button all read through it, so LoadDataFromEntity has to be called first.
        /// </summary>
        private GenericEntity _entity;

        /// <summary>
        /// Looked up on every access rather than cached, so it always reflects the block currently
        /// in the entity.
        /// </summary>
        private SystemBlock _block { get { return _entity.Blocks.GetBlock<SystemBlock>(); } }

        private static ILog _logger = LogManager.GetLogger(typeof(PowerSettingsMobileDSx));
        /// <summary>
        /// Exceptions caught during load, save and reporting are written here through the
        /// ReportToDebugLog extension.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(PowerSettingsMobileDSx));

        public PowerSettingsMobileDSx()
        {
            InitializeComponent();
        }

        #region IConfigControl

        /// <summary>
        /// Returns false only when the entity or its SystemBlock is missing; every other path
        /// returns true, including the None and unknown modes, which throw into the local catch and
        /// are only logged.
        /// </summary>
        public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
        {
            _entity = entity;
            rb_DeepSx.Enabled = true;
            // The SUS sub-options start disabled and become enabled only if the SUS well down mode
            // is selected below.
            panelSUSradioButtons.Enabled = false;

            if (_entity == null || _block == null)
                return false;
            cb_DeepSx_policy.Items.Clear();
            // Uses an ordered comparison on the platform enum, so every generation from TigerLake
            // on gets the list with separate S5-only and S4-only entries and no S3 entries, while
            // older platforms get the S3 entries instead.
            if (_block.PlatformData.Platform >= APSCommon.General.PlatformVersion.TigerLake)
            {
                cb_DeepSx_policy.Items.AddRange(new object[] { DEEP_SX_DISABLED, DEEP_S5_S4_DC_MOBILE, DEEP_S5_S4_DC_ACDC_MOBILE, DEEP_S5_DC_MOBILE,
                    DEEP_S5_DC_ACDC_MOBILE, DEEP_S4_DC_MOBILE, DEEP_S4_DC_ACDC_MOBILE, DEEP_S5_S4_DC_ACDC_MOBILE_FF});
            }
            else
            {
                cb_DeepSx_policy.Items.AddRange(new object[] {DEEP_SX_DISABLED, DEEP_S5_S4_DC_MOBILE, DEEP_S5_S4_S3_DC_MOBILE, DEEP_S5_S4_DC_ACDC_MOBILE,
                    DEEP_S5_S4_S3_DC_ACDC_MOBILE, DEEP_S5_S4_S3_DC_ACDC_MOBILE_FF});
            }
            // Set default to DISABLED
            if (_block.PlatformData.LowPower.LowPowerEnabled == PetsPowerDataStructure.LowPowerConfiguration.None)
            {
                // On a DropDownList combo, setting Text selects the item whose text matches.
                cb_DeepSx_policy.Text = DEEP_SX_DISABLED;
            }

            try
            {
                switch (_block.PlatformData.LowPower.LowPowerEnabled)
                {
                    case PetsPowerDataStructure.LowPowerConfiguration.None:
                        // Reaches the catch below, so a None configuration is logged and the page
                        // still loads, showing DISABLED.
                        throw new Exception("No implementation for none low configuration setting");
                    case PetsPowerDataStructure.LowPowerConfiguration.Disable:
                        // All four mode radio buttons sit in panel1 and are therefore mutually
                        // exclusive; this unchecks rb_DeepSx, which the designer checks by
                        // default, and its handler then disables the combo, the refresh button and
                        // the label.
                        rb_Disabled.Checked = true;
                        break;
                    case PetsPowerDataStructure.LowPowerConfiguration.DeepSx:
                        rb_DeepSx.Checked = true;
                        cb_DeepSx_policy.Enabled = true;
                        btnRefresh.Enabled = true;
                        // The combo is filled from the stored source, BIOS policy and
                        // full-functional flag, for example DC_ACDC with S4_S5 and
                        // IsFullFunctional true gives S5_S4_DC_ACDC_MOBILE_FF.
                        DeepSxConfiguration(_block.PlatformData.LowPower.LowPowerSourcePolicy, _block.PlatformData.LowPower.LowPowerPolicyInBios, _block.PlatformData.IsFullFunctional);
                        break;
                    case PetsPowerDataStructure.LowPowerConfiguration.S4S5WellDown:
                        // Raises RbSusWellDownCheckedChanged, which also enables the sub-option
                        // panel, and unchecks rb_DeepSx, whose handler disables the combo.
                        rb_SUSWellDown.Checked = true;
                        cb_DeepSx_policy.Enabled = false;
                        panelSUSradioButtons.Enabled = true;

                        // Every policy other than S4_S5 is shown as S5 only.
                        if (_block.PlatformData.LowPower.LowPowerPolicyInBios == PetsPowerDataStructure.LowPowerPolicy.S4_S5)
                        {
                            rb_S4S5.Checked = true;
                        }
                        else
                        {
                            rb_S5Only.Checked = true;
                        }
                        // Every source other than DC_ACDC is shown as DC only.
                        if (_block.PlatformData.LowPower.LowPowerSourcePolicy == PowerDataStructure.PowerSource.DC_ACDC)
                        {
                            // This raises rb_DC_n_ACDC_CheckedChanged, which forces S4 and S5;
                            // because the policy buttons were set first, a DC_ACDC source always
                            // ends up showing S4 and S5.
                            rb_DC_n_ACDC.Checked = true;
                        }
                        else
                        {
                            rb_DCOnly.Checked = true;
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException("entity");
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, and the method still returns true.
                e.ReportToDebugLog(_debugLog);
            }
            return true;
        }

        /// <summary>
        /// Turns a (source, policy, full-functional) triple into combo text. Any source other than
        /// DC_ACDC, such as AC or None, takes the DC branch, where fullFunctional is ignored. A
        /// policy with no matching case selects DISABLED.
        /// </summary>
        private void DeepSxConfiguration(PowerDataStructure.PowerSource sutPowerSource, PetsPowerDataStructure.LowPowerPolicy sutLowPowerPolicy, bool fullFunctional)
        {
            if (sutPowerSource == PowerDataStructure.PowerSource.DC_ACDC)
            {
                switch (sutLowPowerPolicy)
                {
                    case PetsPowerDataStructure.LowPowerPolicy.S4_S5:
                        cb_DeepSx_policy.Text = fullFunctional ? DEEP_S5_S4_DC_ACDC_MOBILE_FF : DEEP_S5_S4_DC_ACDC_MOBILE;
                        break;
                    case PetsPowerDataStructure.LowPowerPolicy.S5_Only:
                        // With the full-functional flag set, S5_Only and S4_Only on DC_ACDC both
                        // show as the combined S5/S4 FF entry rather than their own entries.
                        cb_DeepSx_policy.Text = fullFunctional ? DEEP_S5_S4_DC_ACDC_MOBILE_FF : DEEP_S5_DC_ACDC_MOBILE;

                        break;
                    case PetsPowerDataStructure.LowPowerPolicy.S4_Only:
                        cb_DeepSx_policy.Text = fullFunctional ? DEEP_S5_S4_DC_ACDC_MOBILE_FF : DEEP_S4_DC_ACDC_MOBILE;
                        break;
                    case PetsPowerDataStructure.LowPowerPolicy.S4_S5_S3:
                        cb_DeepSx_policy.Text = fullFunctional ? DEEP_S5_S4_S3_DC_ACDC_MOBILE_FF : DEEP_S5_S4_S3_DC_ACDC_MOBILE;
                        break;
                    default:
                        cb_DeepSx_policy.Text = DEEP_SX_DISABLED;
                        break;
                }
            }
            else // DC
            {
                switch (sutLowPowerPolicy)
                {
                    case PetsPowerDataStructure.LowPowerPolicy.S4_S5:
                        cb_DeepSx_policy.Text = DEEP_S5_S4_DC_MOBILE;
                        break;
                    case PetsPowerDataStructure.LowPowerPolicy.S4_S5_S3:
                        cb_DeepSx_policy.Text = DEEP_S5_S4_S3_DC_MOBILE;
                        break;
                    case PetsPowerDataStructure.LowPowerPolicy.S5_Only:
                        cb_DeepSx_policy.Text = DEEP_S5_DC_MOBILE;
                        break;
                    case PetsPowerDataStructure.LowPowerPolicy.S4_Only:
                        cb_DeepSx_policy.Text = DEEP_S4_DC_MOBILE;
                        break;
                    default:
                        cb_DeepSx_policy.Text = DEEP_SX_DISABLED;
                        break;
                }
            }
        }
        /// <summary>
        /// The result is true unless writing to the block threw.
        /// </summary>
        public bool SaveDataToEntity()
        {
            return ExportDataToSut();
        }

        /// <summary>
        /// True only for Mobile platform types that are neither Gemini nor HamiltonLake; it reads
        /// _block, so the entity must already be loaded.
        /// </summary>
        public bool PreRequisite()
        {
            if ((_block.PlatformData.Platform != APSCommon.General.PlatformVersion.Gemini) &&
                (_block.PlatformData.Platform != APSCommon.General.PlatformVersion.HamiltonLake) &&
                (_block.PlatformData.PlatformType == PowerDataStructure.PlatformType.Mobile))
            {
                return true;
            }

            return false;
        }

        public bool TestEnvironment()
        {
            return true;
        }

        /// <summary>
        /// Fails only when Deep Sx is selected and no policy is chosen; because the combo is a
        /// DropDownList, an empty Text means no item is selected. msg is cleared on success.
        /// </summary>
        public bool ValidateFormat(ref string msg)
        {
            bool result = true;
            msg = string.Empty;
            if (rb_DeepSx.Checked && string.IsNullOrEmpty(cb_DeepSx_policy.Text))
            {
                msg = "You must choose Deep S3 / S4 / S5 policy";
                result = false;
            }
            return result;
        }

        public string GetPageTitle()
        {
            return "Power Settings";
        }

        public void AllowEditing(bool allowEditing)
        {
            // Disabling the UserControl also disables every child control, and each child keeps
            // its own Enabled value for when editing is turned back on.
            this.Enabled = allowEditing;

        }

        private bool ExportDataToSut()
        {
            try
            {
                // This branch also covers rb_Disabled being checked, and it writes AC as the power
                // source.
                if (!rb_DeepSx.Checked && !rb_SUSWellDown.Checked)
                {
                    // none options was sellected
                    _block.PlatformData.LowPower.LowPowerPolicyInBios = PetsPowerDataStructure.LowPowerPolicy.Disable;
                    _block.PlatformData.LowPower.LowPowerEnabled = PetsPowerDataStructure.LowPowerConfiguration.Disable;
                    _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerDataStructure.PowerSource.AC;
                    _block.PlatformData.IsFullFunctional = false;
                    return true;
                }
                else if (rb_DeepSx.Checked)
                {
                    _block.PlatformData.LowPower.LowPowerEnabled = PetsPowerDataStructure.LowPowerConfiguration.DeepSx;
                    // The policy is derived only from the selected text; an empty or unrecognised
                    // text stores LowPowerPolicy.None.
                    switch (cb_DeepSx_policy.Text)
                    {
                        case DEEP_SX_DISABLED:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = PetsPowerDataStructure.LowPowerPolicy.Disable;
                            break;
                        case DEEP_S5_S4_DC_ACDC_MOBILE:
                        case DEEP_S5_S4_DC_MOBILE:
                        case DEEP_S5_S4_DC_ACDC_MOBILE_FF:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = PetsPowerDataStructure.LowPowerPolicy.S4_S5;
                            break;
                        case DEEP_S5_S4_S3_DC_MOBILE:
                        case DEEP_S5_S4_S3_DC_ACDC_MOBILE:
                        case DEEP_S5_S4_S3_DC_ACDC_MOBILE_FF:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = PetsPowerDataStructure.LowPowerPolicy.S4_S5_S3;
                            break;
                        case DEEP_S5_DC_MOBILE:
                        case DEEP_S5_DC_ACDC_MOBILE:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = PetsPowerDataStructure.LowPowerPolicy.S5_Only;
                            break;
                        case DEEP_S4_DC_MOBILE:
                        case DEEP_S4_DC_ACDC_MOBILE:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = PetsPowerDataStructure.LowPowerPolicy.S4_Only;
                            break;
                        default:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = PetsPowerDataStructure.LowPowerPolicy.None;
                            break;
                    }
                    // The source is DC_ACDC exactly when one of the six ACDC entries is selected;
                    // DISABLED, an empty text and every DC entry store DC.
                    if (cb_DeepSx_policy.Text == DEEP_S5_S4_DC_ACDC_MOBILE || cb_DeepSx_policy.Text == DEEP_S5_S4_S3_DC_ACDC_MOBILE ||
                        cb_DeepSx_policy.Text == DEEP_S5_S4_S3_DC_ACDC_MOBILE_FF || cb_DeepSx_policy.Text == DEEP_S5_S4_DC_ACDC_MOBILE_FF ||
                        cb_DeepSx_policy.Text == DEEP_S5_DC_ACDC_MOBILE || cb_DeepSx_policy.Text == DEEP_S4_DC_ACDC_MOBILE)
                    {
                        _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerDataStructure.PowerSource.DC_ACDC;
                    }
                    else
                    {
                        _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerDataStructure.PowerSource.DC;
                    }
                    // Only the two FF entries set IsFullFunctional. For example,
                    // S5_S4_DC_ACDC_MOBILE_FF saves DeepSx, S4_S5, DC_ACDC and true, and
                    // DeepSxConfiguration maps those values back to the same entry on the next
                    // load.
                    if (cb_DeepSx_policy.Text == DEEP_S5_S4_S3_DC_ACDC_MOBILE_FF || cb_DeepSx_policy.Text == DEEP_S5_S4_DC_ACDC_MOBILE_FF)
                    {
                        _block.PlatformData.IsFullFunctional = true;
                    }
                    else
                    {
                        _block.PlatformData.IsFullFunctional = false;
                    }
                    return true;
                }
                else if (rb_SUSWellDown.Checked)
                {
                    _block.PlatformData.LowPower.LowPowerEnabled = PetsPowerDataStructure.LowPowerConfiguration.S4S5WellDown;
                    // Any state other than S4 and S5 being checked saves S5_Only, and the next
                    // line likewise saves DC_ACDC whenever DC only is not checked.
                    _block.PlatformData.LowPower.LowPowerPolicyInBios = rb_S4S5.Checked ? PetsPowerDataStructure.LowPowerPolicy.S4_S5 : PetsPowerDataStructure.LowPowerPolicy.S5_Only;
                    _block.PlatformData.LowPower.LowPowerSourcePolicy = rb_DCOnly.Checked ? PowerDataStructure.PowerSource.DC : PowerDataStructure.PowerSource.DC_ACDC;
                    _block.PlatformData.IsFullFunctional = false;
                    return true;
                }
                else if (rb_Disabled.Checked)
                {
                    _block.PlatformData.LowPower.LowPowerEnabled = PetsPowerDataStructure.LowPowerConfiguration.Disable;
                    _block.PlatformData.LowPower.LowPowerPolicyInBios = PetsPowerDataStructure.LowPowerPolicy.Disable;
                    _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerDataStructure.PowerSource.None;
                    _block.PlatformData.IsFullFunctional = false;
                    return true;
                }

                return true;

            }
            catch (Exception e)
            {
                e.ReportToDebugLog(_debugLog);
                // false is returned only when a write throws; each branch that completes returns
                // true.
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Passing true disables all four SUS sub-option buttons and passing false enables them;
        /// their checked states are left unchanged.
        /// </summary>
        private void UpdateGuIonSusWellUsageChange(bool disabled)
        {
            rb_DCOnly.Enabled = !disabled;
            rb_DC_n_ACDC.Enabled = !disabled;
            rb_S4S5.Enabled = !disabled;
            rb_S5Only.Enabled = !disabled;
        }

        /// <summary>
        /// Wired to rb_DeepSx and raised on both check and uncheck, so the policy combo, the
        /// refresh button and the label are enabled only while Deep Sx is selected.
        /// </summary>
        private void CbDeepS4S5EnableCheckedChanged(object sender, EventArgs e)
        {
            cb_DeepSx_policy.Enabled = rb_DeepSx.Checked;
            btnRefresh.Enabled = rb_DeepSx.Checked;
            l_powerPolicy.Enabled = rb_DeepSx.Checked;
        }

        private void RbSusWellDownCheckedChanged(object sender, EventArgs e)
        {
            // Raised on check and uncheck, so the sub-option panel follows the SUS well down
            // selection.
            panelSUSradioButtons.Enabled = rb_SUSWellDown.Checked;
        }

        private void RbSusWellDownEnabledCheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Choosing DC and ACDC forces S4 and S5 at that moment; the user can still pick S5 only
        /// afterwards.
        /// </summary>
        private void rb_DC_n_ACDC_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_DC_n_ACDC.Checked)
                rb_S4S5.Checked = true;
        }

        private void btnRefresh_MouseHover(object sender, EventArgs e)
        {
            ttipRefresh.SetToolTip(btnRefresh, "Get DeepSx configuration from SUTs bios");
        }

        /// <summary>
        /// Changes only the combo text; the entity is not updated until SaveDataToEntity runs. It
        /// returns silently if nothing is loaded or no PlatformID is set.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            bool isPinged = false;

            if (_entity == null || _block == null)
                return;
            if (_block.PlatformData.PlatformID == null)
                return;

            Cursor.Current = Cursors.WaitCursor;
            var mgmtNetwork = _block.OsData.HostNetworks.Default;
            // Without a default host network no ping is sent, so the user gets the no-response
            // message.
            if (mgmtNetwork != null)
                isPinged = Pinger.SendPing(mgmtNetwork.Address, Pinger.PingDestination.SUT);

            if (isPinged)
            {
                try
                {
                    RemoteUtils.PETSServicesClient serviceClient = new RemoteUtils.PETSServicesClient(_entity);

                    // If the agent service is not reported as available, the method ends without
                    // any message.
                    if (serviceClient.IsAgentServiceAvailable(2000, 10))
                    {
                        try
                        {
                            PowerDataStructure.PowerSource powerSource;

                            PetsPowerDataStructure.LowPowerPolicy lowPowerPolicy = RemoteUtils.RemoteSutInformation.GetPowerSettings(_entity, out powerSource, _block.PlatformData.PlatformID, _block.PlatformData.PlatformType);

                            // Show results to users
                            DeepSxConfiguration(powerSource, lowPowerPolicy, false);
                        }
                        catch (Exception)
                        {
                            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Exclamation, "Can't get DeepSx configuration from SUTs bios");
                        }
                    }
                }
                catch (Exception)
                {
                    // Covers failures in creating the service client or checking the agent's
                    // availability; failures in reading the settings are caught by the inner
                    // handler.
                    UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Exclamation, "There is no connectivity to local agent");
                }
            }
            else
            {
                UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Exclamation, "There is no response to ping from SUT");
            }
            // The wait cursor is restored here after every path inside the ping check, including
            // the error dialogs.
            Cursor.Current = Cursors.Default;
        }
    }
}
