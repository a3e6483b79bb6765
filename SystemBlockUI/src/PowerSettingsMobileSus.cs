/*
 * Shows and edits a SystemBlock's low-power settings as three radio-button choices: whether the
 * suspend well goes down, which sleep states apply, and which power source applies.
 * LoadDataFromEntity finds the SystemBlock in the entity, keeps it in _block and sets the radios
 * from it. SaveDataToEntity writes the current choices back into that same _block. PreRequisite
 * also reads _block, so LoadDataFromEntity must have found a block before it is called.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigGuiPluginInterface;
using PetsPowerDataStructure;
using PowerDataStructure;
using Utils.Exceptions;
using APSCommon.General;
using AMT_SW_GUI;

namespace SystemBlockUI
{
     [Mono.Addins.Extension]
    public partial class PowerSettingsMobileSus : UserControl, IConfigControl
    {
        #region Constructor
        public PowerSettingsMobileSus()
        {
            InitializeComponent();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Passing true greys out both the power-source group and the sleep-state group; callers
        /// pass the Disabled radio's state so the groups follow the well-down choice.
        /// </summary>
        private void UpdateGuIonSusWellUsageChange(bool disabled)
        {
            rb_DCOnly.Enabled = !disabled;
            rb_DC_n_ACDC.Enabled = !disabled;
            rb_S4S5.Enabled = !disabled;
            rb_S5Only.Enabled = !disabled;
        }

        /// <summary>
        /// Only the Enabled radio has this handler, but the two radios share one container, so
        /// switching either one changes its Checked state and fires it.
        /// </summary>
        private void RbSusWellDownEnabledCheckedChanged(object sender, EventArgs e)
        {
            UpdateGuIonSusWellUsageChange(rb_SUSWellDownDisabled.Checked); 
        }

        private bool ExportDataToSut()
        {
            try
            {                
                // LowPowerEnabled is always set to Enable; a disabled well down is written as the
                // DoNotChange BIOS policy instead.
                _block.PlatformData.LowPower.LowPowerEnabled = LowPowerConfiguration.Enable;
                if (rb_SUSWellDownEnabled.Checked)
                {                    
                    _block.PlatformData.LowPower.LowPowerPolicyInBios = rb_S4S5.Checked ? LowPowerPolicy.S4S5 : LowPowerPolicy.S5Only;
                }
                else 
                {
                    _block.PlatformData.LowPower.LowPowerPolicyInBios = LowPowerPolicy.DoNotChange;
                }
                // The source policy is written whether or not well down is enabled: DC only gives
                // DC, otherwise Both.
                _block.PlatformData.LowPower.LowPowerSourcePolicy = rb_DCOnly.Checked ? PowerSource.DC : PowerSource.Both;
                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into a false save result rather than being
                // rethrown.
                ex.ReportToDebugLog(DebugLog);
                return false;
            }
        }
        #endregion

        #region IConfigControl methods

        #region AllowEditing

        public void AllowEditing(bool allowEditing)
        {
            this.Enabled = allowEditing;
        }

        #endregion

        #region LoadDataFromEntity

        public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
        {
            if (entity == null)
                return false;

            _entity = entity;
            _block = _entity.Blocks.GetBlock(typeof(SystemBlock)) as SystemBlock;

            if (_block == null)
                return false;

            try
            {
                // Well down shows as enabled only when low power is Enable and the BIOS policy is
                // a real state; for example, Enable with DoNotChange shows Disabled.
                if (_block.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.Enable && _block.PlatformData.LowPower.LowPowerPolicyInBios != LowPowerPolicy.DoNotChange)
                {
                    rb_SUSWellDownEnabled.Checked = true;
                    rb_SUSWellDownDisabled.Checked = false;
                }
                else
                {
                    rb_SUSWellDownEnabled.Checked = false;
                    rb_SUSWellDownDisabled.Checked = true;
                }


                // Any policy other than S4S5, including DoNotChange, selects S5 only.
                if (_block.PlatformData.LowPower.LowPowerPolicyInBios == LowPowerPolicy.S4S5)
                {
                   rb_S4S5.Checked = true;  
                }
                else
                {
                     rb_S5Only.Checked = true;
                 }
                if (_block.PlatformData.LowPower.LowPowerSourcePolicy == PowerSource.Both)
                {
                    rb_DC_n_ACDC.Checked = true;  
                }
                else
                {
                    rb_DCOnly.Checked = true;
                }
               
                // This runs after every radio is set, so the groups' enabled state matches the
                // loaded choice.
                UpdateGuIonSusWellUsageChange(rb_SUSWellDownDisabled.Checked); 
        

            }
            catch (Exception e)
            {
                // Errors while filling the controls are logged, but the method still returns true;
                // only a null entity or a missing SystemBlock returns false.
                e.ReportToDebugLog(DebugLog);
            }

            return true;

        }
        #endregion

        #region SaveDataToEntity

        public bool SaveDataToEntity()
        {
           return ExportDataToSut();
        }
        #endregion

        public bool PreRequisite()
        {
                           
            // The page applies only to PCH platforms whose version is not RKL.
            if(_block.PlatformData.PlatformType == PlatformType.PCH
                && _block.PlatformData.Platform != PlatformVersion.RKL)
            {
                   
                return true;

            }

            return false;
        }

        public bool ValidateFormat(ref string msg)
        {
            return true;
        }

        public bool TestEnvironment()
        {

            return true;
        }

        public string GetPageTitle()
        {
            return "Power Settings";
        }

        #endregion

    }
}
