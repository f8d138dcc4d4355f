/*
 * Command-line front end that compiles a source file into an intermediate tree and encodes it to
 * bytecode, then executes, dumps or saves it; it can also load saved bytecode to execute or dump.
 * The first argument picks the mode and the second names the input. The third is either the output
 * file or the first of the arguments handed to the script. Compile modes first read include paths
 * from a text file next to the executable and give them to the compiler. Execution runs the
 * program's initialization code and then its main function on one Runtime, with one handler that
 * is finished at the end.
 */
using System;
using Eldetro.IXPL;
using Eldetro.IXPL.Compiling;
using Eldetro.IXPL.Runtime;
using Eldetro.IXPL.Encoding;
using System.Collections.Generic;

namespace Eldetro
{
    public class Main_
    {
        private const string Version = "1.1.14 @ 2015-07-03";

        static void Main(string[] args)
		{
			try
			{
				Console.WriteLine("IXPL v. " + Version);
				// With no arguments only the usage text is shown, and the process ends with exit
				// code 1 before any file is touched.
				if (args.Length == 0)
				{
					Console.WriteLine("Usage:");
					Console.WriteLine("IXPL.exe cx  input.btpl [args]");
					Console.WriteLine("IXPL.exe ci  input.btpl output.txt");
					Console.WriteLine("IXPL.exe cb  input.btpl output.txt");
					Console.WriteLine("IXPL.exe cs  input.btpl output.dat");

					Console.WriteLine("IXPL.exe cxo input.btpl [args]");
					Console.WriteLine("IXPL.exe cio input.btpl output.txt");
					Console.WriteLine("IXPL.exe cbo input.btpl output.txt");
					Console.WriteLine("IXPL.exe cso input.btpl output.dat");

					Console.WriteLine("IXPL.exe lx  input.dat  [args]");
					Console.WriteLine("IXPL.exe lb  input.dat  output.txt");
					
					Console.WriteLine("c = compile, x = execute, o = enable optimization");
					Console.WriteLine("s = save bytecode, l = load bytecode");
					Console.WriteLine("i = dump intermediate code, b = dump bytecode");
					Console.WriteLine("Bytecode format version: " + 20141021u);
					Environment.Exit(1);
				}

				{
					// Script arguments for the cx, cxo and lx modes start at index 2, so "cx
					// a.btpl foo bar" hands "foo" and "bar" to main. For those modes outputPath
					// also picks up "foo", but it is not used.
					int firstArg = 2;
					string mode = null;
					string inputPath = null;
					string outputPath = null;
					if (args.Length != 0)
					{
						mode = args[0];
						if (args.Length != 1)
						{
							inputPath = args[1];
							if (args.Length != 2)
								outputPath = args[2];
						}
					}

					// The file-output modes need exactly three arguments. The execute modes accept
					// two or more, and any extra ones go to the script.
					if (mode == null || inputPath == null || (((mode.Equals("ci")||mode.Equals("cio")||mode.Equals("cb")||mode.Equals("cbo")||mode.Equals("cs")||mode.Equals("cso")||mode.Equals("lb")) && (args.Length != 3))))
						throw new ApplicationException("Not enough, or too many arguments. Start without arguments to display parameters.");

					if (mode.Equals("cx") || mode.Equals("cxo") || mode.Equals("ci") || mode.Equals("cio") || mode.Equals("cb") || mode.Equals("cbo") || mode.Equals("cs") || mode.Equals("cso"))
					{
						string[] includePaths = loadIncludePaths();
						Compiler compiler = new Compiler(includePaths);
						ICCode cTree;
						// The optimization flag passed to Compile is true only for the modes
						// ending in "o".
						if (mode.Equals("cx") || mode.Equals("ci") || mode.Equals("cb") || mode.Equals("cs"))
						{
							Console.WriteLine("Compiling...");
							cTree = compiler.Compile(inputPath, null, false);
						}
						else
						{
							Console.WriteLine("Compiling and optimizing...");
							cTree = compiler.Compile(inputPath, null, true);
						}
						// Encoding runs for every compile mode, including ci and cio, which only
						// dump the intermediate tree. An encoding error therefore also stops those
						// modes.
						Program program = Encoder.Encode(compiler, cTree);

						if (mode.Equals("cx") || mode.Equals("cxo"))
						{
							Console.WriteLine("Executing...");
							execute(program, args, firstArg);
						}
						else if (mode.Equals("ci") || mode.Equals("cio"))
						{
							Console.WriteLine("Dumping intermediate code...");
							cTree.DumpToFile(outputPath, compiler);
						}
						else if (mode.Equals("cb") || mode.Equals("cbo"))
						{
							Console.WriteLine("Dumping bytecode...");
							program.DumpToFile(outputPath);
						}
						else
						{
							Console.WriteLine("Saving...");
							program.SaveToFile(outputPath);
						}
					}
					else if (mode.Equals("lx"))
					{
						Console.WriteLine("Loading...");
						Program program = Program.LoadFromFile(inputPath);
						Console.WriteLine("Executing...");
						execute(program, args, firstArg);
					}
					else if (mode.Equals("lb"))
					{
						Console.WriteLine("Loading...");
						Program program = Program.LoadFromFile(inputPath);
						Console.WriteLine("Dumping bytecode...");
						program.DumpToFile(outputPath);
					}
					else
					{
						throw new ApplicationException("Specified mode of operation not recognized. Start without arguments to display parameters.");
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure prints the message of every exception in the inner chain in red and
				// restores the previous colour. The process then ends with exit code 2, so "Done."
				// is printed only on success.
				var cBak = Console.ForegroundColor;
				Console.ForegroundColor = ConsoleColor.Red;
				Console.WriteLine("An exception of type " + ex.GetType() + " occurred, message: " + ex.Message);
				while (ex.InnerException != null)
				{
					ex = ex.InnerException;
					Console.WriteLine("Caused by inner exception - type: " + ex.GetType() + ", message: " + ex.Message);
				}
				Console.ForegroundColor = cBak;
				Environment.Exit(2);
			}

			Console.WriteLine("Done.");
			return;
        }

        /// <summary>
        /// Reads includePaths.txt from the application base directory, one path per line, and skips
        /// empty lines. If the file is missing, the exception reaches Main's handler and no compile
        /// mode can run.
        /// </summary>
        private static string[] loadIncludePaths()
        {
            Console.WriteLine("Loading includePaths.txt...");

            System.IO.StreamReader reader = null;
            System.Collections.Generic.List<string> paths = new System.Collections.Generic.List<string>();

            try
            {
                string programPath = AppDomain.CurrentDomain.BaseDirectory;

                reader = new System.IO.StreamReader(new System.IO.BufferedStream(System.IO.File.OpenRead(programPath + "includePaths.txt")));
                while (!reader.EndOfStream)
                {
                    string path = reader.ReadLine();
                    if (path.Length != 0)
                    {
                        // A line with ':' as its second character, such as "C:\lib", or a line
                        // starting with '/' is treated as absolute and kept as it is.
                        if (path.Length >= 2 && path[1] == ':')
                        {
                            paths.Add(path);
                        }
                        else if (path.Length != 0 && path[0] == '/')
                        {
                            paths.Add(path);
                        }
                        else
                        {
                            // Any other line is relative to the base directory: "lib" becomes the
                            // base directory followed by "lib", with no separator added.
                            paths.Add(programPath + path);
                        }
                    }
                }
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }

            return paths.ToArray();
        }

		private static void execute(Program p, string[] args, int firstArg)
		{
			// Initialization code runs to completion first. Execute is called repeatedly until it
			// returns false.
			var ih = new MyIH();
			Runtime r = new Runtime(p);
			r.SelectFunction(p.InitializationAddress, 0, ih);
			while (r.Execute(0x400))
			{
			}
			int address;
			bool hasVoidMain = p.GlobalFunctionAddresses.TryGetValue("void main()", out address);
			int address2;
			bool hasMain = p.GlobalFunctionAddresses.TryGetValue("void main(int[][])", out address2);
			// Having both signatures is an error. Having neither is not: only the initialization
			// code then runs.
			if (hasVoidMain)
			{
				if (hasMain)
					throw new ApplicationException("Found two valid main functions, but only one is allowed at a time.");
			}
			try
			{
				if (hasVoidMain)
				{
					// A null element is pushed before the call in both branches, ahead of any
					// argument. SelectFunction receives the argument count, which is 0 here and 1
					// below.
					r.Stack.Add(null);
					r.SelectFunction(address, 0, ih);
					while (r.Execute(0x400))
					{
					}
				}
				else if (hasMain)
				{
					r.Stack.Add(null);
					// Each script argument is converted by StringToIntArray into its own inner
					// array. All of them are collected in one outer array, matching the int[][]
					// parameter.
					SE_Array array = new SE_Array(new List<StackElement>(), false);
					for (int ii = firstArg; ii != args.Length; ++ii)
					{
						SE_Array se = new SE_Array(new List<StackElement>(), false);
						Runtime.StringToIntArray(args[ii], se);
						array.Value.Add(se);
					}
					r.Stack.Add(array);
					r.SelectFunction(address2, 1, ih);
					while (r.Execute(0x400))
					{
					}
				}
			}
			finally
			{
				// The stack is cleaned up and the handler finished even when main throws. The
				// exception then still reaches Main's handler.
				r.CleanUpStack();
				ih.Finish();
			}
		}
        
        /// <summary>
        /// Compiles source text given directly, runs its initialization and its "void main()" if
        /// present, and writes the file name and then "End." to the log. A failure is logged as
        /// "EXC" with its message instead of being thrown. The runtime gets no handler here.
        /// </summary>
        private static void process(Compiler c, System.IO.StreamWriter log, string fileName, string code)
        {
            log.WriteLine(fileName);
            try
            {
                ICCode cTree = c.Compile(fileName, code, false);
                Program program = Encoder.Encode(c, cTree);

                Runtime r = new Runtime(program);
                r.SelectFunction(program.InitializationAddress, 0, null);
                while (r.Execute(0x400))
                {
                }
                int address;
                if (program.GlobalFunctionAddresses.TryGetValue("void main()", out address))
                {
                    r.Stack.Add(null);
                    r.SelectFunction(address, 0, null);
                    while (r.Execute(0x400))
                    {
                    }
                }
                r.CleanUpStack();
            }
            catch (Exception ex)
            {
                log.WriteLine("EXC " + ex.Message);
                return;
            }
            log.WriteLine("End.");
        }
    }
}
