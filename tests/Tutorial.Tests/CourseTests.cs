/*
 * Drives the two lesson courses, their compare, compiler and video pages, and the home, load and
 * log-out buttons, all on one shared forms thread. Courses is the class fixture: it deletes the
 * lesson data file and registers the dialog types Gui should close. Its helpers build forms, click
 * controls and read lesson panels, each marshalled through Gui.Run. They also capture console
 * speech output and query the lesson tables directly. Each test shows its own forms and disposes
 * them at the end, because the fixture, its Gui thread and its database are shared by every test
 * in the class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Project;
using Project.CSharp;
using Project.CSharp.Beginner;
using Project.CSharp.CSharpCompiler;
using Project.CSharp.Intermidiate;
using Xunit;

namespace Tutorial.Tests
{
    /// <summary>
    /// The forms' thread, with a fresh lesson database made from Data/Chapter.sql. Every page that
    /// a click opens as a dialog is recorded and closed at once.
    /// </summary>
    public sealed class Courses : IDisposable
    {
        public readonly Gui Gui = new Gui();
        /// <summary>
        /// The connection strings in Rows and Sql open this same path with SQLite, so the lesson
        /// data the forms read can be inspected and altered from the tests.
        /// </summary>
        private static readonly string chapterFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Chapter.accdb");

        public Courses()
        {
            // Deleting the file before any form is made leaves nothing from an earlier run in the
            // lesson tables.
            File.Delete(chapterFile);
            // Only modal forms of these types are closed and recorded by Gui's Idle handler, so
            // each type a click may open as a dialog has to be listed here or the click would
            // block.
            Gui.Dialogs.AddRange(new[] { typeof(CSharpBasicForm1), typeof(CSharpIFirstPage), typeof(StartPage), typeof(CSharpLoad), typeof(FormMain),
                typeof(CSharpBasicProgramCompare), typeof(CSharpCompiler1), typeof(CSharpBasicVideo), typeof(CSharpIVideo) });
        }

        public T Show<T>() where T : Form, new()
        {
            // Uses the Func overload of Gui.Run, which returns the created form and records
            // nothing, so the form is built and shown on the forms' thread.
            return Gui.Run(() => { var form = new T(); form.Show(); return form; });
        }

        public string[] Click(Form form, string control)
        {
            // Uses the Action overload of Gui.Run, which clears Gui.Shown first and returns what
            // was added during the click: message box texts and the type names of closed dialogs,
            // in order.
            return Gui.Run(() => Gui.Click(Gui.Field<Control>(form, control)));
        }

        /// <summary>
        /// What a click wrote to the standard output, where the speech stand-in speaks.
        /// </summary>
        public string Said(Form form, string control)
        {
            // Console.SetOut is process-wide, so anything written during the click, on any thread,
            // lands in this writer.
            var said = new StringWriter();
            var console = Console.Out;
            Console.SetOut(said);
            try { Click(form, control); }
            finally { Console.SetOut(console); }
            return said.ToString();
        }

        public List<string[]> Rows(string table)
        {
            var rows = new List<string[]>();
            using (var c = new SqliteConnection("Data Source=" + chapterFile))
            {
                c.Open();
                // Each row keeps only Topic and Content, in that order, so a row compares directly
                // with the first two texts of a lesson panel; ID only fixes the order.
                using (var reader = new SqliteCommand("SELECT Topic, Content, ID FROM " + table + " ORDER BY ID", c).ExecuteReader())
                    while (reader.Read())
                        rows.Add(new[] { reader.GetString(0), reader.GetString(1) });
            }
            return rows;
        }

        public void Sql(string sql)
        {
            using (var c = new SqliteConnection("Data Source=" + chapterFile))
            {
                c.Open();
                new SqliteCommand(sql, c).ExecuteNonQuery();
            }
        }

        public string[] Lesson(Form form)
        {
            // Returns the Text of every control in panel6 in the panel's control order, which the
            // tests expect to start with topic then content.
            return Gui.Run(() => Gui.Field<Panel>(form, "panel6").Controls.Cast<Control>().Select(c => c.Text).ToArray());
        }

        public void Dispose()
        {
            Gui.Dispose();
        }
    }

    public class CourseTests : IClassFixture<Courses>
    {
        /// <summary>
        /// Index i is the button for row i of CSharpBasic, so buttonHome loads lesson 1 and, for
        /// example, bunifuFlatButton6 at index 4 loads rows[4].
        /// </summary>
        private static readonly string[] basicButtons = { "buttonHome", "bunifuFlatButton3", "bunifuFlatButton4", "bunifuFlatButton5", "bunifuFlatButton6",
            "bunifuFlatButton7", "bunifuFlatButton8", "bunifuFlatButton9", "bunifuFlatButton10", "bunifuFlatButton11", "bunifuFlatButton12",
            "bunifuFlatButton13", "bunifuFlatButton14", "bunifuFlatButton15" };
        private readonly Courses courses;

        public CourseTests(Courses courses)
        {
            this.courses = courses;
        }

        [Fact]
        public void StartPageAndCSharpLoadOpenTheCourses()
        {
            var start = courses.Show<StartPage>();
            // Each click records exactly one closed dialog, which shows the buttons open their
            // courses modally.
            Assert.Equal(new[] { "CSharpBasicForm1" }, courses.Click(start, "buttonBasic"));
            Assert.Equal(new[] { "CSharpIFirstPage" }, courses.Click(start, "buttonIntermediate"));
            // The start page is still visible after both dialogs were closed.
            Assert.True(courses.Gui.Run(() => start.Visible));
            var load = courses.Show<CSharpLoad>();
            Assert.Equal(new[] { "CSharpIFirstPage" }, courses.Click(load, "buttonIntermediate"));
            courses.Gui.Run(() => { start.Close(); load.Close(); });
        }

        [Fact]
        public void EachBasicLessonShowsItsTopicAndContent()
        {
            var basic = courses.Show<CSharpBasicForm1>();
            var rows = courses.Rows("CSharpBasic");
            // The loop below assumes exactly fourteen basic lessons, one per name in basicButtons.
            Assert.Equal(14, rows.Count);
            for (int i = 0; i != 14; i++)
            {
                courses.Click(basic, basicButtons[i]);
                var shown = courses.Lesson(basic);
                Assert.Equal(rows[i], shown.Take(2).ToArray());
                // Only lessons 4, 11, 12 and 14 carry a Program Compare control; i is zero-based,
                // so i = 3 checks lesson 4 and expects the control to be there.
                Assert.Equal(new[] { 4, 11, 12, 14 }.Contains(i + 1), shown.Contains("Program Compare"));
            }
            courses.Gui.Run(() => basic.Dispose());
        }

        [Fact]
        public void EachIntermediateLessonShowsItsTopicAndContent()
        {
            var intermediate = courses.Show<CSharpIFirstPage>();
            var rows = courses.Rows("CSharpIntermidiate");
            for (int i = 0; i != 14; i++)
            {
                // Intermediate lessons use button11 to button24, so button13 loads rows[2].
                courses.Click(intermediate, "button" + (11 + i));
                // The whole intermediate panel is compared, so it must hold exactly topic and
                // content.
                Assert.Equal(rows[i], courses.Lesson(intermediate));
            }
            courses.Gui.Run(() => intermediate.Dispose());
        }

        [Fact]
        public void ALessonTableThatCantBeReadIsReportedAndLaterLessonsStillLoad()
        {
            var basic = courses.Show<CSharpBasicForm1>();
            var intermediate = courses.Show<CSharpIFirstPage>();
            // A lesson is loaded before the tables vanish, so the later error clicks act on a form
            // that has already read data once.
            courses.Click(basic, "buttonHome");
            // Renaming both tables makes every lesson read fail with SQLite's no such table error
            // without losing the rows.
            courses.Sql("ALTER TABLE CSharpBasic RENAME TO Away1; ALTER TABLE CSharpIntermidiate RENAME TO Away2");
            try
            {
                // Single demands exactly one message box per failed click, holding the database
                // error text.
                Assert.Contains("no such table", courses.Click(basic, "VoiceSenthesis").Single());
                Assert.Contains("no such table", courses.Click(basic, "bunifuFlatButton5").Single());
                Assert.Contains("no such table", courses.Click(intermediate, "button2").Single());
                Assert.Contains("no such table", courses.Click(intermediate, "button12").Single());
            }
            finally
            {
                // The names are restored in finally so the shared database still has both tables
                // for the other tests even when an assertion above fails.
                courses.Sql("ALTER TABLE Away1 RENAME TO CSharpBasic; ALTER TABLE Away2 RENAME TO CSharpIntermidiate");
            }
            // After the restore, new clicks read lessons again: bunifuFlatButton6 is index 4 in
            // basicButtons and must show rows[4].
            courses.Click(basic, "bunifuFlatButton6");
            Assert.Equal(courses.Rows("CSharpBasic")[4], courses.Lesson(basic).Take(2).ToArray());
            courses.Click(intermediate, "button13");
            Assert.Equal(courses.Rows("CSharpIntermidiate")[2], courses.Lesson(intermediate));
            courses.Gui.Run(() => { basic.Dispose(); intermediate.Dispose(); });
        }

        [Fact]
        public void ReadAloudPauseResumeAndStop()
        {
            var basic = courses.Show<CSharpBasicForm1>();
            courses.Click(basic, "bunifuFlatButton4");
            var rows = courses.Rows("CSharpBasic");
            // Reading aloud writes one say line for the topic, then one for the content of the
            // loaded lesson; bunifuFlatButton4 loaded rows[2].
            Assert.Equal("[speech] say: " + rows[2][0] + "\n[speech] say: " + rows[2][1] + "\n", courses.Said(basic, "VoiceSenthesis"));
            Assert.Equal("[speech] pause\n", courses.Said(basic, "buttonStopSpeak"));
            Assert.Equal("[speech] resume\n", courses.Said(basic, "buttonResumeSpeak"));
            Assert.Equal("[speech] cancel all\n", courses.Said(basic, "bunifuImageButton4"));
            courses.Gui.Run(() => basic.Dispose());

            var intermediate = courses.Show<CSharpIFirstPage>();
            courses.Click(intermediate, "button13");
            rows = courses.Rows("CSharpIntermidiate");
            // The intermediate page speaks the same way; button13 loaded rows[2].
            Assert.Equal("[speech] say: " + rows[2][0] + "\n[speech] say: " + rows[2][1] + "\n", courses.Said(intermediate, "button2"));
            Assert.Equal("[speech] pause\n", courses.Said(intermediate, "button3"));
            Assert.Equal("[speech] resume\n", courses.Said(intermediate, "button5"));
            Assert.Equal("[speech] cancel all\n", courses.Said(intermediate, "button6"));
            courses.Gui.Run(() => intermediate.Dispose());
        }

        [Fact]
        public void ProgramCompareRunsTheLessonsSampleAndTheUsersProgram()
        {
            var basic = courses.Show<CSharpBasicForm1>();
            courses.Click(basic, "bunifuFlatButton13");
            // The static chapter field is one-based: bunifuFlatButton13 sits at index 11 in
            // basicButtons, so it sets chapter 12.
            Assert.Equal(12f, CSharpBasicForm1.chapter);
            // The Program Compare control is found by its text inside panel6; Single fails if
            // lesson 12 has none or more than one.
            var compareButton = courses.Gui.Run(() => Gui.Field<Panel>(basic, "panel6").Controls.Cast<Control>().Single(c => c.Text == "Program Compare"));
            Assert.Equal(new[] { "CSharpBasicProgramCompare" }, courses.Gui.Run(() => Gui.Click(compareButton)));
            courses.Gui.Run(() => basic.Dispose());

            var compare = courses.Show<CSharpBasicProgramCompare>();
            // Puts a program into the mine box, runs the compare and returns the verdict label and
            // the program's output joined by a bar, all on the forms' thread.
            string verdict(string program) => courses.Gui.Run(() =>
            {
                Gui.Field<TextBox>(compare, "mine").Text = program;
                Gui.Click(Gui.Field<Button>(compare, "buttonCompare"));
                return Gui.Field<Label>(compare, "verdict").Text + "|" + Gui.Field<TextBox>(compare, "myOutput").Text;
            });
            Assert.Equal("Same output as the sample.|1 2 3 4 5 \n",
                verdict("class P { static void Main() { System.Console.WriteLine(\"1 2 3 4 5 \"); } }"));
            // A program that doesn't compile yields the differs verdict and, in place of output,
            // its compiler error starting with its line number and a CS code.
            Assert.StartsWith("The output differs from the sample.|Line 1: CS", verdict("class P { static void Main() { int x = \"no\"; } }"));
            courses.Gui.Run(() => compare.Dispose());
        }

        [Fact]
        public void CompilerRunsAProgramOrShowsItsErrors()
        {
            var basic = courses.Show<CSharpBasicForm1>();
            Assert.Equal(new[] { "CSharpCompiler1" }, courses.Click(basic, "bunifuImageButton3"));
            courses.Gui.Run(() => basic.Dispose());
            var intermediate = courses.Show<CSharpIFirstPage>();
            Assert.Equal(new[] { "CSharpCompiler1" }, courses.Click(intermediate, "button8"));
            courses.Gui.Run(() => intermediate.Dispose());

            var compiler = courses.Show<CSharpCompiler1>();
            string run(string program) => courses.Gui.Run(() =>
            {
                Gui.Field<TextBox>(compiler, "code").Text = program;
                Gui.Click(Gui.Field<Button>(compiler, "buttonRun"));
                return Gui.Field<TextBox>(compiler, "output").Text;
            });
            // Runs the code box's starting program unchanged, which prints Hello, World!.
            Assert.Equal("Hello, World!\n", run(Gui.Field<TextBox>(compiler, "code").Text));
            Assert.Equal("Line 2: CS0029 Cannot implicitly convert type `string' to `int'",
                run("class P {\n static void Main() { int x = \"no\"; } }"));
            // A runtime exception shows as its type name and message instead of output.
            Assert.Equal("DivideByZeroException: Attempted to divide by zero.\n",
                run("class P { static void Main() { int z = 0; System.Console.WriteLine(1 / z); } }"));
            courses.Gui.Run(() => compiler.Dispose());
        }

        [Fact]
        public void VideoPagesLeadBackToTheirCourses()
        {
            var basic = courses.Show<CSharpBasicForm1>();
            Assert.Equal(new[] { "CSharpBasicVideo" }, courses.Click(basic, "Youtube"));
            // Opening the video page hides the basic course.
            Assert.False(courses.Gui.Run(() => basic.Visible));
            var intermediate = courses.Show<CSharpIFirstPage>();
            Assert.Equal(new[] { "CSharpIVideo" }, courses.Click(intermediate, "button4"));
            courses.Gui.Run(() => { basic.Dispose(); intermediate.Dispose(); });

            var video = courses.Show<CSharpBasicVideo>();
            Assert.Equal(new[] { "CSharpBasicForm1" }, courses.Click(video, "buttonBack"));
            var link = courses.Gui.Run(() => Gui.Field<LinkLabel>(video, "link"));
            Assert.StartsWith("https://www.youtube.com/", courses.Gui.Run(() => link.Text));

            // The link goes to the desktop's opener, xdg-open, which hands it to $BROWSER.
            string opened = Path.GetTempFileName(), browser = opened + ".sh";
            // The script writes its first argument into the temp file, so the file receives the
            // URL the opener passes on.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + browser).WaitForExit();
            // Environment variables are inherited by child processes started later, so the opener
            // launched by the click sees this script as the browser.
            Environment.SetEnvironmentVariable("BROWSER", browser);
            // OnLinkClicked is protected, so reflection raises the LinkClicked event for the first
            // link as a real click would.
            courses.Gui.Run(() => typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) }));
            // The opener runs in another process, so this polls up to 50 times at 100 ms, about
            // five seconds, until the file gets text.
            for (int i = 0; i < 50 && new FileInfo(opened).Length == 0; i++)
                System.Threading.Thread.Sleep(100);
            // echo adds a newline after the URL, hence the expected trailing newline.
            Assert.Equal(courses.Gui.Run(() => link.Text) + "\n", File.ReadAllText(opened));
            courses.Gui.Run(() => video.Dispose());
        }

        [Fact]
        public void HomeLoadAndLogOut()
        {
            var basic = courses.Show<CSharpBasicForm1>();
            Assert.Equal(new[] { "StartPage" }, courses.Click(basic, "HomePageButton"));
            // Contains allows the log-out click to record other things besides FormMain.
            Assert.Contains("FormMain", courses.Click(basic, "bunifuImageButton2"));
            courses.Gui.Run(() => basic.Dispose());

            var intermediate = courses.Show<CSharpIFirstPage>();
            Assert.Equal(new[] { "StartPage" }, courses.Click(intermediate, "button25"));
            Assert.Equal(new[] { "CSharpLoad" }, courses.Click(intermediate, "button1"));
            Assert.Contains("FormMain", courses.Click(intermediate, "button7"));
            courses.Gui.Run(() => intermediate.Dispose());
        }

        [Fact]
        public void CloseTriesToEncryptTheDataFileThenCloses()
        {
            var basic = courses.Show<CSharpBasicForm1>();
            // The close button's only recorded output is the missing-file message box.
            Assert.Equal(new[] { "File is missing" }, courses.Click(basic, "ButtonClose"));
            // No Gui.Run is needed for IsDisposed; the form must already be disposed after the
            // click.
            Assert.True(basic.IsDisposed);
        }
    }
}
