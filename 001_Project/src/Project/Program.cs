using System;
using System.Windows.Forms;

namespace Project
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Mono's Application.Exit closes every form but leaves running the message loops that
            // the hidden forms opened their dialogs from; once no form is left, end as Windows does.
            Application.Idle += (s, e) => { if (Application.OpenForms.Count == 0) Environment.Exit(0); };
            Application.Run(new FormMain());
        }
    }
}
