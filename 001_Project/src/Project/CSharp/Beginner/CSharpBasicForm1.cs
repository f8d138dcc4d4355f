/*
 * Runs a tutorial viewer form whose sidebar topic buttons clear the scrolling panel6, read every
 * row of the CSharpBasic table over one shared OleDb connection, and build controls for each row
 * whose ID matches that button: a topic label, a content label and, when the row's Button column
 * is "y", a compare button that opens a modal dialog. Each topic handler marks its own sidebar
 * button as selected and clears the others. VoiceSenthesis_Click uses those selected flags to find
 * the same row again and queue its text on a speech synthesizer made in Load, and the pause,
 * resume and cancel buttons act on that same synthesizer. A timer slides the sidebar 20 pixels per
 * tick, with HIDED giving the direction. The static chapter field takes the matching row's ID, or
 * its IDNO value when a compare button is added. Closing the form encrypts a fixed database file
 * with a TripleDES key derived from a key string made in the constructor, deletes the plain file,
 * and closes the form.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;

//for Voice
using System.Speech.Synthesis;
//for Drawing shape
using System.Drawing;
//for Encryption
using TutorialLibrary;
using System.IO;
using System.Security.Cryptography;
using Project.CSharp.CSharpCompiler;

namespace Project.CSharp.Beginner
{
    public partial class CSharpBasicForm1 : Form
    {
        //Declaration For Speaking
        SpeechSynthesizer voice;
        /// <summary>
        /// Width of SlidePanel as laid out by InitializeComponent. timer1_Tick widens the panel
        /// again until it is at least this value, so it has to be read before any slide changes the
        /// width.
        /// </summary>
        private int PW;
        /// <summary>
        /// True once the sidebar has fully collapsed and false while it is shown. timer1_Tick reads
        /// it on every tick to choose the slide direction and flips it only when a slide ends, so a
        /// slide in progress keeps its direction even if the toggle is clicked again.
        /// </summary>
        private bool HIDED;
        //for accessing the database
        public static float chapter;
        /// <summary>
        /// One connection shared by every database handler. Each handler opens it, reads, and
        /// closes it again in its finally block. OleDbConnection.Open throws
        /// InvalidOperationException on a connection that is already open, so every open has to be
        /// matched by a close before the next click.
        /// </summary>
        OleDbConnection connec = new OleDbConnection();
        /// <summary>
        /// Passphrase string set once in the constructor and used only when the form closes, where
        /// encrypt hashes it into the TripleDES key. Each new instance of the form calls the
        /// library again for its own value.
        /// </summary>
        private string key;

        public CSharpBasicForm1()
        {
            // Must run first, because it creates SlidePanel, timer1 and every other designer
            // control that the following lines read.
            InitializeComponent();
            // Raises SlidePanel above its sibling panel6 inside panel5 in z-order.
            this.SlidePanel.BringToFront();
            // At the designed scale this reads 236, the sidebar width from the designer, and that
            // width becomes the target for the expand slide.
            this.PW = this.SlidePanel.Width;
            // The sidebar starts fully shown, so the first press of the toggle slides it closed.
            this.HIDED = false;
            //For encryption purpose
            TutorialLibrary.FileAccesshbfgh f = new TutorialLibrary.FileAccesshbfgh();
            // The value comes from TutorialLibrary and is only stored here. ButtonClose_Click
            // later passes it to encrypt as the passphrase.
            key = f.generateKey();
            // Only the connection string is set here. The handlers open the connection for each
            // query, so a missing database file shows up as an exception from Open inside each
            // handler and not at construction.
            connec.ConnectionString = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\MSAccessDatabase\Chapter.accdb;
Persist Security Info=False;";
        }
        //For Encryption
        private string generateKey()
        {
            DESCryptoServiceProvider p = (DESCryptoServiceProvider)DES.Create();
            return System.Text.Encoding.ASCII.GetString(p.Key);
        }

        private void CSharpBasicForm_Load(object sender, EventArgs e)
        {
            // The synthesizer is created in Load, not in the constructor, so the speech, pause,
            // resume and cancel handlers depend on Load having run before they are clicked.
            voice = new System.Speech.Synthesis.SpeechSynthesizer();
            // Asks the synthesizer to pick a female voice from those installed. Every later
            // SpeakAsync call uses that voice.
            voice.SelectVoiceByHints(VoiceGender.Female);
        }

        /// <summary>
        /// Speaks the topic whose sidebar button is selected. It reads every row of the table and
        /// queues the Topic and Content text of each row whose ID matches the selected button. If
        /// no button is selected, nothing is queued.
        /// </summary>
        private void VoiceSenthesis_Click(object sender, EventArgs e)
        {
            try
            {
                // Open fails if the connection was left open or the database file cannot be
                // reached. In both cases the catch shows the message and finally closes the
                // connection.
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                // The query returns the whole table and the matching happens in the loop below, so
                // every row is read even though only the matching rows are spoken.
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                // Read moves one row forward and returns false when no rows remain, so an empty
                // table reaches dr.Close without speaking.
                while (dr.Read())
                {
                    // dr["ID"] is a boxed value, and Equals(1) is true only when it is a boxed
                    // Int32 holding 1. An ID column that comes back as another numeric type would
                    // never match. The selected flag checked here is the one buttonHome_Click
                    // sets.
                    if (dr["ID"].Equals(1) && buttonHome.selected)
                    {
                        // ToString on a DBNull column gives an empty string, so a null Topic or
                        // Content queues empty text instead of throwing.
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // SpeakAsync only queues the prompt and returns at once, leaving the UI
                        // responsive. Queuing the topic before the content makes them play in that
                        // order, after anything already in the queue.
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    // From here each button number is one above the ID it checks:
                    // bunifuFlatButton3 for ID 2, and so on up to bunifuFlatButton15 for ID 14.
                    // Keep this pairing in step with the topic click handlers below.
                    if (dr["ID"].Equals(2) && bunifuFlatButton3.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    // ID 3 pairs with bunifuFlatButton4, the Environment button, matching the row
                    // that bunifuFlatButton4_Click shows.
                    if (dr["ID"].Equals(3) && bunifuFlatButton4.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    if (dr["ID"].Equals(4) && bunifuFlatButton5.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    if (dr["ID"].Equals(5) && bunifuFlatButton6.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    if (dr["ID"].Equals(6) && bunifuFlatButton7.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    if (dr["ID"].Equals(7) && bunifuFlatButton8.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    if (dr["ID"].Equals(8) && bunifuFlatButton9.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    if (dr["ID"].Equals(9) && bunifuFlatButton10.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    // If more than one flag were true, each matching row would be queued in table
                    // order. The topic handlers set one flag and clear the rest, so normally only
                    // one branch fires per row scan.
                    if (dr["ID"].Equals(10) && bunifuFlatButton11.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    if (dr["ID"].Equals(11) && bunifuFlatButton12.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    if (dr["ID"].Equals(12) && bunifuFlatButton13.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    if (dr["ID"].Equals(13) && bunifuFlatButton14.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                    // The header button bunifuFlatButton1 has no check in this chain, and no
                    // handler ever sets its flag to true, so it never leads to speech.
                    if (dr["ID"].Equals(14) && bunifuFlatButton15.selected)
                    {
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        voice.SpeakAsync(topic);
                        voice.SpeakAsync(content);
                    }
                }
                // The reader is closed before the connection. On success the connection is closed
                // here and again in finally, and the second Close on an already closed connection
                // has no effect.
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Only the message text is shown. Prompts that were queued before the failure stay
                // queued and keep playing.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Runs on each timer interval while a slide is under way. The designer sets no Interval,
        /// so the default of 100 ms applies. Each tick moves SlidePanel 20 pixels in the direction
        /// HIDED gives.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (this.HIDED)
            {
                // Expanding from zero with PW at 236 takes twelve ticks of 20 to reach 240, the
                // first value at or above 236. At the default interval that is about 1.2 seconds.
                this.SlidePanel.Width += 20;
                // The test uses >= because steps of 20 need not land exactly on PW, and == could
                // then never be met.
                if (this.SlidePanel.Width >= this.PW)
                {
                    // Stopping the timer ends the slide, and the flag flips only now. That is why
                    // a click during a slide, which just restarts the running timer, cannot
                    // reverse it halfway.
                    this.timer1.Stop();
                    this.HIDED = false;
                    // Repaints the form and its children so the finished layout is drawn at once.
                    this.Refresh();
                }
            }
            else
            {
                // Collapsing from 236 leaves 16 after eleven ticks, and the twelfth tick takes the
                // width to zero or below, which meets the test that follows.
                this.SlidePanel.Width -= 20;
                if (this.SlidePanel.Width <= 0)
                {
                    this.timer1.Stop();
                    this.HIDED = true;
                    this.Refresh();
                }
            }
        }
        //Button Animation
        private void ButtonHideAndShow_Click(object sender, EventArgs e)
        {
            // Only starts the timer. The direction comes from HIDED inside timer1_Tick, and Start
            // on a timer that is already running has no further effect.
            this.timer1.Start();
        }

        /// <summary>
        /// Shows the Home topic, the row with ID 1. It clears panel6, scans all rows, and for each
        /// match marks buttonHome selected and adds the heading label, the content label and, if
        /// flagged, a compare button.
        /// </summary>
        private void buttonHome_Click(object sender, EventArgs e)
        {
            // Clearing first removes the labels and buttons left by the previous topic, so panel6
            // holds only this topic's controls.
            panel6.Controls.Clear();
            // x and y place the heading and a and b place the content. The heading at x 430 and
            // 100 wide has its centre at 480, and the content label's centre is 200 + 570/2 = 485,
            // so the heading sits roughly centred over the content text.
            int x = 430;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                // Counts the matching rows and is appended to the Name of the controls made for
                // each row. It advances once per match, together with the vertical offsets.
                int a1 = 0;
                while (dr.Read())
                {
                    // The selection flags change only when a row with ID 1 is found. If no such
                    // row exists, the previous topic's button stays selected, so the speech button
                    // would still speak that earlier topic.
                    if (dr["ID"].Equals(1))
                    {
                        // Exactly one flag ends up true, which is what lets VoiceSenthesis_Click
                        // pick this topic's row and no other.
                        this.buttonHome.selected = true;
                        this.bunifuFlatButton1.selected = false;
                        this.bunifuFlatButton3.selected = false;
                        this.bunifuFlatButton4.selected = false;
                        this.bunifuFlatButton5.selected = false;
                        this.bunifuFlatButton6.selected = false;
                        this.bunifuFlatButton7.selected = false;
                        this.bunifuFlatButton8.selected = false;
                        this.bunifuFlatButton9.selected = false;
                        this.bunifuFlatButton10.selected = false;
                        this.bunifuFlatButton11.selected = false;
                        this.bunifuFlatButton12.selected = false;
                        this.bunifuFlatButton13.selected = false;
                        this.bunifuFlatButton14.selected = false;
                        this.bunifuFlatButton15.selected = false;
                        // A missing column name makes the reader's indexer throw, and that is
                        // caught below. A DBNull value just gives an empty string.
                        String topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        string button = dr["Button"].ToString();
                        // The heading label is a fixed 100 by 30 box. A label created in code does
                        // not size itself to its text, so a long Topic is cut off and does not
                        // widen the label.
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 100;
                        l1.Height = 30;
                        l1.Anchor = AnchorStyles.Top;
                        l1.Anchor = AnchorStyles.Left;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        // The location is relative to panel6, whose AutoScroll setting lets the
                        // user scroll to controls placed below or beyond its visible area.
                        l1.Location = new Point(x, y);

                        panel6.Controls.Add(l1);



                        // The content label is a fixed 570 by 180 box with the text centred both
                        // ways. Content too long for the box is clipped by the label.
                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        // The comparison is exact and case-sensitive. Only the text "y" adds the
                        // compare button, so "Y", "y " or a null column (which gives "") add
                        // nothing.
                        if (button == "y")
                        {
                            // The Home handler sets chapter only here and never from ID.
                            // float.Parse uses the current culture, so an IDNO written as 4.2
                            // reads as 4.2 only where the decimal separator is a period. A parse
                            // failure jumps to the catch after the labels have already been added.
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            // Every compare button goes to the same point (50, 30) whatever the
                            // row count, while the labels move down 180 pixels for each row.
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            // All compare buttons share Button_Click, which ignores the sender.
                            // The static chapter field is the only value this handler leaves
                            // behind for that dialog.
                            b1.Click += new EventHandler(Button_Click);
                        }

                        // The offsets step by 180, the height of the content box. A second row
                        // with ID 1 would therefore put its heading at y 190 and its content at b
                        // 190, directly under the first box.
                        a1++;
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // The exception itself is concatenated after a fixed prefix, not its Message, so
                // the box shows the full ToString text, including the exception type and stack
                // trace.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }
        //MethodCreation For Button Click Event
        private void Button_Click(object sender, EventArgs e)
        {
            // Opens the compare dialog modally. This form stays shown behind it, and the handler
            // returns once the dialog closes.
            CSharpBasicProgramCompare s = new CSharpBasicProgramCompare();
            s.ShowDialog();
        }
        //Overview
        private void bunifuFlatButton3_Click(object sender, EventArgs e)
        {
            // Shows the Overview topic, the row with ID 2, using a layout of its own.
            panel6.Controls.Clear();
            // The heading goes at (330, 10) and is 170 by 60. The content label starts at (10,
            // 80), below the heading instead of behind it.
            int x = 330;
            int y = 10;
            int a = 10;
            int b = 80;
            try
            {
                // Unlike most topic handlers, this one sets the flags before the query runs. The
                // Overview button therefore shows as selected even if the read fails or no row has
                // ID 2.
                buttonHome.selected = false;
                bunifuFlatButton1.selected = false;
                bunifuFlatButton3.selected = true;
                bunifuFlatButton4.selected = false;
                bunifuFlatButton5.selected = false;
                bunifuFlatButton6.selected = false;
                bunifuFlatButton7.selected = false;
                bunifuFlatButton8.selected = false;
                bunifuFlatButton9.selected = false;
                bunifuFlatButton10.selected = false;
                bunifuFlatButton11.selected = false;
                bunifuFlatButton12.selected = false;
                bunifuFlatButton13.selected = false;
                bunifuFlatButton14.selected = false;
                bunifuFlatButton15.selected = false;

                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    if (dr["ID"].Equals(2))
                    {
                        // Set again for the matching row, although it is already true from the
                        // block above.
                        bunifuFlatButton3.selected = true;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter first takes the row's ID, here 2. int.Parse throws on text that
                        // is not an integer, and the catch then shows the message. If the compare
                        // button is added below, IDNO overwrites this value.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 170;
                        l1.Height = 60;
                        l1.Anchor = AnchorStyles.Top;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);


                        panel6.Controls.Add(l1);

                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        // Starting at x 10 and 870 wide, the label reaches x 880, beyond panel6's
                        // designed width of 667. The AutoScroll setting on panel6 lets the user
                        // scroll to that part.
                        l2.Width = 870;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        a1++;
                        // Rows step down by 280 here instead of 180, because the content starts 70
                        // pixels lower. A second match would put its heading at y 290 and its
                        // content at y 360.
                        y += 280;
                        b += 280;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Only the exception's Message is shown here, unlike the Home handler, which shows
                // the full text.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                connec.Close();
            }
        }
        //Environment
        private void bunifuFlatButton4_Click(object sender, EventArgs e)
        {
            // Shows the Environment topic, the row with ID 3, with the heading placed beside the
            // content instead of above it.
            panel6.Controls.Clear();
            // The heading spans x 30 to 200 (170 wide) and the content label starts at x 200, so
            // the two sit side by side without overlapping. The heading is 80 high, against 180
            // for the content.
            int x = 30;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                // As in the Overview handler, the flags change before the query, so the selection
                // moves to this button even if the read fails.
                buttonHome.selected = false;
                bunifuFlatButton1.selected = false;
                bunifuFlatButton3.selected = false;
                bunifuFlatButton4.selected = true;
                bunifuFlatButton5.selected = false;
                bunifuFlatButton6.selected = false;
                bunifuFlatButton7.selected = false;
                bunifuFlatButton8.selected = false;
                bunifuFlatButton9.selected = false;
                bunifuFlatButton10.selected = false;
                bunifuFlatButton11.selected = false;
                bunifuFlatButton12.selected = false;
                bunifuFlatButton13.selected = false;
                bunifuFlatButton14.selected = false;
                bunifuFlatButton15.selected = false;
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    if (dr["ID"].Equals(3))
                    {
                        bunifuFlatButton4.selected = true;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter becomes 3 from this row's ID, unless the compare button branch
                        // below replaces it with IDNO.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 170;
                        l1.Height = 80;
                        l1.Anchor = AnchorStyles.Top;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);


                        panel6.Controls.Add(l1);

                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        a1++;
                        // Steps of 180 match the content height. A second match would start at y
                        // 190 beside content at b 190.
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Only the message text is shown. The flags set before the query stay as they are.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                connec.Close();
            }
        }
     
        //Encryption of files
        private void encrypt(string input, string output, string strHash)
        {
            // Encrypts the file at input into the file at output with TripleDES in ECB mode. The
            // key is the MD5 hash of strHash, and the output file is created or overwritten.
            FileStream fsinput,fsoutput;
            CryptoStream cs;
            TripleDESCryptoServiceProvider dc = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider m = new MD5CryptoServiceProvider();
            // The input is opened for reading here, and File.ReadAllBytes below reads it again in
            // full. Both opens only read, so they can be open at the same time.
            fsinput = new FileStream(input, FileMode.Open, FileAccess.Read);
            fsoutput = new FileStream(output, FileMode.Create, FileAccess.Write);
            // The ASCII encoding turns every character above 127 in strHash into '?' before
            // hashing. MD5 gives 16 bytes, which TripleDES takes as a two-part key: bytes 0 to 7
            // and 8 to 15 form the first two keys, and the first is reused as the third.
            byte[] hashKey = m.ComputeHash(System.Text.Encoding.ASCII.GetBytes(strHash));
            // The array is sized to the whole file and then serves as the read buffer in the loop,
            // so one Read call usually returns the entire file.
            byte[] inputBytes = System.IO.File.ReadAllBytes(input);


            // The hasher is no longer needed once hashKey has been computed.
            m.Clear();
            // The key has to be set before CreateEncryptor, which uses the key and mode current at
            // the time of that call.
            dc.Key = hashKey;
            // ECB encrypts each 8-byte block on its own, so no IV is involved, and the provider's
            // default PKCS7 padding completes the last block.
            dc.Mode = CipherMode.ECB;
            cs = new CryptoStream(fsoutput, dc.CreateEncryptor(), CryptoStreamMode.Write);
            int bytesRead;
            long totalBytes = 0;
            long fileLengths;
            fileLengths = fsinput.Length;
            // Loops until as many bytes as the file length have been read. For an empty file the
            // body never runs.
            while (totalBytes < fileLengths)
            {
                // Read may return fewer bytes than asked for. That is why totalBytes decides when
                // to stop and only bytesRead bytes are passed on to the cipher.
                bytesRead = fsinput.Read(inputBytes, 0, inputBytes.Length);
                totalBytes += bytesRead;
                cs.Write(inputBytes, 0, bytesRead);
            }
            // Pads and writes the last block. A 20-byte file becomes 24 bytes (two full blocks,
            // then 4 data bytes plus 4 padding bytes), and an empty file still produces one 8-byte
            // block of padding.
            cs.FlushFinalBlock();
            fsinput.Close();
            // Both file handles are released here, which lets the caller delete the input file
            // straight away.
            fsoutput.Close();
        }


        /// <summary>
        /// Closes the form. If the fixed database file exists, it is first encrypted into a file
        /// with the same name but no extension, and the plain file is deleted.
        /// </summary>
        private void ButtonClose_Click(object sender, EventArgs e)
        {
            //For Encryption
            string a = @"C:\Users\appuser\Desktop\Tutorial.accdb";
            string b = @"C:\Users\appuser\Desktop\Tutorial";
            // When the file is absent, nothing is encrypted or deleted, a message is shown, and
            // the form still closes.
            if (System.IO.File.Exists(a))
            {
                // encrypt must finish and release its streams before the delete. If it throws, the
                // exception leaves this handler, so the delete and the Close are skipped and the
                // form stays open.
                encrypt(a, b, key);
                // Deleting only after a successful encrypt ensures the plain file is removed only
                // once the encrypted file has been written.
                System.IO.File.Delete(a);
                this.Close();
            }
            else
            {
                MessageBox.Show("File is missing");
                this.Close();
            }
        }
        //For Stopping The Speak
        private void bunifuImageButton1_Click(object sender, EventArgs e)
        {
            // Pause halts output but keeps the queued prompts, so the resume button continues from
            // the point where speech stopped.
            voice.Pause();
        }
        //For Resuming The Speak
        private void bunifuImageButton5_Click(object sender, EventArgs e)
        {
            // Continues speech that the stop button paused, working on the same queue.
            voice.Resume();
        }
        //For Cancelling The Speak
        private void bunifuImageButton4_Click(object sender, EventArgs e)
        {
            // Cancels every prompt queued by SpeakAsync, including those not yet started. The next
            // press of the speech button builds a new queue.
            voice.SpeakAsyncCancelAll();
        }

        /// <summary>
        /// Shows the Program Structure topic, the row with ID 4. It uses the common layout: a
        /// heading at (430, 10) over a 570 by 180 content box at (200, 10).
        /// </summary>
        private void bunifuFlatButton5_Click(object sender, EventArgs e)
        {
            panel6.Controls.Clear();
            int x = 430;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    // The flags are set only inside this match, so if no row has ID 4 the previous
                    // selection stays and panel6 stays empty.
                    if (dr["ID"].Equals(4))
                    {
                        this.buttonHome.selected = false;
                        this.bunifuFlatButton1.selected = false;
                        this.bunifuFlatButton3.selected = false;
                        this.bunifuFlatButton4.selected = false;
                        this.bunifuFlatButton5.selected = true;
                        this.bunifuFlatButton6.selected = false;
                        this.bunifuFlatButton7.selected = false;
                        this.bunifuFlatButton8.selected = false;
                        this.bunifuFlatButton9.selected = false;
                        this.bunifuFlatButton10.selected = false;
                        this.bunifuFlatButton11.selected = false;
                        this.bunifuFlatButton12.selected = false;
                        this.bunifuFlatButton13.selected = false;
                        this.bunifuFlatButton14.selected = false;
                        this.bunifuFlatButton15.selected = false;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter becomes 4 here, or the row's IDNO value if the compare button is
                        // added below.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 100;
                        l1.Height = 30;
                        l1.Anchor = AnchorStyles.Top;
                        l1.Anchor = AnchorStyles.Left;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);

                        panel6.Controls.Add(l1);



                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            // A failed parse here leaves chapter at 4 from the line above and goes
                            // to the catch, with both labels for this row already in panel6.
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        // a1, y and b advance together, so the controls of the next matching row
                        // get a new name suffix and sit 180 pixels lower.
                        a1++;
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Shows the fixed prefix plus the exception's full ToString output, as the Home
                // handler does.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Opens the compiler dialog modally. This form stays shown behind it until the dialog
        /// closes.
        /// </summary>
        private void bunifuImageButton3_Click(object sender, EventArgs e)
        {
            CSharpCompiler1 c = new CSharpCompiler1();
            c.ShowDialog();
        }

        private void bunifuImageButton2_Click(object sender, EventArgs e)
        {
            this.Hide();
            FormMain m = new FormMain();
            m.ShowDialog();
        }

        /// <summary>
        /// Hides this form, then shows FormMain modally. The call blocks until FormMain closes, and
        /// nothing in this handler shows this form again afterwards.
        /// </summary>
        private void bunifuImageButton2_Click_1(object sender, EventArgs e)
        {
            this.Hide();
            FormMain m = new FormMain();
            m.ShowDialog();
        }

        /// <summary>
        /// Shows the Basic Syntax topic, the row with ID 5, with the same layout and flow as the
        /// Program Structure handler.
        /// </summary>
        private void bunifuFlatButton6_Click(object sender, EventArgs e)
        {
            panel6.Controls.Clear();
            int x = 430;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    // Boxed Int32 comparison again: the row matches only if its ID comes back as
                    // an Int32 equal to 5.
                    if (dr["ID"].Equals(5))
                    {
                        this.buttonHome.selected = false;
                        this.bunifuFlatButton1.selected = false;
                        this.bunifuFlatButton3.selected = false;
                        this.bunifuFlatButton4.selected = false;
                        this.bunifuFlatButton5.selected = false;
                        // This flag is what lets the speech button find the ID 5 row, through the
                        // bunifuFlatButton6 check in VoiceSenthesis_Click.
                        this.bunifuFlatButton6.selected = true;
                        this.bunifuFlatButton7.selected = false;
                        this.bunifuFlatButton8.selected = false;
                        this.bunifuFlatButton9.selected = false;
                        this.bunifuFlatButton10.selected = false;
                        this.bunifuFlatButton11.selected = false;
                        this.bunifuFlatButton12.selected = false;
                        this.bunifuFlatButton13.selected = false;
                        this.bunifuFlatButton14.selected = false;
                        this.bunifuFlatButton15.selected = false;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter becomes 5 unless IDNO replaces it below.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 100;
                        l1.Height = 30;
                        l1.Anchor = AnchorStyles.Top;
                        l1.Anchor = AnchorStyles.Left;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);

                        panel6.Controls.Add(l1);



                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            // The compare button uses a 24-point font on an 80 by 50 button, so
                            // "Program Compare" is larger than the button and shows only in part.
                            b1.Font = new Font("Serif",24,FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        a1++;
                        // With a second ID 5 row, the next heading would sit at (430, 190) and the
                        // next content at (200, 190).
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Exceptions from Open, the indexer or either Parse call all end here. Controls
                // added before the failure stay in panel6.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Shows the Data Type topic, the row with ID 6.
        /// </summary>
        private void bunifuFlatButton7_Click(object sender, EventArgs e)
        {
            panel6.Controls.Clear();
            int x = 430;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    // Only rows whose boxed ID equals the Int32 value 6 are displayed. Every other
                    // row is read and skipped.
                    if (dr["ID"].Equals(6))
                    {
                        this.buttonHome.selected = false;
                        this.bunifuFlatButton1.selected = false;
                        this.bunifuFlatButton3.selected = false;
                        this.bunifuFlatButton4.selected = false;
                        this.bunifuFlatButton5.selected = false;
                        this.bunifuFlatButton6.selected = false;
                        // Marks the Data Type button as the single selected one, which the speech
                        // handler checks for ID 6.
                        this.bunifuFlatButton7.selected = true;
                        this.bunifuFlatButton8.selected = false;
                        this.bunifuFlatButton9.selected = false;
                        this.bunifuFlatButton10.selected = false;
                        this.bunifuFlatButton11.selected = false;
                        this.bunifuFlatButton12.selected = false;
                        this.bunifuFlatButton13.selected = false;
                        this.bunifuFlatButton14.selected = false;
                        this.bunifuFlatButton15.selected = false;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter becomes 6 here. Because chapter is static, the value is shared
                        // by every instance of this form and stays until another handler
                        // overwrites it.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 100;
                        l1.Height = 30;
                        l1.Anchor = AnchorStyles.Top;
                        l1.Anchor = AnchorStyles.Left;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);

                        panel6.Controls.Add(l1);



                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            // When the Button column is "y", IDNO replaces the ID value set above,
                            // so chapter can hold a fraction such as 6.5 only through this line.
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        a1++;
                        // Steps of 180 keep each row's controls below the previous content box.
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Same combined prefix and full exception text as the other common-layout
                // handlers.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Shows the Type Conversion topic, the row with ID 7.
        /// </summary>
        private void bunifuFlatButton8_Click(object sender, EventArgs e)
        {
            panel6.Controls.Clear();
            int x = 430;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    // Matches the boxed ID against the Int32 value 7. Rows for other topics are
                    // read but produce no controls.
                    if (dr["ID"].Equals(7))
                    {
                        this.buttonHome.selected = false;
                        this.bunifuFlatButton1.selected = false;
                        this.bunifuFlatButton3.selected = false;
                        this.bunifuFlatButton4.selected = false;
                        this.bunifuFlatButton5.selected = false;
                        this.bunifuFlatButton6.selected = false;
                        this.bunifuFlatButton7.selected = false;
                        // The selected flag for Type Conversion, paired with ID 7 in
                        // VoiceSenthesis_Click.
                        this.bunifuFlatButton8.selected = true;
                        this.bunifuFlatButton9.selected = false;
                        this.bunifuFlatButton10.selected = false;
                        this.bunifuFlatButton11.selected = false;
                        this.bunifuFlatButton12.selected = false;
                        this.bunifuFlatButton13.selected = false;
                        this.bunifuFlatButton14.selected = false;
                        this.bunifuFlatButton15.selected = false;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter becomes 7 from the ID text. A non-integer ID makes int.Parse
                        // throw before any control for this row is created.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 100;
                        l1.Height = 30;
                        l1.Anchor = AnchorStyles.Top;
                        l1.Anchor = AnchorStyles.Left;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);

                        panel6.Controls.Add(l1);



                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            // Culture-dependent parse of IDNO, which overwrites 7 only when the
                            // compare button is added.
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        a1++;
                        // Moves the offsets down by the 180-pixel content height for a possible
                        // next match.
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Any failure while reading or parsing is reported here, and finally still closes
                // the shared connection.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Shows the Variable topic, the row with ID 8.
        /// </summary>
        private void bunifuFlatButton9_Click(object sender, EventArgs e)
        {
            panel6.Controls.Clear();
            int x = 430;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    // A row counts only if its ID is an Int32 equal to 8.
                    if (dr["ID"].Equals(8))
                    {
                        this.buttonHome.selected = false;
                        this.bunifuFlatButton1.selected = false;
                        this.bunifuFlatButton3.selected = false;
                        this.bunifuFlatButton4.selected = false;
                        this.bunifuFlatButton5.selected = false;
                        this.bunifuFlatButton6.selected = false;
                        this.bunifuFlatButton7.selected = false;
                        this.bunifuFlatButton8.selected = false;
                        // Selects the Variable button so the speech handler's ID 8 check applies.
                        this.bunifuFlatButton9.selected = true;
                        this.bunifuFlatButton10.selected = false;
                        this.bunifuFlatButton11.selected = false;
                        this.bunifuFlatButton12.selected = false;
                        this.bunifuFlatButton13.selected = false;
                        this.bunifuFlatButton14.selected = false;
                        this.bunifuFlatButton15.selected = false;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter becomes 8 unless the compare branch replaces it with IDNO.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 100;
                        l1.Height = 30;
                        l1.Anchor = AnchorStyles.Top;
                        l1.Anchor = AnchorStyles.Left;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);

                        panel6.Controls.Add(l1);



                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            // The IDNO value parsed here is the last thing this handler writes to
                            // chapter.
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        a1++;
                        // Next match would be placed 180 pixels lower, at y 190 and b 190.
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Reports the failure with the full exception text and leaves panel6 with whatever
                // was already added.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Shows the Constant topic, the row with ID 9.
        /// </summary>
        private void bunifuFlatButton10_Click(object sender, EventArgs e)
        {
            panel6.Controls.Clear();
            int x = 430;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    // Filters the full table down to rows whose boxed ID equals 9.
                    if (dr["ID"].Equals(9))
                    {
                        this.buttonHome.selected = false;
                        this.bunifuFlatButton1.selected = false;
                        this.bunifuFlatButton3.selected = false;
                        this.bunifuFlatButton4.selected = false;
                        this.bunifuFlatButton5.selected = false;
                        this.bunifuFlatButton6.selected = false;
                        this.bunifuFlatButton7.selected = false;
                        this.bunifuFlatButton8.selected = false;
                        this.bunifuFlatButton9.selected = false;
                        // Selects the Constant button, which VoiceSenthesis_Click pairs with ID 9.
                        this.bunifuFlatButton10.selected = true;
                        this.bunifuFlatButton11.selected = false;
                        this.bunifuFlatButton12.selected = false;
                        this.bunifuFlatButton13.selected = false;
                        this.bunifuFlatButton14.selected = false;
                        this.bunifuFlatButton15.selected = false;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter becomes 9 from the row's ID text.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 100;
                        l1.Height = 30;
                        l1.Anchor = AnchorStyles.Top;
                        l1.Anchor = AnchorStyles.Left;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);

                        panel6.Controls.Add(l1);



                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            // Replaces chapter with IDNO for rows that get a compare button.
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        a1++;
                        // Offsets advance by 180 per matching row.
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Full exception text, shown after the fixed prefix.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Shows the Operator topic, the row with ID 10.
        /// </summary>
        private void bunifuFlatButton11_Click(object sender, EventArgs e)
        {
            panel6.Controls.Clear();
            int x = 430;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    // Matches the boxed ID against the Int32 value 10 only.
                    if (dr["ID"].Equals(10))
                    {
                        this.buttonHome.selected = false;
                        this.bunifuFlatButton1.selected = false;
                        this.bunifuFlatButton3.selected = false;
                        this.bunifuFlatButton4.selected = false;
                        this.bunifuFlatButton5.selected = false;
                        this.bunifuFlatButton6.selected = false;
                        this.bunifuFlatButton7.selected = false;
                        this.bunifuFlatButton8.selected = false;
                        this.bunifuFlatButton9.selected = false;
                        this.bunifuFlatButton10.selected = false;
                        // Selects the Operator button, paired with ID 10 for speech.
                        this.bunifuFlatButton11.selected = true;
                        this.bunifuFlatButton12.selected = false;
                        this.bunifuFlatButton13.selected = false;
                        this.bunifuFlatButton14.selected = false;
                        this.bunifuFlatButton15.selected = false;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter becomes 10 unless IDNO replaces it.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 100;
                        l1.Height = 30;
                        l1.Anchor = AnchorStyles.Top;
                        l1.Anchor = AnchorStyles.Left;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);

                        panel6.Controls.Add(l1);



                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            // IDNO is parsed with the current culture before the compare button is
                            // created, so a parse failure means no button for this row.
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        a1++;
                        // A second ID 10 row would start 180 pixels lower.
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Same error display as the other common-layout handlers.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Shows the Decision Making topic, the row with ID 11. Its button sits above the Loops
        /// button in the sidebar, matching the ID order.
        /// </summary>
        private void bunifuFlatButton12_Click(object sender, EventArgs e)
        {
            panel6.Controls.Clear();
            int x = 430;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    // Only rows whose boxed ID equals the Int32 value 11 are shown.
                    if (dr["ID"].Equals(11))
                    {
                        this.buttonHome.selected = false;
                        this.bunifuFlatButton1.selected = false;
                        this.bunifuFlatButton3.selected = false;
                        this.bunifuFlatButton4.selected = false;
                        this.bunifuFlatButton5.selected = false;
                        this.bunifuFlatButton6.selected = false;
                        this.bunifuFlatButton7.selected = false;
                        this.bunifuFlatButton8.selected = false;
                        this.bunifuFlatButton9.selected = false;
                        this.bunifuFlatButton10.selected = false;
                        this.bunifuFlatButton11.selected = false;
                        // Selects the Decision Making button, paired with ID 11 in the speech
                        // handler.
                        this.bunifuFlatButton12.selected = true;
                        this.bunifuFlatButton13.selected = false;
                        this.bunifuFlatButton14.selected = false;
                        this.bunifuFlatButton15.selected = false;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter becomes 11 from the row's ID.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 100;
                        l1.Height = 30;
                        l1.Anchor = AnchorStyles.Top;
                        l1.Anchor = AnchorStyles.Left;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);

                        panel6.Controls.Add(l1);



                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            // IDNO overwrites chapter when the row asks for a compare button.
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        a1++;
                        // Offsets step 180 pixels per match.
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // The full exception text is shown after the prefix.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Shows the Loops topic, the row with ID 12.
        /// </summary>
        private void bunifuFlatButton13_Click(object sender, EventArgs e)
        {
            panel6.Controls.Clear();
            int x = 430;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    // Matches only rows whose boxed ID equals 12.
                    if (dr["ID"].Equals(12))
                    {
                        this.buttonHome.selected = false;
                        this.bunifuFlatButton1.selected = false;
                        this.bunifuFlatButton3.selected = false;
                        this.bunifuFlatButton4.selected = false;
                        this.bunifuFlatButton5.selected = false;
                        this.bunifuFlatButton6.selected = false;
                        this.bunifuFlatButton7.selected = false;
                        this.bunifuFlatButton8.selected = false;
                        this.bunifuFlatButton9.selected = false;
                        this.bunifuFlatButton10.selected = false;
                        this.bunifuFlatButton11.selected = false;
                        this.bunifuFlatButton12.selected = false;
                        // Selects the Loops button, paired with ID 12 for speech.
                        this.bunifuFlatButton13.selected = true;
                        this.bunifuFlatButton14.selected = false;
                        this.bunifuFlatButton15.selected = false;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter becomes 12 unless IDNO replaces it.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 100;
                        l1.Height = 30;
                        l1.Anchor = AnchorStyles.Top;
                        l1.Anchor = AnchorStyles.Left;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);

                        panel6.Controls.Add(l1);



                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            // Culture-dependent IDNO parse for rows flagged "y".
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        a1++;
                        // Next matching row, if any, goes 180 pixels lower.
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Reports any read or parse failure with the full exception text.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        /// <summary>
        /// Shows the Encapsulation topic, the row with ID 13.
        /// </summary>
        private void bunifuFlatButton14_Click(object sender, EventArgs e)
        {
            panel6.Controls.Clear();
            int x = 430;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    // Matches only rows whose boxed ID equals 13.
                    if (dr["ID"].Equals(13))
                    {
                        this.buttonHome.selected = false;
                        this.bunifuFlatButton1.selected = false;
                        this.bunifuFlatButton3.selected = false;
                        this.bunifuFlatButton4.selected = false;
                        this.bunifuFlatButton5.selected = false;
                        this.bunifuFlatButton6.selected = false;
                        this.bunifuFlatButton7.selected = false;
                        this.bunifuFlatButton8.selected = false;
                        this.bunifuFlatButton9.selected = false;
                        this.bunifuFlatButton10.selected = false;
                        this.bunifuFlatButton11.selected = false;
                        this.bunifuFlatButton12.selected = false;
                        this.bunifuFlatButton13.selected = false;
                        // Selects the Encapsulation button, paired with ID 13 for speech.
                        this.bunifuFlatButton14.selected = true;
                        this.bunifuFlatButton15.selected = false;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter becomes 13 from the row's ID text.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 100;
                        l1.Height = 30;
                        l1.Anchor = AnchorStyles.Top;
                        l1.Anchor = AnchorStyles.Left;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);

                        panel6.Controls.Add(l1);



                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            // IDNO replaces 13 in chapter when the compare button is added.
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        a1++;
                        // Offsets advance by the content height for a possible next match.
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Full exception text after the prefix, as in the neighbouring handlers.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        private void bunifuFlatButton15_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Hides this form and shows StartPage modally. The handler blocks until StartPage closes,
        /// and nothing here shows this form again.
        /// </summary>
        private void HomePageButton_Click(object sender, EventArgs e)
        {
            this.Hide();
            StartPage s = new StartPage();
            s.ShowDialog();
        }

        /// <summary>
        /// Hides this form and shows the video form modally. Control returns here only after that
        /// form closes, and this form stays hidden.
        /// </summary>
        private void Youtube_Click(object sender, EventArgs e)
        {
            this.Hide();
            CSharpBasicVideo b = new CSharpBasicVideo();
            b.ShowDialog();
        }

        /// <summary>
        /// Shows the Methods topic, the row with ID 14. This is the handler the designer wires to
        /// bunifuFlatButton15.
        /// </summary>
        private void bunifuFlatButton15_Click_1(object sender, EventArgs e)
        {
            panel6.Controls.Clear();
            int x = 430;
            int y = 10;
            int a = 200;
            int b = 10;
            try
            {
                connec.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = connec;
                cmd.CommandText = "select * from CSharpBasic ";
                OleDbDataReader dr = cmd.ExecuteReader();
                int a1 = 0;
                while (dr.Read())
                {
                    // Matches only rows whose boxed ID equals 14, the highest ID that any handler
                    // or speech check uses.
                    if (dr["ID"].Equals(14))
                    {
                        this.buttonHome.selected = false;
                        this.bunifuFlatButton1.selected = false;
                        this.bunifuFlatButton3.selected = false;
                        this.bunifuFlatButton4.selected = false;
                        this.bunifuFlatButton5.selected = false;
                        this.bunifuFlatButton6.selected = false;
                        this.bunifuFlatButton7.selected = false;
                        this.bunifuFlatButton8.selected = false;
                        this.bunifuFlatButton9.selected = false;
                        this.bunifuFlatButton10.selected = false;
                        this.bunifuFlatButton11.selected = false;
                        this.bunifuFlatButton12.selected = false;
                        this.bunifuFlatButton13.selected = false;
                        this.bunifuFlatButton14.selected = false;
                        // Selects the Methods button, which the speech handler pairs with ID 14.
                        this.bunifuFlatButton15.selected = true;
                        string topic = dr["Topic"].ToString();
                        string content = dr["Content"].ToString();
                        // chapter becomes 14 unless IDNO replaces it below.
                        chapter = int.Parse(dr["ID"].ToString());
                        string button = dr["Button"].ToString();
                        Label l1 = new Label();
                        l1.Name = "label" + a1;
                        l1.Text = topic;
                        l1.ForeColor = Color.Red;
                        l1.BackColor = Color.Transparent;
                        l1.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l1.Width = 100;
                        l1.Height = 30;
                        l1.Anchor = AnchorStyles.Top;
                        l1.Anchor = AnchorStyles.Left;
                        l1.TextAlign = ContentAlignment.MiddleCenter;
                        l1.Margin = new Padding(5);
                        l1.Location = new Point(x, y);

                        panel6.Controls.Add(l1);



                        Label l2 = new Label();
                        l2.Name = "label" + a1;
                        l2.Text = content;
                        l2.ForeColor = Color.White;
                        l2.BackColor = Color.Transparent;
                        l2.Anchor = AnchorStyles.Top;
                        l2.Font = new Font("Century Gothic", 10, FontStyle.Bold);
                        l2.Location = new Point(a, b);
                        l2.Width = 570;
                        l2.Height = 180;
                        l2.TextAlign = ContentAlignment.MiddleCenter;
                        l2.Margin = new Padding(5);

                        panel6.Controls.Add(l2);

                        if (button == "y")
                        {
                            // The IDNO parse for rows flagged "y", done before the compare button
                            // is built.
                            chapter = float.Parse(dr["IDNO"].ToString());
                            Button b1 = new Button();
                            b1.Name = "Button" + a1;
                            b1.Text = "Program Compare";
                            b1.ForeColor = Color.White;
                            b1.BackColor = Color.Green;
                            b1.Font = new Font("Serif", 24, FontStyle.Bold);
                            b1.Width = 80;
                            b1.Height = 50;
                            b1.Location = new Point(50, 30);
                            b1.TextAlign = ContentAlignment.MiddleCenter;
                            b1.Margin = new Padding(5);

                            panel6.Controls.Add(b1);
                            b1.Click += new EventHandler(Button_Click);
                        }

                        a1++;
                        // Offsets step 180 pixels for each further ID 14 row.
                        y += 180;
                        b += 180;
                    }
                }
                dr.Close();
                connec.Close();
            }
            catch (Exception ex)
            {
                // Any failure shows the prefix and the full exception text, and finally still
                // closes the shared connection.
                MessageBox.Show("What the fuck are you doing" + ex);
            }
            finally
            {
                connec.Close();
            }
        }

        private void bunifuImageButton1_Click_1(object sender, EventArgs e)
        {

        }
    }
}
