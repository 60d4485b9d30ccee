using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenrevoSplashScreen
{
    /// <summary>
    /// The window shown while the editor starts. It stays the number of seconds asked for, then
    /// goes by itself; the main window may ask it to go once that time is over.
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
            var timer = new Timer { Interval = seconds * 1000 };
            timer.Tick += (s, e) =>
            {
                timer.Dispose();
                Close();
            };
            timer.Start();
        }

        public static void CloseForm()
        {
            if (DateTime.Now >= closeAfter) Close();
        }

        // Disposed rather than closed: on Mono, Close does nothing while a modal dialog is open.
        private static void Close()
        {
            Form form = splash;
            splash = null;
            if (form != null) form.Dispose();
        }
    }
}
