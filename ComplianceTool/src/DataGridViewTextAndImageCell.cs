using System.Drawing;
using System.Windows.Forms;

namespace ComplianceTool
{
    /// <summary>A grid text cell that draws an image (ImageValue) before its text.</summary>
    public class DataGridViewTextAndImageCell : DataGridViewTextBoxCell
    {
        public Image ImageValue { get; set; }

        public override object Clone()
        {
            var clone = (DataGridViewTextAndImageCell)base.Clone();
            clone.ImageValue = ImageValue;
            return clone;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            int imageWidth = ImageValue == null ? 0 : ImageValue.Width + 4;
            Padding padding = cellStyle.Padding;
            cellStyle.Padding = new Padding(padding.Left + imageWidth, padding.Top, padding.Right, padding.Bottom);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            cellStyle.Padding = padding;
            if (ImageValue != null)
            {
                graphics.DrawImage(ImageValue, cellBounds.X + 2, cellBounds.Y + (cellBounds.Height - ImageValue.Height) / 2);
            }
        }
    }
}
