using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Project.CSharp
{
    /// <summary>
    /// A course's video page: a link to the course's videos on YouTube, and a way back to the
    /// course.
    /// </summary>
    public class VideoPage : Form
    {
        private readonly LinkLabel link = new LinkLabel();
        private readonly Button buttonBack = new Button();

        public VideoPage(string course, Func<Form> back)
        {
            Text = course + " videos";
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.FromArgb(36, 49, 60);
            ClientSize = new Size(560, 220);
            Controls.Add(new Label
            {
                Text = course + " videos",
                ForeColor = Color.White,
                Font = new Font("Century Gothic", 18F),
                Bounds = new Rectangle(24, 24, 500, 40),
            });
            link.Text = "https://www.youtube.com/results?search_query=" + Uri.EscapeDataString(course + " tutorial");
            link.LinkColor = Color.LightSkyBlue;
            link.Bounds = new Rectangle(24, 90, 520, 40);
            // The desktop's opener gets the address (Mono's shell execute does not reach xdg-open).
            link.LinkClicked += (s, e) => Process.Start("xdg-open", "\"" + link.Text + "\"");
            buttonBack.Text = "Back to the course";
            buttonBack.Bounds = new Rectangle(24, 160, 180, 36);
            buttonBack.BackColor = Color.FromArgb(46, 139, 87);
            buttonBack.ForeColor = Color.White;
            buttonBack.Click += (s, e) =>
            {
                Hide();
                back().ShowDialog();
            };
            Controls.Add(link);
            Controls.Add(buttonBack);
        }
    }
}
