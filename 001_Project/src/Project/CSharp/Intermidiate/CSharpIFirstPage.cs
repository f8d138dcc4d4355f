/*
 * Shows intermediate C# chapters, read from an OLE DB database table, in a borderless window, and
 * can read the chosen chapter aloud. Each chapter button in the sliding side menu sets ID, clears
 * panel6 and adds a topic label and a content label for every row whose ID column matches. button2
 * later speaks the rows for the stored ID through the SpeechSynthesizer created in Load. All
 * database handlers share one connection, which each opens and closes inside its own call. The
 * icon strip on the far left controls speech, the slide animation, window state and moving to
 * other forms.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Speech.Synthesis;
using TutorialLibrary;
using Project.CSharp.Beginner;
using Project.CSharp.CSharpCompiler;

namespace Project.CSharp.Intermidiate
{
    public partial class CSharpIFirstPage : Form
    {
        /// <summary>
        /// The one connection that every database handler shares. Each handler opens it at the
        /// start and closes it before returning, so it is closed between clicks. Calling Open on it
        /// while it is still open throws InvalidOperationException.
        /// </summary>
        OleDbConnection connec = new OleDbConnection();

        /// <summary>
        /// Created in the Load handler, not in the constructor, so every speech button relies on
        /// Load having run. Load fires before the form is first shown, and so before any click can
        /// happen.
        /// </summary>
        SpeechSynthesizer voice;

        /// <summary>
        /// Width of SlidePanel when it is fully shown. It is taken once in the constructor, and the
        /// slide animation grows the panel back until it reaches this width.
        /// </summary>
        int PW;
        /// <summary>
        /// Becomes true once the animation has finished shrinking SlidePanel, and false once it has
        /// finished growing it. It changes only when an animation completes, never when one starts.
        /// </summary>
        Boolean HIDED;
        /// <summary>
        /// Chapter last chosen from the side menu, 1 to 14, set by the button11 to button24
        /// handlers. It stays 0 until one of them runs, and button2 reads aloud the rows that carry
        /// this value.
        /// </summary>
        int ID = 0;
        /// <summary>
        /// Static, so a single value is shared by every instance of this form.
        /// </summary>
        public static float chapter;
        /// <summary>
        /// Set once in the constructor from the generateKey call on a FileAccesshbfgh instance.
        /// </summary>
        string key;

        public CSharpIFirstPage()
        {
            // Must run first: it creates SlidePanel, timer1 and the other controls that the next
            // lines and all handlers use.
            InitializeComponent();
            // Moves SlidePanel to the top of panel5's z-order, so it is drawn above panel6
            // wherever the two overlap.
            SlidePanel.BringToFront();
            // Read after InitializeComponent, so PW holds the designer width of SlidePanel (236
            // px).
            PW = SlidePanel.Width;
            HIDED = false;
            FileAccesshbfgh F = new FileAccesshbfgh();
            key = F.generateKey();
            // Uses the ACE OLE DB provider named in the string and a fixed file path. If the file
            // or provider is missing, every Open in the handlers throws, and each handler's catch
            // block shows the error.
            connec.ConnectionString = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + 
                @"C:\MSAccessDatabase\Chapter.accdb;
            Persist Security Info=False;";
            
        }

        /// <summary>
        /// Creates a DES instance, which comes with a random 8-byte key, and turns those bytes into
        /// text with ASCII decoding. Each byte becomes one char, so the result is 8 chars long, and
        /// any byte above 127 decodes as '?'.
        /// </summary>
        string generateKey()
        {
            DES des = DES.Create();
            // The cast succeeds only when DES.Create returns a DESCryptoServiceProvider. Otherwise
            // it throws InvalidCastException.
            DESCryptoServiceProvider KeyMaker = (DESCryptoServiceProvider)des;
            return Encoding.ASCII.GetString(KeyMaker.Key);
        }

        /// <summary>
        /// Only starts the timer. Each tick picks the direction from HIDED, so this one button both
        /// hides and shows the panel. A second click during a slide does not reverse it, because
        /// HIDED flips only when the slide ends.
        /// </summary>
        private void HideSeek_Click(object sender, EventArgs e)
        {
            timer1.Start();
        }

        /// <summary>
        /// Each tick moves SlidePanel's width 20 px toward its target. The designer sets no
        /// Interval, so the Timer default of 100 ms applies. Hiding from 236 goes 216, 196 and so
        /// on, reaching 16 after 11 ticks. The 12th tick asks for -4, which meets the &lt;= 0 test,
        /// so the timer stops.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if(HIDED)
            {
                SlidePanel.Width = SlidePanel.Width + 20;
                // Uses >= rather than == because 236 is not a multiple of 20. Growing from 0 takes
                // 12 ticks and asks for 240, 4 px past PW, before it stops.
                if (SlidePanel.Width >= PW)
                {
                    timer1.Stop();
                    HIDED = false;
                    // Repaints the form and its children at once, so the final width shows without
                    // waiting for the next paint.
                    this.Refresh();

                }

            }
            else
            {
                SlidePanel.Width = SlidePanel.Width - 20;
                if (SlidePanel.Width <= 0)
                {
                    // Stopping here stops the ticks, so a later HideSeek click is needed before
                    // the panel moves again.
                    timer1.Stop();
                    HIDED = true;
                    this.Refresh();
                }

            }
        }

        private void CSharpIFirstPage_Load(object sender, EventArgs e)
        {
            // Done in Load, so the synthesizer exists before the form becomes visible and
            // clickable.
            voice = new SpeechSynthesizer();
            // Later SpeakAsync calls use whichever installed voice this hint selects.
            voice.SelectVoiceByHints(VoiceGender.Female);
        }

        /// <summary>
        /// Reads the current chapter aloud. ID is 0 until a chapter button sets it. Any failure
        /// while opening or reading is caught and shown here, and nothing is spoken.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                // Open sits inside the try, so a missing database file or provider ends up in the
                // catch and shows only ex.Message.
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                // The query has no WHERE clause. Every row of the table is read, and the filter on
                // ID is applied in C#.
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                while (reader.Read())
                {
                    // The indexer returns the column value boxed as object. Equals with the int ID
                    // is true only when that boxed value is an Int32 of the same value. For
                    // example, a boxed short 3 does not equal the int 3.
                    if (reader["ID"].Equals(ID))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();
                        // SpeakAsync queues the text and returns at once, so the topic is spoken
                        // before the content. The text of every matching row is queued in the
                        // order the rows are read.
                        voice.SpeakAsync(Topic);
                        voice.SpeakAsync(content);
                    }
                }
                // The reader is closed before the connection. The finally block closes the
                // connection again, which OleDbConnection allows on a connection that is already
                // closed.
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Chapter 1. ID is set before the database is touched, so button2 reads chapter 1 even if
        /// loading below fails. panel6 is emptied, and then each matching row adds a red topic
        /// label and a white content label under it.
        /// </summary>
        private void button11_Click(object sender, EventArgs e)
        {
            ID = 1;

            panel6.Controls.Clear();

            // Layout for chapter 1: topics at x 350 and content at x 200, with content starting 10
            // px below its topic. Row 0 gives topic (350,10) and content (200,20). Row 1 gives
            // (350,230) and (200,240). Row 2 gives (350,450) and (200,460).
            int X = 350;
            int Y = 10;

            int X1 = 200;
            int Y1 = 20;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                // Counts matching rows only. It is used just to build the label names.
                int i = 0;
                while (reader.Read())
                {
                    // Compared with the literal 1, not with the ID field, so the same boxing rule
                    // as in button2 applies.
                    if (reader["ID"].Equals(1))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        // Both labels in a row get the same Name. A lookup by that key in
                        // panel6.Controls returns the first one added, the topic label.
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 200;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        // This assignment replaces the previous one instead of combining with it,
                        // so the topic label ends up anchored Left only. The content label keeps
                        // Top.
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        // panel6 has AutoScroll on, so labels placed below its visible 554 px
                        // height make the panel scrollable.
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1,Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        // Y and Y1 both grow by 220, so each row keeps the 10 px offset between
                        // topic and content.
                        Y = Y + 220;
                        Y1 = Y1 + 220;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Joining ex to the message calls ex.ToString(), so the box shows the exception
                // type, message and stack trace. Labels added before the failure stay in panel6.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                // Runs on every path, so the shared connection is always closed when this handler
                // returns.
                connec.Close();
            }

        }

        /// <summary>
        /// Has the EventHandler signature, so it can be attached to any control's Click. It opens
        /// CSharpBasicProgramCompare modally and returns when that form closes. This form stays
        /// visible and any speech keeps playing.
        /// </summary>
        void Button_Click(object sender, EventArgs e)
        {
            CSharpBasicProgramCompare load = new CSharpBasicProgramCompare();
            load.ShowDialog();
        }

        /// <summary>
        /// Chapter 2. It matches chapter 1 except that the topic labels sit at x 430 instead of
        /// 350. That gives topic (430,10) and content (200,20) for the first row, and each later
        /// row is 220 px lower.
        /// </summary>
        private void button12_Click(object sender, EventArgs e)
        {
            ID = 2;

            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            int Y1 = 20;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    // Only rows whose ID column is the Int32 value 2 produce labels. If no row
                    // matches, panel6 stays empty.
                    if (reader["ID"].Equals(2))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 200;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        Y = Y + 220;
                        Y1 = Y1 + 220;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }

        }

        /// <summary>
        /// Chapter 3. It uses the chapter 2 layout: topics at x 430, content at x 200, a 10 px
        /// offset, and 220 px per row.
        /// </summary>
        private void button13_Click(object sender, EventArgs e)
        {
            ID = 3;

            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            int Y1 = 20;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    // The literal 3 here and the ID value set above must stay equal, or the text
                    // shown and the text spoken will come from different chapters.
                    if (reader["ID"].Equals(3))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 200;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        Y = Y + 220;
                        Y1 = Y1 + 220;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }

        }

        /// <summary>
        /// Chapter 4. From here on the layout changes: topic labels are 100 px wide, Y and Y1 both
        /// start at 10, and rows are 180 px apart. Row 0 places the topic at (430,10) to (530,40)
        /// and the content at (200,10) to (770,190), so the topic falls inside the content label's
        /// rectangle.
        /// </summary>
        private void button14_Click(object sender, EventArgs e)
        {
            ID = 4;

            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            // Starting Y1 at 10, the same as Y, is what puts topic and content on the same top
            // line in chapters 4 to 14.
            int Y1 = 10;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    if (reader["ID"].Equals(4))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 100;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        // A 180 px step equals the content height, so rows start at 10, 190, 370
                        // and 550. The fourth row starts just above the 554 px visible edge of
                        // panel6, so its labels are reached by scrolling.
                        Y = Y + 180;
                        Y1 = Y1 + 180;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }

        }

        /// <summary>
        /// Chapter 5. Same layout as chapter 4. Only the chapter number 5 used in the ID field and
        /// in the row filter differs.
        /// </summary>
        private void button15_Click(object sender, EventArgs e)
        {
            ID = 5;

            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            int Y1 = 10;

            try
            {
                // The connection was closed by the previous handler's finally block, so this Open
                // succeeds unless the database itself cannot be reached.
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    if (reader["ID"].Equals(5))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 100;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        Y = Y + 180;
                        Y1 = Y1 + 180;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }


        }

        /// <summary>
        /// Chapter 6. Same layout as chapter 4, with rows 180 px apart starting at y 10.
        /// </summary>
        private void button16_Click(object sender, EventArgs e)
        {
            ID = 6;

            // Removing the previous chapter's labels first means panel6 shows only the rows of
            // this chapter.
            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            int Y1 = 10;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    if (reader["ID"].Equals(6))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 100;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        Y = Y + 180;
                        Y1 = Y1 + 180;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Chapter 7. Same layout as chapter 4. The whole table is read and rows with ID 7 are
        /// kept.
        /// </summary>
        private void button17_Click(object sender, EventArgs e)
        {
            ID = 7;

            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            int Y1 = 10;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    if (reader["ID"].Equals(7))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 100;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        // Only matching rows advance Y and Y1, so rows of other chapters leave no
                        // gaps in the layout.
                        Y = Y + 180;
                        Y1 = Y1 + 180;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Chapter 8. Same layout as chapter 4, with the topic at x 430 and the content at x 200.
        /// </summary>
        private void button18_Click(object sender, EventArgs e)
        {
            ID = 8;

            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            int Y1 = 10;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    if (reader["ID"].Equals(8))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 100;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        Y = Y + 180;
                        Y1 = Y1 + 180;
                    }
                }
                // Closing the reader before the connection lets the connection close cleanly on
                // the normal path. If an exception skips this line, the finally block still closes
                // the connection.
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Chapter 9. Same layout as chapter 4, with a 180 px step per matching row.
        /// </summary>
        private void button19_Click(object sender, EventArgs e)
        {
            ID = 9;

            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            int Y1 = 10;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                // Restarts at 0 on every call, so label names start again from "label0" for each
                // chapter.
                int i = 0;
                while (reader.Read())
                {
                    if (reader["ID"].Equals(9))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 100;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        Y = Y + 180;
                        Y1 = Y1 + 180;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Chapter 10. Same layout as chapter 4. ID becomes 10 even if no row has that ID.
        /// </summary>
        private void button20_Click(object sender, EventArgs e)
        {
            ID = 10;

            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            int Y1 = 10;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    if (reader["ID"].Equals(10))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        // A new Font object is created for every label. Topic and content labels
                        // use the same bold 10-point face.
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 100;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        Y = Y + 180;
                        Y1 = Y1 + 180;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }

        }

        /// <summary>
        /// Chapter 11. Same layout as chapter 4.
        /// </summary>
        private void button21_Click(object sender, EventArgs e)
        {
            ID = 11;

            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            int Y1 = 10;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    if (reader["ID"].Equals(11))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 100;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        // Labels created in code have AutoSize off, so the content text wraps
                        // inside the fixed 570 by 180 box, and text that does not fit is cut off.
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        Y = Y + 180;
                        Y1 = Y1 + 180;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }


        }

        /// <summary>
        /// Chapter 12. Same layout as chapter 4.
        /// </summary>
        private void button22_Click(object sender, EventArgs e)
        {
            ID = 12;

            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            int Y1 = 10;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    if (reader["ID"].Equals(12))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 100;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        // Margin affects only container layouts that place controls themselves.
                        // Here the position comes from the absolute Location set above.
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        Y = Y + 180;
                        Y1 = Y1 + 180;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Chapter 13. Same layout as chapter 4.
        /// </summary>
        private void button23_Click(object sender, EventArgs e)
        {
            ID = 13;

            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            int Y1 = 10;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    // Same rule as in the other chapters: the match works only when the ID column
                    // holds Int32 values.
                    if (reader["ID"].Equals(13))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();


                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 100;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        Y = Y + 180;
                        Y1 = Y1 + 180;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Chapter 14, the last chapter in the menu. Same layout as chapter 4, with ID set to 14
        /// before loading.
        /// </summary>
        private void button24_Click(object sender, EventArgs e)
        {
            
            ID = 14 ;

            panel6.Controls.Clear();

            int X = 430;
            int Y = 10;

            int X1 = 200;
            int Y1 = 10;

            try
            {
                connec.Open();
                OleDbCommand comm = new OleDbCommand();
                comm.Connection = connec;
                comm.CommandText = "select * from CSharpIntermidiate ";
                OleDbDataReader reader = comm.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    if (reader["ID"].Equals(14))
                    {
                        String Topic = reader["Topic"].ToString();
                        String content = reader["Content"].ToString();
                        
                        
                        Label label = new Label();
                        label.Name = "label" + i.ToString();
                        label.Text = Topic;
                        label.ForeColor = Color.Red;
                        label.BackColor = Color.Transparent;
                        label.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label.Width = 100;
                        label.Height = 30;
                        label.Anchor = AnchorStyles.Top;
                        label.Anchor = AnchorStyles.Left;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(5);
                        label.Location = new Point(X, Y);
                        panel6.Controls.Add(label);

                        Label label1 = new Label();
                        label1.Name = "label" + i.ToString();
                        label1.Text = content;
                        label1.ForeColor = Color.White;
                        label1.BackColor = Color.Transparent;
                        label1.Anchor = AnchorStyles.Top;
                        label1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        label1.Location = new Point(X1, Y1);
                        label1.Width = 570;
                        label1.Height = 180;
                        label1.TextAlign = ContentAlignment.MiddleCenter;
                        label1.Margin = new Padding(5);
                        panel6.Controls.Add(label1);
                        i = i + 1;
                        Y = Y + 180;
                        Y1 = Y1 + 180;
                    }
                }
                reader.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }

        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Pauses the synthesizer. Prompts already queued stay queued and continue after
            // button5 calls Resume.
            voice.Pause();
        }

        private void button5_Click(object sender, EventArgs e)
        {
            // Continues speech paused by button3 from where it stopped.
            voice.Resume();
        }

        private void button6_Click(object sender, EventArgs e)
        {
            // Cancels the prompt being spoken and every queued prompt. The next button2 click
            // starts the chapter from its beginning.
            voice.SpeakAsyncCancelAll();

        }

        /// <summary>
        /// Stops speech, hides this form and opens CSharpIVideo modally. ShowDialog blocks until
        /// that form closes, and nothing here shows this form again afterwards.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            voice.SpeakAsyncCancelAll();
            this.Hide();
            CSharpIVideo load = new CSharpIVideo();
            load.ShowDialog();
        }



        private void button9_Click(object sender, EventArgs e)
        {
            // Ends the message loops and closes the application's forms, including forms hidden by
            // earlier navigation.
            Application.Exit();
        }

        /// <summary>
        /// Opens CSharpCompiler1 modally without hiding this form or stopping speech, so narration
        /// keeps playing behind it.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            CSharpCompiler1 load = new CSharpCompiler1();
            load.ShowDialog();
        }

        /// <summary>
        /// Same pattern as button4: speech is cancelled before hiding, so no audio continues from a
        /// hidden form. Then FormMain opens modally.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            voice.SpeakAsyncCancelAll();
            this.Hide();
            FormMain load = new FormMain();
            load.ShowDialog();
        }

        /// <summary>
        /// Same hide-then-show pattern, opening StartPage modally once speech has been cancelled.
        /// </summary>
        private void button25_Click(object sender, EventArgs e)
        {
            voice.SpeakAsyncCancelAll();
            this.Hide();
            StartPage load = new StartPage();
            load.ShowDialog();
        }

        /// <summary>
        /// Same hide-then-show pattern, opening CSharpLoad modally once speech has been cancelled.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            voice.SpeakAsyncCancelAll();
            this.Hide();
            CSharpLoad load = new CSharpLoad();
            load.ShowDialog();
        }

        /// <summary>
        /// The form has no border or title bar, so these three buttons are the only shown way to
        /// change its window state.
        /// </summary>
        private void button26_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void button27_Click(object sender, EventArgs e)
        {
            // Maximizes the form. panel5 and panel6 use Fill docking and grow with it, while the
            // two left-docked panels keep their widths.
            this.WindowState = FormWindowState.Maximized;
        }

        private void button28_Click(object sender, EventArgs e)
        {
            // Returns the form to its normal size, the 1102 by 554 client size set in the designer
            // unless it was resized since.
            this.WindowState = FormWindowState.Normal;
        }
    }
}
