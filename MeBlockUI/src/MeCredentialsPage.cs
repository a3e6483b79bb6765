/*
 * Shows the ME settings page of a configuration wizard: it fills text boxes from the MeBlock and
 * SystemBlock of a GenericEntity, writes edits back, and can run a connectivity test.
 * LoadDataFromEntity must run first, because it caches _meBlock and _systemBlock, and every later
 * call reads them. It also copies host network data into the ME block and picks which panels to
 * show from the platform size (RB2 or RB3) and the supported network interfaces. TestEnvironment
 * validates the fields, writes them through ExportDataToSut, then for RB2 runs TestConnectivity.
 * That method starts TestMeConnectivity in a progress dialog, and the static
 * testDefaultMEConnectivity flag picks which address is tested.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using Mono.Addins;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Blocks;
using ConfigGuiPluginInterface;
using AMT_SW_GUI;
using Utils;
using Utils.Exceptions;
using ConfigCore.DataStructure.Entiteis;
using Validator = Utils.Validator;

namespace MeBlockUI
{
    /// <summary>
    /// Mono.Addins extension attribute, which lets the add-in engine discover this page as an
    /// IConfigControl implementation.
    /// </summary>
    [Extension]
    public class MeCredentialsPage : UserControl, IConfigControl
    {
        private static readonly ILog DebugLog = LogManager.GetLogger(typeof(MeCredentialsPage));

        private GenericEntity _entity;
        private MeBlock _meBlock;
        private SystemBlock _systemBlock;
        private Form _parentForm;
        /// <summary>
        /// Static, so it is shared by every instance. Each test button's click handler sets it just
        /// before TestEnvironment, and TestMeConnectivity and TestConnectivity read it to pick the
        /// address and the alert icon.
        /// </summary>
        private static bool testDefaultMEConnectivity = true; // by default all tests run using Default NIC


        private const string USER_NAME_TIP = "Enter the user name of the Intel AMT user on the SUT who is the default Admin user.";
        private const string PASSWORD_TIP = "Enter the password of the Intel AMT user on the SUT. ";
        private const string TEST_ME_CONNECTIVITY_TIP = "Recommendation: Test before moving Next";

        #region Window Controls

        private IContainer components;
        private ToolTip toolTip1;
        private ToolTip toolTip2;
        /// <summary>
        /// Three ErrorProviders share the page: errorProvider1 shows validation errors,
        /// infoProvider shows hints with its own icon, and alertProvider marks test buttons that
        /// should be pressed again.
        /// </summary>
        private ErrorProvider errorProvider1;
        private ErrorProvider infoProvider;
        private ErrorProvider alertProvider;
        private Panel TCPDataPanel;
        private Label lblTCPData;
        private TextBox txtTCPData;
        private Panel WLAN_Panel;
        private Label lblWLANIP;
        private TextBox txtWLANIP;
        private AMT_InnerButton button_testWLANMeConnectivity;
        private Panel panel_cred;
        private Label label1;
        private TextBox tb_UserName;
        private TextBox tb_pwd;
        private Label label2;
        private Panel Default_Panel;
        private Label label_ip;
        private TextBox tb_address;
        private AMT_InnerButton button_testMeConnectivity;

        #endregion

        #region Window Initiate

        public MeCredentialsPage()
        {
            InitializeComponent();
        }

        public void AllowEditing(bool allowEditing)
        {
            Enabled = allowEditing;
        }

        public string GetPageTitle()
        {
            return "Intel® ME Settings";
        }
        
        /// <summary>
        /// Returns false on a null entity or when either block is missing, but _parentForm and
        /// _entity are already assigned by then. Once both blocks exist it returns true even if
        /// filling the controls throws, because that part is caught and logged.
        /// </summary>
        public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
        {
            if (entity == null)
            {
                return false;
            }

            _parentForm = parentForm;
            _entity = entity;
            _meBlock = _entity.Blocks.GetBlock(typeof(MeBlock)) as MeBlock;
            if (_meBlock == null)
            {
                return false;
            }

            _systemBlock = _entity.Blocks.GetBlock(typeof(SystemBlock)) as SystemBlock;
            if (_systemBlock == null)
            {
                return false;
            }

            // Runs before the text boxes are filled, so on RB2 with WIRELESS_ONLY the ME default
            // network already holds the host's default address when tb_address reads it.
            SetNetwork();

            // Removing before adding keeps repeated loads from subscribing SynchronizeNetworks
            // more than once. Removing a handler that is not subscribed does nothing.
            _systemBlock.NetworkSkuData.SupportedNetworksChange -= _meBlock.Networks.SynchronizeNetworks;
            _systemBlock.NetworkSkuData.SupportedNetworksChange += _meBlock.Networks.SynchronizeNetworks;

            try
            {
                if (_meBlock.MeUsers.HasDefaultUser)
                {
                    tb_UserName.Text = _meBlock.MeUsers.DefaultUser.UserName;
                    tb_pwd.Text = _meBlock.MeUsers.DefaultUser.Password;
                }
                else
                {
                    tb_UserName.Text = "";
                    tb_pwd.Text = "";
                }

                // RB2 shows the default-interface panel. The WLAN panel appears only for
                // WIRED_AND_WIRELESS, and the TCP retransmission panel only for the two
                // wireless-capable interface sets.
                if (_meBlock.MEPlatformSize == PetsPowerDataStructure.PlatformSize.RB2)
                {
                    Default_Panel.Visible = true;
                    WLAN_Panel.Visible = false;

                    // The label names the system's default interface, so the user sees which
                    // adapter the typed address belongs to.
                    label_ip.Text = _systemBlock.NetworkSkuData.DefaultNetworkInterface.ToString() + " IPv4 Address";
                    tb_address.Text = _meBlock.Networks.HasDefault ? _meBlock?.Networks?.Default?.Address : "";
                    tb_address.Enabled = true;

                    alertProvider.SetError(button_testMeConnectivity, TEST_ME_CONNECTIVITY_TIP);
                    alertProvider.SetError(button_testWLANMeConnectivity, TEST_ME_CONNECTIVITY_TIP);
                    TCPDataPanel.Visible = false;

                    txtTCPData.Text = _meBlock.TCPDataRetransmission.ToString();
                    infoProvider.SetError(tb_address, "Enter the ME LAN address.\nFor more details, see the User Manual");

                    if (_systemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRELESS_ONLY)
                    {
                          TCPDataPanel.Visible = true;
                        // With the WLAN panel hidden, the TCP panel takes its slot: y = 144 from
                        // the designer layout.
                        TCPDataPanel.Location = new Point(6, WLAN_Panel.Location.Y);
                        tb_address.Enabled = false;
                        infoProvider.SetError(tb_address, "In wireless networks, ME inherits it's address from the host address.");
                        alertProvider.SetError(button_testWLANMeConnectivity, TEST_ME_CONNECTIVITY_TIP);
                    }
                    else if (_systemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS)
                    {
                        WLAN_Panel.Visible = true;
                        TCPDataPanel.Visible = true;
                        // Stacked under the visible WLAN panel: 144 + 67 + 6 = y 217.
                        TCPDataPanel.Location = new Point(6, WLAN_Panel.Location.Y + WLAN_Panel.Size.Height + 6);
                        alertProvider.SetError(button_testWLANMeConnectivity, TEST_ME_CONNECTIVITY_TIP);

                        // The WLAN address comes from the host's network list. When one exists,
                        // the box is read-only, and ExportDataToSut later writes that same text
                        // back to both ME and host.
                        NetworkDetails wlanNetwork = _systemBlock.OsData.HostNetworks.Find(NetworkInterface.WLAN);
                        if (wlanNetwork != null)
                        {
                            txtWLANIP.Text = wlanNetwork.Address;
                            txtWLANIP.Enabled = false;
                        }
                        infoProvider.SetError(txtWLANIP, "In wireless networks, ME inherits it's address from the host address.");
                    }
                }
                else if (_meBlock.MEPlatformSize == PetsPowerDataStructure.PlatformSize.RB3)
                {
                    // RB3 hides both address panels and clears their hints and alerts, leaving
                    // only the credentials visible.
                    WLAN_Panel.Visible = Default_Panel.Visible = false;
                    infoProvider.SetError(tb_address, "");
                    alertProvider.SetError(button_testMeConnectivity, "");
                    alertProvider.SetError(button_testWLANMeConnectivity, "");
                    TCPDataPanel.Visible = false;
                }
            }
            catch (Exception e)
            {
                e.ReportToDebugLog(DebugLog);
            }
            // These run after the try block, so the credential hints are set even when loading the
            // network fields failed.
            tb_UserName.Tag = USER_NAME_TIP;
            tb_pwd.Tag = PASSWORD_TIP;
            infoProvider.SetError(tb_UserName, USER_NAME_TIP);
            infoProvider.SetError(tb_pwd, PASSWORD_TIP);

            // Runs on every load and attaches new lambdas each time, so each load adds another set
            // of handlers to the page's direct children.
            SetAlertOnControlsChange();            

            return true;
        }

        /// <summary>
        /// Writes fields without running ValidateFormat. Validation only happens in
        /// TestEnvironment.
        /// </summary>
        public bool SaveDataToEntity()
        {
            return ExportDataToSut();
        }

        /// <summary>
        /// True only when a block has been loaded and its platform size is RB2 or RB3. Any other
        /// size, or no load yet, returns false.
        /// </summary>
        public bool PreRequisite()
        {
            // validate block exist
            if(_meBlock != null)
            {
                // validate platform is in use 
                if(_meBlock.MEPlatformSize == PetsPowerDataStructure.PlatformSize.RB2 || _meBlock.MEPlatformSize == PetsPowerDataStructure.PlatformSize.RB3)
                {
                    return true;
                }
            }            
            return false;
        }

        /// <summary>
        ///     Creates user if doesnt exists and attempt connection      
        ///     returns false if validate format doesn't validate 
        ///     else returns result of TestConnectivity
        /// </summary>
        /// <returns></returns>
        public bool TestEnvironment()
        {
            // Order matters here: fields are validated, then written into the blocks, and only
            // then tested. TestMeConnectivity reads addresses from _meBlock, not from the text
            // boxes.
            string invalidValues = string.Empty;

            if (!ValidateFormat(ref invalidValues))
            {
                MessageManager.ShowWarningMessage("Invalid values: " + invalidValues, "Warning", MessageBoxButtons.OK);
                return false;
            }       
            
            // Its boolean result is not checked, so a failed export still goes on to the test.
            ExportDataToSut();

            // platform does not host, return success
            if (_meBlock.MEPlatformSize == PetsPowerDataStructure.PlatformSize.RB3)
            {
                return true;
            }  

            return TestConnectivity();
        }

        /// <summary>
        ///     Should only be providing info to the user provider,
        ///     don't want user to take appropariate steps to resolve issue if there is one.
        ///     a solution after the initial save/test will be prompting the user for the optional information
        ///     if ME setup did not go through
        /// </summary>
        public void TestMeConnectivity()
        {

            // Runs on the progress dialog's worker. The default path does nothing when no default
            // network exists, so no exception reaches TestConnectivity in that case.
            if (testDefaultMEConnectivity)
            {
                NetworkDetails wired = _meBlock.Networks.Default;
                if (wired != null)
                {
                    MeBlockUINetwork.GetCoreVersionThread(wired.Address, _meBlock);
                }
            }
            else if (!testDefaultMEConnectivity)
            {
                // ExportDataToSut puts the WLAN entry here from txtWLANIP for WIRED_AND_WIRELESS.
                // A missing or empty address throws, and TestConnectivity treats a caught
                // exception as a failed connection.
                NetworkDetails wireless = _meBlock.Networks.Find(NetworkInterface.WLAN);
                if (wireless == null || string.IsNullOrEmpty(wireless.Address))
                {
                     throw new Exception("Wireless address is not defined");
                }
                MeBlockUINetwork.GetCoreVersionThread(wireless.Address, _meBlock);
            }
        }

        #endregion

        #region Validations

        /// <summary>
        /// Checks every field rather than stopping at the first failure, so each invalid box gets
        /// its error icon in a single pass. The overall result is false if any check failed.
        /// </summary>
        public bool ValidateFormat(ref string msg)
        {
            bool result = true;
            msg = string.Empty;

            if (!Validator.ValidateDigestUser(tb_UserName.Text, ref msg))
            {
                GeneralValidateError(tb_UserName, msg);
                result = false;
            }
            else
            {
                CancelErrorProvider(tb_UserName);
            }

            if (!Validator.ValidateDigestPwd(tb_pwd.Text, ref msg))
            {
                GeneralValidateError(tb_pwd, msg);
                result = false;
            }
            else
            {
                CancelErrorProvider(tb_pwd);
            }

            // Control.Visible is false while the parent panel is hidden, so the address is only
            // checked where its panel shows (RB2). The else branch also clears a stale error on a
            // hidden box.
            if (tb_address.Visible && !Validator.ValidateHostName(tb_address.Text, ref msg))
            {
                GeneralValidateError(tb_address, msg);
                result = false;
            }
            else
            {
                CancelErrorProvider(tb_address);
            }

            // The TCP value is only checked when its panel is shown, which matches ExportDataToSut
            // parsing it only for wireless-capable interface sets.
            if (txtTCPData.Visible && !Validator.validateTCPData(txtTCPData.Text, ref msg))
            {
                GeneralValidateError(txtTCPData, msg);
                result = false;

            }
            else
            {
                CancelErrorProvider(txtTCPData);
            }

            return result;
        }


        /// <summary>
        /// Walks only the page's direct children (the panels) and re-raises the test alert on the
        /// default button whenever one of them reports a change.
        /// </summary>
        private void SetAlertOnControlsChange()
        {
            foreach (Control c in this.Controls)
            {
                if (c is CheckBox)
                {
                    (c as CheckBox).CheckedChanged += (sender, e) =>
                        {
                            SetAlert(button_testMeConnectivity, TEST_ME_CONNECTIVITY_TIP);
                        };
                }
                else
                {
                    c.TextChanged += (sender, e) =>
                        {
                            SetAlert(button_testMeConnectivity, TEST_ME_CONNECTIVITY_TIP);
                        };
                }
            }
        }

        /// <summary>
        /// Clears the hint first, so the error icon and message are the only marker shown on that
        /// control.
        /// </summary>
        private void GeneralValidateError(Control control, string msg)
        {
            infoProvider.SetError(control, "");
            errorProvider1.SetError(control, msg);
        }

        private void CancelErrorProvider(Control control)
        {
            errorProvider1.SetError(control, "");
        }

        private void SetAlert(Control control, string msg)
        {
            alertProvider.SetError(control, msg);
        }

        private void CancelAlertrProvider(Control control)
        {
            alertProvider.SetError(control, "");
        }

        #endregion

        #region Misc

        /// <summary>
        ///     Exports values to SUT if they are defined,
        ///     Attempts to set all SUT info with user inputs
        ///     else return false 
        /// </summary>
        /// <returns></returns>
        private bool ExportDataToSut()
        {
            // setup the data in COMP/ME Block
            try
            {
                // An empty user list gets one user flagged IsDefault, so the DefaultUser writes
                // below have an entry to update.
                if (_meBlock.MeUsers.Count == 0)
                {
                    _meBlock.MeUsers.Add(new UserInfo()
                    { IsDefault = true });
                }

                if (_systemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS || _systemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRELESS_ONLY)
                {
                    int tcpData;
                    // Text that does not parse keeps the stored value. For example "30" stores 30,
                    // while "abc" or an empty box leaves TCPDataRetransmission unchanged.
                    if (int.TryParse(txtTCPData.Text, out tcpData))
                    {
                        _meBlock.TCPDataRetransmission = tcpData;
                    }
                }

                    // The default user is always rewritten from the boxes with DIGEST
                    // authentication, even on RB3.
                    _meBlock.MeUsers.DefaultUser.Authentication = UserInfo.AuthenticationType.DIGEST;
                    _meBlock.MeUsers.DefaultUser.Password = tb_pwd.Text;
                    _meBlock.MeUsers.DefaultUser.UserName = tb_UserName.Text;
                
                    // Network manipulation
                    NetworkDetails wired = _meBlock.Networks.Find(_systemBlock.NetworkSkuData.DefaultNetworkInterface);
                    // Finds or creates the entry for the system's default interface, writes the
                    // typed address (RB3 keeps the address copied from the host), and marks it as
                    // the ME default.
                    if (wired == null)
                    {
                        wired = new NetworkDetails(_systemBlock.NetworkSkuData.DefaultNetworkInterface);
                        _meBlock.Networks.List.Add(wired);
                    }
                    if (_meBlock.MEPlatformSize != PetsPowerDataStructure.PlatformSize.RB3)
                    {
                        wired.Address = tb_address.Text;
                    }

                    _meBlock.Networks.SetDefault(wired);

                    // Network manipulation
                    if (_systemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS)
                    {

                        // ME and host each get a WLAN entry if they lack one. Both then receive
                        // the same txtWLANIP text, which keeps the two lists in step.
                        NetworkDetails wireless = _meBlock.Networks.Wireless;
                        if (wireless == null)
                        {
                            wireless = new NetworkDetails(NetworkInterface.WLAN);
                            _meBlock.Networks.List.Add(wireless);
                        }

                        NetworkDetails hostWireless = _systemBlock.OsData.HostNetworks.Wireless;
                        if (hostWireless == null)
                        {
                            hostWireless = new NetworkDetails(NetworkInterface.WLAN);
                            _systemBlock.OsData.HostNetworks.List.Add(hostWireless);
                        }
                        
                        wireless.Address = hostWireless.Address = txtWLANIP.Text;
                        // don't save the default interface since all default values are in LAN
                    }

                
                return true;
            }
            catch (Exception e)
            {
                e.ReportToDebugLog(DebugLog);
                return false;
            }
            
           
        }

        /// <summary>
        ///     Synchronizes networks on ME <-> Host
        ///     Assumes per platform, ME uses the same types of network interfaces as host
        /// </summary>
        private void SetNetwork()
        {
            // Only for RB3 or WIRELESS_ONLY: the ME entry for the system's default interface takes
            // the host default's address and MAC, then becomes the ME default. With no host
            // default, both values become null.
            if(_meBlock != null)
            {
                if (_meBlock.MEPlatformSize == PetsPowerDataStructure.PlatformSize.RB3 || _systemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRELESS_ONLY)
                {
                    NetworkDetails wired = _meBlock.Networks.Find(_systemBlock.NetworkSkuData.DefaultNetworkInterface);
                    if (wired == null)
                    {
                        wired = new NetworkDetails(_systemBlock.NetworkSkuData.DefaultNetworkInterface);
                        _meBlock.Networks.List.Add(wired);
                    }
                    wired.Address = _systemBlock?.OsData?.HostNetworks?.Default?.Address;
                    wired.MacAddress = _systemBlock?.OsData?.HostNetworks?.Default?.MacAddress;

                    _meBlock.Networks.SetDefault(wired);

                }
            }
        }

        
        /// <summary>
        ///     Runs test to determine whether ME is functioning correctly
        ///     disables the control until test compeletion
        /// </summary>
        /// <returns></returns>
        private bool TestConnectivity()
        {
            // Disabling the page blocks further edits and clicks while the modal progress dialog
            // runs. It is re-enabled after the dialog closes.
            Enabled = false;
            bool result = true;

            // Start a new thread that tries to connect to ME
            using (ProgressWindow connectToMeWorker = new ProgressWindow(new Action<BackgroundWorker, DoWorkEventArgs, object[]>((sender, e, args) =>
            {
               // The worker calls TestMeConnectivity, which reads the static flag set by whichever
               // button was clicked.
               TestMeConnectivity();
            }), null, "Testing ME Connectivity",
                     "Connecting to the Platform and retrieving information...",
                     true /* cancel */, false /*determinate */
                     ))
            {
                // ShowDialog blocks until the worker ends or the user cancels. An exception from
                // the worker is then read from ExceptionCaught.
                connectToMeWorker.ShowDialog(this);
                if (connectToMeWorker.ExceptionCaught != null)
                {
                    MessageManager.ShowErrorMessage("Connection Failed.\n" + connectToMeWorker.ExceptionCaught.Message, "ME Connectivity Result", _parentForm);
                    result = false;
                }
                else if (connectToMeWorker.DialogResult != DialogResult.Cancel)
                {
                    MessageManager.ShowMessage("Connection Succeeded", "ME Connectivity Result");
                }
            }

            // Clears the alert on the button for the interface just tested, whether or not the
            // connection succeeded.
            if (testDefaultMEConnectivity)
            {
                CancelAlertrProvider(button_testMeConnectivity);
            }
            else
            {
                CancelAlertrProvider(button_testWLANMeConnectivity);
            }
            Enabled = true;

            return result;
        }

        #endregion

        #region DesignerEvents

        private void button_testWLANMeConnectivity_Click(object sender, EventArgs e)
        {
            // Selects the WLAN address for the test that follows. The boolean from TestEnvironment
            // is discarded, since its own messages already tell the user.
            testDefaultMEConnectivity = false;
            TestEnvironment();
        }

        private void button_testMeConnectivity_Click(object sender, EventArgs e)
        {
            // Selects the default-interface address for the test that follows.
            testDefaultMEConnectivity = true;
            TestEnvironment();
        }

        private void TbUserNameTextChanged(object sender, EventArgs e)
        {


            string msg = string.Empty;

            if (!Validator.ValidateDigestUser(tb_UserName.Text, ref msg))
            {
                GeneralValidateError(tb_UserName, msg);
                return;
            }
            CancelErrorProvider(tb_UserName);
        }

        private void TbPwdTextChanged(object sender, EventArgs e)
        {
            string msg = string.Empty;

            if (!Validator.ValidateDigestPwd(tb_pwd.Text, ref msg))
            {
                GeneralValidateError(tb_pwd, msg);
                return;
            }
            CancelErrorProvider(tb_pwd);
        }

        private void TbAddressTextChanged(object sender, EventArgs e)
        {
            string msg = string.Empty;

            if (!Validator.ValidateHostName(tb_address.Text, ref msg))
            {
                GeneralValidateError(tb_address, msg);
                return;
            }
            CancelErrorProvider(tb_address);
        }

        private void txtTCPData_TextChanged(object sender, EventArgs e)
        {
            String msg = "";
            if (!Validator.validateTCPData(txtTCPData.Text, ref msg))
            {
                GeneralValidateError(txtTCPData, msg);
                return;
            }

            CancelErrorProvider(txtTCPData);
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltips, error providers and both test
        /// buttons created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the layout: credentials at y 9, the default panel at 73, WLAN at 144 and TCP at
        /// 231, with the password box masked. Only the two test buttons' Click events are wired
        /// here. LoadDataFromEntity later moves the TCP panel and sets which panels are visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeCredentialsPage));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.infoProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.alertProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.TCPDataPanel = new System.Windows.Forms.Panel();
            this.lblTCPData = new System.Windows.Forms.Label();
            this.txtTCPData = new System.Windows.Forms.TextBox();
            this.WLAN_Panel = new System.Windows.Forms.Panel();
            this.lblWLANIP = new System.Windows.Forms.Label();
            this.txtWLANIP = new System.Windows.Forms.TextBox();
            this.button_testWLANMeConnectivity = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.panel_cred = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.tb_UserName = new System.Windows.Forms.TextBox();
            this.tb_pwd = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.button_testMeConnectivity = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.tb_address = new System.Windows.Forms.TextBox();
            this.label_ip = new System.Windows.Forms.Label();
            this.Default_Panel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).BeginInit();
            this.TCPDataPanel.SuspendLayout();
            this.WLAN_Panel.SuspendLayout();
            this.panel_cred.SuspendLayout();
            this.Default_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 50000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // toolTip2
            // 
            this.toolTip2.AutoPopDelay = 500000;
            this.toolTip2.InitialDelay = 500;
            this.toolTip2.IsBalloon = true;
            this.toolTip2.ReshowDelay = 100;
            this.toolTip2.ShowAlways = true;
            this.toolTip2.Tag = "";
            this.toolTip2.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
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
            // alertProvider
            // 
            this.alertProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.alertProvider.ContainerControl = this;
            this.alertProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("alertProvider.Icon")));
            // 
            // TCPDataPanel
            // 
            this.TCPDataPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.TCPDataPanel.Controls.Add(this.lblTCPData);
            this.TCPDataPanel.Controls.Add(this.txtTCPData);
            this.TCPDataPanel.Location = new System.Drawing.Point(6, 231);
            this.TCPDataPanel.Name = "TCPDataPanel";
            this.TCPDataPanel.Size = new System.Drawing.Size(361, 43);
            this.TCPDataPanel.TabIndex = 30;
            // 
            // lblTCPData
            // 
            this.lblTCPData.AutoSize = true;
            this.lblTCPData.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.lblTCPData.Location = new System.Drawing.Point(12, 9);
            this.lblTCPData.Name = "lblTCPData";
            this.lblTCPData.Size = new System.Drawing.Size(187, 13);
            this.lblTCPData.TabIndex = 106;
            this.lblTCPData.Text = "TCP Data Retransmission in Seconds ";
            // 
            // txtTCPData
            // 
            this.txtTCPData.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtTCPData.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.txtTCPData.Location = new System.Drawing.Point(216, 6);
            this.txtTCPData.MaxLength = 10;
            this.txtTCPData.Name = "txtTCPData";
            this.txtTCPData.Size = new System.Drawing.Size(113, 21);
            this.txtTCPData.TabIndex = 7;
            this.txtTCPData.Text = "0";
            // 
            // WLAN_Panel
            // 
            this.WLAN_Panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.WLAN_Panel.Controls.Add(this.lblWLANIP);
            this.WLAN_Panel.Controls.Add(this.txtWLANIP);
            this.WLAN_Panel.Controls.Add(this.button_testWLANMeConnectivity);
            this.WLAN_Panel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.WLAN_Panel.Location = new System.Drawing.Point(6, 144);
            this.WLAN_Panel.Name = "WLAN_Panel";
            this.WLAN_Panel.Size = new System.Drawing.Size(361, 67);
            this.WLAN_Panel.TabIndex = 29;
            // 
            // lblWLANIP
            // 
            this.lblWLANIP.AutoSize = true;
            this.lblWLANIP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.lblWLANIP.Location = new System.Drawing.Point(7, 10);
            this.lblWLANIP.Name = "lblWLANIP";
            this.lblWLANIP.Size = new System.Drawing.Size(105, 13);
            this.lblWLANIP.TabIndex = 102;
            this.lblWLANIP.Text = "WLAN IPv4 Address";
            // 
            // txtWLANIP
            // 
            this.txtWLANIP.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.txtWLANIP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.txtWLANIP.Location = new System.Drawing.Point(155, 7);
            this.txtWLANIP.MaxLength = 50;
            this.txtWLANIP.Name = "txtWLANIP";
            this.txtWLANIP.Size = new System.Drawing.Size(113, 21);
            this.txtWLANIP.TabIndex = 5;
            // 
            // button_testWLANMeConnectivity
            // 
            this.button_testWLANMeConnectivity.BackColor = System.Drawing.Color.Transparent;
            this.button_testWLANMeConnectivity.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_testWLANMeConnectivity.BackgroundImage")));
            this.button_testWLANMeConnectivity.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_testWLANMeConnectivity.CanBeWide = false;
            this.button_testWLANMeConnectivity.FlatAppearance.BorderSize = 0;
            this.button_testWLANMeConnectivity.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.button_testWLANMeConnectivity.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.button_testWLANMeConnectivity.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_testWLANMeConnectivity.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.button_testWLANMeConnectivity.Location = new System.Drawing.Point(155, 32);
            this.button_testWLANMeConnectivity.Name = "button_testWLANMeConnectivity";
            this.button_testWLANMeConnectivity.Size = new System.Drawing.Size(113, 23);
            this.button_testWLANMeConnectivity.TabIndex = 6;
            this.button_testWLANMeConnectivity.Text = "Test Connectivity";
            this.button_testWLANMeConnectivity.UseVisualStyleBackColor = false;
            this.button_testWLANMeConnectivity.Click += new System.EventHandler(this.button_testWLANMeConnectivity_Click);
            // 
            // panel_cred
            // 
            this.panel_cred.Controls.Add(this.label1);
            this.panel_cred.Controls.Add(this.tb_UserName);
            this.panel_cred.Controls.Add(this.tb_pwd);
            this.panel_cred.Controls.Add(this.label2);
            this.panel_cred.Location = new System.Drawing.Point(6, 9);
            this.panel_cred.Name = "panel_cred";
            this.panel_cred.Size = new System.Drawing.Size(361, 58);
            this.panel_cred.TabIndex = 27;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label1.Location = new System.Drawing.Point(9, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 100;
            this.label1.Text = "User Name";
            // 
            // tb_UserName
            // 
            this.tb_UserName.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_UserName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_UserName.Location = new System.Drawing.Point(157, 6);
            this.tb_UserName.MaxLength = 30;
            this.tb_UserName.Name = "tb_UserName";
            this.tb_UserName.Size = new System.Drawing.Size(113, 21);
            this.tb_UserName.TabIndex = 1;
            // 
            // tb_pwd
            // 
            this.tb_pwd.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_pwd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_pwd.Location = new System.Drawing.Point(157, 33);
            this.tb_pwd.MaxLength = 30;
            this.tb_pwd.Name = "tb_pwd";
            this.tb_pwd.Size = new System.Drawing.Size(113, 21);
            this.tb_pwd.TabIndex = 2;
            this.tb_pwd.UseSystemPasswordChar = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label2.Location = new System.Drawing.Point(9, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 101;
            this.label2.Text = "Password";
            // 
            // button_testMeConnectivity
            // 
            this.button_testMeConnectivity.BackColor = System.Drawing.Color.Transparent;
            this.button_testMeConnectivity.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_testMeConnectivity.BackgroundImage")));
            this.button_testMeConnectivity.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button_testMeConnectivity.CanBeWide = false;
            this.button_testMeConnectivity.FlatAppearance.BorderSize = 0;
            this.button_testMeConnectivity.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.button_testMeConnectivity.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.button_testMeConnectivity.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_testMeConnectivity.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.button_testMeConnectivity.Location = new System.Drawing.Point(155, 32);
            this.button_testMeConnectivity.Name = "button_testMeConnectivity";
            this.button_testMeConnectivity.Size = new System.Drawing.Size(113, 23);
            this.button_testMeConnectivity.TabIndex = 4;
            this.button_testMeConnectivity.Text = "Test Connectivity";
            this.button_testMeConnectivity.UseVisualStyleBackColor = false;
            this.button_testMeConnectivity.Click += new System.EventHandler(this.button_testMeConnectivity_Click);
            // 
            // tb_address
            // 
            this.tb_address.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.tb_address.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.tb_address.Location = new System.Drawing.Point(155, 7);
            this.tb_address.MaxLength = 50;
            this.tb_address.Name = "tb_address";
            this.tb_address.Size = new System.Drawing.Size(113, 21);
            this.tb_address.TabIndex = 3;
            // 
            // label_ip
            // 
            this.label_ip.AutoSize = true;
            this.label_ip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.label_ip.Location = new System.Drawing.Point(7, 10);
            this.label_ip.Name = "label_ip";
            this.label_ip.Size = new System.Drawing.Size(94, 13);
            this.label_ip.TabIndex = 102;
            this.label_ip.Text = "LAN IPv4 Address";
            // 
            // Default_Panel
            // 
            this.Default_Panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Default_Panel.Controls.Add(this.label_ip);
            this.Default_Panel.Controls.Add(this.tb_address);
            this.Default_Panel.Controls.Add(this.button_testMeConnectivity);
            this.Default_Panel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Default_Panel.Location = new System.Drawing.Point(6, 73);
            this.Default_Panel.Name = "Default_Panel";
            this.Default_Panel.Size = new System.Drawing.Size(361, 65);
            this.Default_Panel.TabIndex = 28;
            // 
            // MeCredentialsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel_cred);
            this.Controls.Add(this.WLAN_Panel);
            this.Controls.Add(this.Default_Panel);
            this.Controls.Add(this.TCPDataPanel);
            this.Name = "MeCredentialsPage";
            this.Size = new System.Drawing.Size(382, 308);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).EndInit();
            this.TCPDataPanel.ResumeLayout(false);
            this.TCPDataPanel.PerformLayout();
            this.WLAN_Panel.ResumeLayout(false);
            this.WLAN_Panel.PerformLayout();
            this.panel_cred.ResumeLayout(false);
            this.panel_cred.PerformLayout();
            this.Default_Panel.ResumeLayout(false);
            this.Default_Panel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
