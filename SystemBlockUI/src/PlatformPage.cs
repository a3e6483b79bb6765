using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigGuiPluginInterface;
using ConfigLayout.UI;
using ConfigMe.DataStructure.Blocks;
using Mono.Addins;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Utils.PlatfromDefinitions;

namespace SystemBlockUI
{
    /// <summary>
    /// Tab registered as a Mono.Addins extension; it chooses the SUT's platform (one of
    /// SupportedPlatforms.xml), its platform type, the network interfaces it supports and its OS,
    /// which the other pages, the power rules and the run read from the SystemBlock; for an ME SUT
    /// also its ME platform size (MeBlock), which decides the pages the editor shows.
    /// </summary>
    [Extension]
    public class PlatformPage : UserControl, IConfigControl
    {
        private SystemBlock _block;
        private MeBlock _meBlock;
        private ConfigTabMode _mode;
        // Set while the page fills its lists, so that only the user's choices enable Save.
        private bool isLoad;

        private ComboBox cb_Platform;
        private ComboBox cb_PlatformType;
        private ComboBox cb_Network;
        private ComboBox cb_Os;
        private ComboBox cb_MeSize;

        public PlatformPage()
        {
            InitializeComponent();
        }

        public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
        {
            _block = entity?.Blocks.GetBlock<SystemBlock>();
            if (_block == null)
            {
                return false;
            }

            _mode = mode;
            isLoad = true;
            cb_Platform.Items.Clear();
            cb_Platform.Items.AddRange(SupportedPlatformsConfigurations.Instance.SupportedPlatforms.ToArray());
            cb_Platform.SelectedItem = SupportedPlatformsConfigurations.Instance.SupportedPlatforms
                .FirstOrDefault(p => p.ID == _block.PlatformData.PlatformID || p.APSPlatformVersion == _block.PlatformData.Platform.ToString());
            cb_PlatformType.Items.Clear();
            cb_PlatformType.Items.AddRange(Enum.GetValues(typeof(PowerDataStructure.PlatformType)).Cast<object>().ToArray());
            cb_PlatformType.SelectedItem = _block.PlatformData.PlatformType;
            Fill(cb_Network, _block.NetworkSkuData.SupportedNetworkInterface);
            Fill(cb_Os, _block.OsData.OsType);
            _meBlock = entity.Blocks.GetBlock<MeBlock>();
            cb_MeSize.Enabled = _meBlock != null;
            cb_MeSize.Items.Clear();
            cb_MeSize.Items.AddRange(Enum.GetValues(typeof(PetsPowerDataStructure.PlatformSize)).Cast<object>().Distinct().ToArray());
            cb_MeSize.SelectedItem = _meBlock?.MEPlatformSize;
            isLoad = false;
            return true;
        }

        /// <summary>Lists the values of the enum that have a display name, the SUT's value selected.</summary>
        private static void Fill(ComboBox comboBox, Enum value)
        {
            var items = value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => field.IsDefined(typeof(FieldNameAttribute), false))
                .Select(field => new KeyValuePair<string, object>(field.GetCustomAttribute<FieldNameAttribute>().Name, field.GetValue(null)))
                .ToArray();
            comboBox.Items.Clear();
            comboBox.Items.AddRange(items.Cast<object>().ToArray());
            comboBox.DisplayMember = "Key";
            comboBox.SelectedIndex = Array.FindIndex(items, item => item.Value.Equals(value));
        }

        private void Choice_Changed(object sender, EventArgs e)
        {
            ConfigTabs parentWindow = Application.OpenForms.OfType<ConfigTabs>().FirstOrDefault();
            if (parentWindow != null && isLoad == false)
            {
                parentWindow.ButtonSave.Enabled = true;
                parentWindow.ChangedValues = true;
                // The ME platform size decides which pages apply (the ME settings page is for RB2 and RB3).
                if (sender == cb_MeSize)
                {
                    _meBlock.MEPlatformSize = (PetsPowerDataStructure.PlatformSize)cb_MeSize.SelectedItem;
                    parentWindow.ShowPagesThatApply();
                }
            }
        }

        /// <summary>A new SUT must be given a platform (the window runs nothing on a SUT without one).</summary>
        public bool ValidateFormat(ref string msg)
        {
            if (cb_Platform.SelectedItem == null && _mode == ConfigTabMode.New)
            {
                msg = "Select the SUT's platform";
                return false;
            }
            return true;
        }

        public bool SaveDataToEntity()
        {
            if (cb_Platform.SelectedItem is SupportedPlatform platform)
            {
                _block.PlatformData.PlatformID = platform.ID;
                _block.PlatformData.PlatformName = platform.Title;
                _block.PlatformData.Platform = (APSCommon.General.PlatformVersion)Enum.Parse(typeof(APSCommon.General.PlatformVersion), platform.APSPlatformVersion);
            }
            // A value the lists do not hold is kept as it is (for the network and OS, one with no
            // display name). Setting the network level makes the host and ME networks follow it,
            // so it is set only when changed.
            if (cb_PlatformType.SelectedItem is PowerDataStructure.PlatformType platformType)
            {
                _block.PlatformData.PlatformType = platformType;
            }
            if (cb_Network.SelectedItem is KeyValuePair<string, object> network && !network.Value.Equals(_block.NetworkSkuData.SupportedNetworkInterface))
            {
                _block.NetworkSkuData.SupportedNetworkInterface = (SupportedNetworkInterfaces)network.Value;
            }
            if (cb_Os.SelectedItem is KeyValuePair<string, object> os)
            {
                _block.OsData.OsType = (OsInfo.OSType)os.Value;
            }
            return true;
        }

        public bool TestEnvironment()
        {
            return true;
        }

        public string GetPageTitle()
        {
            return "Platform";
        }

        public void AllowEditing(bool allowEditing)
        {
            Enabled = allowEditing;
        }

        public bool PreRequisite()
        {
            return true;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            string[] labels = { "Platform:", "Platform type:", "Network interfaces:", "Operating system:", "ME platform size:" };
            this.cb_Platform = new ComboBox { Name = "cb_Platform", DisplayMember = "Title" };
            this.cb_PlatformType = new ComboBox { Name = "cb_PlatformType" };
            this.cb_Network = new ComboBox { Name = "cb_Network" };
            this.cb_Os = new ComboBox { Name = "cb_Os" };
            this.cb_MeSize = new ComboBox { Name = "cb_MeSize" };
            ComboBox[] boxes = { cb_Platform, cb_PlatformType, cb_Network, cb_Os, cb_MeSize };
            for (int i = 0; i < boxes.Length; i++)
            {
                // Rows are 30 pixels apart, the label left of its list.
                this.Controls.Add(new Label { AutoSize = true, Location = new Point(12, 18 + i * 30), Text = labels[i] });
                boxes[i].DropDownStyle = ComboBoxStyle.DropDownList;
                boxes[i].Location = new Point(130, 15 + i * 30);
                boxes[i].Size = new Size(200, 21);
                boxes[i].TabIndex = i;
                boxes[i].SelectedIndexChanged += Choice_Changed;
                this.Controls.Add(boxes[i]);
            }
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Font = new Font("Tahoma", 8F);
            this.ForeColor = Color.FromArgb(34, 86, 137);
            this.Name = "PlatformPage";
            this.Size = new Size(349, 280);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
