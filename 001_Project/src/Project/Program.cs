using System;
using System.Windows.Forms;

namespace Project
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormMain());
        }
    }
}
