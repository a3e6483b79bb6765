/*
 * Shows a list of Platform Event Trap records as styled rich text in a dialog and records whether
 * the user answered Yes or No. A constructor builds the controls and can set the caption, the
 * procedure label and the group box title. One of the two DisplayPetAlerts overloads then writes a
 * title and one block per record. Every piece of text goes through AppendData, which appends it
 * and applies a font and color. Nothing clears the box, so repeated calls add to what is already
 * there. Result is true only after Yes is clicked; both buttons close the form, and SaveData can
 * write the box text to a file.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Collections.Generic;
using System;
using System.Drawing;
using Amt.PETEvents;


namespace PIBootOptions
{
    public class PetAlertsUI : Form
    {


        #region Class Properties
        /// <summary>
        /// Starts false in both constructors and becomes true only in bYes_Click, so closing the
        /// form any other way leaves it false.
        /// </summary>
        public bool Result { get; private set; }
        #endregion

        #region Default Constructor

        public PetAlertsUI()
        {
            this.InitializeComponent();
            this.Result = false;

        }

        /// <summary>
        /// Replaces the designer placeholders "Title", "Procedure" and "Data" with the caller's
        /// strings, after InitializeComponent has created the controls.
        /// </summary>
        public PetAlertsUI(string title, string procedure, string dataDisplayTitle)
        {
            this.InitializeComponent();
            this.Text = title;
            this.lProcedure.Text = procedure;
            this.gbData.Text = dataDisplayTitle;
            this.Result = false;

        }

        #endregion

        #region Private methods

        /// <summary>
        /// Styles only the newly added run: it measures TextLength before and after appending,
        /// selects that range, and sets the font and color on the selection. The selection is left
        /// on the appended text.
        /// </summary>
        private void AppendData(string text, System.Drawing.Font font, System.Drawing.Color color)
        {
            int nStart = this.rtbData.TextLength;

            this.rtbData.AppendText(text);

            int nEnd = this.rtbData.TextLength;

            // Textbox may transform chars, so (end-start) != text.Length
            this.rtbData.Select(nStart, nEnd - nStart);

            // SelectionFont and SelectionColor act only on the selected range, so text appended
            // earlier keeps its own style.
            this.rtbData.SelectionFont = font;
            this.rtbData.SelectionColor = color;

        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Disposes the container that owns the two buttons, since they were created with
        /// this.components, before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Writes the box's plain Text property, so fonts and colors are not stored. An existing
        /// file is overwritten, and IO exceptions reach the caller.
        /// </summary>
        public void SaveData(string rtfFileFullPath)
        {
            System.IO.File.WriteAllText(rtfFileFullPath, rtbData.Text);
        }

        #endregion



        #region Event Subscriptions


        /// <summary>
        /// Sets Result before Close so the value is in place when the caller resumes after the
        /// dialog.
        /// </summary>
        private void bYes_Click(object sender, System.EventArgs e)
        {
            this.Result = true;
            Close();
        }

        private void bNo_Click(object sender, EventArgs e)
        {
            this.Result = false;
            Close();
        }


        #endregion

        #region PET display
        /// <summary>
        /// Static and shared by every instance of the form. A fixed-width face keeps the padded and
        /// tabbed columns aligned.
        /// </summary>
        private static Font titleFont = new Font("Courier New", 14, FontStyle.Bold);
        private static Color titleColor = Color.DarkBlue;
        private static Font subTitleFont = new Font("Courier New", 12, FontStyle.Bold);
        private static Color subTitleColor = Color.Blue;
        private static Font headingFont = new Font("Courier New", 10, FontStyle.Bold);
        private static Color headingColor = Color.Black;
        private static Font normalFont = new Font("Courier New", 10, FontStyle.Regular);
        private static Color normalColor = Color.Black;

        /// <summary>
        /// Formats records that carry both a description and an Id for sensor type, type, offset,
        /// severity and entity, printed as "Description (0xId)".
        /// </summary>
        public void DisplayPetAlerts(List<HLAPI.Services.PETEventArgs> petAlerts)
        {
            try
            {
                // The null check sits inside the try, so it goes through the same catch and
                // AddMessage call as any other failure.
                if (petAlerts == null)
                    throw new ArgumentNullException("petAlerts");

                AppendData("Platform Event Trap (PET) Messages:\n", titleFont, titleColor);

                // An empty list yields only the title and a single notice, then returns without
                // writing any record block.
                if (petAlerts.Count == 0)
                {
                    AppendData("\nNo PET messages reported.", subTitleFont, subTitleColor); return;
                }
                foreach (HLAPI.Services.PETEventArgs pet in petAlerts)
                {
                    // Shows the first five entries of EventData as two-digit hex and "N/A" for
                    // each missing one. For example, entries 0x1F and 0x05 give "0x1F, 0x05, N/A,
                    // N/A, N/A". Entries after the fifth are not shown.
                    string data1 = pet.EventData.Length == 0 ? "N/A" : string.Format("0x{0:X2}", pet.EventData[0]);
                    string data2 = pet.EventData.Length <= 1 ? "N/A" : string.Format("0x{0:X2}", pet.EventData[1]);
                    string data3 = pet.EventData.Length <= 2 ? "N/A" : string.Format("0x{0:X2}", pet.EventData[2]);
                    string data4 = pet.EventData.Length <= 3 ? "N/A" : string.Format("0x{0:X2}", pet.EventData[3]);
                    string data5 = pet.EventData.Length <= 4 ? "N/A" : string.Format("0x{0:X2}", pet.EventData[4]);
                    // {0,-20} left-aligns the description and pads it to at least 20 characters.
                    // The trailing "\n " starts the next line with a space.
                    AppendData(string.Format("PET Desciprtion: {0,-20}\n ", pet.MessageDescription), headingFont, normalColor);
                    AppendData("\t SensorType:", headingFont, headingColor);
                    AppendData(pet.EventSensorType.Description + " (" + string.Format("0x{0:X2}", pet.EventSensorType.Id) + ")\n", normalFont, normalColor);
                    AppendData("\t Type:  ", headingFont, headingColor);
                    AppendData(pet.EventType.Description + " (" + string.Format("0x{0:X2}", pet.EventType.Id) + ")\n", normalFont, normalColor);
                    AppendData("\t Offset:  ", headingFont, headingColor);
                    AppendData(pet.EventOffset.Description + " (" + string.Format("0x{0:X2}", pet.EventOffset.Id) + ")\n", normalFont, normalColor);
                    AppendData("\t SourceType:  ", headingFont, headingColor);
                    // EventSourceType is a string parsed as a decimal number and shown in hex, so
                    // "32" becomes "0x20". Non-numeric text throws, which goes to the catch, and
                    // the text already appended stays in the box.
                    AppendData(string.Format("0x{0:X2}", uint.Parse(pet.EventSourceType)) + "\n", normalFont, normalColor);
                    AppendData("\t Severity:  ", headingFont, headingColor);
                    AppendData(pet.EventSeverity.Description + " (" + string.Format("0x{0:X2}", pet.EventSeverity.Id) + ")\n", normalFont, normalColor);
                    AppendData("\t DeviceAddress:  ", headingFont, headingColor);
                    AppendData(string.Format("0x{0:X2}", pet.DeviceAddress) + "\n", normalFont, normalColor);
                    AppendData("\t SensorNumber:  ", headingFont, headingColor);
                    AppendData(string.Format("0x{0:X2}", pet.SensorNumber) + "\n", normalFont, normalColor);
                    AppendData("\t Entity:  ", headingFont, headingColor);
                    AppendData(pet.Entity.Description + " (" + string.Format("0x{0:X2}", pet.Entity.Id) + ")\n", normalFont, normalColor);
                    AppendData("\t EntityInstance:  ", headingFont, headingColor);
                    AppendData(string.Format("0x{0:X2}", pet.EntityInstance) + "\n", normalFont, normalColor);
                    AppendData("\t Data (1-5):  ", headingFont, headingColor);
                    AppendData(string.Format("{0}, {1}, {2}, {3}, {4}\n", data1, data2, data3, data4, data5), normalFont, normalColor);
                    AppendData("======================================================\n", normalFont, normalColor);
                }
            }
            catch (Exception exObj)
            {
                // Whatever AddMessage returns is thrown, built from the caught exception and a
                // message that includes its text. Output appended before the failure is not
                // removed.
                throw Utils.Exceptions.ExceptionExtention.AddMessage(exObj, "Failure to display PET Alert messages.\nDue to the following:\n"
                    + exObj.Message);
            }
        }


        /// <summary>
        /// Same layout as the other overload, but these fields are plain codes. Each is printed
        /// only as hex in parentheses, without a description, and the heading uses pet.Name.
        /// </summary>
        public void DisplayPetAlerts(List<PetDefinition> petAlerts)
        {
            try
            {
                if (petAlerts == null)
                    throw new ArgumentNullException("petAlerts");

                AppendData("Platform Event Trap (PET) Messages:\n", titleFont, titleColor);

                if (petAlerts.Count == 0)
                {
                    AppendData("\nNo PET messages reported.", subTitleFont, subTitleColor); return;
                }

                foreach (PetDefinition pet in petAlerts)
                {
                    // Same five-slot rule as the other overload: shorter data gives "N/A" in the
                    // trailing slots.
                    string data1 = pet.EventData.Length == 0 ? "N/A" : string.Format("0x{0:X2}", pet.EventData[0]);
                    string data2 = pet.EventData.Length <= 1 ? "N/A" : string.Format("0x{0:X2}", pet.EventData[1]);
                    string data3 = pet.EventData.Length <= 2 ? "N/A" : string.Format("0x{0:X2}", pet.EventData[2]);
                    string data4 = pet.EventData.Length <= 3 ? "N/A" : string.Format("0x{0:X2}", pet.EventData[3]);
                    string data5 = pet.EventData.Length <= 4 ? "N/A" : string.Format("0x{0:X2}", pet.EventData[4]);
                    AppendData(string.Format("PET Description: {0,-20}\n ", pet.Name), headingFont, normalColor);
                    AppendData("\t SensorType: ", headingFont, headingColor);
                    // X2 pads to at least two hex digits, so 7 prints as "0x07" and 300 as
                    // "0x12C".
                    AppendData("(" + string.Format("0x{0:X2}", pet.EventSensorType) + ")\n", normalFont, normalColor);
                    AppendData("\t Type: ", headingFont, headingColor);
                    AppendData("(" + string.Format("0x{0:X2}", pet.EventType) + ")\n", normalFont, normalColor);
                    AppendData("\t Offset: ", headingFont, headingColor);
                    AppendData("(" + string.Format("0x{0:X2}", pet.EventOffset) + ")\n", normalFont, normalColor);
                    AppendData("\t SourceType: ", headingFont, headingColor);
                    // Same decimal-to-hex parse as the other overload, with the same failure path
                    // on non-numeric text.
                    AppendData(string.Format("0x{0:X2}", uint.Parse(pet.EventSourceType)) + "\n", normalFont, normalColor);
                    AppendData("\t Severity: ", headingFont, headingColor);
                    AppendData("(" + string.Format("0x{0:X2}", pet.EventSeverity) + ")\n", normalFont, normalColor);
                    AppendData("\t DeviceAddress: ", headingFont, headingColor);
                    AppendData(string.Format("0x{0:X2}", pet.DeviceAddress) + "\n", normalFont, normalColor);
                    AppendData("\t SensorNumber: ", headingFont, headingColor);
                    AppendData(string.Format("0x{0:X2}", pet.SensorNumber) + "\n", normalFont, normalColor);
                    AppendData("\t Entity: ", headingFont, headingColor);
                    AppendData("(" + string.Format("0x{0:X2}", pet.Entity) + ")\n", normalFont, normalColor);
                    AppendData("\t EntityInstance: ", headingFont, headingColor);
                    AppendData(string.Format("0x{0:X2}", pet.EntityInstance) + "\n", normalFont, normalColor);
                    AppendData("\t Data (1-5): ", headingFont, headingColor);
                    AppendData(string.Format("{0}, {1}, {2}, {3}, {4}\n", data1, data2, data3, data4, data5), normalFont, normalColor);
                    AppendData("======================================================\n", normalFont, normalColor);
                }
            }
            catch (Exception exObj)
            {
                // Same wrapping as the other overload, so callers see one message form whichever
                // list type failed.
                throw Utils.Exceptions.ExceptionExtention.AddMessage(exObj, "Failure to display PET Alert messages.\nDue to the following:\n"
                    + exObj.Message);
            }
        }


        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Owns components created with it, here the two buttons, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private AMT_SW_GUI.AMT_OuterButton btnNo;
        private AMT_SW_GUI.AMT_OuterButton btnYes;
        private System.Windows.Forms.Label lProcedure;
        private System.Windows.Forms.GroupBox gbData;
        private System.Windows.Forms.RichTextBox rtbData;
        private AMT_SW_GUI.InnerPane innerPane1;

        /// <summary>
        /// Builds the layout. The Yes and No buttons are wired to bYes_Click and bNo_Click, and
        /// rtbData is read-only with word wrap off, so long lines scroll sideways and keep their
        /// columns.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PetAlertsUI));
            this.btnNo = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.btnYes = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.lProcedure = new System.Windows.Forms.Label();
            this.gbData = new System.Windows.Forms.GroupBox();
            this.rtbData = new System.Windows.Forms.RichTextBox();
            this.innerPane1 = new AMT_SW_GUI.InnerPane();
            this.gbData.SuspendLayout();
            this.innerPane1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnNo
            // 
            this.btnNo.BackColor = System.Drawing.Color.Transparent;
            this.btnNo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnNo.BackgroundImage")));
            this.btnNo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnNo.FlatAppearance.BorderSize = 0;
            this.btnNo.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnNo.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNo.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnNo.Location = new System.Drawing.Point(428, 484);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.TabIndex = 2;
            this.btnNo.Text = "No";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new System.EventHandler(this.bNo_Click);
            // 
            // btnYes
            // 
            this.btnYes.BackColor = System.Drawing.Color.Transparent;
            this.btnYes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnYes.BackgroundImage")));
            this.btnYes.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnYes.FlatAppearance.BorderSize = 0;
            this.btnYes.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnYes.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnYes.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.btnYes.Location = new System.Drawing.Point(347, 484);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.TabIndex = 1;
            this.btnYes.Text = "Yes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new System.EventHandler(this.bYes_Click);
            // 
            // lProcedure
            // 
            this.lProcedure.AutoSize = true;
            this.lProcedure.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lProcedure.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.lProcedure.Location = new System.Drawing.Point(18, 20);
            this.lProcedure.Name = "lProcedure";
            this.lProcedure.Size = new System.Drawing.Size(64, 15);
            this.lProcedure.TabIndex = 0;
            this.lProcedure.Text = "Procedure";
            // 
            // gbData
            // 
            this.gbData.Controls.Add(this.rtbData);
            this.gbData.ForeColor = System.Drawing.Color.FromArgb(0, 59, 108);
            this.gbData.Location = new System.Drawing.Point(22, 54);
            this.gbData.Name = "gbData";
            this.gbData.Size = new System.Drawing.Size(767, 344);
            this.gbData.TabIndex = 1;
            this.gbData.TabStop = false;
            this.gbData.Text = "Data";
            // 
            // rtbData
            // 
            this.rtbData.BackColor = System.Drawing.Color.White;
            this.rtbData.ForeColor = System.Drawing.Color.Black;
            this.rtbData.Location = new System.Drawing.Point(7, 17);
            this.rtbData.Name = "rtbData";
            this.rtbData.ReadOnly = true;
            this.rtbData.Size = new System.Drawing.Size(754, 319);
            this.rtbData.TabIndex = 0;
            this.rtbData.Text = "";
            this.rtbData.WordWrap = false;
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(164, 192, 223);
            this.innerPane1.Controls.Add(this.gbData);
            this.innerPane1.Controls.Add(this.lProcedure);
            this.innerPane1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(250, 249, 249);
            this.innerPane1.Location = new System.Drawing.Point(25, 25);
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.Size = new System.Drawing.Size(812, 449);
            this.innerPane1.TabIndex = 3;
            // 
            // PetAlertsUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(862, 514);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.innerPane1);
            this.Controls.Add(this.btnNo);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BootOptionsUI3";
            this.Padding = new System.Windows.Forms.Padding(25, 25, 25, 40);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Title";
            this.gbData.ResumeLayout(false);
            this.innerPane1.ResumeLayout(false);
            this.innerPane1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        
    }
}
