using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AMT_SW_GUI;
using Utils.MessagesManager;

namespace ComplianceTool
{
    /// <summary>
    /// A step's message to the user with a picture (its file, scaled), answered with OK or Cancel.
    /// </summary>
    public class ImageMessage : BaseForm
    {
        public ImageMessage(ImageMessageParameters parameters)
        {
            Text = "Message";
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
            layout.Controls.Add(new Label { Text = parameters.Message, AutoSize = true, MaximumSize = new Size(800, 0) });
            if (File.Exists(parameters.ImagePath))
            {
                Image image = Image.FromFile(parameters.ImagePath);
                double scale = parameters.Scale > 0 ? parameters.Scale : 1;
                layout.Controls.Add(new PictureBox
                {
                    Image = image,
                    SizeMode = PictureBoxSizeMode.StretchImage,
                    Size = new Size((int)(image.Width * scale), (int)(image.Height * scale))
                });
            }
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.Add(new Button { Text = "OK", DialogResult = DialogResult.OK });
            buttons.Controls.Add(new Button { Text = "Cancel", DialogResult = DialogResult.Cancel });
            layout.Controls.Add(buttons);
            Controls.Add(layout);
        }
    }
}
