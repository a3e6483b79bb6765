/*
 * Edits the low-power settings held in an entity's SystemBlock. LoadDataFromEntity maps the stored
 * LowPowerConfiguration, BIOS policy and power source onto the radio buttons and the Deep Sx combo
 * box, and SaveDataToEntity writes the chosen options back through ExportDataToSut. Deep Sx and
 * SUS Well Down are sibling radio buttons in one panel, so checking one clears the other, and
 * their CheckedChanged handlers enable or disable the controls that depend on them. The refresh
 * button reads the live policy from the SUT's BIOS over the network and shows it through
 * DeepSxConfiguration, which LoadDataFromEntity also uses. The Deep Sx handler, the refresh button
 * and PreRequisite all reach _entity, so LoadDataFromEntity has to set it first.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AMT_SW_GUI;
using APSCommon.General;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigGuiPluginInterface;
using PetsPowerDataStructure;
using PowerDataStructure;
using log4net;
using Utils;
using Utils.Exceptions;

namespace SystemBlockUI
{
    using System.Windows.Forms;
    using ConfigCore.DataStructure.Entiteis;
    using log4net;
    using RemoteUtils;
    using Utils;

    using AMT_SW_GUI;

    using APSCommon.General;

    using ConfigCore.DataStructure.Blocks;
    using ConfigCore.DataStructure.Entiteis;
    using ConfigCore.DataStructure.Info;

    using ConfigGuiPluginInterface;
    using Mono.Addins;

    using PetsPowerDataStructure;

    using PowerDataStructure;

    using Utils;
    using Utils.Exceptions;

    /// <summary>
    /// The power settings all in one sus d sx.
    /// </summary>
    [Extension]
    public partial class PowerSettingsAllInOneSusDSx : UserControl, IConfigControl
    {
        /// <summary>
        /// The m_debug log.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(PowerSettingsMobileSusDSx));

        /// <summary>
        /// Set by LoadDataFromEntity and null until then; _block, the Deep Sx handler and the
        /// refresh button all dereference it.
        /// </summary>
        private GenericEntity _entity;

        /// <summary>
        /// Each string is a visible item of cb_DeepSx_policy, added in InitializeComponent. It is
        /// also the key that ExportDataToSut matches against the combo text, and
        /// DeepSxConfiguration writes it back, so these constants keep all three places in step.
        /// </summary>
        private const string DEEP_SX_DISABLED = "DISABLED";
        private const string DEEP_S5_DC_ALL = "S5_DC_ALL_IN_ONE";
        private const string DEEP_S5_S4_DC_ALL = "S5_S4_DC_ALL_IN_ONE";
        private const string DEEP_S5_S4_S3_DC_ALL = "S5_S4_S3_DC_ALL_IN_ONE";

        /// <summary>
        /// Looked up again on every access rather than cached, so it follows whichever entity is
        /// current; a null _entity throws a NullReferenceException here.
        /// </summary>
        private SystemBlock _block
        {
            get
            {
                return _entity.Blocks.GetBlock<SystemBlock>();
            }
        }

        #region Ctor
        public PowerSettingsAllInOneSusDSx()
        {
            InitializeComponent();
        }
        #endregion
        #region IConfigControl members

        /// <summary>
        /// Loads the data from entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="parentForm">The parent form.</param>
        /// <param name="mode">The mode.</param>
        /// <returns>Returns true on success.</returns>
        public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
        {
            // Stored before the null checks so that the CheckedChanged handlers raised below, when
            // Checked is set, can reach the entity.
            _entity = entity;

            if (_entity == null || _block == null)
            {
                // With no entity or no SystemBlock nothing is loaded, and the controls keep their
                // designer defaults: SUS Well Down with Enabled, DC only and S4 and S5 checked.
                return false;
            }

            try
            {
                // Disable Deep Sx feature for BXT platform
                if (_block.PlatformData.Platform == PlatformVersion.BXT)
                {
                    // Only disables the option; if the stored configuration is DeepSx, the switch
                    // below still checks it in code.
                    rb_DeepSx.Enabled = false;
                }

                switch (_block.PlatformData.LowPower.LowPowerEnabled)
                {
                    // Undefined and unknown values throw into the catch below, which only logs, so
                    // the controls keep their previous state and the method still returns true.
                    case LowPowerConfiguration.Undefined:
                        {
                            throw new Exception("No implementation for none low configuration setting");
                        }

                    case LowPowerConfiguration.LowPowerStateDisabled:
                        {
                            rb_SUSWellDown.Checked = true;
                            // Checking Disabled clears its sibling Enabled, whose CheckedChanged
                            // handler then greys out the DC/ACDC and S4/S5 choices.
                            rb_SUSWellDownDisabled.Checked = true;
                            break;
                        }

                    case LowPowerConfiguration.DeepSx:
                        {
                            // Raises CbDeepS4S5EnableCheckedChanged, which undoes this for an APS
                            // 2 provider and otherwise forces SUS Well Down Disabled and disables
                            // its panel, before the combo box is filled.
                            rb_DeepSx.Checked = true;
                            btnRefresh.Enabled = true;
                            DeepSxConfiguration(_block.PlatformData.LowPower.LowPowerPolicyInBios);
                            break;
                        }

                    case LowPowerConfiguration.SusWellDown:
                        {
                            rb_SUSWellDown.Checked = true;

                            // Any stored policy other than S0DISABLE counts as SUS Well Down
                            // enabled.
                            if (_block.PlatformData.LowPower.LowPowerPolicyInBios != LowPowerPolicy.S0DISABLE)
                            {
                                rb_SUSWellDownEnabled.Checked = true;
                                rb_SUSWellDownDisabled.Checked = false;
                            }
                            else
                            {
                                rb_SUSWellDownEnabled.Checked = false;
                                rb_SUSWellDownDisabled.Checked = true;
                            }


                            // Only S4S5SUSPN selects S4 and S5; every other policy is shown as S5
                            // only.
                            if (_block.PlatformData.LowPower.LowPowerPolicyInBios == LowPowerPolicy.S4S5SUSPN)
                            {
                                rb_S4S5.Checked = true;
                            }
                            else
                            {
                                rb_S5Only.Checked = true;
                            }

                            // Only ACDC selects DC and ACDC; DC, AC and NA all show as DC only.
                            if (_block.PlatformData.LowPower.LowPowerSourcePolicy == PowerSource.ACDC)
                            {
                                rb_DC_n_ACDC.Checked = true;
                            }
                            else
                            {
                                rb_DCOnly.Checked = true;
                            }

                            // Called directly because CheckedChanged fires only when a value
                            // actually changes. If Enabled was already checked from the designer
                            // default, no event fires and the sub-options would otherwise keep
                            // their previous Enabled state.
                            UpdateGuIonSusWellUsageChange(rb_SUSWellDownDisabled.Checked);

                            break;
                        }

                    default:

                        throw new ArgumentOutOfRangeException("entity");
                }
            }
            catch (Exception e)
            {
                e.ReportToDebugLog(_debugLog);
            }
            // True even when the switch threw; only a missing entity or SystemBlock gives false.
            return true;
        }

        #region Overrides of ADeviceUI

        /// <summary>
        /// Saves the data to entity.
        /// </summary>
        /// <returns></returns>
        public bool SaveDataToEntity()
        {
            // Writes straight into the entity's SystemBlock; the empty Deep Sx policy check lives
            // in ValidateFormat, not here.
            return ExportDataToSut();
        }

        public bool PreRequisite()
        {
            // Reads through _block, so an entity must already be loaded; the result is true only
            // for the Phone platform type.
            if (_block.PlatformData.PlatformType == PlatformType.Phone)
            {
                return true;
            }
            return false;
        }

        public bool TestEnvironment()
        {
            return true;
        }

        public bool ValidateFormat(ref String msg)
        {
            bool isok = true;
            // msg is cleared on every call, so it is empty whenever the result is true.
            msg = string.Empty;


            //check only if deep sx radio button is checked
            if (rb_DeepSx.Checked && string.IsNullOrEmpty(cb_DeepSx_policy.Text))
            {
                msg = "You must choose Deep S3 / S4 / S5 policy";
                isok = false;
            }


            return isok;
        }


        public string GetPageTitle()
        {
            return "Power Settings";
        }
        #endregion

        public void AllowEditing(bool allowEditing)
        {
            // While this is false every child control reports itself disabled; the children return
            // to their own settings when it is set back to true.
            Enabled = allowEditing;
        }
        #endregion

        #region export To SUT.

        /// <summary>
        /// Exports APS data to SUT.
        /// </summary>
        /// <returns>Returns true on success.</returns>
        private bool ExportDataToSut()
        {
            try
            {
                // Both can be unchecked after the APS 2 check in CbDeepS4S5EnableCheckedChanged
                // clears Deep Sx. In that case the policy and source are reset, but
                // LowPowerEnabled keeps its old value.
                if (! rb_DeepSx.Checked && !rb_SUSWellDown.Checked)
                {
                    _block.PlatformData.LowPower.LowPowerPolicyInBios = PetsPowerDataStructure.LowPowerPolicy.S0DISABLE;
                    _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerDataStructure.PowerSource.AC;
                    return true;
                }

                if (rb_DeepSx.Checked)
                {
                    _block.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.DeepSx;
                    // Maps the combo text back to a policy, and an empty text falls to default and
                    // stores NotActive. Example: S5_S4_DC_ALL_IN_ONE gives S4S5SUSPN, which
                    // DeepSxConfiguration turns back into the same text on load.
                    switch (cb_DeepSx_policy.Text)
                    {
                        case DEEP_SX_DISABLED:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S0DISABLE;
                            break;
                        case DEEP_S5_DC_ALL:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S5SUSPN;
                            break;
                        case DEEP_S5_S4_DC_ALL:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S4S5SUSPN;
                            break;
                        case DEEP_S5_S4_S3_DC_ALL:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S3S4S5SUSPN;
                            break;
                        default:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.NotActive;
                            break;
                    }

                    // Deep Sx stores DC as the source whichever policy was chosen.
                    _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerSource.DC;
                    return true;
                }

                if (rb_SUSWellDownEnabled.Checked)
                {
                    // SUS (G3) need to be enabled also with S0DISABLE policy
                    _block.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.SusWellDown; //G3
                    // Example: S5 only with DC and ACDC checked stores S5SUSPN with ACDC.
                    _block.PlatformData.LowPower.LowPowerPolicyInBios = rb_S4S5.Checked
                                                                            ? LowPowerPolicy.S4S5SUSPN
                                                                            : LowPowerPolicy.S5SUSPN;
                    _block.PlatformData.LowPower.LowPowerSourcePolicy = rb_DCOnly.Checked
                                                                            ? PowerSource.DC
                                                                            : PowerSource.ACDC;

                    return true;
                }

                // Stores S0DISABLE, which LoadDataFromEntity reads back through the
                // LowPowerStateDisabled case.
                if (rb_SUSWellDownDisabled.Checked)
                {
                    _block.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.LowPowerStateDisabled;
                    _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S0DISABLE;
                    _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerSource.NA;
                    return true;
                }
                // Reached only when neither SUS Well Down option is checked, and nothing is
                // written.
                return true;
            }
            catch (Exception e)
            {
                // Any exception, such as a missing SystemBlock, is logged and reported as a failed
                // save.
                e.ReportToDebugLog(_debugLog);
                return false;
            }
        }
        #endregion
        /// <summary>
        /// Runs when Deep Sx is checked and when it is cleared, including when LoadDataFromEntity
        /// sets it; it reads _entity directly.
        /// </summary>
        private void CbDeepS4S5EnableCheckedChanged(object sender, EventArgs e)
        {
            // Service Layer device
            DeviceBlock deviceData = _entity.Blocks.GetBlock(typeof(DeviceBlock)) as DeviceBlock;

            // Without a DeviceBlock the APS 2 check is skipped.
            if ((deviceData != null) && (rb_DeepSx.Checked && (deviceData.Aps.ProviderType == PowerProviderType.APS2)))
            {
                MessageManager.ShowErrorMessage("Note that APS 2 does not support testing Deep Sx states", "Illegal Data");
                // Clearing the button raises this handler again with Checked false, which runs the
                // lower branch and re-enables the SUS panel before this return.
                rb_DeepSx.Checked = false;
                return;
            }
            cb_DeepSx_policy.Enabled = rb_DeepSx.Checked;
            btnRefresh.Enabled = rb_DeepSx.Checked;
            l_powerPolicy.Enabled = rb_DeepSx.Checked;
            // Runs in both directions, so entering or leaving Deep Sx always resets SUS Well Down
            // to Disabled; if Enabled was checked, its handler then greys out the sub-options.
            rb_SUSWellDownDisabled.Checked = true;

            // The SUS options stay disabled while Deep Sx is checked, because ExportDataToSut
            // returns from the Deep Sx branch before it reads them.
            panelSUSradioButtons.Enabled = !rb_DeepSx.Checked;

            
        }

        /// <summary>
        /// disabled is true when SUS Well Down Disabled is checked. The four sub-option radios are
        /// then greyed out but keep their Checked values, which ExportDataToSut ignores in that
        /// case.
        /// </summary>
        private void UpdateGuIonSusWellUsageChange(bool disabled)
        {
            rb_DCOnly.Enabled = !disabled;
            rb_DC_n_ACDC.Enabled = !disabled;
            rb_S4S5.Enabled = !disabled;
            rb_S5Only.Enabled = !disabled;
        }

        /// <summary>
        /// Wired only to Enabled, but Enabled shares a container with Disabled, so it fires for
        /// either choice and reads Disabled's state.
        /// </summary>
        private void RbSusWellDownEnabledCheckedChanged(object sender, EventArgs e)
        {
            UpdateGuIonSusWellUsageChange(rb_SUSWellDownDisabled.Checked);
        }

        /// <summary>
        /// Fires when SUS Well Down is checked or cleared, for example when Deep Sx takes the
        /// selection.
        /// </summary>
        private void RbSusWellDownCheckedChanged(object sender, EventArgs e)
        {
            panelSUSradioButtons.Enabled = rb_SUSWellDown.Checked;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (_entity == null || _block == null)
            { 
                // Returns silently, before the wait cursor is set.
                return;
            }

            if (_block.PlatformData.PlatformID == null)
            { 
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            // Check Ping
            bool isConnected = false;
            // With no default host network the ping is skipped, and the no-response dialog below
            // is shown.
            NetworkDetails network = _block.OsData.HostNetworks.Default;
            if (network != null)
            {
                // We only check response to ping to see that the computer is connected and can receive remote commands.
                isConnected = Pinger.SendPing(network.Address, Pinger.PingDestination.SUT);
            }

            if (isConnected)
            {
                //Query SUT
                try
                {
                    // Check connection to Local Agent on SUT
                    PETSServicesClient proxy = new PETSServicesClient(_entity, null, null);
                    // If the agent is reported unavailable, no dialog is shown and the combo box
                    // is left as it was.
                    if (proxy.IsAgentServiceAvailable(2000, 10))
                    {
                        try
                        {
                            PowerSource adapterType;
                            //Read current configuration from the BIOS itself
                            LowPowerPolicy sutLowPowerPolicy = RemoteSutInformation.GetPowerSettings(_entity, out adapterType, _block.PlatformData.PlatformID, _block.PlatformData.PlatformType);
                            // Only the combo box changes; the entity is updated later by
                            // SaveDataToEntity.
                            DeepSxConfiguration(sutLowPowerPolicy);
                        }
                        catch
                        {
                            // A failed BIOS read is reported apart from a failed agent connection,
                            // which the outer catch handles.
                            UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Confirmation, "Can't get DeepSx configuration from SUTs bios");
                        }
                    }
                }
                catch
                {
                    UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Confirmation, "There is no connectivity to local agent");
                }
            }
            else
            {
                UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Confirmation, "There is no response to ping from SUT");
            }

            // Reached on every path that set the wait cursor, since all exceptions are caught
            // above.
            Cursor.Current = Cursors.Default;
        }

        private void btnRefresh_MouseHover(object sender, EventArgs e)
        {
            // The tooltip text is assigned again on every hover instead of once at construction.
            ttipRefresh.SetToolTip(btnRefresh, "Get DeepSx configuration from SUTs bios");
        }

        /// <summary>
        /// Reverses the Deep Sx switch in ExportDataToSut for the three SUSPN policies. Any other
        /// value, S0DISABLE and NotActive included, shows DISABLED, so a stored NotActive is saved
        /// back as S0DISABLE.
        /// </summary>
        private void DeepSxConfiguration(LowPowerPolicy sutLowPowerPolicy)
        {
            switch (sutLowPowerPolicy)
            {
                case LowPowerPolicy.S5SUSPN:
                    cb_DeepSx_policy.Text = DEEP_S5_DC_ALL;
                    break;
                case LowPowerPolicy.S4S5SUSPN:
                    cb_DeepSx_policy.Text = DEEP_S5_S4_DC_ALL;
                    break;
                case LowPowerPolicy.S3S4S5SUSPN:
                    cb_DeepSx_policy.Text = DEEP_S5_S4_S3_DC_ALL;
                    break;
                default:
                    cb_DeepSx_policy.Text = DEEP_SX_DISABLED;
                    break;
            }
        }
    }
}
