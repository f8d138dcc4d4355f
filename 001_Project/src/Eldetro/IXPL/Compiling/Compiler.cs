/*
 * Holds the integer codes for built-in names, the state the compiler keeps while it works through
 * files and scopes, and the constructor that sets up include directories and a parser. The
 * constructor turns each relative include directory into an absolute one before storing the array,
 * so later lookups always see the absolute forms.
 */
using System;
using System.Collections.Generic;
using Eldetro.IXPL.Compiling.Parser;

namespace Eldetro.IXPL.Compiling {
	public partial class Compiler {
		/// <summary>
		/// The name codes run from 0 to 61 with no gaps, in ordinal alphabetical order of their
		/// suffixes, so uppercase letters sort before lowercase ones (rotDelta comes before
		/// rotate).
		/// </summary>
		private const int name_abs = 0;
		private const int name_acos = 1;
		private const int name_angle = 2;
		private const int name_asin = 3;
		private const int name_atan = 4;
		private const int name_capacity = 5;
		private const int name_clamp = 6;
		private const int name_clear = 7;
		private const int name_constE = 8;
		private const int name_constPi = 9;
		private const int name_convSuccess = 10;
		private const int name_cos = 11;
		private const int name_crossP = 12;
		private const int name_dirVector = 13;
		private const int name_div = 14;
		private const int name_equals = 15;
		private const int name_erase = 16;
		private const int name_error = 17;
		private const int name_floor = 18;
		private const int name_frand = 19;
		private const int name_heading = 20;
		private const int name_indexOf = 21;
		private const int name_insert = 22;
		private const int name_lastIndexOf = 23;
		private const int name_length = 24;
		private const int name_log = 25;
		private const int name_max = 26;
		private const int name_min = 27;
		private const int name_negate = 28;
		private const int name_pitch = 29;
		private const int name_pmod = 30;
		private const int name_pow = 31;
		private const int name_range = 32;
		private const int name_root = 33;
		private const int name_rotDelta = 34;
		private const int name_rotate = 35;
		private const int name_rotateB = 36;
		private const int name_rotateDegBOrtho = 37;
		private const int name_rotateDegHOrtho = 38;
		private const int name_rotateDegOrtho = 39;
		private const int name_rotateDegPOrtho = 40;
		private const int name_rotateH = 41;
		private const int name_rotateP = 42;
		private const int name_sign = 43;
		private const int name_sin = 44;
		private const int name_sort = 45;
		private const int name_sortStable = 46;
		private const int name_sortStrings = 47;
		private const int name_sortStringsStable = 48;
		private const int name_sqr = 49;
		private const int name_sqrt = 50;
		private const int name_squaredLength = 51;
		private const int name_srand = 52;
		private const int name_tan = 53;
		private const int name_toDouble = 54;
		private const int name_toFloat = 55;
		private const int name_toInt = 56;
		private const int name_toLong = 57;
		private const int name_toString = 58;
		private const int name_x = 59;
		private const int name_y = 60;
		private const int name_z = 61;

		private readonly string[] includeDirectories;

		private readonly Parser.Parser parser;
		private Dictionary<string, object> processedFiles;
		private string currentFileName;
		private string currentFilePath;
		private string toplevelFilePath;
		public Namespace GlobalNamespace;

		private Scope currentScope;
		private ICCode icc;
		private List<IStatement> code;
		private StaticBlock currentStaticBlock;
		private FunctionDefinition currentFunction;

		private List<FunctionDef> allFunctionDefs;
		private int loopLevel;

		private Dictionary<string, int> names;
		public List<string> NamesForDisplay;

		public Compiler(string[] includeDirectories) {
			for (int i = 0; i != includeDirectories.Length; i++) {
				// An entry counts as absolute if it contains a colon anywhere or starts with a
				// forward slash; any other entry is treated as relative to the process's current
				// directory.
				if (!includeDirectories[i].Contains(":") && !includeDirectories[i].StartsWith("/")) {
					// For example, with current directory C:\work, the entry lib becomes
					// C:\work\lib, while C:\inc and /usr/inc are left unchanged.
					includeDirectories[i] = Environment.CurrentDirectory + '\\' + includeDirectories[i];
				}
			}
			// The caller's array is rewritten in place and the same array object is kept, so the
			// caller also sees the absolute paths.
			this.includeDirectories = includeDirectories;
			parser = new Parser.Parser();
		}
	}
}
