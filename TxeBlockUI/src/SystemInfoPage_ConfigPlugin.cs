/*
 * Shows a read-only text summary of TXE firmware and host system details held in the entity. On
 * request, it first pulls fresh values from the system under test into that entity.
 * LoadDataFromEntity stores the entity, parent form and TxeBlock, then shows either the summary or
 * a prompt, and labels the button Retrieve or Refresh to match. The button handler and
 * TestEnvironment both fetch through UpdateEntities, which has RemoteSutInformation fill the
 * TxeEntity. GetInfoString then picks a Windows or Android layout from the OS type recorded in the
 * SystemBlock. The page never writes anything on save.
 */
using System;
using System.Text;
using System.Windows.Forms;

using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using static ConfigCore.DataStructure.Info.OsInfo;
using ConfigGuiPluginInterface;
using Mono.Addins;
using RemoteUtils;
using log4net;
using Utils.Exceptions;
using ConfigTxe.DataStructures.Entities;
using ConfigTxe.DataStructure.Blocks;


namespace TxeBlockUI
{
    [Extension]
    public partial class SystemInfoPage : UserControl, IConfigControl
    {
        /// <summary>
        /// These are set by LoadDataFromEntity. The other members read them, so that call must come
        /// first.
        /// </summary>
        private GenericEntity _entity;
        private TxeBlock _block;
        private Form _parentForm;
        private static readonly ILog DebugLog = LogManager.GetLogger(typeof(SystemInfoPage));

        /// <summary>
        /// Init System Info Page
        /// </summary>
        public SystemInfoPage()
        {
            InitializeComponent();
        }

        #region IConfigControl Members

        public void AllowEditing(bool allowEditing)
        {
            Enabled = allowEditing;
        }

        public string GetPageTitle()
        {
            return "System Information";
        }

        public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
        {
            // A null entity or a missing TxeBlock returns false. Any exception after those checks
            // is logged and swallowed, and the method still returns true.
            try
            {
                if (entity == null) return false;

                _parentForm = parentForm;
                _entity = entity;

                _block = _entity.Blocks.GetBlock(typeof(TxeBlock)) as TxeBlock;
                if (_block == null) return false;

                // Whether data was retrieved earlier decides the text and the button label. Both
                // labels run the same click handler.
                if (InformationDataExist())
                {
                    txtTxeInfo.Text = GetInfoString();
                    btn_InfoRefresh.Text = "Refresh";
                }
                else
                {
                    txtTxeInfo.Text = "Press Retrieve to retrieve Sut information";
                    btn_InfoRefresh.Text = "Retrieve";
                }
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(DebugLog);
            }

            return true;
        }

        public bool SaveDataToEntity()
        {
            return true;
        }

        public bool PreRequisite()
        {
            // True only for a TxeEntity, the same type UpdateEntities and InformationDataExist
            // require.
            return _entity is TxeEntity;
        }

        public bool ValidateFormat(ref string msg)
        {
            return true;
        }

        public bool TestEnvironment()
        {
            // Performs a real fetch from the system under test, so the entity is updated as a side
            // effect. Any exception maps to false, including the type check thrown by
            // UpdateEntities.
            try
            {
                UpdateEntities();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private void BtnInfoRefreshClick(object sender, EventArgs e)
        {
            try
            {
                // Disables the whole page and shows a wait cursor while the remote call runs. The
                // finally block restores both, even when the fetch fails.
                this.Enabled = false;
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // Only a Windows OS type triggers a fetch. For Android, or when the entity is not
                // a SystemEntity, the text is rebuilt from data already held.
                var sysEntity = _entity as SystemEntity;
                if (sysEntity != null)
                {
                    switch (sysEntity.SystemBlock.OsData.OsType)
                    {
                        case OSType.Windows:
                            UpdateEntities();
                            break;

                        case OSType.Android:
                            break;

                    }
                }

                txtTxeInfo.Text = GetInfoString();
                btn_InfoRefresh.Text = "Refresh";
            }
            catch (Exception ex)
            {
                // On failure the page shows a fixed message and logs the exception. The button
                // label keeps its previous text, because the relabel above is skipped.
                if (txtTxeInfo != null) txtTxeInfo.Text = "Unable to retrive Information. Please check the debug log for more information";
                DebugLog.Error("Unable to retrive system info", ex);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                this.Enabled = true;
            }
        }

        private void UpdateEntities()
        {
            // Throws instead of returning, so callers' catch blocks treat a wrong entity type the
            // same as a failed fetch.
            if (!(_entity is TxeEntity))
                throw new Exception("Unable to cast to system entity while trying to reterive Platfrom inforamtion");

            // TXE data is fetched before platform data. Both calls write into the entity that
            // GetInfoString later reads.
            RemoteSutInformation.UpdateTxeInformation(_entity as TxeEntity, null);
            RemoteSutInformation.UpdatePlatformInfomation(_entity as SystemEntity);
        }

        private string GetInfoString()
        {
            // Returns an empty string when the entity is not a SystemEntity or the OS type is
            // neither Windows nor Android. The null-conditional makes a non-SystemEntity match
            // neither branch.
            SystemEntity systemEntity = _entity as SystemEntity;
            var outputText = string.Empty;

            if (systemEntity?.SystemBlock.OsData.OsType == OSType.Windows)
                outputText = GetInfoFromWindowsOS(systemEntity);
            else if (systemEntity?.SystemBlock.OsData.OsType == OSType.Android)
                outputText = GetInfoFromAndroidOS(systemEntity);

            return outputText;
        }

        private string GetInfoFromAndroidOS(SystemEntity systemEntity)
        {
            // Lists TXE block values only. Each null or empty value prints as N/A; for example, an
            // unset FirmwareVersion gives "Firmware Version: N/A".
            if (systemEntity == null || _block == null)
                return "Unable to retreive System information from config. Please Refresh the data";

            var sb = new StringBuilder();

            sb.AppendLine("SUT Information");
            sb.AppendLine("=============");
            sb.AppendLine(string.Format("Firmware Version: {0}", string.IsNullOrEmpty(_block.TXEInfo.FirmwareVersion) ? "N/A" : _block.TXEInfo.FirmwareVersion));
            sb.AppendLine(string.Format("TXEI Driver Version: {0}", string.IsNullOrEmpty(_block.TXEInfo.TXEIDriverVersion) ? "N/A" : _block.TXEInfo.TXEIDriverVersion));
            sb.AppendLine(string.Format("SOC Version: {0}", string.IsNullOrEmpty(_block.TXEInfo.SOCVersion) ? "N/A" : _block.TXEInfo.SOCVersion));
            sb.AppendLine(string.Format("BIOS boot State: {0}", string.IsNullOrEmpty(_block.TXEInfo.BIOSbootState) ? "N/A" : _block.TXEInfo.BIOSbootState));
            sb.AppendLine(string.Format("Host Read Access to TXE: {0}", string.IsNullOrEmpty(_block.TXEInfo.HostReadAccesstoTXE) ? "N/A" : _block.TXEInfo.HostReadAccesstoTXE));
            sb.AppendLine(string.Format("Host Write Access to TXE: {0}", string.IsNullOrEmpty(_block.TXEInfo.HostWriteAccesstoTXE) ? "N/A" : _block.TXEInfo.HostWriteAccesstoTXE));

            return sb.ToString();
        }

        private string GetInfoFromWindowsOS(SystemEntity systemEntity)
        {
            // Combines TXE block values with BIOS, EC, graphics, network and OS details from the
            // SystemBlock. Every field falls back to N/A when empty.
            if (systemEntity == null || _block == null)
                return "Unable to retreive System information from config. Please Refresh the data";

            var sb = new StringBuilder();

            sb.AppendLine("SUT Information");
            sb.AppendLine("=============");
            sb.AppendLine(string.Format("Firmware Version: {0}", string.IsNullOrEmpty(_block.TXEInfo.FirmwareVersion) ? "N/A" : _block.TXEInfo.FirmwareVersion));
            sb.AppendLine(string.Format("Gbe Version: {0}", string.IsNullOrEmpty(_block.TXEInfo.GbeVersion) ? "N/A" : _block.TXEInfo.GbeVersion));
            sb.AppendLine(string.Format("SOC Version: {0}", string.IsNullOrEmpty(_block.TXEInfo.SOCVersion) ? "N/A" : _block.TXEInfo.SOCVersion));
            sb.AppendLine(string.Format("TEXI Driver Version: {0}", string.IsNullOrEmpty(_block.TXEInfo.TXEIDriverVersion) ? "N/A" : _block.TXEInfo.TXEIDriverVersion));

            sb.AppendLine(string.Format("BIOS Version: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.PlatformData.Bios.BiosVersionString) ? "N/A" : systemEntity.SystemBlock.PlatformData.Bios.BiosVersionString));
            sb.AppendLine(string.Format("EC FW Version: {0}", String.IsNullOrEmpty(systemEntity.SystemBlock.PlatformData.Bios.ECFWVersion) ? "N/A" : systemEntity.SystemBlock.PlatformData.Bios.ECFWVersion));
            sb.AppendLine(string.Format("GFX Driver Version: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.PlatformData.Graphics.GraphicDriverVersion) ? "N/A" : systemEntity.SystemBlock.PlatformData.Graphics.GraphicDriverVersion));
            sb.AppendLine(string.Format("GFX Driver Description: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.PlatformData.Graphics.GraphicDriverDescription) ? "N/A" : systemEntity.SystemBlock.PlatformData.Graphics.GraphicDriverDescription));
            // The LAN and WLAN lines are left out entirely, rather than shown as N/A, when their
            // network object is null.
            if (systemEntity.SystemBlock.OsData.HostNetworks.Wired != null) sb.AppendLine(string.Format("LAN Driver Version: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.HostNetworks.Wired.Version) ? "N/A" : systemEntity.SystemBlock.OsData.HostNetworks.Wired.Version));
            if (systemEntity.SystemBlock.OsData.HostNetworks.Wireless != null) sb.AppendLine(string.Format("WLAN Driver Version: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.HostNetworks.Wireless.Version) ? "N/A" : systemEntity.SystemBlock.OsData.HostNetworks.Wireless.Version));

            sb.AppendLine(string.Format("OS Edition: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.OSEdition) ? "N/A" : systemEntity.SystemBlock.OsData.OSEdition));
            sb.AppendLine(string.Format("OS Version: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.OSVersion) ? "N/A" : systemEntity.SystemBlock.OsData.OSVersion));
            sb.AppendLine(string.Format("OS Build Number: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.BuildNumber) ? "N/A" : systemEntity.SystemBlock.OsData.BuildNumber));
            sb.AppendLine(string.Format("OS Build Type: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.BuildType) ? "N/A" : systemEntity.SystemBlock.OsData.BuildType));
            sb.AppendLine(string.Format("OS Architecture: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.OSArchitecture) ? "N/A" : systemEntity.SystemBlock.OsData.OSArchitecture));
            sb.AppendLine(string.Format("OS Physical Memory Size: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.TotalVisibleMemorySize) ? "N/A" : systemEntity.SystemBlock.OsData.TotalVisibleMemorySize));
            sb.AppendLine(string.Format("OS Virtual Memory Size: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.TotalVirtualMemorySize) ? "N/A" : systemEntity.SystemBlock.OsData.TotalVirtualMemorySize));
            sb.AppendLine(string.Format("System Directory: {0}", string.IsNullOrEmpty(systemEntity.SystemBlock.OsData.SystemDirectory) ? "N/A" : systemEntity.SystemBlock.OsData.SystemDirectory));

            return sb.ToString();
        }

        private bool InformationDataExist()
        {
            // Anything other than a TxeEntity counts as having no data, so the Retrieve prompt is
            // shown.
            if (!(_entity is TxeEntity)) return false;

            var entity = _entity as TxeEntity;
            // Data counts as present if either the TXEI driver version or the graphics driver
            // version is non-empty. A block with only a firmware version still reports no data and
            // shows the Retrieve prompt.
            if (!string.IsNullOrEmpty(entity.TXEBlock.TXEInfo.TXEIDriverVersion)
                || !string.IsNullOrEmpty(entity.SystemBlock.PlatformData.Graphics.GraphicDriverVersion))
                return true;

            return false;
        }
        #endregion
    }
}
