using System;
using System.Windows.Forms;
using Project;
using Xunit;

namespace Tutorial.Tests
{
    public class StartPageTests
    {
        /// <summary>
        /// Ending the program ends every message loop of the process, so this runs in a domain of
        /// its own.
        /// </summary>
        [Fact]
        public void CloseEndsTheProgram()
        {
            var domain = AppDomain.CreateDomain("close", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(closeStartPage);
                Assert.Equal("closed", domain.GetData("result"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void closeStartPage()
        {
            using (var gui = new Gui())
            {
                var hiddenLogin = gui.Run(() => { var f = new Form(); f.Show(); f.Hide(); return f; });
                var page = gui.Run(() => { var p = new StartPage(); p.Show(); return p; });
                gui.Run(() => Gui.Click(Gui.Field<Button>(page, "buttonClose")));
                AppDomain.CurrentDomain.SetData("result", page.IsDisposed && hiddenLogin.IsDisposed ? "closed" : "open");
            }
        }
    }
}
