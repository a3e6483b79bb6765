/*
 * Shows one checkbox per prerequisite feature of a system entity and writes the checked ones back
 * into the SystemBlock's FeatureSelected list. LoadDataFromEntity must run first: it builds the
 * checkboxes from PrerequisitesManager, sets their checked states from the block's saved features
 * and stores the entity that _block reads from. A checkbox change marks the open ConfigTabs window
 * as changed, unless a load is in progress (isLoad). SaveDataToEntity rebuilds FeatureSelected
 * from the checked boxes, and PreRequisite enables the tab by platform version.
 */
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigGuiPluginInterface;
using ConfigLayout.UI;
using log4net;
using Mono.Addins;
using Prerequisites.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Utils.Exceptions;

namespace SystemBlockUI
{
    [Extension]
    public class FeatureSelection : UserControl, IConfigControl
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(FeatureSelection));
        /// <summary>
        /// Resolved from _entity on every read, so it dereferences null until LoadDataFromEntity
        /// has assigned _entity.
        /// </summary>
        private SystemBlock _block => _entity.Blocks.GetBlock<SystemBlock>();
        /// <summary>
        /// Kept across loads: in TemplateMode a non-empty list stops the checkboxes from being
        /// fetched and rebuilt again.
        /// </summary>
        private List<PrerequisitAttribute> prerequisites = new List<PrerequisitAttribute>();
        private GenericEntity _entity;
        // Flag to track if the load process is active, for preventing any other actions
        // during a load.
        private bool isLoad;

        private System.ComponentModel.IContainer components;
        private Label label1;
        private Panel pnlPrerequisitesCheckBoxes;
        private Label lblNote;

        public FeatureSelection()
        {
            InitializeComponent();
        }

        public bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode)
        {
            // Becomes false only when the fetched list has a display name missing from the
            // previous list. On the very first call the previous list is empty, so any fetched
            // item sets it false.
            bool isFirstLoad = true;
            List<PrerequisitAttribute> tmpPrerequisites = new List<PrerequisitAttribute>();
            if (entity != null && entity.Blocks != null && entity.Blocks.Count > 0)
            {
                // Matches the exact type only, so a subclass of SystemBlock is not found here.
                SystemBlock block = entity.Blocks.Where(r => r.GetType() == typeof(SystemBlock)).FirstOrDefault() as SystemBlock;
                if (block != null && block.PlatformData.Platform != APSCommon.General.PlatformVersion.None)
                {
                    // The S0ix note is shown only for Atom platforms other than Rangeley; every
                    // other platform clears it.
                    if (block.PlatformData.PlatformType == PowerDataStructure.PlatformType.Atom && block.PlatformData.Platform != APSCommon.General.PlatformVersion.Rangeley)
                    {
                        lblNote.Text = $"Note: When S0 Low Power Idle State (S0ix) is selected,{Environment.NewLine}S3 related test items are automatically removed.";
                    }
                    else
                    {
                        lblNote.Text = String.Empty;
                    }

                    // The manager singleton is created once, from the first entity loaded, and
                    // later loads reuse it.
                    if (PrerequisitesManager.Instance == null)
                    {
                        PrerequisitesManager.Initialize(entity as SystemEntity);
                    }

                    // NormalMode always refetches and rebuilds the boxes. TemplateMode does so
                    // only while no prerequisites have been loaded yet.
                    if (((prerequisites == null || prerequisites.Count == 0) && mode == ConfigTabMode.TemplateMode) || mode == ConfigTabMode.NormalMode)
                    {
                        // The old list is kept only to compare display names in the loop below.
                        tmpPrerequisites = prerequisites;
                        prerequisites = PrerequisitesManager.Instance.GetPrerequisites(entity as SystemEntity);

                        foreach (var item in prerequisites)
                        {
                            if (!tmpPrerequisites.Any(x => x.DisplayName == item.DisplayName))
                            {
                                isFirstLoad = false;
                                break;
                            }
                        }

                        int i = 0;
                        // Existing boxes are removed so a rebuild never leaves duplicates.
                        pnlPrerequisitesCheckBoxes.Controls.Clear();

                        // set the flag to indicate that it is in progress of loading data.
                        isLoad = true;

                        // isLoad is true from here on, so the Checked assignments below do not
                        // enable Save through box_CheckedChanged.
                        foreach (var prerequisite in prerequisites)
                        {
                            var featureCheckbox = new CheckBox();
                            featureCheckbox.Text = prerequisite.DisplayName;
                            featureCheckbox.Name = prerequisite.Name;
                            featureCheckbox.CheckedChanged += new EventHandler(box_CheckedChanged);

                            // When a new name appeared (isFirstLoad false), NormalMode boxes start
                            // from the prerequisite's own IsSelected value.
                            if (mode == ConfigTabMode.NormalMode && isFirstLoad == false)
                            {
                                featureCheckbox.Checked = prerequisite.IsSelected;
                            }

                            using (ToolTip toolTip = new ToolTip())
                            {
                                toolTip.SetToolTip(featureCheckbox, prerequisite.Description);
                            }
                            featureCheckbox.AutoSize = true;
                            // Boxes stack 20 pixels apart at x 10, so the third box (i = 2) sits
                            // at y 40.
                            featureCheckbox.Location = new System.Drawing.Point(10, i * 20);
                            pnlPrerequisitesCheckBoxes.Controls.Add(featureCheckbox);
                            i++;
                        }
                    }

                    List<FeatureInfo> lstFeatures = block.FeatureSelected;
                    foreach (Control control in pnlPrerequisitesCheckBoxes.Controls)
                    {
                        if (control is CheckBox)
                        {
                            // This pass can only check boxes, never clear them. Boxes are matched
                            // to saved features by Name against PrerequisitName. In TemplateMode,
                            // or in NormalMode when isFirstLoad is true, being in the saved list
                            // is enough to check a box.
                            if (lstFeatures.Any(r => r.PrerequisitName == control.Name) && mode == ConfigTabMode.TemplateMode
                                || (lstFeatures.Any(r => r.PrerequisitName == control.Name) && mode == ConfigTabMode.NormalMode
                                    && isFirstLoad == true))
                            {
                                (control as CheckBox).Checked = true;
                            }
                            // In any mode, a saved entry flagged IsSelected checks its box.
                            if (lstFeatures.Any(r => r.IsSelected && r.PrerequisitName == control.Name))
                            {
                                (control as CheckBox).Checked = true;
                            }
                        }
                    }
                }
            }

            // set the flag to indicate that load process is done.
            isLoad = false;
            // The entity is stored even when nothing was built, and the result only tells whether
            // _block resolves.
            _entity = entity;
            if (_entity == null || _block == null)
            {
                return false;
            }

            return true;
        }

        private void box_CheckedChanged(object sender, EventArgs e)
        {
            // Uses the first open ConfigTabs form. Nothing changes when none is open.
            ConfigTabs parentWindow
                 = Application.OpenForms.OfType<ConfigTabs>().FirstOrDefault();

            if (parentWindow != null && isLoad == false)
            {
                parentWindow.ButtonSave.Enabled = true;
                parentWindow.ChangedValues = true;
            }
        }

        public bool SaveDataToEntity()
        {
            return ExportDataToSut();
        }

        public bool TestEnvironment()
        {
            return true;
        }

        public bool ValidateFormat(ref string msg)
        {
            return true;
        }

        public string GetPageTitle()
        {
            return "Feature Selection";
        }

        private bool ExportDataToSut()
        {
            try
            {
                // The list is rebuilt from scratch. Each new entry sets only PrerequisitName, so
                // IsSelected keeps its default.
                _block.FeatureSelected.Clear();
                foreach (Control control in pnlPrerequisitesCheckBoxes.Controls)
                {
                    if (control is CheckBox checkBox && checkBox.Checked)
                    {
                        string name = control.Name;
                        FeatureInfo info = new FeatureInfo();
                        info.PrerequisitName = name;
                        _block.FeatureSelected.Add(info);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // An exception after the Clear leaves the list partly rebuilt, and the caller gets
                // false.
                ex.ReportToDebugLog(_debugLog);
                return false;
            }
        }

        /// <summary>
        /// Allows user to edit the Tab UI.
        /// </summary>
        /// <param name="allowEditing">Allow/Disallow editing by user</param>
        public void AllowEditing(bool allowEditing)
        {
            Enabled = allowEditing;
        }

        public bool PreRequisite()
        {
            //Check the Microarchitecture to enable/disable this tab.
            if (_block.PlatformData.Platform >= APSCommon.General.PlatformVersion.GLK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The note label sits just below the 201-pixel panel (38 + 201 = 239, label at 242), so a
        /// long list of boxes can crowd it.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.pnlPrerequisitesCheckBoxes = new Panel();
            this.lblNote = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(249, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Select the features which are enabled on the SUT:";
            // 
            // pnlPrerequisitesCheckBoxes
            // 
            this.pnlPrerequisitesCheckBoxes.Location = new Point(15, 38);
            this.pnlPrerequisitesCheckBoxes.Name = "pnlPrerequisitesCheckBoxes";
            this.pnlPrerequisitesCheckBoxes.Size = new Size(324, 201);
            this.pnlPrerequisitesCheckBoxes.TabIndex = 3;
            // 
            // lblNote
            // 
            this.lblNote.AutoSize = true;
            this.lblNote.Font = new Font("Tahoma", 7F);
            this.lblNote.Location = new Point(13, 242);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new Size(26, 12);
            this.lblNote.TabIndex = 4;
            this.lblNote.Text = "Note";
            // 
            // FeatureSelection
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = Color.White;
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.pnlPrerequisitesCheckBoxes);
            this.Controls.Add(this.label1);
            this.Font = new Font("Tahoma", 8F);
            this.ForeColor = Color.FromArgb(34, 86, 137);
            this.Location = new Point(17, 6);
            this.Name = "FeatureSelection";
            this.Size = new Size(349, 280);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
