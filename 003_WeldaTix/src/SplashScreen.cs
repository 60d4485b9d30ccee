using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenrevoSplashScreen
{
    /// <summary>
    /// The window shown while the editor starts. It stays at least the number of seconds asked
    /// for, then closes when the main window asks it to.
    /// </summary>
    public static class SplashScreen
    {
        private static Form splash;
        private static DateTime closeAfter;

        public static void ShowSplashScreen(int seconds)
        {
            closeAfter = DateTime.Now.AddSeconds(seconds);
            splash = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.CenterScreen,
                ClientSize = new Size(360, 120),
                BackColor = Color.White,
                ShowInTaskbar = false,
                TopMost = true
            };
            splash.Controls.Add(new Label { Text = Application.ProductName, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 20F, FontStyle.Bold) });
            splash.Show();
        }

        public static void CloseForm()
        {
            Form form = splash;
            splash = null;
            if (form == null) return;
            int wait = (int)(closeAfter - DateTime.Now).TotalMilliseconds;
            if (wait <= 0)
            {
                form.Close();
                return;
            }
            var timer = new Timer { Interval = wait };
            timer.Tick += (s, e) =>
            {
                timer.Dispose();
                form.Close();
            };
            timer.Start();
        }
    }
}
