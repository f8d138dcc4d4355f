/*
 * Runs IXPL.exe under mono as a separate process and checks its exit code, its standard output and
 * the files it writes. xUnit makes a new instance for each test, so each test gets its own
 * temporary folder: the constructor fills it with copies of the sample programs, every run uses it
 * as the working directory, and Dispose deletes it. Modes seen here: cx compiles and runs, an o
 * suffix optimises, ci and cb dump intermediate code or bytecode, cs saves bytecode, and lx and lb
 * load it.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace IXPL.Tests
{
    /// <summary>
    /// Runs the built IXPL.exe under Mono, as a user does, on the sample programs in Programs/.
    /// </summary>
    public class IxplProgramTests : IDisposable
    {
        /// <summary>
        /// The test assembly's folder; IXPL.exe and the Programs folder are expected beside it.
        /// </summary>
        private static readonly string exeDir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The "N" format gives the Guid as bare hex digits, so parallel instances never share a
        /// folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ixpl-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// What language.btpl prints when run with the argument "hi". Plain, optimised and
        /// saved-then-loaded runs must all match it exactly.
        /// </summary>
        private const string LanguageOutput = "args 1 hi\nfact 3628800 fib 610\nloops 25 5 8\narray 4 9 1\ntuple 4\n" +
            "vec3 1 1.570796 5\nstring ab\tcd 42\nstatic 100 5 2\nusing 1\npost 5 7 8\n";

        /// <summary>
        /// Tests write, move and overwrite files here, so they work on copies and never touch the
        /// build output.
        /// </summary>
        public IxplProgramTests()
        {
            Directory.CreateDirectory(dir);
            foreach (var f in Directory.GetFiles(Path.Combine(exeDir, "Programs")))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
        }

        /// <summary>
        /// Recursive, so folders a test adds (bin and lib in the include test) go too.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private int run(out string output, params string[] args)
        {
            return runExe(Path.Combine(exeDir, "IXPL.exe"), out output, args);
        }

        /// <summary>
        /// Only the exe path is quoted; the arguments are joined with single spaces, so none of
        /// them may contain a space. Only standard output is captured.
        /// </summary>
        private int runExe(string exe, out string output, params string[] args)
        {
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args))
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var p = Process.Start(info))
            {
                // Reading to the end before WaitForExit keeps a child that fills the pipe from
                // blocking while the test waits on it.
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>
        /// What the script printed: the lines between "Executing..." and "Done.".
        /// </summary>
        private static string scriptOutput(string output)
        {
            // Adding the marker's length starts the slice just past its newline. LastIndexOf means
            // a script line that itself prints "Done." cannot cut the slice short. Only call this
            // for runs that reach execution.
            int start = output.IndexOf("Executing...\n", StringComparison.Ordinal) + "Executing...\n".Length;
            return output.Substring(start, output.LastIndexOf("Done.", StringComparison.Ordinal) - start);
        }

        private void write(string name, string text)
        {
            File.WriteAllText(Path.Combine(dir, name), text);
        }

        [Fact]
        public void NoArgumentsPrintsUsageAndExits1()
        {
            Assert.Equal(1, run(out var output));
            Assert.Contains("IXPL.exe cx  input.btpl [args]", output);
        }

        [Fact]
        public void UnknownModeOrWrongArgumentCountExits2()
        {
            // "ci" also needs an output file name, and "cx" needs an input, so both fail on
            // argument count rather than mode.
            Assert.Equal(2, run(out var output, "zz", "language.btpl"));
            Assert.Contains("Specified mode of operation not recognized.", output);
            Assert.Equal(2, run(out output, "ci", "language.btpl"));
            Assert.Contains("Not enough, or too many arguments.", output);
            Assert.Equal(2, run(out output, "cx"));
            Assert.Contains("Not enough, or too many arguments.", output);
        }

        [Fact]
        public void CompileErrorsNameTheLineAndExit2()
        {
            // Expected messages are matched as text, with lines counted from 1 at the file's first
            // line.
            write("syntax.btpl", "void main()\n{\n    int x = 1 +;\n}\n");
            Assert.Equal(2, run(out var output, "cx", "syntax.btpl"));
            Assert.Contains("Error parsing syntax.btpl.", output);
            Assert.Contains("Line 3, char 9: Expected LPar token.", output);

            write("symbol.btpl", "void main()\n{\n    int x = y;\n}\n");
            Assert.Equal(2, run(out output, "cx", "symbol.btpl"));
            Assert.Contains("symbol.btpl - Line 3, char 13: Symbol \"y\" not found.", output);

            write("comment.btpl", "void main()\n{\n  /* never closed\n");
            Assert.Equal(2, run(out output, "cx", "comment.btpl"));
            Assert.Contains("Line 3, char 3: Unterminated comment.", output);

            // The int literal 1 is passed to a float parameter; the compiler is expected to reject
            // this rather than convert.
            write("overload.btpl", "float half(float f) return f / 2.0f;\nvoid main() { half(1); }\n");
            Assert.Equal(2, run(out output, "cx", "overload.btpl"));
            Assert.Contains("overload.btpl - Line 2, char 15: No suitable overload of function \"half\"", output);

            // A missing input file ends with exit code 2, like a compile error.
            Assert.Equal(2, run(out output, "cx", "missing.btpl"));
            Assert.Contains("message: missing.btpl: Can't find file \"missing.btpl\"", output);
        }

        [Fact]
        public void CompilesAndRunsMainWithArguments()
        {
            Assert.Equal(0, run(out var output, "cx", "language.btpl", "hi"));
            Assert.Equal(LanguageOutput, scriptOutput(output));
        }

        [Fact]
        public void OptimisedRunPrintsTheSame()
        {
            Assert.Equal(0, run(out var output, "cxo", "language.btpl", "hi"));
            Assert.Contains("Compiling and optimizing...", output);
            Assert.Equal(LanguageOutput, scriptOutput(output));
        }

        [Fact]
        public void OptimiserKeepsArgumentSideEffectsAndShortCircuits()
        {
            // bump and fbump each add 1 to n. Their results are passed as method arguments, so n
            // must reach 2 even when optimised. Then the || and && chains must stop at their first
            // operand: bump never runs, n stays 0, and r is 1, s is 0.
            write("effects.btpl", "#include \"io.btpl\"\nint n = 0;\nint bump() { n++; return 1; }\nfloat fbump() { n++; return 0.0f; }\n" +
                "void main()\n{\n    int[] a = int[]{3, 1, 2};\n    int k = a.indexOf(bump());\n" +
                "    float f = vec3(1.0f, 0.0f, 0.0f).angle(vec3(0.0f, 1.0f, 0.0f), fbump());\n" +
                "    io::println(toString(n));\n    n = 0;\n    int r = 1 || bump() || 1;\n    int s = 0 && bump() && 0;\n" +
                "    io::println(toString(n) + \" \" + toString(r) + \" \" + toString(s));\n}\n");
            // Both modes must give identical output.
            foreach (string mode in new[] { "cx", "cxo" })
            {
                Assert.Equal(0, run(out var output, mode, "effects.btpl"));
                Assert.Equal("2\n0 1 0\n", scriptOutput(output));
            }
        }

        [Fact]
        public void RunsVoidMainAndAScriptError()
        {
            // Output printed before error() is kept, and the script error becomes exit code 2.
            write("void.btpl", "#include \"io.btpl\"\nvoid main() { io::println(\"plain\"); error(\"stopped\"); }\n");
            Assert.Equal(2, run(out var output, "cx", "void.btpl"));
            Assert.Contains("Executing...\nplain\n", output);
            Assert.Contains("message: stopped", output);
        }

        [Fact]
        public void WritesAFileAndReadsItBack()
        {
            // data.bin is written in the working directory, so its size is checked both from the
            // script's own report and on disk.
            Assert.Equal(0, run(out var output, "cx", "files.btpl"));
            Assert.Equal("length 72\n72 65 123456 9876543210 1.5 2.25\nxyz 8 2 0.5 0.75\n", scriptOutput(output));
            Assert.Equal(72, new FileInfo(Path.Combine(dir, "data.bin")).Length);
        }

        [Fact]
        public void DumpsIntermediateCode()
        {
            // Only the plain dump's content is checked; the optimised one is checked by its header
            // alone.
            Assert.Equal(0, run(out _, "ci", "language.btpl", "ic.txt"));
            Assert.Equal(0, run(out _, "cio", "language.btpl", "ico.txt"));
            string plain = File.ReadAllText(Path.Combine(dir, "ic.txt"));
            Assert.StartsWith("IXPL intermediate code", plain);
            Assert.Contains("Function definition for function func int fact(int)", plain);
            Assert.StartsWith("IXPL intermediate code", File.ReadAllText(Path.Combine(dir, "ico.txt")));
        }

        [Fact]
        public void DumpsBytecode()
        {
            Assert.Equal(0, run(out _, "cb", "language.btpl", "b.txt"));
            Assert.Equal(0, run(out _, "cbo", "language.btpl", "bo.txt"));
            string plain = File.ReadAllText(Path.Combine(dir, "b.txt"));
            Assert.StartsWith("File format: IXPLDATA20141021", plain);
            Assert.Contains("\tvoid main(int[][]): ", plain);
            // Optimisation is expected to leave less bytecode to dump.
            Assert.True(File.ReadAllText(Path.Combine(dir, "bo.txt")).Length < plain.Length);
        }

        [Fact]
        public void SavedBytecodeLoadsRunsAndDumpsTheSame()
        {
            // Saved bytecode must run exactly as the compiled source does, with or without
            // optimisation.
            Assert.Equal(0, run(out _, "cs", "language.btpl", "p.dat"));
            Assert.Equal(0, run(out var output, "lx", "p.dat", "hi"));
            Assert.Equal(LanguageOutput, scriptOutput(output));
            Assert.Equal(0, run(out _, "cso", "language.btpl", "po.dat"));
            Assert.Equal(0, run(out output, "lx", "po.dat", "hi"));
            Assert.Equal(LanguageOutput, scriptOutput(output));

            // The dump of loaded bytecode must equal the dump made straight after compiling, so
            // saving and loading loses nothing.
            Assert.Equal(0, run(out _, "cb", "language.btpl", "b.txt"));
            Assert.Equal(0, run(out _, "lb", "p.dat", "lb.txt"));
            Assert.Equal(File.ReadAllText(Path.Combine(dir, "b.txt")), File.ReadAllText(Path.Combine(dir, "lb.txt")));
        }

        [Fact]
        public void IncludeIsFoundThroughIncludePathsTxt()
        {
            // The exe is copied to bin and io.btpl moved to lib, so only includePaths.txt can lead
            // to it. From the working directory, "../lib" points outside the test folder, so the
            // path can only work relative to the exe's own folder. The leading blank line must be
            // skipped.
            string program = Path.Combine(dir, "bin");
            string lib = Path.Combine(dir, "lib");
            Directory.CreateDirectory(program);
            Directory.CreateDirectory(lib);
            File.Copy(Path.Combine(exeDir, "IXPL.exe"), Path.Combine(program, "IXPL.exe"));
            File.WriteAllText(Path.Combine(program, "includePaths.txt"), "\n../lib\n");
            File.Move(Path.Combine(dir, "io.btpl"), Path.Combine(lib, "io.btpl"));
            write("inc.btpl", "#include \"io.btpl\"\nvoid main() io::println(\"included\");\n");

            Assert.Equal(0, runExe(Path.Combine(program, "IXPL.exe"), out var output, "cx", "inc.btpl"));
            Assert.Equal("included\n", scriptOutput(output));
            // With no listed paths, the same include fails with exit code 2.
            File.WriteAllText(Path.Combine(program, "includePaths.txt"), "");
            Assert.Equal(2, runExe(Path.Combine(program, "IXPL.exe"), out output, "cx", "inc.btpl"));
            Assert.Contains("Can't find include file \"io.btpl\"", output);
        }
    }
}
