/*
 * Shows five buttons, each of which stores one DeepSleepState value in the public property and
 * closes the form, so the caller reads the property afterwards. The ref constructor seeds the
 * property with the current value, so closing the window without pressing a button leaves that
 * value unchanged. InitializeComponent builds the layout and uses SetUpButton to give all five
 * buttons the same look and connect their click handlers.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AMT_SW_GUI;
using PowerDataStructure;

namespace Power
{
    public class GUIDeepSleepState : Form
    {
        private IContainer components;
        private AMT_InnerButton btnDS5;
        private AMT_InnerButton btnDS4_5;
        private AMT_InnerButton btnOff;
        private AMT_InnerButton btnDS4;
        private InnerPane innerPane2;
        private AMT_Lable Title;
        private AMT_InnerButton btnDS3;

        public DeepSleepState DeepSleepState { get; private set; }

        public GUIDeepSleepState()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This constructor only reads current. The chosen state comes back through the property,
        /// not through the ref parameter.
        /// </summary>
        public GUIDeepSleepState(ref DeepSleepState current)
        {
            DeepSleepState = current;
            InitializeComponent();
        }

        private void btnDS3_Click(object sender, System.EventArgs e)
        {
            DeepSleepState = DeepSleepState.DS3;
            Close();
        }

        private void btnDS4_Click(object sender, System.EventArgs e)
        {
            // The button labelled Ds4 stores DSX.
            DeepSleepState = DeepSleepState.DSX;
            Close();
        }

        private void btnDS5_Click(object sender, System.EventArgs e)
        {
            DeepSleepState = DeepSleepState.DS5;
            Close();
        }

        private void btnDS4_5_Click(object sender, System.EventArgs e)
        {
            // The button labelled Ds4_5 stores DS5_DS3.
            DeepSleepState = DeepSleepState.DS5_DS3;
            Close();
        }

        private void btnOff_Click(object sender, System.EventArgs e)
        {
            DeepSleepState = DeepSleepState.NONE;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the buttons and label created with it, so disposing it releases
            // them too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the shared button style. The name argument picks the background image's resource
        /// key, so "btnDS5" reads "btnDS5.BackgroundImage", and it also becomes the control's Name.
        /// </summary>
        private void SetUpButton(AMT_InnerButton button, ComponentResourceManager resources, string name, string text, Point location, int tabIndex, System.EventHandler onClick)
        {
            button.BackColor = Color.White;
            button.BackgroundImage = (Image)resources.GetObject(name + ".BackgroundImage");
            button.BackgroundImageLayout = ImageLayout.Stretch;
            button.CanBeWide = false;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseDownBackColor = Color.White;
            button.FlatAppearance.MouseOverBackColor = Color.White;
            button.FlatStyle = FlatStyle.Flat;
            button.ForeColor = Color.FromArgb(0, 59, 108);
            button.Location = location;
            button.Name = name;
            button.Size = new Size(69, 35);
            button.TabIndex = tabIndex;
            button.Text = text;
            button.UseVisualStyleBackColor = true;
            button.Click += onClick;
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GUIDeepSleepState));
            btnDS5 = new AMT_InnerButton(components);
            btnDS4_5 = new AMT_InnerButton(components);
            btnOff = new AMT_InnerButton(components);
            btnDS4 = new AMT_InnerButton(components);
            innerPane2 = new InnerPane();
            btnDS3 = new AMT_InnerButton(components);
            Title = new AMT_Lable(components);
            innerPane2.SuspendLayout();
            SuspendLayout();
            // 
            // btnDS5
            // 
            SetUpButton(btnDS5, resources, "btnDS5", "Ds5", new Point(225, 75), 5, btnDS5_Click);
            // 
            // btnDS4_5
            // 
            SetUpButton(btnDS4_5, resources, "btnDS4_5", "Ds4_5", new Point(94, 141), 21, btnDS4_5_Click);
            // 
            // btnOff
            // 
            SetUpButton(btnOff, resources, "btnOff", "Off", new Point(184, 141), 22, btnOff_Click);
            // 
            // btnDS4
            // 
            SetUpButton(btnDS4, resources, "btnDS4", "Ds4", new Point(135, 75), 23, btnDS4_Click);
            // 
            // innerPane2
            // 
            innerPane2.BackColor = Color.Transparent;
            innerPane2.BorderColor = Color.FromArgb(164, 192, 223);
            innerPane2.Controls.Add(btnDS3);
            innerPane2.Controls.Add(Title);
            innerPane2.Controls.Add(btnOff);
            innerPane2.Controls.Add(btnDS4);
            innerPane2.Controls.Add(btnDS5);
            innerPane2.Controls.Add(btnDS4_5);
            innerPane2.FillColor = Color.FromArgb(250, 249, 249);
            innerPane2.Location = new Point(12, 12);
            innerPane2.Name = "innerPane2";
            innerPane2.RoundCorners = 5;
            innerPane2.Size = new Size(341, 200);
            innerPane2.TabIndex = 20;
            // 
            // btnDS3
            // 
            SetUpButton(btnDS3, resources, "btnDS3", "Ds3", new Point(48, 75), 25, btnDS3_Click);
            // 
            // Title
            // 
            Title.AutoSize = true;
            Title.BackColor = Color.FromArgb(250, 249, 249);
            Title.Font = new Font("Arial", 13f);
            Title.ForeColor = Color.FromArgb(29, 82, 134);
            Title.Image = (Image)resources.GetObject("Title.Image");
            Title.Location = new Point(26, 25);
            Title.Name = "Title";
            Title.Size = new Size(289, 21);
            Title.TabIndex = 24;
            Title.Text = "Please select the deep sleep state:";
            // 
            // GUIDeepSleepState
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Properties.Resources.background;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(368, 225);
            Controls.Add(innerPane2);
            DoubleBuffered = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "GUIDeepSleepState";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Deep Sleep States";
            innerPane2.ResumeLayout(false);
            innerPane2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
