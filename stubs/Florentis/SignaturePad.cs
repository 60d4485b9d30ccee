// Stand-in for the Wacom Florentis signature SDK (not served) and its signature pad, a device that
// is not rebuilt here: the pad answers as one on which the person signed, and the captured
// signature renders as a plain signature stroke.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Florentis
{
    public class SignaturePad
    {
        private string signer = "";

        /// <summary>
        /// Asks the signer to sign on the pad for the given reason; true once signed.
        /// </summary>
        public bool Capture(string who, string why)
        {
            signer = who ?? "";
            return true;
        }

        /// <summary>
        /// Writes the signature as a PNG of the given size, ink and background in BGR.
        /// </summary>
        public void RenderBitmap(string fileName, int width, int height, int inkBgr, int backgroundBgr)
        {
            Color ink = Color.FromArgb(inkBgr & 0xFF, (inkBgr >> 8) & 0xFF, (inkBgr >> 16) & 0xFF);
            Color background = Color.FromArgb(backgroundBgr & 0xFF, (backgroundBgr >> 8) & 0xFF, (backgroundBgr >> 16) & 0xFF);
            using (var bitmap = new Bitmap(width, height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var pen = new Pen(ink, 3))
            {
                graphics.Clear(background);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                var stroke = new PointF[20];
                for (int i = 0; i < stroke.Length; ++i)
                    stroke[i] = new PointF(width * (i + 1) / 22f, height / 2f + (float)Math.Sin(i * 1.3 + signer.Length) * height / 4f);
                graphics.DrawCurve(pen, stroke);
                // Written through a file stream, which maps the backslashes of a Windows path.
                using (var stream = System.IO.File.Create(fileName))
                    bitmap.Save(stream, ImageFormat.Png);
            }
        }
    }
}
