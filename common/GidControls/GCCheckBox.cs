using System;
using System.Drawing;
using System.Windows.Forms;

namespace GidControls
{
    /// <summary>
    /// A CheckBox whose box is drawn in CheckedColor when it is checked and in UnCheckedColor
    /// otherwise.
    /// </summary>
    public class GCCheckBox : CheckBox
    {
        public Color CheckedColor { get; set; } = Color.MediumSlateBlue;
        public Color UnCheckedColor { get; set; } = Color.Gray;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle box = new Rectangle(Padding.Left, (Height - 13) / 2, 13, 13);
            using (SolidBrush brush = new SolidBrush(Checked ? CheckedColor : UnCheckedColor))
            {
                e.Graphics.FillRectangle(brush, box);
            }
            if (Checked)
            {
                using (Pen pen = new Pen(Color.White, 2))
                {
                    e.Graphics.DrawLines(pen, new[] { new Point(box.Left + 3, box.Top + 6), new Point(box.Left + 5, box.Top + 9), new Point(box.Left + 10, box.Top + 3) });
                }
            }
        }
    }
}
