/*
 * A login window backed by an Access database through OleDb, with three panels for sign-up,
 * sign-in and password change that the user switches between. The form's client area is 504 pixels
 * wide, so only a panel placed at x = 36 can be seen, while panels parked at x = 507 or x = 981
 * sit off-screen; every switch handler keeps one panel at 36 and the other two at those parked
 * positions, and moves the separator under a menu button. The constructor obtains a key before
 * Load runs, and Load uses it to turn the encrypted database file back into its .accdb form. Each
 * button handler opens the shared connection, runs one parameterized query, reports the outcome in
 * a message box and closes it again.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using System.Security.Cryptography;
using TutorialLibrary;

namespace Project
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Set once in the constructor and read by FormMain_Load, which runs only after
        /// construction, so it is always assigned by the time it is used.
        /// </summary>
        private String key;
        public FormMain()
        {
            // The splash screen runs its own message loop on a second thread, so it stays
            // responsive while this thread sleeps for 14000 ms (14 seconds) before building the
            // form's controls.
            System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(StartForm));
            t.Start();
            System.Threading.Thread.Sleep(14000);
            InitializeComponent();
            // The splash thread is ended only after InitializeComponent returns, so the splash
            // stays up for the whole sleep plus the time taken to build the controls.
            t.Abort();
            // The key comes from FileAccesshbfgh.generateKey and is later handed, unchanged, to
            // that class's decrypt call.
            FileAccesshbfgh accessFile = new FileAccesshbfgh();
            key = accessFile.generateKey();
        }
        private string generateKey()
        {
            DESCryptoServiceProvider des = (DESCryptoServiceProvider)DES.Create();
            return Encoding.ASCII.GetString(des.Key);
        }

        public void StartForm()
        {
            Application.Run(new SplashScreen());
        }

       

        /// <summary>
        /// One connection object is shared by every handler, which sets its connection string and
        /// opens it again on each click.
        /// </summary>
        public OleDbConnection connection = new OleDbConnection();

        private void FormMain_Load(object sender, EventArgs e)
        {
            String fileName = @"C:\Users\brasadex\Desktop\Tutorial.accdb";
            String encryptfileName = @"C:\Users\brasadex\Desktop\Tutorial";
            // The encrypted file is decrypted into the .accdb path and then deleted, so on the
            // next start only the .accdb exists and the else branch shows its message instead.
            if (File.Exists(encryptfileName))
            {
                FileAccesshbfgh accessFile = new FileAccesshbfgh();
                accessFile.decrypt(encryptfileName, fileName, key);
                File.Delete(encryptfileName);
            }
            else
            {
                MessageBox.Show("File is in Decrypt form");
            }
        }

       
      


        private void SignUp_Click(object sender, EventArgs e)
        {
            connection.ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\\Users\\brasadex\\Documents\\Visual Studio 2012\\Projects\\Practice_Folder\\Project\\Project\\Project.accdb;" + "\r\nPersist Security Info=False;";
            connection.Open(); // Open the database and connection

            OleDbCommand command = new OleDbCommand();
            command.Connection = connection;
            // OleDb binds "?" placeholders by position, not by name, so the "@UserName" label only
            // documents the value.
            command.CommandText = "SELECT * FROM PersonalInformation WHERE UserName = ?";
            command.Parameters.AddWithValue("@UserName", txtRegisterUserName.Text);
            // Counts every row whose UserName matches; any count of 1 or more is later treated as
            // a duplicate.
            int count = 0;
            OleDbDataReader DR = command.ExecuteReader();
            while (DR.Read()) count++;

            command.Cancel();
            command.Dispose();
            connection.Close();
            connection.Dispose();

            // The connection string is set again before the insert branch reopens this same
            // connection object.
            connection.ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\\Users\\brasadex\\Documents\\Visual Studio 2012\\Projects\\Practice_Folder\\Project\\Project\\Project.accdb;" + "\r\nPersist Security Info=False;";
            // Checks run in order: empty fields, then length, then duplicates. The duplicate count
            // was taken before this, even when the username field is empty.
            if (txtFirstName.Text == "" || txtLastName.Text == "" || txtRegisterUserName.Text == "" || txtRegisterPassword.Text == "")
            {
                //Empty Fild Arise
                MessageBox.Show("Enter Mindetory Feild");
                connection.Close();
                connection.Dispose();
            }
            else if (txtRegisterUserName.Text.Length <= 5 || txtRegisterPassword.Text.Length <= 5)
            {
                MessageBox.Show("Enter Atleast 6 Character in it");
                connection.Close();
                connection.Dispose();
            }
            else if (count >= 1)
            {
                MessageBox.Show("Duplicate Key: Enter another Username");
                connection.Close();
                connection.Dispose();
            }
            else
            {
                try
                {
                    connection.Open();
                    command.Connection = connection;
                    // Clear drops the @UserName parameter left over from the duplicate query;
                    // without it the insert would receive five values for four placeholders.
                    command.Parameters.Clear();
                    // With no column list, the four values fill the table's columns in table
                    // order, so the AddWithValue calls must follow that same order.
                    command.CommandText = "insert into PersonalInformation values(?,?,?,?)";
                    command.Parameters.AddWithValue("@FirstName", txtFirstName.Text);
                    command.Parameters.AddWithValue("@LastName", txtLastName.Text);
                    command.Parameters.AddWithValue("@UserName", txtRegisterUserName.Text);
                    command.Parameters.AddWithValue("@Password", txtRegisterPassword.Text);
                    command.ExecuteNonQuery();
                    MessageBox.Show("Command Saved");
                    connection.Close();
                    connection.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("What the fuck are you doing" + ex);
                }
                // Moves to the sign-in panel after the insert attempt, whether it succeeded or
                // not. The branch depends on where slideB is parked (507 or 981), which decides
                // where the other two panels go.
                if (slideB.Left == 507)
                {
                    slideA.Visible = false;
                    slideC.Visible = false;
                    slideA.Left = 507;
                    slideC.Left = 981;
                    slideB.Visible = false;
                    slideB.Left = 36;
                    slideB.Visible = true;
                    slideB.Refresh();
                    bunifuSeparator1.Left = menuSignIn.Left;
                    bunifuSeparator1.Width = menuSignIn.Width;
                }
                else if (slideB.Left == 981)
                {
                    slideA.Visible = false;
                    slideC.Visible = false;
                    slideC.Left = 507;
                    slideA.Left = 981;
                    slideB.Visible = false;
                    slideB.Left = 36;
                    slideB.Visible = true;
                    slideB.Refresh();
                    bunifuSeparator1.Left = menuSignIn.Left;
                    bunifuSeparator1.Width = menuSignIn.Width;
                }
            }
        }

        private void bunifuFlatButton1_Click(object sender, EventArgs e)
        {

            //if : it helps me to go back
            if (slideA.Left == 507)
            {
                // Each panel is hidden before it moves and shown again after, so it never draws at
                // a half-updated position.
                slideB.Visible = false;
                slideB.Left = 507;
                slideC.Visible = false;
                slideC.Left = 981;
                slideA.Visible = false;
                slideA.Left = 36;
                slideA.Visible = true;
                slideA.Refresh();
                // The separator copies the menu button's Left and Width, which underlines the
                // active tab.
                bunifuSeparator1.Left = menuSignUp.Left;
                bunifuSeparator1.Width = menuSignUp.Width;
            }
            else if (slideA.Left == 981)
            {
                slideB.Visible = false;
                slideB.Left = 507;
                slideC.Visible = false;
                slideC.Left = 981;
                slideA.Visible = false;
                slideA.Left = 36;
                slideA.Visible = true;
                slideA.Refresh();
                bunifuSeparator1.Left = menuSignUp.Left;
                bunifuSeparator1.Width = menuSignUp.Width;

            }
        }
        private void bunifuFlatButton2_Click(object sender, EventArgs e)
        {
            // Mirrors the sign-up switch for slideB. Whichever of slideA and slideC is not parked
            // at 507 is placed at 981, so the two hidden panels never overlap.
            if (slideB.Left == 507)
            {
                slideA.Visible = false;
                slideC.Visible = false;
                slideA.Left = 507;
                slideC.Left = 981;
                slideB.Visible = false;
                slideB.Left = 36;
                slideB.Visible = true;
                slideB.Refresh();
                bunifuSeparator1.Left = menuSignIn.Left;
                bunifuSeparator1.Width = menuSignIn.Width;
            }
            else if (slideB.Left == 981)
            {
                slideA.Visible = false;
                slideC.Visible = false;
                slideC.Left = 507;
                slideA.Left = 981;
                slideB.Visible = false;
                slideB.Left = 36;
                slideB.Visible = true;
                slideB.Refresh();
                bunifuSeparator1.Left = menuSignIn.Left;
                bunifuSeparator1.Width = menuSignIn.Width;
            }
        }

        private void slideA_Paint(object sender, PaintEventArgs e)
        {

        }

        private void menuPasswordC_Click(object sender, EventArgs e)
        {
            // Brings the password-change panel to x = 36 and parks slideB at 507 and slideA at 981
            // in either branch.
            if (slideC.Left == 507)
            {
                slideA.Visible = false;
                slideB.Visible = false;
                slideA.Left = 981;
                slideB.Left = 507;
                slideC.Visible = false;
                slideC.Left = 36;
                slideC.Visible = true;
                slideC.Refresh();
                bunifuSeparator1.Left = menuSignIn.Left;
                bunifuSeparator1.Width = menuSignIn.Width;
            }
            else if (slideC.Left == 981)
            {
                slideA.Visible = false;
                slideB.Visible = false;
                slideB.Left = 507;
                slideA.Left = 981;
                slideC.Visible = false;
                slideC.Left = 36;
                slideC.Visible = true;
                slideC.Refresh();
                bunifuSeparator1.Left = menuPasswordChange.Left;
                bunifuSeparator1.Width = menuPasswordChange.Width;
            }
        }

        private void SignIn_Click(object sender, EventArgs e)
        {
            connection.ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\\Users\\brasadex\\Documents\\Visual Studio 2012\\Projects\\Practice_Folder\\Project\\Project\\Project.accdb;" + "\r\nPersist Security Info=False;";

            connection.Open(); // Open the database and connection

            OleDbCommand command = new OleDbCommand();
            command.Connection = connection;
            // Both the username and the password must match, through two positional parameters
            // bound in the same order as the placeholders.
            command.CommandText = "SELECT * FROM PersonalInformation WHERE UserName = ? and Password = ?";
            command.Parameters.AddWithValue("@UserName", txtUserName.Text);
            command.Parameters.AddWithValue("@Password", txtPassword.Text);
            int count = 0;
            OleDbDataReader DR = command.ExecuteReader();
            while (DR.Read()) count++;
            // A result of exactly one row means success; more than one row is reported as
            // duplicated, and zero rows as a wrong login.
            if (count == 1)
            {
                MessageBox.Show("Username & password: Correct");
                connection.Close();
                connection.Dispose();
                // The login form is hidden and StartPage is shown modally, so this handler does
                // not return until that page closes.
                this.Hide();
                StartPage newPage = new StartPage();
                newPage.ShowDialog();
            }
            else if (count > 1)
            {
                MessageBox.Show("Username & password: Duplicated");
                connection.Close();
                connection.Dispose();
            }
            else
            {
                MessageBox.Show("Username & password:Not Correct ");
                connection.Close();
                connection.Dispose();
            }
        }

        private void Modify_Click_2(object sender, EventArgs e)
        {
            connection.ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\\Users\\brasadex\\Documents\\Visual Studio 2012\\Projects\\Practice_Folder\\Project\\Project\\Project.accdb;" + "\r\nPersist Security Info=False;";
            // Only the new password and the username are required here; an empty old password goes
            // through and then simply fails to match in the WHERE clause.
            if (txtNewPassword.Text == "" || txtEmailChangePassword.Text == "")
            {
                MessageBox.Show("Atleast Enter Something");
                connection.Close();
                connection.Dispose();
            }
            else if (txtNewPassword.Text.Length <= 5)
            {
                MessageBox.Show("Enter Atleast 6 Character in it");
                connection.Close();
                connection.Dispose();
            }
            else
            {
                try
                {
                    connection.Open();
                    OleDbCommand command = new OleDbCommand();
                    command.Connection = connection;
                    command.CommandText = "update [PersonalInformation] set [Password] = ? where [UserName] = ? and [Password] = ?";
                    // The parameters are added in placeholder order: first the new password for
                    // SET, then the username and the old password for WHERE.
                    command.Parameters.AddWithValue("@Password", txtNewPassword.Text);
                    command.Parameters.AddWithValue("@UserName", txtEmailChangePassword.Text);
                    command.Parameters.AddWithValue("@OldPassword", txtOldPassword.Text);
                    // ExecuteNonQuery returns the number of rows updated, so 0 means no row had
                    // that username and old password together.
                    if (command.ExecuteNonQuery() > 0)
                        MessageBox.Show("Command changed");
                    else
                        MessageBox.Show("Username & password:Not Correct ");
                    connection.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("What the fuck are you doing" + ex);
                }
                // Returns to the sign-in panel after the update attempt, even when the update
                // failed, using the same panel-parking logic as the sign-in menu.
                if (slideB.Left == 507)
                {
                    slideA.Visible = false;
                    slideC.Visible = false;
                    slideA.Left = 507;
                    slideC.Left = 981;
                    slideB.Visible = false;
                    slideB.Left = 36;
                    slideB.Visible = true;
                    slideB.Refresh();
                    bunifuSeparator1.Left = menuSignIn.Left;
                    bunifuSeparator1.Width = menuSignIn.Width;
                }
                else if (slideB.Left == 981)
                {
                    slideA.Visible = false;
                    slideC.Visible = false;
                    slideC.Left = 507;
                    slideA.Left = 981;
                    slideB.Visible = false;
                    slideB.Left = 36;
                    slideB.Visible = true;
                    slideB.Refresh();
                    bunifuSeparator1.Left = menuSignIn.Left;
                    bunifuSeparator1.Width = menuSignIn.Width;

                }
            }
        }
    }
}
