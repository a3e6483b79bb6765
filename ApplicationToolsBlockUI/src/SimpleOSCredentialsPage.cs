/*
 * Edits one system-under-test entity on a single page: its name and description, the default OS
 * user's credentials, one LAN address with its MAC, and the local agent port. LoadDataFromEntity
 * must run first, because it stores the entity, its SystemBlock and its ApplicationToolsBlock,
 * fills the controls through SetData and hooks the change alerts. ValidateFormat and the
 * TextChanged handlers report bad input through errorProvider1. infoProvider shows hint icons, and
 * alertProvider marks the test button once something changes. ExportDataToSut copies the controls
 * back into the entity, and SaveDataToEntity, TestEnvironment and the MAC retrieval path each call
 * it before they use the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ConfigCore.DataStructure.Entiteis;
using ConfigGuiPluginInterface;
using ConfigCore.DataStructure.Info;
using Utils;
using log4net;
using Mono.Addins;
using ConfigGuiUtils;
using System.ComponentModel;
using AMT_SW_GUI;
using ConfigCore.DataStructure.Blocks;
using System.Configuration;
using Utils.Exceptions;


namespace ApplicationToolsBlockUI
{
    [Extension]
    public partial class SimpleOSCredentialsPage : UserControl, IConfigControl
    {
        /// <summary>
        /// Receives the exceptions that SetData and ExportDataToSut catch and swallow.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(SimpleOSCredentialsPage));

        /// <summary>
        /// These four fields are set only in LoadDataFromEntity, and the other members dereference
        /// _block and _appToolBlock on the assumption that it has already run.
        /// </summary>
        private Form _parentForm;
        private GenericEntity _entity;
        private SystemBlock _block;
        private ApplicationToolsBlock _appToolBlock;
        /// <summary>
        /// Read from the application settings per instance; Convert.ToInt32 later turns a missing
        /// key (null) into 0 and throws FormatException on non-numeric text.
        /// </summary>
        private string WindowsServicePort = ConfigurationManager.AppSettings["servicePort"];
        private string AndroidServicePort = ConfigurationManager.AppSettings["AndroidServicePort"];

        public SimpleOSCredentialsPage()
        {
            InitializeComponent();
        }

        #region IConfigControl Members
        public void AllowEditing(bool allowEditing)
        {
            // Disabling the UserControl also disables every child control.
            this.Enabled = allowEditing;
        }

        public string GetPageTitle()
        {
            return "Simple Sut Configuration (No FW)";
        }

        public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
        {
            // panel_sut is editable only in New mode, so an existing entity's name and description
            // are shown but locked.
            if (entity == null) { throw new ArgumentNullException("entity"); }

            panel_sut.Enabled = mode == ConfigTabMode.New;
            _entity = entity;
            tb_Name.Text = _entity.UniqueName;
            tb_Description.Text = _entity.Description;
            _parentForm = parentForm;

            _block = _entity.Blocks.GetBlock(typeof(SystemBlock)) as SystemBlock;
            // Returning false here leaves the name and description already filled but every other
            // control untouched.
            if (_entity == null || _block == null) { return false; }
            _appToolBlock = _entity.Blocks.GetBlock(typeof(ApplicationToolsBlock)) as ApplicationToolsBlock;

            // Removing the handler before adding it keeps a single subscription when the same
            // block is loaded more than once.
            _block.NetworkSkuData.SupportedNetworksChange -= _block.OsData.HostNetworks.SynchronizeNetworks;
            _block.NetworkSkuData.SupportedNetworksChange += _block.OsData.HostNetworks.SynchronizeNetworks;

            tb_UserName.Tag = "Enter the credentials of a user account  on the OS of the SUT, that has a password, and that has been configured to have auto-login support enabled. The account should be a Windows admin user, or a user which is in the Administrators group.";
            tb_wirelessAddress.Tag = "Enter the IPv4 address of the SUT. Or click on 'Local Sut' button if you are using localhost as a SUT.";
            tb_Port.Tag = "Enter the Port Number to communicate with the SUT's local agent.\n" + "Default should be 12000.";

            // infoProvider is used as a hint icon; GeneralValidateError clears the hint on a
            // control when it shows an error, and CancelErrorProvider does not put it back.
            infoProvider.SetError(tb_UserName, "Enter the credentials of a user account  on the OS of the SUT, that has a password, and that has been configured to have auto-login support enabled. The account should be a Windows admin user, or a user which is in the Administrators group.");
            infoProvider.SetError(tb_wirelessAddress, "Enter the IPv4 address of the SUT. Or click on 'Local Sut' button if you are using localhost as a SUT.");
            infoProvider.SetError(tb_Port, "Enter the Port Number to communicate with the SUT's local agent.\n" + "Default should be 12000.");

            if (mode == ConfigTabMode.New)
            {
                // In New mode the configured default port for the OS type is written into the
                // agent, so that SetData then shows it in tb_Port.
                string portString = _block.OsData.OsType == OsInfo.OSType.Android ? AndroidServicePort : WindowsServicePort;
                if (_appToolBlock != null)
                {
                    _appToolBlock.Agent.CommunicationPort = Convert.ToInt32(portString);
                }
            }

            SetData();
            SetAlertOnControlsChange();
            return true;
        }

        public bool SaveDataToEntity()
        {
            return ExportDataToSut();
        }

        public bool PreRequisite()
        {
            return true;
        }

        /// <summary>
        /// Every check runs even after a failure, so each bad field gets its own icon; msg is
        /// passed to each validator in turn, so its final text depends on the last one that wrote
        /// it.
        /// </summary>
        public bool ValidateFormat(ref string msg)
        {
            msg = string.Empty;
            bool result = true;

            // The name is checked only while panel_sut is enabled, which means only in New mode.
            if (panel_sut.Enabled && !ConfigLayout.Engine.ConfigLayoutManager.Instance.ValidateSutName(tb_Name.Text, ref msg))
            {
                GeneralValidateError(tb_Name, msg);
                result = false;
            }
            else
            {
                CancelErrorProvider(tb_Name);
            }

            // The validator is called even for Android, but with panel_cred disabled its result is
            // ignored and any error icon is cleared.
            if (!Validator.ValidateDigestUser(tb_UserName.Text, ref msg) && panel_cred.Enabled)
            {
                GeneralValidateError(tb_UserName, msg);
                result = false;
            }
            else
            {
                CancelErrorProvider(tb_UserName);
            }

            if (!Validator.ValidateDigestPwd(tb_pwd.Text, ref msg) && panel_cred.Enabled)
            {
                GeneralValidateError(tb_pwd, msg);
                result = false;
            }
            else
            {
                CancelErrorProvider(tb_pwd);
            }

            // ValidateNetworkData sets and clears its own error icons.
            if (!ValidateNetworkData(tb_wirelessAddress, tb_wirelessMAC, ref msg))
            {
                result = false;
            }

            if (!Validator.validatePort(tb_Port.Text, ref msg))
            {
                GeneralValidateError(tb_Port, msg);
                result = false;
            }
            else
            {
                CancelErrorProvider(tb_Port);
            }

            return result;
        }

        /// <summary>
        /// Stops at the first failure, so with a bad address the MAC is not checked and its icon
        /// stays as it was.
        /// </summary>
        bool ValidateNetworkData(TextBox address, TextBox mac, ref string msg)
        {
            if (!Validator.ValidateHostName(address.Text, ref msg))
            {
                GeneralValidateError(address, msg);
                return false;
            }
            CancelErrorProvider(address);

            if (!Validator.validateMACAddress(mac.Text, ref msg))
            {
                GeneralValidateError(mac, msg);
                return false;
            }
            CancelErrorProvider(mac);
            return true;
        }

        /// <summary>
        /// True for WIRED_ONLY or WIRED_AND_WIRELESS; the third comparison repeats the second.
        /// </summary>
        bool IsWired()
        {
            if ((_block.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_ONLY) || (_block.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS) || (_block.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS)) return true;

            return false;
        }

        bool IsWireless()
        {
            if ((_block.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS) || (_block.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRELESS_ONLY) || (_block.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS)) return true;

            return false;
        }

        /// <summary>
        /// Invalid input shows a warning and returns before anything is written. Otherwise the
        /// controls are exported first, so that the test uses what is on screen, and the page is
        /// disabled while the test runs. Android uses the Http test and any other OS uses
        /// WebServiceKwgAgent.
        /// </summary>
        public bool TestEnvironment()
        {
            string msg = string.Empty;
            if (!ValidateFormat(ref msg))
            {
                MessageManager.ShowWarningMessage("Invalid values: " + msg, "Warning", MessageBoxButtons.OK);
                return false;
            }

            ExportDataToSut();
            Enabled = false;
            bool result = GuiNetwork.TestConnectivity(_entity, _parentForm, _block.OsData.OsType == OsInfo.OSType.Android ? TestConnectivityType.Http : TestConnectivityType.WebServiceKwgAgent);
            Enabled = true;

            return result;
        }
        #endregion

        #region Private Methods

        void SetData()
        {
            // An exception part way through is logged and swallowed, leaving the controls that
            // follow it with their previous text.
            try
            {
                SetPanels();
                tb_Port.Text = _appToolBlock.Agent.CommunicationPort.ToString();

                if (_block.OsData.Users.HasDefaultUser)
                {
                    tb_UserName.Text = _block.OsData.Users.DefaultUser.UserName;
                    tb_pwd.Text = _block.OsData.Users.DefaultUser.Password;
                }

                // Both boxes are filled from HostNetworks.Wired, and RetriveMac reads and updates
                // the same entry.
                tb_wirelessAddress.Text = _block.OsData.HostNetworks.Wired.Address;
                tb_wirelessMAC.Text = _block.OsData.HostNetworks.Wired.MacAddress;
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
            }
        }

        void SetPanels()
        {
            // Android gets no credentials, so focus moves to the first box that can be edited.
            panel_cred.Enabled = _block.OsData.OsType != OsInfo.OSType.Android;

            if (panel_cred.Enabled)
            {
                tb_UserName.Focus();
            }
            else
            {
                tb_wirelessAddress.Focus();
            }
        }

        void GeneralValidateError(Control control, string msg)
        {
            // Clears the hint icon so that it and the error icon do not both show on the control.
            infoProvider.SetError(control, "");
            errorProvider1.SetError(control, msg);
        }

        void CancelErrorProvider(Control control)
        {
            errorProvider1.SetError(control, "");
        }

        void SetAlert(Control control, string msg)
        {
            alertProvider.SetError(control, msg);
        }

        bool ExportDataToSut()
        {
            try
            {
                _entity.UniqueName = tb_Name.Text;
                _entity.Description = tb_Description.Text;

                // Adds a default user when the list is empty, so that DefaultUser can be
                // dereferenced below.
                if (_block.OsData.Users.Count == 0)
                {
                    _block.OsData.Users.Add(new UserInfo { IsDefault = true });
                }

                if (panel_cred.Enabled)
                {
                    _block.OsData.Users.DefaultUser.Authentication = UserInfo.AuthenticationType.DIGEST;
                    _block.OsData.Users.DefaultUser.Password = tb_pwd.Text;
                    _block.OsData.Users.DefaultUser.UserName = tb_UserName.Text;
                }

                // Non-numeric port text throws here and the method returns false, but the name,
                // description and credentials have already been written to the entity.
                _appToolBlock.Agent.CommunicationPort = Convert.ToInt32(tb_Port.Text);

                #region Networks

                // Clearing the list leaves exactly one network after export: a WLAN entry built
                // from the two boxes and made the default.
                _block.OsData.HostNetworks.List.Clear();

                NetworkDetails wirelessDetails = new NetworkDetails(NetworkInterface.WLAN)
                {
                    Address = tb_wirelessAddress.Text,
                    MacAddress = tb_wirelessMAC.Text,
                    NetworkInterface = NetworkInterface.WLAN
                };
                _block.OsData.HostNetworks.List.Add(wirelessDetails);
                _block.OsData.HostNetworks.SetDefault(wirelessDetails);



                #endregion Networks

                return true;
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
                return false;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// The boolean result of the test is discarded here.
        /// </summary>
        void ButtonTestLocalAgentConnectivityClick(object sender, EventArgs e)
        {
            TestEnvironment();
        }
        void TbUserNameTextChanged(object sender, EventArgs e)
        {
            // With credentials disabled for Android, no error icon is shown for this box.
            if (!panel_cred.Enabled) return;
            string msg = string.Empty;
            if (!Validator.ValidateDigestUser(tb_UserName.Text, ref msg))
            {
                GeneralValidateError(tb_UserName, msg);
                return;
            }
            CancelErrorProvider(tb_UserName);
        }

        void TbPwdTextChanged(object sender, EventArgs e)
        {
            if (!panel_cred.Enabled) return;
            string msg = string.Empty;
            if (!Validator.ValidateDigestPwd(tb_pwd.Text, ref msg))
            {
                GeneralValidateError(tb_pwd, msg);
                return;
            }
            CancelErrorProvider(tb_pwd);
        }

        void SetAlertOnControlsChange()
        {
            // Enumerates only the direct children, which are the four panels and the test button,
            // and not the text boxes inside the panels. Each call adds further handlers.
            foreach (Control c in Controls)
            {
                if (c is CheckBox)
                    (c as CheckBox).CheckedChanged += (object sender, EventArgs e) => { SetAlert(button_testLocalAgentConnectivity, "Recommended: Test before moving to Next"); };
                else
                    c.TextChanged += (object sender, EventArgs e) => { SetAlert(button_testLocalAgentConnectivity, "Recommended: Test before moving to Next"); };
            }
        }

        void BtnWirelessRetriveClick(object sender, EventArgs e)
        {
            RetriveMac();
        }

        /// <summary>
        /// Exports first so that the typed address is in the entity, then disables the page while
        /// the lookup runs. On success the MAC is written into the network entry, and SetData then
        /// reloads the boxes from the entity whether or not the lookup succeeded.
        /// </summary>
        void RetriveMac()
        {
            ExportDataToSut();

            Enabled = false;
            string mac = string.Empty;

            NetworkDetails details = _block.OsData.HostNetworks.Wired;

            if (GuiNetwork.RetrieveMac(details.Address, ref mac, details.NetworkInterface))
                details.MacAddress = mac;

            SetData();
            Enabled = true;
        }

        void TBPortTextChanged(object sender, EventArgs e)
        {
            string msg = string.Empty;
            // Unlike the other text handlers, this check runs without looking at any panel's
            // Enabled state.
            if (!Validator.validatePort(tb_Port.Text, ref msg))
            {
                GeneralValidateError(tb_Port, msg);
                return;
            }
            CancelErrorProvider(tb_Port);
        }

        void TBWirelessAddressTextChanged(object sender, EventArgs e)
        {
            // The check is skipped while panel_wireless is disabled.
            if (!panel_wireless.Enabled) return;
            string msg = string.Empty;
            if (!Validator.ValidateHostName(tb_wirelessAddress.Text, ref msg))
            {
                GeneralValidateError(tb_wirelessAddress, msg);
                return;
            }
            CancelErrorProvider(tb_wirelessAddress);
        }

        void TBWirelessMacTextChanged(object sender, EventArgs e)
        {
            if (!panel_wireless.Enabled) return;
            string msg = string.Empty;
            if (!Validator.validateMACAddress(tb_wirelessMAC.Text, ref msg))
            {
                GeneralValidateError(tb_wirelessMAC, msg);
                return;
            }
            CancelErrorProvider(tb_wirelessMAC);
        }

        private void btn_localHost_Click(object sender, EventArgs e)
        {
            // Setting the text triggers TBWirelessAddressTextChanged, which validates the loopback
            // address before RetriveMac exports it and looks up its MAC.
            tb_wirelessAddress.Text = "127.0.0.1";
            RetriveMac();
        }
        #endregion
    }
}
