/*
 * Gives a code box, prefilled with a hello-world program, whose button puts the compile-and-run
 * result in the read-only box below it. The work is done in the static Run, which the compare page
 * also calls. Run compiles the source in memory and returns the error lines if there are any.
 * Otherwise it swaps Console.Out for a string writer, invokes the entry point and restores the
 * console before it returns what was written.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.CSharp;

namespace Project.CSharp.CSharpCompiler
{
    /// <summary>
    /// Write a C# console program, compile it and run it: the page shows what it printed, or the
    /// compiler's errors with their lines.
    /// </summary>
    public class CSharpCompiler1 : Form
    {
        private readonly TextBox code = new TextBox();
        private readonly TextBox output = new TextBox();
        private readonly Button buttonRun = new Button();
        private readonly Button buttonClose = new Button();

        public CSharpCompiler1()
        {
            Text = "C# Compiler";
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.FromArgb(36, 49, 60);
            ClientSize = new Size(760, 560);
            code.Multiline = true;
            code.AcceptsTab = true;
            code.ScrollBars = ScrollBars.Both;
            code.Font = new Font(FontFamily.GenericMonospace, 10F);
            code.Bounds = new Rectangle(12, 12, 736, 330);
            code.Text = "using System;\r\n\r\nclass Program\r\n{\r\n    static void Main()\r\n    {\r\n        Console.WriteLine(\"Hello, World!\");\r\n    }\r\n}\r\n";
            output.Multiline = true;
            output.ReadOnly = true;
            output.ScrollBars = ScrollBars.Both;
            output.Font = code.Font;
            output.Bounds = new Rectangle(12, 392, 736, 156);
            buttonRun.Text = "Compile and run";
            buttonRun.Bounds = new Rectangle(12, 350, 160, 32);
            buttonRun.BackColor = Color.FromArgb(46, 139, 87);
            buttonRun.ForeColor = Color.White;
            // Run executes on the UI thread, so a program that never returns leaves this window
            // unresponsive.
            buttonRun.Click += (s, e) => output.Text = Run(code.Text);
            buttonClose.Text = "Close";
            buttonClose.Bounds = new Rectangle(648, 350, 100, 32);
            buttonClose.ForeColor = Color.White;
            buttonClose.Click += (s, e) => Close();
            Controls.AddRange(new Control[] { code, buttonRun, buttonClose, output });
        }

        /// <summary>
        /// Compiles source as a console program and runs its Main here, returning what it wrote,
        /// or the compiler's errors, one "Line n: CSxxxx text" a line.
        /// </summary>
        public static string Run(string source)
        {
            CompilerResults results;
            using (var provider = new CSharpCodeProvider())
            {
                // Only System.dll and System.Core.dll are referenced. GenerateExecutable means the
                // source must have a Main, and GenerateInMemory lets CompiledAssembly be used
                // without a file on disk.
                var options = new CompilerParameters(new[] { "System.dll", "System.Core.dll" }) { GenerateExecutable = true, GenerateInMemory = true };
                results = provider.CompileAssemblyFromSource(options, source);
            }
            // Warnings are dropped, so a program that has only warnings still runs.
            var errors = results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).ToArray();
            if (errors.Length != 0)
                return string.Join(Environment.NewLine, errors.Select(e => "Line " + e.Line + ": " + e.ErrorNumber + " " + e.ErrorText));

            var writer = new StringWriter();
            var console = Console.Out;
            // Every Console write in the process goes to writer until the finally puts the saved
            // one back.
            Console.SetOut(writer);
            try
            {
                MethodInfo main = results.CompiledAssembly.EntryPoint;
                // A Main with no parameters gets null; one declared with string[] args gets an
                // empty array.
                main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { new string[0] });
            }
            catch (TargetInvocationException ex)
            {
                // Reflection wraps whatever Main throws. The text printed before the throw is
                // kept, and a line such as "DivideByZeroException: Attempted to divide by zero."
                // follows it.
                writer.WriteLine(ex.InnerException.GetType().Name + ": " + ex.InnerException.Message);
            }
            finally
            {
                Console.SetOut(console);
            }
            return writer.ToString();
        }
    }
}
