using System;
using System.IO;

namespace Eldetro.Common
{
	/// <summary>
	/// Helpers shared by the compiler, the runtime and the map parsers.
	/// </summary>
	public static class Common
	{
		private static Random random = new Random();

		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static long Clamp(long v, long min, long max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static double Clamp(double v, double min, double max) { return v < min ? min : v > max ? max : v; }

		/// <summary>
		/// Division rounded down, unlike "/", which rounds towards zero: Div(-7, 2) is -4.
		/// </summary>
		public static int Div(int a, int b) { return (int)Div((long)a, b); }
		public static long Div(long a, long b)
		{
			long q = a / b;
			return (a % b != 0 && (a < 0) != (b < 0)) ? q - 1 : q;
		}
		public static float Div(float a, float b) { return (float)Math.Floor(a / b); }
		public static double Div(double a, double b) { return Math.Floor(a / b); }

		/// <summary>
		/// The remainder that goes with Div, with the sign of b: PMod(-7, 2) is 1.
		/// </summary>
		public static int PMod(int a, int b) { return (int)PMod((long)a, b); }
		public static long PMod(long a, long b) { return a - Div(a, b) * b; }
		public static float PMod(float a, float b) { return a - Div(a, b) * b; }
		public static double PMod(double a, double b) { return a - Div(a, b) * b; }

		/// <summary>
		/// The shortest turn in radians from angle a to angle b, from -pi up to pi.
		/// </summary>
		public static double RotationDelta(double a, double b) { return PMod(b - a + Math.PI, 2 * Math.PI) - Math.PI; }
		public static float RotationDelta(float a, float b) { return (float)RotationDelta((double)a, b); }

		/// <summary>
		/// A random float from 0 up to 1; SRand makes the sequence repeatable.
		/// </summary>
		public static float FRand() { return (float)random.NextDouble(); }
		public static void SRand(int seed) { random = new Random(seed); }

		/// <summary>
		/// True when the file exists and its name on disk has the same case as in path, so that a
		/// case-insensitive file system finds the same files as a case-sensitive one.
		/// </summary>
		public static bool FileAtCasedAbsolutePathExists(string path)
		{
			return File.Exists(path) && Array.IndexOf(Directory.GetFiles(Path.GetDirectoryName(path), Path.GetFileName(path)), path) >= 0;
		}

		/// <summary>
		/// Reads a whole text file; a byte order mark picks the encoding, UTF-8 otherwise.
		/// </summary>
		public static string ReadAllText(string path) { return File.ReadAllText(path); }

		/// <summary>
		/// A UTF-8 writer without a byte order mark that closes the stream with it.
		/// </summary>
		public static StreamWriter MakeStreamWriter(Stream stream) { return new StreamWriter(stream, new System.Text.UTF8Encoding(false)); }
	}
}
