using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Project;

namespace Tutorial.Driver
{
    /// <summary>
    /// Starts the tutorial through its own Main, then as a user signs up and in with the name given
    /// on the command line and presses the start page's close button. Each message box is
    /// answered. The process is left to end by itself.
    /// </summary>
    public static class Driver
    {
        private static bool signedIn, closed;

        [STAThread]
        public static void Main(string[] args)
        {
            // Clicks run inside this handler, and their message boxes and dialogs raise it again
            // from their own loops.
            Application.Idle += (s, e) => step(args[0]);
            typeof(FormMain).Assembly.EntryPoint.Invoke(null, null);
        }

        private static void step(string user)
        {
            Form[] forms = Application.OpenForms.Cast<Form>().ToArray();
            Form box = forms.FirstOrDefault(f => f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance) != null);
            if (box != null)
            {
                box.Close();
                return;
            }
            FormMain login = forms.OfType<FormMain>().FirstOrDefault(f => f.Visible);
            if (login != null && !signedIn)
            {
                signedIn = true;
                click(login, "menuSignUp");
                type(login, "txtFirstName", "Close");
                type(login, "txtLastName", "Test");
                type(login, "txtRegisterUserName", user);
                type(login, "txtRegisterPassword", "secret1");
                click(login, "SignUp");
                type(login, "txtUserName", user);
                type(login, "txtPassword", "secret1");
                click(login, "SignIn");
                return;
            }
            StartPage start = forms.OfType<StartPage>().FirstOrDefault(f => f.Visible);
            if (start != null && !closed)
            {
                closed = true;
                click(start, "buttonClose");
            }
        }

        private static Control field(Form form, string name)
        {
            Type type = form.GetType();
            while (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance) == null)
                type = type.BaseType;
            return (Control)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        private static void type(Form form, string box, string text)
        {
            field(form, box).Text = text;
        }

        private static void click(Form form, string control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field(form, control), new object[] { EventArgs.Empty });
        }
    }
}
