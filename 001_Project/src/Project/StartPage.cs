/*
 * Home form with two course buttons and its own minimize and close buttons. Each course button
 * builds a new course form and hands it to open. open hides this page and waits in ShowDialog
 * until the course closes, then shows the page again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Project.CSharp.Beginner;
using Project.CSharp.Intermidiate;

namespace Project
{
    /// <summary>
    /// The home page after sign in: it leads to the two C# courses. Closing it ends the program,
    /// as the login form stays hidden behind it.
    /// </summary>
    public class StartPage : Form
    {
        private readonly Button buttonBasic = new Button();
        private readonly Button buttonIntermediate = new Button();
        private readonly Button buttonMinimize = new Button();
        private readonly Button buttonClose = new Button();

        public StartPage()
        {
            // Without a border there is no title bar, hence the minimize and close buttons drawn
            // in the top right corner.
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.FromArgb(36, 49, 60);
            ClientSize = new Size(504, 360);
            Text = "Learn C#";
            Controls.Add(new Label
            {
                Text = "Learn C#",
                ForeColor = Color.White,
                Font = new Font("Century Gothic", 20F),
                Bounds = new Rectangle(26, 40, 300, 45),
            });
            // Tops of 110 and 190 with a height of 56 leave 24 pixels between the two course
            // buttons.
            course(buttonBasic, "C# Basic", 110);
            course(buttonIntermediate, "C# Intermediate", 190);
            // Lefts of 430 and 464 with a width of 30 end the close button at 494, 10 pixels
            // inside the 504-wide client area.
            windowButton(buttonMinimize, "_", 430);
            windowButton(buttonClose, "X", 464);
            // A new form on each click, so a course starts afresh every time it is opened.
            buttonBasic.Click += (s, e) => open(new CSharpBasicForm1());
            buttonIntermediate.Click += (s, e) => open(new CSharpIFirstPage());
            buttonMinimize.Click += (s, e) => WindowState = FormWindowState.Minimized;
            buttonClose.Click += (s, e) => Application.Exit();
        }

        /// <summary>
        /// Hides this page while the course is open, and shows it again once the course closes.
        /// </summary>
        private void open(Form course)
        {
            Hide();
            course.ShowDialog();
            Show();
        }

        private void course(Button button, string text, int top)
        {
            button.Text = text;
            button.Bounds = new Rectangle(26, top, 452, 56);
            button.FlatStyle = FlatStyle.Flat;
            button.BackColor = Color.FromArgb(46, 139, 87);
            button.ForeColor = Color.White;
            button.Font = new Font("Century Gothic", 12F);
            Controls.Add(button);
        }

        private void windowButton(Button button, string text, int left)
        {
            button.Text = text;
            button.Bounds = new Rectangle(left, 6, 30, 26);
            button.FlatStyle = FlatStyle.Flat;
            button.ForeColor = Color.White;
            Controls.Add(button);
        }
    }
}
