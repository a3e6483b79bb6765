/*
 * Shows one platform flag, SupportG3onS4S5 from the entity's SystemBlock, as a checkbox on a
 * configuration page and writes it back on save. LoadDataFromEntity must run first and succeed. It
 * stores the entity and block that PreRequisite and SaveDataToEntity later read, then copies the
 * flag into the checkbox. The page reports itself as not applicable when the platform type is
 * Whitley.
 */
using System;
using System.Windows.Forms;

using ConfigCore.DataStructure.Entiteis;
using ConfigGuiPluginInterface;
using Utils.Exceptions;
using PowerDataStructure;
using ConfigCore.DataStructure.Blocks;
using Mono.Addins;

namespace TxeBlockUI
{
    [Extension]
    public partial class PowerSettings : UserControl, IConfigControl
    {
        private static log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(PowerSettings));
        private GenericEntity _entity;
        private SystemBlock _block;

        public PowerSettings()
        {
            InitializeComponent();
        }

        public void AllowEditing(bool allowEditing)
        {
            Enabled = allowEditing;
        }

        public string GetPageTitle()
        {
            return "Power Settings";
        }

        public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
        {
            // Returns false and leaves the checkbox unchanged if the entity is null, has no
            // SystemBlock, or any step throws. The exception is logged to the debug log.
            try
            {
                if (entity == null) return false;

                _entity = entity;

                _block = _entity.Blocks.GetBlock(typeof(SystemBlock)) as SystemBlock;
                if (_block == null) return false;

                cbxSupportG3onS4S5.Checked = _block.PlatformData.SupportG3onS4S5;

                return true;
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_logger);
                return false;
            }
        }

        public bool PreRequisite()
        {
            // Dereferences _block directly, so it depends on an earlier successful
            // LoadDataFromEntity.
            return _block.PlatformData.PlatformType != PlatformType.Whitley;
        }

        public bool SaveDataToEntity()
        {
            return ExportDataToSut();
        }

        private bool ExportDataToSut()
        {
            // Saving only writes the checkbox state into the block already held. Nothing is
            // validated, and the result is always true.
            _block.PlatformData.SupportG3onS4S5 = cbxSupportG3onS4S5.Checked;
            return true;
        }

        public bool TestEnvironment()
        {
            return true;
        }

        public bool ValidateFormat(ref string msg)
        {
            return true;
        }
    }
}
