using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GidControls
{
    /// <summary>
    /// A RadioButton whose circle is drawn in CheckedColor when it is checked and in
    /// UnCheckedColor otherwise.
    /// </summary>
    public class GCRadioButton : RadioButton
    {
        public Color CheckedColor { get; set; } = Color.LimeGreen;
        public Color UnCheckedColor { get; set; } = Color.Gray;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle circle = new Rectangle(Padding.Left, (Height - 13) / 2, 13, 13);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (SolidBrush brush = new SolidBrush(Checked ? CheckedColor : UnCheckedColor))
            {
                e.Graphics.FillEllipse(brush, circle);
            }
            if (Checked)
            {
                circle.Inflate(-4, -4);
                e.Graphics.FillEllipse(Brushes.White, circle);
            }
        }
    }
}
