/*
 * Edits the host OS settings of a configuration entity: the default OS user's credentials, the
 * wired and wireless host addresses and MACs, and the local agent's port. LoadDataFromEntity must
 * run first, because it sets _entity, _block and _appToolBlock, which every other method reads.
 * SetData copies block values into the text boxes and ExportDataToSut copies them back. Panel
 * enablement from SetPanels decides which fields are validated live and which are written. Three
 * ErrorProviders share the work: infoProvider shows hints, errorProvider1 shows validation
 * failures, and alertProvider recommends a connectivity test after a change.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using ConfigGuiPluginInterface;

using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigCore.DataStructure;
using Mono.Addins;
using Utils;
using Utils.Exceptions;

using System.Collections.Generic;
using ConfigGuiUtils;
using ConfigMe.DataStructure.Entiteis;
using AMT_SW_GUI;

using log4net;

#endregion

namespace ApplicationToolsBlockUI
{
	[Extension]
	public partial class OSCredentialsPage : UserControl, IConfigControl
	{
		
		#region c'tor
		/// <summary>
		/// Builds only the designer controls; the entity and block fields stay null until
		/// LoadDataFromEntity is called.
		/// </summary>
		public OSCredentialsPage()
		{
			InitializeComponent();
		}
		
		#endregion
		
		#region Interface
		
		/// <summary>
		/// Disabling the UserControl also disables every child control, so one assignment locks the
		/// whole page.
		/// </summary>
		public void AllowEditing(bool allowEditing)
		{
			Enabled = allowEditing;
		}

		public string GetPageTitle()
		{
			return "General Host Settings";
		}

		/// <summary>
		/// Throws on a null entity and returns false when the entity has no SystemBlock. In that
		/// case the fields are assigned but the controls are not filled. The ApplicationToolsBlock
		/// may be absent; only the new-mode port default below guards against that.
		/// </summary>
		public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}

			_parentForm = parentForm;
			_entity = entity;
			_block = _entity.Blocks.GetBlock(typeof(SystemBlock)) as SystemBlock;

			if (_entity == null || _block == null)
			{
				return false;
			}

			_appToolBlock = _entity.Blocks.GetBlock(typeof(ApplicationToolsBlock)) as ApplicationToolsBlock;

            // Removing the handler before adding it keeps a single subscription when the page is
            // loaded again for the same block; otherwise SynchronizeNetworks would run once per
            // extra load on each change.
            _block.NetworkSkuData.SupportedNetworksChange -= _block.OsData.HostNetworks.SynchronizeNetworks;
            _block.NetworkSkuData.SupportedNetworksChange += _block.OsData.HostNetworks.SynchronizeNetworks;
            
			//inputs
			tb_UserName.Tag = "Enter the OS user name of the SUT who is the default Admin user or another user\nthat has Administrator rights on that system.";
			tb_wiredAddress.Tag = "Enter the LAN address of the SUT's operating system.\nFor more details, see the User Manual.";
			tb_wirelessAddress.Tag = "Enter the WLAN address of the SUT's operating system.\nFor more details, see the User Manual.";
			tb_Port.Tag = "Enter the Port Number to communicate with the SUT's local agent, default should be 12000.\nFor more details, see the User Manual.";

			// Sets the initial messages
			infoProvider.SetError(tb_UserName, "Enter the OS user name of the SUT who is the default Admin user or another user\nthat has Administrator rights on that system.");
			// These hint icons stay until GeneralValidateError clears one to show an error on the
			// same control.
			infoProvider.SetError(tb_Port, "Enter the Port Number to communicate with the SUT's local agent, default should be 12000.\nFor more details, see the User Manual.");
			infoProvider.SetError(tb_wiredAddress, "Enter the LAN address of the SUT's operating system.\nFor more details, see the User Manual.");
			infoProvider.SetError(tb_wirelessAddress, "Enter the WLAN address of the SUT's operating system.\nFor more details, see the User Manual.");

			// New configurations take the port from app settings: the AndroidServicePort key for
			// Android, servicePort for any other OS type. A missing key gives
			// Convert.ToInt32(null), which is 0, while non-numeric text throws FormatException out
			// of this method.
			if (mode == ConfigTabMode.New)
			{
				string portNumber = _block.OsData.OsType == OsInfo.OSType.Android ? AndroidServicePort : WindowsServicePort;
				if (_appToolBlock != null)
				{
					_appToolBlock.Agent.CommunicationPort = Convert.ToInt32(portNumber);
				}
			}
            
			// SetData runs before the alert handlers are attached, so filling the boxes during
			// loading does not raise the "test before Next" alert.
			SetData();
			
			SetAlertOnControlsChange();

			return true;
		}

		/// <summary>
		/// Performs no format validation; it returns false only when ExportDataToSut caught an
		/// exception.
		/// </summary>
		public bool SaveDataToEntity()
		{
			return ExportDataToSut();
		}

		public bool PreRequisite()
		{
			return true;
		}

		#endregion

        #region MISC

        /// <summary>
        /// Runs every check instead of stopping at the first failure, so each bad field gets its
        /// own error icon. The same msg goes to each validator, so a later call can replace the
        /// text of an earlier failure.
        /// </summary>
        public bool ValidateFormat(ref string msg)
        {
            msg = string.Empty;
            bool result = true;

            //user name
            if (!Validator.ValidateDigestUser(tb_UserName.Text, ref msg) && panel_cred.Enabled)
            {
                // Credential failures count only while panel_cred is enabled. When the panel is
                // disabled, as for Android, an invalid value takes the else branch and its error
                // icon is cleared.
                GeneralValidateError(tb_UserName, msg);
                result = false;
            }
            else
            {
                CancelErrorProvider(tb_UserName);
            }

            //password
            if (!Validator.ValidateDigestPwd(tb_pwd.Text, ref msg) && panel_cred.Enabled)
            {
                GeneralValidateError(tb_pwd, msg);
                result = false;
            }
            else
            {
                CancelErrorProvider(tb_pwd);
            }

            //wired
            if (IsWired() &&  !ValidateNetworkData(tb_wiredAddress, tb_wiredMAC, ref msg))
            {
                result = false;
            }
            //wireless
            if (IsWireless() && !ValidateNetworkData(tb_wirelessAddress, tb_wirelessMAC, ref msg))
            {
               result = false;
            }

            //port number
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
        /// Returns at the first failure, so when the address is invalid the MAC's error icon is
        /// left as it was.
        /// </summary>
        private bool ValidateNetworkData(TextBox address, TextBox mac, ref string msg)
        {
            //address
            if (!Validator.ValidateHostName(address.Text, ref msg))
            {
                GeneralValidateError(address, msg);
                return false;
            }
            else CancelErrorProvider(address);

            //mac
            if (!Validator.validateMACAddress(mac.Text, ref msg))
            {
                GeneralValidateError(mac, msg);
                return false;
            }
            else CancelErrorProvider(mac);
            
            return true;
        }

        private bool IsWired()
        {
            // True for WIRED_AND_WIRELESS, WIRED_AND_MEWIRELESS and WIRED_ONLY; for example,
            // WIRELESS_ONLY gives false here and true in IsWireless.
            if (_block.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS || _block.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_MEWIRELESS || _block.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_ONLY)
                return true;
            return false;
            
        }
        private bool IsWireless()
        {
            // Mirrors IsWired, with WIRELESS_ONLY in place of WIRED_ONLY; both methods return true
            // for the two combined values.
            if (_block.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS || _block.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRELESS_ONLY || _block.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_MEWIRELESS)
                return true;
            return false;
        }
        #endregion MISC

        #region TEST
        /// <summary>
        /// Validates first and shows the collected message on failure, then writes the fields into
        /// the entity so the connectivity test uses what the user typed. ExportDataToSut's return
        /// value is not checked here.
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
            
            // The page is disabled while the blocking test runs so no field can change mid-test.
            this.Enabled = false;
            // Android hosts are tested against the Android service; every other OS type uses the
            // regular service test.
            var result = GuiNetwork.TestConnectivity(_entity, _parentForm, _block.OsData.OsType == OsInfo.OSType.Android ?  TestConnectivityType.AndroidService : TestConnectivityType.Service);
            this.Enabled = true;

            return result;
        }
        #endregion TEST

        #region Data Export/ Import

        /// <summary>
        /// SetPanels runs first because each text assignment below fires that box's TextChanged
        /// validator, which checks whether its panel is enabled. Any exception is logged and leaves
        /// the remaining boxes unchanged.
        /// </summary>
        private void SetData()
        {
            try
            {
                SetPanels();
                tb_Port.Text = _appToolBlock.Agent.CommunicationPort.ToString();
                if (_block.OsData.Users.HasDefaultUser)
                {
                    // Credentials are filled only when a default user exists; otherwise the boxes
                    // keep their current text.
                    tb_UserName.Text = _block.OsData.Users.DefaultUser.UserName;
                    tb_pwd.Text = _block.OsData.Users.DefaultUser.Password;
                }

                // A null wireless or wired network clears its boxes, so stale text from an earlier
                // load does not remain.
                if (_block.OsData.HostNetworks.Wireless != null)
                {
                    tb_wirelessAddress.Text = _block.OsData.HostNetworks.Wireless.Address;
                    tb_wirelessMAC.Text = _block.OsData.HostNetworks.Wireless.MacAddress;
                }
                else
                {
                    tb_wirelessAddress.Text = string.Empty;
                    tb_wirelessMAC.Text = string.Empty;
                }

                if (_block.OsData.HostNetworks.Wired != null)
                {
                    tb_wiredAddress.Text = _block.OsData.HostNetworks.Wired.Address;
                    tb_wiredMAC.Text = _block.OsData.HostNetworks.Wired.MacAddress;
                }
                else
                {
                    tb_wiredAddress.Text = string.Empty;
                    tb_wiredMAC.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
            }
        }

        private void SetPanels()
        {
            // Android hosts get no credential fields; wired and wireless panels start disabled and
            // are enabled per the SKU.
            panel_cred.Enabled = _block.OsData.OsType != OsInfo.OSType.Android;
            panel_wired.Enabled = false;
            panel_wireless.Enabled = false;

            if (IsWired())
                 panel_wired.Enabled = true;
            if (IsWireless())
                 panel_wireless.Enabled = true;

            if (panel_cred.Enabled)
            {
                tb_UserName.Focus();
            }
            else
            {
                // Focus prefers credentials, then the wired address, then the wireless one; the
                // first two branches both focus the wired box.
                if (panel_wired.Enabled && panel_wireless.Enabled)
                {
                    tb_wiredAddress.Focus();
                }
                else if (panel_wired.Enabled)
                {
                    tb_wiredAddress.Focus();
                }
                else if (panel_wireless.Enabled)
                {
                    tb_wirelessAddress.Focus();
                }
            }
        }

        /// <summary>
        /// Clears the hint icon before setting the error so the two icons do not show side by side
        /// on one control.
        /// </summary>
        private void GeneralValidateError(Control control, string msg)
        {
            infoProvider.SetError(control, "");
            errorProvider1.SetError(control, msg);
        }

        /// <summary>
        /// Removes only the error; the cleared hint icon is not restored.
        /// </summary>
        private void CancelErrorProvider(Control control)
        {
            errorProvider1.SetError(control, "");
        }

        private void SetAlert(Control control, string msg)
        {
            alertProvider.SetError(control, msg);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Writes the page into the blocks in order: user, port, wired, wireless, then the default
        /// network. An exception at any step, such as non-numeric port text in Convert.ToInt32, is
        /// logged and skips every later step, returning false.
        /// </summary>
        private bool ExportDataToSut()
        {
            try
            {
                // An empty user list gets one default user so the DefaultUser writes below have a
                // target.
                if (_block.OsData.Users.Count == 0)
                {
                    _block.OsData.Users.Add(new UserInfo() { IsDefault = true });
                }
                if (panel_cred.Enabled)
                {
                    _block.OsData.Users.DefaultUser.Authentication = UserInfo.AuthenticationType.DIGEST;
                    _block.OsData.Users.DefaultUser.Password = tb_pwd.Text;
                    _block.OsData.Users.DefaultUser.UserName = tb_UserName.Text;
                }
                // Writes the port without checking _appToolBlock; a missing block raises an
                // exception here that the catch turns into false.
                _appToolBlock.Agent.CommunicationPort = Convert.ToInt32(tb_Port.Text);

                if (panel_wired.Enabled)
                {
                    // Reuses the existing LAN entry when Find returns one, editing it in place.
                    // The Contains check adds a newly created entry once and does not duplicate an
                    // existing one.
                    var wired = _block.OsData.HostNetworks.Find(NetworkInterface.LAN) ?? new NetworkDetails(NetworkInterface.LAN);
                    wired.Address = tb_wiredAddress.Text;
                    wired.MacAddress = tb_wiredMAC.Text;
                    if (!_block.OsData.HostNetworks.List.Contains(wired))
                        _block.OsData.HostNetworks.List.Add(wired);
                }

                if (panel_wireless.Enabled)
                {     
                    var wireless = _block.OsData.HostNetworks.Find(NetworkInterface.WLAN) ?? new NetworkDetails(NetworkInterface.WLAN);
                    wireless.Address = tb_wirelessAddress.Text;
                    wireless.MacAddress = tb_wirelessMAC.Text;
                    if (!_block.OsData.HostNetworks.List.Contains(wireless))
                        _block.OsData.HostNetworks.List.Add(wireless);
                    
                    //copy to me var
                    MeEntity me = _entity as MeEntity;
                    SystemBlock sb = _entity?.Blocks.GetBlock(typeof(SystemBlock)) as SystemBlock;
                    if (me != null && sb != null)
                    {
                        var meNetwork = me.MeBlock.Networks.Find(NetworkInterface.WLAN);
                        if (meNetwork != null)
                        {
                            me.MeBlock.Networks.Wireless.Address = wireless.Address;
                            me.MeBlock.Networks.Wireless.MacAddress = wireless.MacAddress;
                        }
                    }
                }
                // A DefaultNetworkInterface of LAN selects the wired entry; any other value
                // selects the wireless one.
                _block.OsData.HostNetworks.SetDefault(_block.NetworkSkuData.DefaultNetworkInterface == NetworkInterface.LAN ?
                _block.OsData.HostNetworks.Wired : _block.OsData.HostNetworks.Wireless);
                return true;
            }
            catch (Exception e)
            {
                e.ReportToDebugLog(_debugLog);
                return false;
            }

        }

        #endregion
        
        void ButtonTestLocalAgentConnectivityClick(object sender, EventArgs e)
        {
            TestEnvironment();
        }

        /// <summary>
        /// Exports first so the retrieval uses the address currently typed. On success it stores
        /// the MAC in the block, and SetData then refreshes the boxes from the block.
        /// </summary>
        void ButtonMacClick(object sender, EventArgs e)
        {
            ExportDataToSut();
            this.Enabled = false;
            string mac = string.Empty;
            var wired = _block.OsData.HostNetworks.Wired;
            if (GuiNetwork.RetrieveMac(wired.Address, ref mac, wired.NetworkInterface))
            {
                wired.MacAddress = mac;
            }
            SetData();
            this.Enabled = true;

            // The refresh fires the MAC validator, which may leave an error, so the icon is
            // cleared after retrieval.
            CancelErrorProvider(tb_wiredMAC);;
        }

        void TbUserNameTextChanged(object sender, EventArgs e)
        {
            // Disabled credential fields are not validated live, matching ValidateFormat, where
            // their failures do not count.
            if (!panel_cred.Enabled)
                return;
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
            if (!panel_cred.Enabled)
                return;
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
            // Iterates only the direct children (the four panels and the test button), not the
            // text boxes inside the panels. CheckBox children get CheckedChanged; every other
            // control gets TextChanged.
            foreach (var control in this.Controls)
            {
                if(control is CheckBox)
                {
                    (control as CheckBox).CheckedChanged += delegate(object sender, EventArgs e)
                    {
                        SetAlert(button_testLocalAgentConnectivity, "Recommended: Test before moving to Next");
                    };
                }
                else
                {
                    ((Control)control).TextChanged += delegate(object sender, EventArgs e)
                    {
                        SetAlert(button_testLocalAgentConnectivity, "Recommended: Test before moving to Next");
                    };
                }
            }
        }

        /// <summary>
        /// Same sequence as the wired retrieval, applied to the wireless network entry and its MAC
        /// box.
        /// </summary>
        void BtnWirelessRetriveClick(object sender, EventArgs e)
        {
            ExportDataToSut();
            this.Enabled = false;
            string mac = string.Empty;
            var wireless = _block.OsData.HostNetworks.Wireless;
            if (GuiNetwork.RetrieveMac(wireless.Address, ref mac, wireless.NetworkInterface))
            {
                wireless.MacAddress = mac;
            }
            SetData();
            this.Enabled = true;

            CancelErrorProvider(tb_wirelessMAC);
        }

        /// <summary>
        /// Has no panel check; panel1 is not disabled anywhere in this control.
        /// </summary>
        void TBPortTextChanged(object sender, EventArgs e)
        {
            string msg = string.Empty;
            if (!Validator.validatePort(tb_Port.Text, ref msg))
            {
                GeneralValidateError(tb_Port, msg);
                return;
            }
            else CancelErrorProvider(tb_Port);
        }

        void TBWirelessAddressTextChanged(object sender, EventArgs e)
        {
            // Skips validation while the wireless panel is disabled, so fields unused by this SKU
            // show no error.
            if (!panel_wireless.Enabled)
                return;
            string msg = string.Empty;
            if (!Validator.ValidateHostName(tb_wirelessAddress.Text, ref msg))
            {
                GeneralValidateError(tb_wirelessAddress, msg);
                return;
            }
            else CancelErrorProvider(tb_wirelessAddress);
        }

        void TBWiredAddressTextChanged(object sender, EventArgs e)
        {
            // Skips validation while the wired panel is disabled, matching ValidateFormat, which
            // checks wired data only when IsWired is true.
            if (!panel_wired.Enabled)
                return;
            string msg = string.Empty;
            if (!Validator.ValidateHostName(tb_wiredAddress.Text, ref msg))
            {
                GeneralValidateError(tb_wiredAddress, msg);
                return;
            }
            else CancelErrorProvider(tb_wiredAddress);
        }

        void TBWirelessMacTextChanged(object sender, EventArgs e)
        {
            // Uses the same MAC validator as ValidateNetworkData, so live feedback matches the
            // result of the final check.
            if (!panel_wireless.Enabled)
                return;
            string msg = string.Empty;
            if (!Validator.validateMACAddress(tb_wirelessMAC.Text, ref msg))
            {
                GeneralValidateError(tb_wirelessMAC, msg);
                return;
            }
            else CancelErrorProvider(tb_wirelessMAC);
        }

        void TBWiredMacTextChanged(object sender, EventArgs e)
        {
            // The wired MAC box also changes when SetData refreshes it after a Retrieve, so this
            // check runs on retrieved values too.
            if (!panel_wired.Enabled)
                return;
            string msg = string.Empty;
            if (!Validator.validateMACAddress(tb_wiredMAC.Text, ref msg))
            {
                GeneralValidateError(tb_wiredMAC, msg);
                return;
            }
            else CancelErrorProvider(tb_wiredMAC);
        }
    }
}
