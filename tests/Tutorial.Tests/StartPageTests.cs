using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tutorial.Tests
{
    public class StartPageTests
    {
        /// <summary>
        /// The program, started as its own Main starts it (by tests/Tutorial.Driver), signed in, and
        /// closed from the start page: its process ends.
        /// </summary>
        [Fact]
        public void CloseEndsTheProgram()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Project.slnx")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            string driver = Path.Combine(dir, "tests/Tutorial.Driver/bin/Debug/net48/Tutorial.Driver.exe");
            using (var program = Process.Start(new ProcessStartInfo("mono", "\"" + driver + "\" closer" + Guid.NewGuid().ToString("N").Substring(0, 8)) { UseShellExecute = false }))
            {
                bool ended = program.WaitForExit(90000);
                if (!ended)
                    program.Kill();
                Assert.True(ended, "The program went on after its start page closed.");
                Assert.Equal(0, program.ExitCode);
            }
        }
    }
}
