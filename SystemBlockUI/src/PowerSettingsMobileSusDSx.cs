/*
 * Lets the user view and edit the low-power settings of an entity's system block: which low-power
 * mode is on, the BIOS sleep-state policy and the power-source policy. It uses two top-level radio
 * buttons, a Deep Sx policy combo box and a panel of SUS Well Down radio buttons.
 * LoadDataFromEntity stores the entity and copies the block's LowPower values into the controls.
 * SaveDataToEntity writes the controls back into the same block, so it needs a load first. Radio
 * buttons in one container uncheck each other, and the CheckedChanged handlers enable, disable or
 * force sibling choices, so the order in which Checked is set while loading decides the final
 * screen state.
 */
using System;
using System.Windows.Forms;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigGuiPluginInterface;
using log4net;
using Mono.Addins;
using PetsPowerDataStructure;
using PowerDataStructure;
using Utils.Exceptions;
using LogManager = log4net.LogManager;

namespace SystemBlockUI
{
    [Extension]
    public partial class PowerSettingsMobileSusDSx : UserControl, IConfigControl
    {
        /// <summary>
        /// Receives the exceptions caught while loading and saving.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(PowerSettingsMobileSusDSx));

        /// <summary>
        /// These strings must match the combo box items exactly, because loading selects an item by
        /// setting Text to one of them and saving switches on the selected Text.
        /// </summary>
        const string DEEP_SX_DISABLED = "DISABLED";
        const string DEEP_S5_DC_MOBILE = "S5_DC_MOBILE";
        const string DEEP_S5_S4_DC_MOBILE = "S5_S4_DC_MOBILE";
        const string DEEP_S5_S4_S3_DC_MOBILE = "S5_S4_S3_DC_MOBILE";
        const string DEEP_S5_S4_S3_DC_ACDC_MOBILE = "S5_S4_S3_DC_ACDC_MOBILE";
        /// <summary>
        /// Set by LoadDataFromEntity; every later read of the block goes through it.
        /// </summary>
        private GenericEntity _entity;

        /// <summary>
        /// Looks the system block up on each access instead of caching it. It dereferences _entity,
        /// so reading it before an entity is loaded throws.
        /// </summary>
        private SystemBlock _block
        {
            get { return _entity.Blocks.GetBlock<SystemBlock>(); }
        }

        public PowerSettingsMobileSusDSx()
        {
            InitializeComponent();
        }

        public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
        {
            _entity = entity;
            
            // A load of a Pets2 entity leaves these two disabled, so each load must start again
            // from enabled.
            rb_DeepSx.Enabled = true;
            rb_S3S4S5.Enabled = true;

            // _entity is tested first, so the _block getter is never reached with a null entity.
            if (_entity == null || _block == null)
                return false;
            
            try
            {
                // Pets2 offers neither Deep Sx nor the Deep S3 policy.
                if (_block.PlatformData.Platform == APSCommon.General.PlatformVersion.Pets2)
                {
                    rb_DeepSx.Enabled = false;
                    rb_S3S4S5.Enabled = false;
                }

                switch (_block.PlatformData.LowPower.LowPowerEnabled)
                {
                    // This exception and the one in the default case both land in the catch below,
                    // which only logs them; the method still returns true.
                    case LowPowerConfiguration.None:
                        throw new Exception("No implementation for none low configuration setting");
                    
                    // rb_SUSWellDown shares panel1 with rb_DeepSx, and the Enabled and Disabled
                    // buttons share a panel, so each assignment also unchecks its sibling.
                    case LowPowerConfiguration.SusWellUpDisabled:
                        rb_SUSWellDown.Checked = true;
                        rb_SUSWellDownDisabled.Checked = true;
                        break;
                    
                    case LowPowerConfiguration.DeepS4S5:
                        // Raises CbDeepS4S5EnableCheckedChanged, which enables the combo box and
                        // disables the SUS panel, or unchecks Deep Sx again for a Provider1
                        // device.
                        rb_DeepSx.Checked = true;
                        // An AC plus battery source always shows the ACDC item, whatever the BIOS
                        // policy, matching saving, where that item stores S3S4S5 with Ac_Battery.
                        if (_block.PlatformData.LowPower.LowPowerSourcePolicy == PowerSource.Ac_Battery)
                        {
                            cb_DeepSx_policy.Text = DEEP_S5_S4_S3_DC_ACDC_MOBILE;
                        }
                        else
                        {
                            // Disabled and any value not listed below show DISABLED.
                            switch (_block.PlatformData.LowPower.LowPowerPolicyInBios)
                            {
                                case LowPowerPolicy.S5Only:
                                    cb_DeepSx_policy.Text = DEEP_S5_DC_MOBILE;
                                    break;
                                case LowPowerPolicy.S4S5:
                                    cb_DeepSx_policy.Text = DEEP_S5_S4_DC_MOBILE;
                                    break;
                                case LowPowerPolicy.S3S4S5:
                                    cb_DeepSx_policy.Text = DEEP_S5_S4_S3_DC_MOBILE;
                                    break;
                                default:
                                    cb_DeepSx_policy.Text = DEEP_SX_DISABLED;
                                    break;
                            }
                        }
                        break;

                    case LowPowerConfiguration.Sus_Well_Down:
                        // Raises RbSusWellDownCheckedChanged, which enables the SUS panel.
                        rb_SUSWellDown.Checked = true;

                        //SUS Well Down Enabled  (system moves to G3)
                        if (_block.PlatformData.LowPower.LowPowerPolicyInBios != LowPowerPolicy.Disabled)
                        {
                            // Any policy other than Disabled counts as enabled, for example
                            // S5Only.
                            rb_SUSWellDownEnabled.Checked = true;
                            rb_SUSWellDownDisabled.Checked = false;
                        }
                        else
                        {
                            rb_SUSWellDownEnabled.Checked = false;
                            rb_SUSWellDownDisabled.Checked = true;
                        }

                        // The source is set before the policy, because checking DC and ACDC
                        // moves the policy to S4 and S5.
                        if (_block.PlatformData.LowPower.LowPowerSourcePolicy == PowerSource.Ac_Battery)
                        {
                            rb_DC_n_ACDC.Checked = true;
                        }
                        else
                        {
                            rb_DCOnly.Checked = true;
                        }

                        // Policies other than S4S5 and S3S4S5, for example S5Only or Disabled,
                        // check S5 only.
                        if (_block.PlatformData.LowPower.LowPowerPolicyInBios == LowPowerPolicy.S4S5)
                        {
                            rb_S4S5.Checked = true;
                        }
                        else if (_block.PlatformData.LowPower.LowPowerPolicyInBios == LowPowerPolicy.S3S4S5)
                        {
                            rb_S3S4S5.Checked = true;
                        }
                        else
                        {
                            rb_S5Only.Checked = true;
                        }

                        // Runs after all checks are set, so the enabled state of the source and
                        // policy buttons follows the final choices and overrides what
                        // rb_DCOnly_CheckedChanged set.
                        UpdateGuIonSusWellUsageChange(rb_SUSWellDownDisabled.Checked);

                        break;

                    default:
                        throw new ArgumentOutOfRangeException("entity");

                }
            }
            catch (Exception ex)
            {
                // The controls keep whatever was set before the failure, and the return value does
                // not report it.
                ex.ReportToDebugLog(_debugLog);
            }
            
            return true;
        }

        public bool SaveDataToEntity()
        {
            // The result is ExportDataToSut's, which is false only when it caught an exception.
            return ExportDataToSut();
        }

        public bool PreRequisite()
        {
            // Reads _block, so an entity must be loaded first. Returns true only for a Client
            // platform on Pets2_1.
            if (_block.PlatformData.PlatformType == PlatformType.Client &&
                _block.PlatformData.Platform == APSCommon.General.PlatformVersion.Pets2_1)
                return true;

            return false;
        }

        public bool TestEnvironment()
        {
            return true;
        }

        /// <summary>
        /// msg is cleared first, so a passing check returns an empty message. The check fails only
        /// when Deep Sx is checked and no policy is chosen.
        /// </summary>
        public bool ValidateFormat(ref string msg)
        {
            bool result = true;
            msg = string.Empty;

            if (rb_DeepSx.Checked && string.IsNullOrEmpty(cb_DeepSx_policy.Text))
            {
                msg = "You must choose Deep S3 / S4 / S5 policy";
                GeneralValidateError();
                result = false;
            }
            else
                CancelErrorProvider();

            return result;
        }

        public string GetPageTitle()
        {
            return "Power Settings";
        }

        public void AllowEditing(bool allowEditing)
        {
            // Disabling the user control disables every child control along with it.
            Enabled = allowEditing;
        }

        private bool ExportDataToSut()
        {
            try
            {
                // Neither top button is checked after CbDeepS4S5EnableCheckedChanged unchecks Deep
                // Sx for a Provider1 device, because checking Deep Sx had already unchecked SUS
                // Well Down. In that case the policy and source become Disabled and Ac, and
                // LowPowerEnabled keeps its old value.
                if (!(rb_DeepSx.Checked || rb_SUSWellDown.Checked))
                {
                    _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.Disabled;
                    _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerSource.Ac;
                    return true;
                }

                // Deep Sx required
                if (rb_DeepSx.Checked)
                {
                    _block.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.DeepS4S5;
                    // Both S3 items store S3S4S5; only the source set below tells them apart. A
                    // Text that matches no item, such as an empty one, stores None.
                    switch (cb_DeepSx_policy.Text)
                    {
                        case DEEP_SX_DISABLED:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.Disabled;
                            break;
                        case DEEP_S5_DC_MOBILE:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S5Only;  //02
                            break;
                        case DEEP_S5_S4_DC_MOBILE:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S4S5;  //04
                            break;
                        case DEEP_S5_S4_S3_DC_MOBILE:
                        case DEEP_S5_S4_S3_DC_ACDC_MOBILE:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S3S4S5;    //08
                            break;
                        default:
                            _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.None;
                            break;
                    }
                    // Example: S5_S4_S3_DC_ACDC_MOBILE stores S3S4S5 with Ac_Battery, while
                    // S5_DC_MOBILE stores S5Only with Dc.
                    if (cb_DeepSx_policy.Text == DEEP_S5_S4_S3_DC_ACDC_MOBILE)
                    {
                        _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerSource.Ac_Battery;
                    }
                    else
                    {
                        _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerSource.Dc;
                    }
                    return true;
                }
                
                // Reached only when SUS Well Down is the checked top button.
                if (rb_SUSWellDownEnabled.Checked)
                {
                    _block.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.Sus_Well_Down;
                    
                    // S5Only is the fallback when neither of the other two policy buttons is
                    // checked.
                    if (rb_S4S5.Checked)
                    {
                        _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S4S5;
                    }
                    else if(rb_S3S4S5.Checked)
                    {
                        _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S3S4S5;
                    }
                    else
                    {
                        _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.S5Only;
                    }

                    _block.PlatformData.LowPower.LowPowerSourcePolicy = rb_DCOnly.Checked ? PowerSource.Dc : PowerSource.Ac_Battery;

                    return true;
                }
                
                // Stores this mode with the power source set to None.
                if (rb_SUSWellDownDisabled.Checked)
                {
                    _block.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.SusWellUpDisabled;
                    _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.Disabled;
                    _block.PlatformData.LowPower.LowPowerSourcePolicy = PowerSource.None;

                    return true;
                }       

                // Reached when SUS Well Down is checked but neither of its sub-buttons is, and
                // then nothing is written.
                return true;
            }
            catch (Exception ex)
            {
                // Any fields assigned before the exception stay written in the block.
                ex.ReportToDebugLog(_debugLog);
                return false;
            }
        }

        private static void GeneralValidateError()
        {
        }

        private static void CancelErrorProvider()
        {
        }

        private void CbDeepS4S5EnableCheckedChanged(object sender, EventArgs e)
        {
            // When the entity has no device block, the Provider1 check is skipped and the else
            // branch runs.
            var _deviceBlock = _entity.Blocks.GetBlock(typeof(DeviceBlock)) as DeviceBlock;
            if (_deviceBlock != null && rb_DeepSx.Checked && _deviceBlock.Aps.ProviderType == PowerProviderType.Provider1)
            {
                // Unchecking below raises this handler again with Checked false, which takes the
                // else branch and resets the dependent controls.
                AMT_SW_GUI.MessageManager.ShowErrorMessage("Note that APS 2 does not support testing Deep Sx states",
                    "Illegal Data");
                rb_DeepSx.Checked = false;
            }
            else
            {
                // This branch also runs when Deep Sx is unchecked: the combo box and label are
                // disabled and the SUS panel is enabled. SUS Well Down Disabled is checked in both
                // cases.
                cb_DeepSx_policy.Enabled = rb_DeepSx.Checked;
                l_powerPolicy.Enabled = rb_DeepSx.Checked;
                rb_SUSWellDownDisabled.Checked = true;
                panelSUSradioButtons.Enabled = !rb_DeepSx.Checked;
            }
        }


        /// <summary>
        /// Enables the source and S4/S5 policy buttons only while SUS Well Down Disabled is not
        /// checked. Reads _block, so it needs a loaded entity.
        /// </summary>
        private void UpdateGuIonSusWellUsageChange(bool disabled)
        {
            rb_DCOnly.Enabled = !disabled;
            rb_DC_n_ACDC.Enabled = !disabled;
            rb_S4S5.Enabled = !disabled;
            rb_S5Only.Enabled = !disabled;
            
            // S3S4S5 stays unavailable on Pets2 and while DC and ACDC is checked, even when SUS
            // Well Down is enabled.
            if (_block.PlatformData.Platform == APSCommon.General.PlatformVersion.Pets2 || rb_DC_n_ACDC.Checked)
            { 
                rb_S3S4S5.Enabled = false;
            }
            else
            {
                rb_S3S4S5.Enabled = !disabled;
            }
        }


        /// <summary>
        /// Enabled and Disabled share a panel and exclude each other, so the Disabled button's
        /// state is passed on.
        /// </summary>
        private void RbSusWellDownEnabledCheckedChanged(object sender, EventArgs e)
        {
            UpdateGuIonSusWellUsageChange(rb_SUSWellDownDisabled.Checked);
        }

        private void RbSusWellDownCheckedChanged(object sender, EventArgs e)
        {
            // Also disables the panel when checking Deep Sx unchecks SUS Well Down.
            panelSUSradioButtons.Enabled = rb_SUSWellDown.Checked;
        }

        private void rb_DC_n_ACDC_CheckedChanged(object sender, EventArgs e)
        {
            // Acts only on checking, and S3S4S5 stays disabled until DC only is checked. Example:
            // if S4 and S5 with Deep S3 is selected, choosing DC and ACDC switches to S4 and S5.
            if (rb_DC_n_ACDC.Checked)
            {
                rb_S3S4S5.Enabled = false;
                rb_S4S5.Checked = true;
                
            }
        }

        private void rb_DCOnly_CheckedChanged(object sender, EventArgs e)
        {
            if (rb_DCOnly.Checked &&
                _block.PlatformData.Platform != APSCommon.General.PlatformVersion.Pets2)
            {
                // Only re-enables the button; an earlier S3S4S5 choice is not restored.
                rb_S3S4S5.Enabled = true;
            }
        }
    }
}
