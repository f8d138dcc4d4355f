namespace Project
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Bunifu.Framework.UI.BunifuElipse bunifuElipse1;
        private System.Windows.Forms.Panel slideA;
        private Bunifu.Framework.UI.BunifuFlatButton SignUp;
        private Bunifu.Framework.UI.BunifuFlatButton menuSignIn;
        private Bunifu.Framework.UI.BunifuFlatButton menuSignUp;
        private System.Windows.Forms.Panel slideB;
        private Bunifu.Framework.UI.BunifuCustomLabel bunifuCustomLabel6;
        private Bunifu.Framework.UI.BunifuMetroTextbox txtPassword;
        private Bunifu.Framework.UI.BunifuCustomLabel bunifuCustomLabel7;
        private Bunifu.Framework.UI.BunifuMetroTextbox txtUserName;
        private Bunifu.Framework.UI.BunifuFlatButton SignIn;
        private Bunifu.Framework.UI.BunifuCustomLabel bunifuCustomLabel10;
        private Bunifu.Framework.UI.BunifuCustomLabel bunifuCustomLabel5;
        private Bunifu.Framework.UI.BunifuMetroTextbox txtRegisterPassword;
        private Bunifu.Framework.UI.BunifuCustomLabel bunifuCustomLabel4;
        private Bunifu.Framework.UI.BunifuMetroTextbox txtRegisterUserName;
        private Bunifu.Framework.UI.BunifuCustomLabel bunifuCustomLabel3;
        private Bunifu.Framework.UI.BunifuMetroTextbox txtLastName;
        private Bunifu.Framework.UI.BunifuCustomLabel bunifuCustomLabel2;
        private Bunifu.Framework.UI.BunifuMetroTextbox txtFirstName;
        private Bunifu.Framework.UI.BunifuCustomLabel bunifuCustomLabel1;
        private Bunifu.Framework.UI.BunifuSeparator bunifuSeparator1;
        private System.Windows.Forms.Panel slideC;
        private Bunifu.Framework.UI.BunifuCustomLabel bunifuCustomLabel8;
        private Bunifu.Framework.UI.BunifuMetroTextbox txtNewPassword;
        private Bunifu.Framework.UI.BunifuCustomLabel bunifuCustomLabel12;
        private Bunifu.Framework.UI.BunifuMetroTextbox txtOldPassword;
        private Bunifu.Framework.UI.BunifuCustomLabel bunifuCustomLabel9;
        private Bunifu.Framework.UI.BunifuMetroTextbox txtEmailChangePassword;
        private Bunifu.Framework.UI.BunifuCustomLabel bunifuCustomLabel11;
        private Bunifu.Framework.UI.BunifuFlatButton menuPasswordChange;
        private Bunifu.Framework.UI.BunifuCustomLabel CheckedConnection;
        private Bunifu.Framework.UI.BunifuFlatButton Modify;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bunifuElipse1 = new Bunifu.Framework.UI.BunifuElipse(this.components);
            this.menuSignUp = new Bunifu.Framework.UI.BunifuFlatButton();
            this.menuSignIn = new Bunifu.Framework.UI.BunifuFlatButton();
            this.SignUp = new Bunifu.Framework.UI.BunifuFlatButton();
            this.slideA = new System.Windows.Forms.Panel();
            this.bunifuCustomLabel5 = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.txtRegisterPassword = new Bunifu.Framework.UI.BunifuMetroTextbox();
            this.bunifuCustomLabel4 = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.txtRegisterUserName = new Bunifu.Framework.UI.BunifuMetroTextbox();
            this.bunifuCustomLabel3 = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.txtLastName = new Bunifu.Framework.UI.BunifuMetroTextbox();
            this.bunifuCustomLabel2 = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.txtFirstName = new Bunifu.Framework.UI.BunifuMetroTextbox();
            this.bunifuCustomLabel1 = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.slideB = new System.Windows.Forms.Panel();
            this.bunifuCustomLabel6 = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.txtPassword = new Bunifu.Framework.UI.BunifuMetroTextbox();
            this.bunifuCustomLabel7 = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.txtUserName = new Bunifu.Framework.UI.BunifuMetroTextbox();
            this.SignIn = new Bunifu.Framework.UI.BunifuFlatButton();
            this.bunifuCustomLabel10 = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.bunifuSeparator1 = new Bunifu.Framework.UI.BunifuSeparator();
            this.menuPasswordChange = new Bunifu.Framework.UI.BunifuFlatButton();
            this.slideC = new System.Windows.Forms.Panel();
            this.Modify = new Bunifu.Framework.UI.BunifuFlatButton();
            this.bunifuCustomLabel8 = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.txtNewPassword = new Bunifu.Framework.UI.BunifuMetroTextbox();
            this.bunifuCustomLabel12 = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.txtOldPassword = new Bunifu.Framework.UI.BunifuMetroTextbox();
            this.bunifuCustomLabel9 = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.txtEmailChangePassword = new Bunifu.Framework.UI.BunifuMetroTextbox();
            this.bunifuCustomLabel11 = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.CheckedConnection = new Bunifu.Framework.UI.BunifuCustomLabel();
            this.slideA.SuspendLayout();
            this.slideB.SuspendLayout();
            this.slideC.SuspendLayout();
            this.SuspendLayout();
            // 
            // bunifuElipse1
            // 
            this.bunifuElipse1.ElipseRadius = 7;
            this.bunifuElipse1.TargetControl = this;
            // 
            // menuSignUp
            // 
            this.menuSignUp.Activecolor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.menuSignUp.BackColor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.menuSignUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.menuSignUp.BorderRadius = 0;
            this.menuSignUp.ButtonText = "                     SignUp";
            this.menuSignUp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.menuSignUp.DisabledColor = System.Drawing.Color.Gray;
            this.menuSignUp.Font = new System.Drawing.Font("Century Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuSignUp.Iconcolor = System.Drawing.Color.Transparent;
            this.menuSignUp.Iconimage = null;
            this.menuSignUp.Iconimage_right = null;
            this.menuSignUp.Iconimage_right_Selected = null;
            this.menuSignUp.Iconimage_Selected = null;
            this.menuSignUp.IconMarginLeft = 0;
            this.menuSignUp.IconMarginRight = 0;
            this.menuSignUp.IconRightVisible = true;
            this.menuSignUp.IconRightZoom = 0D;
            this.menuSignUp.IconVisible = true;
            this.menuSignUp.IconZoom = 90D;
            this.menuSignUp.IsTab = false;
            this.menuSignUp.Location = new System.Drawing.Point(26, 34);
            this.menuSignUp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.menuSignUp.Name = "menuSignUp";
            this.menuSignUp.Normalcolor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.menuSignUp.OnHovercolor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.menuSignUp.OnHoverTextColor = System.Drawing.Color.White;
            this.menuSignUp.selected = false;
            this.menuSignUp.Size = new System.Drawing.Size(154, 48);
            this.menuSignUp.TabIndex = 0;
            this.menuSignUp.Text = "                     SignUp";
            this.menuSignUp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.menuSignUp.Textcolor = System.Drawing.Color.White;
            this.menuSignUp.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuSignUp.Click += new System.EventHandler(this.bunifuFlatButton1_Click);
            // 
            // menuSignIn
            // 
            this.menuSignIn.Activecolor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.menuSignIn.BackColor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.menuSignIn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.menuSignIn.BorderRadius = 0;
            this.menuSignIn.ButtonText = "                    SignIn";
            this.menuSignIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.menuSignIn.DisabledColor = System.Drawing.Color.Gray;
            this.menuSignIn.Font = new System.Drawing.Font("Century Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuSignIn.Iconcolor = System.Drawing.Color.Transparent;
            this.menuSignIn.Iconimage = null;
            this.menuSignIn.Iconimage_right = null;
            this.menuSignIn.Iconimage_right_Selected = null;
            this.menuSignIn.Iconimage_Selected = null;
            this.menuSignIn.IconMarginLeft = 0;
            this.menuSignIn.IconMarginRight = 0;
            this.menuSignIn.IconRightVisible = true;
            this.menuSignIn.IconRightZoom = 0D;
            this.menuSignIn.IconVisible = true;
            this.menuSignIn.IconZoom = 90D;
            this.menuSignIn.IsTab = false;
            this.menuSignIn.Location = new System.Drawing.Point(180, 34);
            this.menuSignIn.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.menuSignIn.Name = "menuSignIn";
            this.menuSignIn.Normalcolor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.menuSignIn.OnHovercolor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.menuSignIn.OnHoverTextColor = System.Drawing.Color.White;
            this.menuSignIn.selected = false;
            this.menuSignIn.Size = new System.Drawing.Size(148, 48);
            this.menuSignIn.TabIndex = 1;
            this.menuSignIn.Text = "                    SignIn";
            this.menuSignIn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.menuSignIn.Textcolor = System.Drawing.Color.White;
            this.menuSignIn.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuSignIn.Click += new System.EventHandler(this.bunifuFlatButton2_Click);
            // 
            // SignUp
            // 
            this.SignUp.Activecolor = System.Drawing.Color.FromArgb(46, 139, 87);
            this.SignUp.BackColor = System.Drawing.Color.FromArgb(46, 139, 87);
            this.SignUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.SignUp.BorderRadius = 0;
            this.SignUp.ButtonText = "                                                               SignUp";
            this.SignUp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SignUp.DisabledColor = System.Drawing.Color.Gray;
            this.SignUp.Font = new System.Drawing.Font("Century Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SignUp.Iconcolor = System.Drawing.Color.Transparent;
            this.SignUp.Iconimage = null;
            this.SignUp.Iconimage_right = null;
            this.SignUp.Iconimage_right_Selected = null;
            this.SignUp.Iconimage_Selected = null;
            this.SignUp.IconMarginLeft = 0;
            this.SignUp.IconMarginRight = 0;
            this.SignUp.IconRightVisible = true;
            this.SignUp.IconRightZoom = 0D;
            this.SignUp.IconVisible = true;
            this.SignUp.IconZoom = 90D;
            this.SignUp.IsTab = false;
            this.SignUp.Location = new System.Drawing.Point(22, 363);
            this.SignUp.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.SignUp.Name = "SignUp";
            this.SignUp.Normalcolor = System.Drawing.Color.FromArgb(46, 139, 87);
            this.SignUp.OnHovercolor = System.Drawing.Color.FromArgb(36, 129, 77);
            this.SignUp.OnHoverTextColor = System.Drawing.Color.White;
            this.SignUp.selected = false;
            this.SignUp.Size = new System.Drawing.Size(409, 51);
            this.SignUp.TabIndex = 2;
            this.SignUp.Text = "                                                               SignUp";
            this.SignUp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SignUp.Textcolor = System.Drawing.Color.White;
            this.SignUp.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SignUp.Click += new System.EventHandler(this.SignUp_Click);
            // 
            // slideA
            // 
            this.slideA.Controls.Add(this.bunifuCustomLabel5);
            this.slideA.Controls.Add(this.txtRegisterPassword);
            this.slideA.Controls.Add(this.bunifuCustomLabel4);
            this.slideA.Controls.Add(this.txtRegisterUserName);
            this.slideA.Controls.Add(this.bunifuCustomLabel3);
            this.slideA.Controls.Add(this.txtLastName);
            this.slideA.Controls.Add(this.bunifuCustomLabel2);
            this.slideA.Controls.Add(this.SignUp);
            this.slideA.Controls.Add(this.txtFirstName);
            this.slideA.Controls.Add(this.bunifuCustomLabel1);
            this.slideA.Location = new System.Drawing.Point(25, 99);
            this.slideA.Name = "slideA";
            this.slideA.Size = new System.Drawing.Size(449, 433);
            this.slideA.TabIndex = 3;
            this.slideA.Paint += new System.Windows.Forms.PaintEventHandler(this.slideA_Paint);
            // 
            // bunifuCustomLabel5
            // 
            this.bunifuCustomLabel5.AutoSize = true;
            this.bunifuCustomLabel5.Font = new System.Drawing.Font("Century Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bunifuCustomLabel5.ForeColor = System.Drawing.Color.White;
            this.bunifuCustomLabel5.Location = new System.Drawing.Point(26, 265);
            this.bunifuCustomLabel5.Name = "bunifuCustomLabel5";
            this.bunifuCustomLabel5.Size = new System.Drawing.Size(63, 17);
            this.bunifuCustomLabel5.TabIndex = 8;
            this.bunifuCustomLabel5.Text = "Password";
            // 
            // txtRegisterPassword
            // 
            this.txtRegisterPassword.BorderColorFocused = System.Drawing.Color.Blue;
            this.txtRegisterPassword.BorderColorIdle = System.Drawing.Color.DarkGray;
            this.txtRegisterPassword.BorderColorMouseHover = System.Drawing.Color.Blue;
            this.txtRegisterPassword.BorderThickness = 2;
            this.txtRegisterPassword.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtRegisterPassword.Font = new System.Drawing.Font("Century Gothic", 9.75F);
            this.txtRegisterPassword.ForeColor = System.Drawing.Color.DarkGray;
            this.txtRegisterPassword.isPassword = true;
            this.txtRegisterPassword.Location = new System.Drawing.Point(22, 286);
            this.txtRegisterPassword.Margin = new System.Windows.Forms.Padding(4);
            this.txtRegisterPassword.Name = "txtRegisterPassword";
            this.txtRegisterPassword.Size = new System.Drawing.Size(409, 38);
            this.txtRegisterPassword.TabIndex = 7;
            this.txtRegisterPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // bunifuCustomLabel4
            // 
            this.bunifuCustomLabel4.AutoSize = true;
            this.bunifuCustomLabel4.Font = new System.Drawing.Font("Century Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bunifuCustomLabel4.ForeColor = System.Drawing.Color.White;
            this.bunifuCustomLabel4.Location = new System.Drawing.Point(26, 173);
            this.bunifuCustomLabel4.Name = "bunifuCustomLabel4";
            this.bunifuCustomLabel4.Size = new System.Drawing.Size(72, 17);
            this.bunifuCustomLabel4.TabIndex = 6;
            this.bunifuCustomLabel4.Text = "User Name";
            // 
            // txtRegisterUserName
            // 
            this.txtRegisterUserName.BorderColorFocused = System.Drawing.Color.Blue;
            this.txtRegisterUserName.BorderColorIdle = System.Drawing.Color.DarkGray;
            this.txtRegisterUserName.BorderColorMouseHover = System.Drawing.Color.Blue;
            this.txtRegisterUserName.BorderThickness = 2;
            this.txtRegisterUserName.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtRegisterUserName.Font = new System.Drawing.Font("Century Gothic", 9.75F);
            this.txtRegisterUserName.ForeColor = System.Drawing.Color.DarkGray;
            this.txtRegisterUserName.isPassword = false;
            this.txtRegisterUserName.Location = new System.Drawing.Point(22, 194);
            this.txtRegisterUserName.Margin = new System.Windows.Forms.Padding(4);
            this.txtRegisterUserName.Name = "txtRegisterUserName";
            this.txtRegisterUserName.Size = new System.Drawing.Size(409, 38);
            this.txtRegisterUserName.TabIndex = 5;
            this.txtRegisterUserName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // bunifuCustomLabel3
            // 
            this.bunifuCustomLabel3.AutoSize = true;
            this.bunifuCustomLabel3.Font = new System.Drawing.Font("Century Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bunifuCustomLabel3.ForeColor = System.Drawing.Color.White;
            this.bunifuCustomLabel3.Location = new System.Drawing.Point(237, 72);
            this.bunifuCustomLabel3.Name = "bunifuCustomLabel3";
            this.bunifuCustomLabel3.Size = new System.Drawing.Size(71, 17);
            this.bunifuCustomLabel3.TabIndex = 4;
            this.bunifuCustomLabel3.Text = "Last Name";
            // 
            // txtLastName
            // 
            this.txtLastName.BorderColorFocused = System.Drawing.Color.Blue;
            this.txtLastName.BorderColorIdle = System.Drawing.Color.DarkGray;
            this.txtLastName.BorderColorMouseHover = System.Drawing.Color.Blue;
            this.txtLastName.BorderThickness = 2;
            this.txtLastName.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtLastName.Font = new System.Drawing.Font("Century Gothic", 9.75F);
            this.txtLastName.ForeColor = System.Drawing.Color.DarkGray;
            this.txtLastName.isPassword = false;
            this.txtLastName.Location = new System.Drawing.Point(233, 93);
            this.txtLastName.Margin = new System.Windows.Forms.Padding(4);
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.Size = new System.Drawing.Size(198, 38);
            this.txtLastName.TabIndex = 3;
            this.txtLastName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // bunifuCustomLabel2
            // 
            this.bunifuCustomLabel2.AutoSize = true;
            this.bunifuCustomLabel2.Font = new System.Drawing.Font("Century Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bunifuCustomLabel2.ForeColor = System.Drawing.Color.White;
            this.bunifuCustomLabel2.Location = new System.Drawing.Point(26, 72);
            this.bunifuCustomLabel2.Name = "bunifuCustomLabel2";
            this.bunifuCustomLabel2.Size = new System.Drawing.Size(70, 17);
            this.bunifuCustomLabel2.TabIndex = 2;
            this.bunifuCustomLabel2.Text = "First Name";
            // 
            // txtFirstName
            // 
            this.txtFirstName.BorderColorFocused = System.Drawing.Color.Blue;
            this.txtFirstName.BorderColorIdle = System.Drawing.Color.DarkGray;
            this.txtFirstName.BorderColorMouseHover = System.Drawing.Color.Blue;
            this.txtFirstName.BorderThickness = 2;
            this.txtFirstName.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtFirstName.Font = new System.Drawing.Font("Century Gothic", 9.75F);
            this.txtFirstName.ForeColor = System.Drawing.Color.DarkGray;
            this.txtFirstName.isPassword = false;
            this.txtFirstName.Location = new System.Drawing.Point(22, 93);
            this.txtFirstName.Margin = new System.Windows.Forms.Padding(4);
            this.txtFirstName.Name = "txtFirstName";
            this.txtFirstName.Size = new System.Drawing.Size(198, 38);
            this.txtFirstName.TabIndex = 1;
            this.txtFirstName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // bunifuCustomLabel1
            // 
            this.bunifuCustomLabel1.AutoSize = true;
            this.bunifuCustomLabel1.Font = new System.Drawing.Font("Century Gothic", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bunifuCustomLabel1.ForeColor = System.Drawing.Color.White;
            this.bunifuCustomLabel1.Location = new System.Drawing.Point(117, 18);
            this.bunifuCustomLabel1.Name = "bunifuCustomLabel1";
            this.bunifuCustomLabel1.Size = new System.Drawing.Size(213, 33);
            this.bunifuCustomLabel1.TabIndex = 0;
            this.bunifuCustomLabel1.Text = "SignUp For Free";
            // 
            // slideB
            // 
            this.slideB.Controls.Add(this.bunifuCustomLabel6);
            this.slideB.Controls.Add(this.txtPassword);
            this.slideB.Controls.Add(this.bunifuCustomLabel7);
            this.slideB.Controls.Add(this.txtUserName);
            this.slideB.Controls.Add(this.SignIn);
            this.slideB.Controls.Add(this.bunifuCustomLabel10);
            this.slideB.Location = new System.Drawing.Point(507, 99);
            this.slideB.Name = "slideB";
            this.slideB.Size = new System.Drawing.Size(449, 433);
            this.slideB.TabIndex = 4;
            // 
            // bunifuCustomLabel6
            // 
            this.bunifuCustomLabel6.AutoSize = true;
            this.bunifuCustomLabel6.Font = new System.Drawing.Font("Century Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bunifuCustomLabel6.ForeColor = System.Drawing.Color.White;
            this.bunifuCustomLabel6.Location = new System.Drawing.Point(26, 199);
            this.bunifuCustomLabel6.Name = "bunifuCustomLabel6";
            this.bunifuCustomLabel6.Size = new System.Drawing.Size(63, 17);
            this.bunifuCustomLabel6.TabIndex = 8;
            this.bunifuCustomLabel6.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.BorderColorFocused = System.Drawing.Color.Blue;
            this.txtPassword.BorderColorIdle = System.Drawing.Color.DarkGray;
            this.txtPassword.BorderColorMouseHover = System.Drawing.Color.Blue;
            this.txtPassword.BorderThickness = 2;
            this.txtPassword.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtPassword.Font = new System.Drawing.Font("Century Gothic", 9.75F);
            this.txtPassword.ForeColor = System.Drawing.Color.DarkGray;
            this.txtPassword.isPassword = true;
            this.txtPassword.Location = new System.Drawing.Point(22, 220);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(4);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(409, 38);
            this.txtPassword.TabIndex = 7;
            this.txtPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // bunifuCustomLabel7
            // 
            this.bunifuCustomLabel7.AutoSize = true;
            this.bunifuCustomLabel7.Font = new System.Drawing.Font("Century Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bunifuCustomLabel7.ForeColor = System.Drawing.Color.White;
            this.bunifuCustomLabel7.Location = new System.Drawing.Point(26, 107);
            this.bunifuCustomLabel7.Name = "bunifuCustomLabel7";
            this.bunifuCustomLabel7.Size = new System.Drawing.Size(72, 17);
            this.bunifuCustomLabel7.TabIndex = 6;
            this.bunifuCustomLabel7.Text = "User Name";
            // 
            // txtUserName
            // 
            this.txtUserName.BorderColorFocused = System.Drawing.Color.Blue;
            this.txtUserName.BorderColorIdle = System.Drawing.Color.DarkGray;
            this.txtUserName.BorderColorMouseHover = System.Drawing.Color.Blue;
            this.txtUserName.BorderThickness = 2;
            this.txtUserName.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtUserName.Font = new System.Drawing.Font("Century Gothic", 9.75F);
            this.txtUserName.ForeColor = System.Drawing.Color.DarkGray;
            this.txtUserName.isPassword = false;
            this.txtUserName.Location = new System.Drawing.Point(22, 128);
            this.txtUserName.Margin = new System.Windows.Forms.Padding(4);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(409, 38);
            this.txtUserName.TabIndex = 5;
            this.txtUserName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // SignIn
            // 
            this.SignIn.Activecolor = System.Drawing.Color.FromArgb(46, 139, 87);
            this.SignIn.BackColor = System.Drawing.Color.FromArgb(46, 139, 87);
            this.SignIn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.SignIn.BorderRadius = 0;
            this.SignIn.ButtonText = "                                                               SignIn";
            this.SignIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SignIn.DisabledColor = System.Drawing.Color.Gray;
            this.SignIn.Font = new System.Drawing.Font("Century Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SignIn.Iconcolor = System.Drawing.Color.Transparent;
            this.SignIn.Iconimage = null;
            this.SignIn.Iconimage_right = null;
            this.SignIn.Iconimage_right_Selected = null;
            this.SignIn.Iconimage_Selected = null;
            this.SignIn.IconMarginLeft = 0;
            this.SignIn.IconMarginRight = 0;
            this.SignIn.IconRightVisible = true;
            this.SignIn.IconRightZoom = 0D;
            this.SignIn.IconVisible = true;
            this.SignIn.IconZoom = 90D;
            this.SignIn.IsTab = false;
            this.SignIn.Location = new System.Drawing.Point(22, 363);
            this.SignIn.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.SignIn.Name = "SignIn";
            this.SignIn.Normalcolor = System.Drawing.Color.FromArgb(46, 139, 87);
            this.SignIn.OnHovercolor = System.Drawing.Color.FromArgb(36, 129, 77);
            this.SignIn.OnHoverTextColor = System.Drawing.Color.White;
            this.SignIn.selected = false;
            this.SignIn.Size = new System.Drawing.Size(409, 51);
            this.SignIn.TabIndex = 2;
            this.SignIn.Text = "                                                               SignIn";
            this.SignIn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SignIn.Textcolor = System.Drawing.Color.White;
            this.SignIn.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SignIn.Click += new System.EventHandler(this.SignIn_Click);
            // 
            // bunifuCustomLabel10
            // 
            this.bunifuCustomLabel10.AutoSize = true;
            this.bunifuCustomLabel10.Font = new System.Drawing.Font("Century Gothic", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bunifuCustomLabel10.ForeColor = System.Drawing.Color.White;
            this.bunifuCustomLabel10.Location = new System.Drawing.Point(175, 18);
            this.bunifuCustomLabel10.Name = "bunifuCustomLabel10";
            this.bunifuCustomLabel10.Size = new System.Drawing.Size(90, 33);
            this.bunifuCustomLabel10.TabIndex = 0;
            this.bunifuCustomLabel10.Text = "SignIn";
            // 
            // bunifuSeparator1
            // 
            this.bunifuSeparator1.BackColor = System.Drawing.Color.Transparent;
            this.bunifuSeparator1.LineColor = System.Drawing.Color.FromArgb(46, 139, 87);
            this.bunifuSeparator1.LineThickness = 3;
            this.bunifuSeparator1.Location = new System.Drawing.Point(26, 81);
            this.bunifuSeparator1.Name = "bunifuSeparator1";
            this.bunifuSeparator1.Size = new System.Drawing.Size(154, 10);
            this.bunifuSeparator1.TabIndex = 5;
            this.bunifuSeparator1.Transparency = 255;
            this.bunifuSeparator1.Vertical = false;
            // 
            // menuPasswordChange
            // 
            this.menuPasswordChange.Activecolor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.menuPasswordChange.BackColor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.menuPasswordChange.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.menuPasswordChange.BorderRadius = 0;
            this.menuPasswordChange.ButtonText = "             New Password";
            this.menuPasswordChange.Cursor = System.Windows.Forms.Cursors.Hand;
            this.menuPasswordChange.DisabledColor = System.Drawing.Color.Gray;
            this.menuPasswordChange.Font = new System.Drawing.Font("Century Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuPasswordChange.Iconcolor = System.Drawing.Color.Transparent;
            this.menuPasswordChange.Iconimage = null;
            this.menuPasswordChange.Iconimage_right = null;
            this.menuPasswordChange.Iconimage_right_Selected = null;
            this.menuPasswordChange.Iconimage_Selected = null;
            this.menuPasswordChange.IconMarginLeft = 0;
            this.menuPasswordChange.IconMarginRight = 0;
            this.menuPasswordChange.IconRightVisible = true;
            this.menuPasswordChange.IconRightZoom = 0D;
            this.menuPasswordChange.IconVisible = true;
            this.menuPasswordChange.IconZoom = 90D;
            this.menuPasswordChange.IsTab = false;
            this.menuPasswordChange.Location = new System.Drawing.Point(327, 34);
            this.menuPasswordChange.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.menuPasswordChange.Name = "menuPasswordChange";
            this.menuPasswordChange.Normalcolor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.menuPasswordChange.OnHovercolor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.menuPasswordChange.OnHoverTextColor = System.Drawing.Color.White;
            this.menuPasswordChange.selected = false;
            this.menuPasswordChange.Size = new System.Drawing.Size(148, 48);
            this.menuPasswordChange.TabIndex = 6;
            this.menuPasswordChange.Text = "             New Password";
            this.menuPasswordChange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.menuPasswordChange.Textcolor = System.Drawing.Color.White;
            this.menuPasswordChange.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuPasswordChange.Click += new System.EventHandler(this.menuPasswordC_Click);
            // 
            // slideC
            // 
            this.slideC.Controls.Add(this.Modify);
            this.slideC.Controls.Add(this.bunifuCustomLabel8);
            this.slideC.Controls.Add(this.txtNewPassword);
            this.slideC.Controls.Add(this.bunifuCustomLabel12);
            this.slideC.Controls.Add(this.txtOldPassword);
            this.slideC.Controls.Add(this.bunifuCustomLabel9);
            this.slideC.Controls.Add(this.txtEmailChangePassword);
            this.slideC.Controls.Add(this.bunifuCustomLabel11);
            this.slideC.Location = new System.Drawing.Point(981, 99);
            this.slideC.Name = "slideC";
            this.slideC.Size = new System.Drawing.Size(449, 433);
            this.slideC.TabIndex = 7;
            // 
            // Modify
            // 
            this.Modify.Activecolor = System.Drawing.Color.FromArgb(46, 139, 87);
            this.Modify.BackColor = System.Drawing.Color.FromArgb(46, 139, 87);
            this.Modify.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Modify.BorderRadius = 0;
            this.Modify.ButtonText = "                                                               Modify";
            this.Modify.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Modify.DisabledColor = System.Drawing.Color.Gray;
            this.Modify.Font = new System.Drawing.Font("Century Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Modify.Iconcolor = System.Drawing.Color.Transparent;
            this.Modify.Iconimage = null;
            this.Modify.Iconimage_right = null;
            this.Modify.Iconimage_right_Selected = null;
            this.Modify.Iconimage_Selected = null;
            this.Modify.IconMarginLeft = 0;
            this.Modify.IconMarginRight = 0;
            this.Modify.IconRightVisible = true;
            this.Modify.IconRightZoom = 0D;
            this.Modify.IconVisible = true;
            this.Modify.IconZoom = 90D;
            this.Modify.IsTab = false;
            this.Modify.Location = new System.Drawing.Point(22, 363);
            this.Modify.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.Modify.Name = "Modify";
            this.Modify.Normalcolor = System.Drawing.Color.FromArgb(46, 139, 87);
            this.Modify.OnHovercolor = System.Drawing.Color.FromArgb(36, 129, 77);
            this.Modify.OnHoverTextColor = System.Drawing.Color.White;
            this.Modify.selected = false;
            this.Modify.Size = new System.Drawing.Size(409, 51);
            this.Modify.TabIndex = 9;
            this.Modify.Text = "                                                               Modify";
            this.Modify.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Modify.Textcolor = System.Drawing.Color.White;
            this.Modify.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Modify.Click += new System.EventHandler(this.Modify_Click_2);
            // 
            // bunifuCustomLabel8
            // 
            this.bunifuCustomLabel8.AutoSize = true;
            this.bunifuCustomLabel8.Font = new System.Drawing.Font("Century Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bunifuCustomLabel8.ForeColor = System.Drawing.Color.White;
            this.bunifuCustomLabel8.Location = new System.Drawing.Point(26, 199);
            this.bunifuCustomLabel8.Name = "bunifuCustomLabel8";
            this.bunifuCustomLabel8.Size = new System.Drawing.Size(93, 17);
            this.bunifuCustomLabel8.TabIndex = 8;
            this.bunifuCustomLabel8.Text = "New Password";
            // 
            // txtNewPassword
            // 
            this.txtNewPassword.BorderColorFocused = System.Drawing.Color.Blue;
            this.txtNewPassword.BorderColorIdle = System.Drawing.Color.DarkGray;
            this.txtNewPassword.BorderColorMouseHover = System.Drawing.Color.Blue;
            this.txtNewPassword.BorderThickness = 2;
            this.txtNewPassword.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtNewPassword.Font = new System.Drawing.Font("Century Gothic", 9.75F);
            this.txtNewPassword.ForeColor = System.Drawing.Color.DarkGray;
            this.txtNewPassword.isPassword = true;
            this.txtNewPassword.Location = new System.Drawing.Point(22, 220);
            this.txtNewPassword.Margin = new System.Windows.Forms.Padding(4);
            this.txtNewPassword.Name = "txtNewPassword";
            this.txtNewPassword.Size = new System.Drawing.Size(409, 38);
            this.txtNewPassword.TabIndex = 7;
            this.txtNewPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // bunifuCustomLabel12
            // 
            this.bunifuCustomLabel12.AutoSize = true;
            this.bunifuCustomLabel12.Font = new System.Drawing.Font("Century Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bunifuCustomLabel12.ForeColor = System.Drawing.Color.White;
            this.bunifuCustomLabel12.Location = new System.Drawing.Point(26, 272);
            this.bunifuCustomLabel12.Name = "bunifuCustomLabel12";
            this.bunifuCustomLabel12.Size = new System.Drawing.Size(93, 17);
            this.bunifuCustomLabel12.TabIndex = 10;
            this.bunifuCustomLabel12.Text = "Old Password";
            // 
            // txtOldPassword
            // 
            this.txtOldPassword.BorderColorFocused = System.Drawing.Color.Blue;
            this.txtOldPassword.BorderColorIdle = System.Drawing.Color.DarkGray;
            this.txtOldPassword.BorderColorMouseHover = System.Drawing.Color.Blue;
            this.txtOldPassword.BorderThickness = 2;
            this.txtOldPassword.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtOldPassword.Font = new System.Drawing.Font("Century Gothic", 9.75F);
            this.txtOldPassword.ForeColor = System.Drawing.Color.DarkGray;
            this.txtOldPassword.isPassword = true;
            this.txtOldPassword.Location = new System.Drawing.Point(22, 293);
            this.txtOldPassword.Margin = new System.Windows.Forms.Padding(4);
            this.txtOldPassword.Name = "txtOldPassword";
            this.txtOldPassword.Size = new System.Drawing.Size(409, 38);
            this.txtOldPassword.TabIndex = 8;
            this.txtOldPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // bunifuCustomLabel9
            // 
            this.bunifuCustomLabel9.AutoSize = true;
            this.bunifuCustomLabel9.Font = new System.Drawing.Font("Century Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bunifuCustomLabel9.ForeColor = System.Drawing.Color.White;
            this.bunifuCustomLabel9.Location = new System.Drawing.Point(26, 107);
            this.bunifuCustomLabel9.Name = "bunifuCustomLabel9";
            this.bunifuCustomLabel9.Size = new System.Drawing.Size(69, 17);
            this.bunifuCustomLabel9.TabIndex = 6;
            this.bunifuCustomLabel9.Text = "UserName";
            // 
            // txtEmailChangePassword
            // 
            this.txtEmailChangePassword.BorderColorFocused = System.Drawing.Color.Blue;
            this.txtEmailChangePassword.BorderColorIdle = System.Drawing.Color.DarkGray;
            this.txtEmailChangePassword.BorderColorMouseHover = System.Drawing.Color.Blue;
            this.txtEmailChangePassword.BorderThickness = 2;
            this.txtEmailChangePassword.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtEmailChangePassword.Font = new System.Drawing.Font("Century Gothic", 9.75F);
            this.txtEmailChangePassword.ForeColor = System.Drawing.Color.DarkGray;
            this.txtEmailChangePassword.isPassword = false;
            this.txtEmailChangePassword.Location = new System.Drawing.Point(22, 128);
            this.txtEmailChangePassword.Margin = new System.Windows.Forms.Padding(4);
            this.txtEmailChangePassword.Name = "txtEmailChangePassword";
            this.txtEmailChangePassword.Size = new System.Drawing.Size(409, 38);
            this.txtEmailChangePassword.TabIndex = 5;
            this.txtEmailChangePassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // bunifuCustomLabel11
            // 
            this.bunifuCustomLabel11.AutoSize = true;
            this.bunifuCustomLabel11.Font = new System.Drawing.Font("Century Gothic", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bunifuCustomLabel11.ForeColor = System.Drawing.Color.White;
            this.bunifuCustomLabel11.Location = new System.Drawing.Point(125, 18);
            this.bunifuCustomLabel11.Name = "bunifuCustomLabel11";
            this.bunifuCustomLabel11.Size = new System.Drawing.Size(207, 33);
            this.bunifuCustomLabel11.TabIndex = 0;
            this.bunifuCustomLabel11.Text = "New Password";
            // 
            // CheckedConnection
            // 
            this.CheckedConnection.AutoSize = true;
            this.CheckedConnection.ForeColor = System.Drawing.Color.SeaGreen;
            this.CheckedConnection.Location = new System.Drawing.Point(23, 9);
            this.CheckedConnection.Name = "CheckedConnection";
            this.CheckedConnection.Size = new System.Drawing.Size(0, 13);
            this.CheckedConnection.TabIndex = 8;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(36, 49, 60);
            this.ClientSize = new System.Drawing.Size(504, 565);
            this.Controls.Add(this.CheckedConnection);
            this.Controls.Add(this.slideC);
            this.Controls.Add(this.menuPasswordChange);
            this.Controls.Add(this.menuSignUp);
            this.Controls.Add(this.bunifuSeparator1);
            this.Controls.Add(this.slideB);
            this.Controls.Add(this.slideA);
            this.Controls.Add(this.menuSignIn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.slideA.ResumeLayout(false);
            this.slideA.PerformLayout();
            this.slideB.ResumeLayout(false);
            this.slideB.PerformLayout();
            this.slideC.ResumeLayout(false);
            this.slideC.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        
    }
}
