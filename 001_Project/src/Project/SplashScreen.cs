using System;
using System.Drawing;
using System.Windows.Forms;

namespace Project
{
    /// <summary>
    /// Shown on its own thread while the login form loads. It closes itself just before the login
    /// form is ready, so its window goes away with its thread.
    /// </summary>
    public class SplashScreen : Form
    {
        private readonly Timer timer = new Timer();
        private readonly ProgressBar progress = new ProgressBar();

        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.FromArgb(36, 49, 60);
            ClientSize = new Size(420, 200);
            ShowInTaskbar = false;
            Controls.Add(new Label
            {
                Text = "Learn C#",
                ForeColor = Color.White,
                Font = new Font("Century Gothic", 24F),
                TextAlign = ContentAlignment.MiddleCenter,
                Bounds = new Rectangle(0, 40, 420, 70),
            });
            progress.Bounds = new Rectangle(40, 140, 340, 12);
            progress.Maximum = 13;
            Controls.Add(progress);
            timer.Interval = 1000;
            timer.Tick += (s, e) =>
            {
                if (++progress.Value == progress.Maximum)
                    Close();
            };
            timer.Start();
        }
    }
}
