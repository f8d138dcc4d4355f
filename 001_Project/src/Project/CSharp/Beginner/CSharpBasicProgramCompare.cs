/*
 * Lets a learner check a program against the lesson's sample by what the two print. The
 * constructor looks up the sample by CSharpBasicForm1.chapter and shows it read-only on the left.
 * The editable box on the right starts as an empty Main. Each Compare click sends both texts
 * through CSharpCompiler1.Run, shows the two results below and sets the verdict from an exact
 * comparison of them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Project.CSharp.CSharpCompiler;

namespace Project.CSharp.Beginner
{
    /// <summary>
    /// Compares the user's program with the sample program of the lesson whose compare button was
    /// pressed (CSharpBasicForm1.chapter): both are compiled and run, and the page says whether
    /// they print the same.
    /// </summary>
    public class CSharpBasicProgramCompare : Form
    {
        /// <summary>
        /// The opening of a console program up to the body of Main. head + tail alone is a program
        /// whose Main does nothing, and the samples put their statements between the two.
        /// </summary>
        private const string head = "using System;\r\n\r\nclass Program\r\n{\r\n    static void Main()\r\n    {\r\n";
        private const string tail = "    }\r\n}\r\n";

        /// <summary>
        /// The sample programs, by the IDNO of their lesson row.
        /// </summary>
        private static readonly Dictionary<float, string> samples = new Dictionary<float, string>
        {
            { 4, head + "        Console.WriteLine(\"Hello, World!\");\r\n" + tail },
            { 11, head + "        int age = 20;\r\n        if (age >= 18)\r\n            Console.WriteLine(\"Adult\");\r\n        else\r\n            Console.WriteLine(\"Minor\");\r\n" + tail },
            { 12, head + "        for (int i = 1; i <= 5; i++)\r\n            Console.Write(i + \" \");\r\n        Console.WriteLine();\r\n" + tail },
            { 14, "using System;\r\n\r\nclass Program\r\n{\r\n    static int Square(int x)\r\n    {\r\n        return x * x;\r\n    }\r\n\r\n    static void Main()\r\n    {\r\n        Console.WriteLine(Square(7));\r\n" + tail },
        };

        private readonly TextBox sample = new TextBox();
        private readonly TextBox mine = new TextBox();
        private readonly TextBox sampleOutput = new TextBox();
        private readonly TextBox myOutput = new TextBox();
        private readonly Label verdict = new Label();
        private readonly Button buttonCompare = new Button();
        private readonly Button buttonClose = new Button();

        public CSharpBasicProgramCompare()
        {
            Text = "Program Compare";
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.FromArgb(36, 49, 60);
            ClientSize = new Size(860, 560);
            string program;
            // TryGetValue leaves program null when the chapter has no sample (chapter 5, say), so
            // the sample box starts empty. The int keys are stored as float, so chapter 11 finds
            // the if/else program.
            samples.TryGetValue(CSharpBasicForm1.chapter, out program);
            box(sample, 12, 12, 412, 300, program ?? "", true);
            // The learner's box starts as the empty skeleton, so only Main's body needs typing.
            box(mine, 436, 12, 412, 300, head + tail, false);
            box(sampleOutput, 12, 364, 412, 184, "", true);
            box(myOutput, 436, 364, 412, 184, "", true);
            buttonCompare.Text = "Compare";
            buttonCompare.Bounds = new Rectangle(12, 322, 120, 32);
            buttonCompare.BackColor = Color.FromArgb(46, 139, 87);
            buttonCompare.ForeColor = Color.White;
            buttonCompare.Click += (s, e) => compare();
            verdict.Bounds = new Rectangle(144, 322, 400, 32);
            verdict.ForeColor = Color.White;
            verdict.TextAlign = ContentAlignment.MiddleLeft;
            buttonClose.Text = "Close";
            buttonClose.Bounds = new Rectangle(748, 322, 100, 32);
            buttonClose.ForeColor = Color.White;
            buttonClose.Click += (s, e) => Close();
            Controls.AddRange(new Control[] { buttonCompare, verdict, buttonClose });
        }

        /// <summary>
        /// Shared setup for the four text boxes. It adds each box to Controls itself, which is why
        /// the AddRange above lists only the buttons and the verdict.
        /// </summary>
        private void box(TextBox box, int x, int y, int width, int height, string text, bool readOnly)
        {
            box.Multiline = true;
            box.AcceptsTab = true;
            box.ScrollBars = ScrollBars.Both;
            box.Font = new Font(FontFamily.GenericMonospace, 10F);
            box.Bounds = new Rectangle(x, y, width, height);
            box.Text = text;
            box.ReadOnly = readOnly;
            Controls.Add(box);
        }

        private void compare()
        {
            sampleOutput.Text = CSharpCompiler1.Run(sample.Text);
            myOutput.Text = CSharpCompiler1.Run(mine.Text);
            // The comparison is exact, spaces and line breaks included. The chapter 12 sample
            // prints "1 2 3 4 5 " and a new line, so a version without the trailing space counts
            // as different.
            verdict.Text = sampleOutput.Text == myOutput.Text ? "Same output as the sample." : "The output differs from the sample.";
        }
    }
}
