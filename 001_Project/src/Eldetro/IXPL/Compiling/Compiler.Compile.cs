/*
 * Turns one top-level source file into an ICCode program. Each call first resets all
 * per-compilation fields of the shared Compiler instance, interns the built-in identifiers and
 * registers the overloaded system functions under them, and only then runs the recursive compile
 * step, so user code can resolve calls to those built-ins. Afterwards it reports functions that
 * were used but never defined, post-processes the result and, if asked, optimizes it. The finally
 * block clears the working state, so one Compiler object can be reused for the next Compile call.
 */
using System;
using System.Collections.Generic;
using Eldetro.IXPL;


namespace Eldetro.IXPL.Compiling
{
    public partial class Compiler
    {
        /// <summary>
        /// Runs one whole compilation on this instance's fields, so calls must not overlap on the
        /// same Compiler. optionalActualSourceOverride is passed to the inner compile step together
        /// with filePath. The returned ICCode is the object built in this call; post-processing
        /// always runs on it, and optimization runs only when optimize is true.
        /// </summary>
        public ICCode Compile(string filePath, string optionalActualSourceOverride, bool optimize)
        {
            // The file's name heads the errors found before it is read, such as its being missing.
            currentFileName = filePath;
            // A fresh table per call, handed over empty to the inner compile step, so nothing
            // recorded by an earlier compilation carries into this one.
            processedFiles = new Dictionary<string, object>();

            // Unlike currentFileName, the path fields start out null and are left for the inner
            // compile step to fill in.
            currentFilePath = null;
            toplevelFilePath = null;
            // A new global namespace becomes the starting scope, so lookups begin at the top level
            // with no names left over from a previous run.
            GlobalNamespace = new Namespace(0, null, null);
            currentScope = GlobalNamespace;
            // The output object is created here and filled by the inner compile step; it is the
            // value this method returns.
            icc = new ICCode();
            code = null;
            currentStaticBlock = null;
            currentFunction = null;
            // Collects every FunctionDef met during this compilation, system ones included, for
            // the undefined-function check after compiling.
            allFunctionDefs = new List<FunctionDef>();
            // Zero means not inside any loop when compilation starts.
            loopLevel = 0;
            
            // Both name tables are emptied before any name is interned, so the interned entries
            // always start from an empty table. NamesForDisplay is the list the undefined-function
            // error message indexes with a FunctionDef's Name.
            names = new Dictionary<string, int>();
            NamesForDisplay = new List<string>();

            // Built-in identifiers are interned here, before any source is read. The list also
            // holds names that get no system function group in this method, such as capacity,
            // length or insert, so an identifier can be known here without having a built-in
            // overload below.
            StringToName("abs");
            StringToName("acos");
            StringToName("angle");
            StringToName("asin");
            StringToName("atan");
            StringToName("capacity");
            StringToName("clamp");
            StringToName("clear");
            StringToName("constE");
            StringToName("constPi");
            StringToName("convSuccess");
            StringToName("cos");
            StringToName("crossP");
            StringToName("dirVector");
            StringToName("div");
            StringToName("equals");
            StringToName("erase");
            StringToName("error");
            StringToName("floor");
            StringToName("frand");
            StringToName("heading");
            StringToName("indexOf");
            StringToName("insert");
            StringToName("lastIndexOf");
            StringToName("length");
            StringToName("log");
            StringToName("max");
            StringToName("min");
            StringToName("negate");
            StringToName("pitch");
            StringToName("pmod");
            StringToName("pow");
            StringToName("range");
            StringToName("root");
            StringToName("rotDelta");
            StringToName("rotate");
            StringToName("rotateB");
            StringToName("rotateDegBOrtho");
            StringToName("rotateDegHOrtho");
            StringToName("rotateDegOrtho");
            StringToName("rotateDegPOrtho");
            StringToName("rotateH");
            StringToName("rotateP");
            StringToName("sign");
            StringToName("sin");
            StringToName("sort");
            StringToName("sortStable");
            StringToName("sortStrings");
            StringToName("sortStringsStable");
            StringToName("sqr");
            StringToName("sqrt");
            StringToName("squaredLength");
            StringToName("srand");
            StringToName("tan");
            StringToName("toDouble");
            StringToName("toFloat");
            StringToName("toInt");
            StringToName("toLong");
            StringToName("toString");
            // x, y and z are interned along with the others even though none of them is registered
            // as a callable system function in this method.
            StringToName("x");
            StringToName("y");
            StringToName("z");

            // Each group takes all overloads of one name together. Every FunctionDef here lists
            // the name, return type, parameter types and a SystemFunction value. abs has one
            // overload for each of Double, Float, Int and Long, and each returns the type of its
            // argument.
            addSystemFunctionGroup(
                new FunctionDef(name_abs, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false) }, true, SystemFunction.AbsD),
                new FunctionDef(name_abs, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false) }, true, SystemFunction.AbsF),
                new FunctionDef(name_abs, new BaseType(EType.Int, false), new TypeDefContent[] { new BaseType(EType.Int, false) }, true, SystemFunction.AbsI),
                new FunctionDef(name_abs, new BaseType(EType.Long, false), new TypeDefContent[] { new BaseType(EType.Long, false) }, true, SystemFunction.AbsL));

            addSystemFunctionGroup(
                new FunctionDef(name_acos, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false) }, true, SystemFunction.ACosD),
                new FunctionDef(name_acos, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false) }, true, SystemFunction.ACosF));

            addSystemFunctionGroup(
                new FunctionDef(name_asin, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false) }, true, SystemFunction.ASinD),
                new FunctionDef(name_asin, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false) }, true, SystemFunction.ASinF));

            // One group can mix parameter counts. atan has one-argument overloads for Double and
            // Float, plus two-argument overloads under the same name that map to ATan2D and
            // ATan2F.
            addSystemFunctionGroup(
                new FunctionDef(name_atan, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false) }, true, SystemFunction.ATanD),
                new FunctionDef(name_atan, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false) }, true, SystemFunction.ATanF),
                new FunctionDef(name_atan, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false), new BaseType(EType.Double, false) }, true, SystemFunction.ATan2D),
                new FunctionDef(name_atan, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false), new BaseType(EType.Float, false) }, true, SystemFunction.ATan2F));

            // clamp takes three parameters of one numeric type and returns that type. Mixed-type
            // calls have no overload of their own here.
            addSystemFunctionGroup(
                new FunctionDef(name_clamp, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false), new BaseType(EType.Double, false), new BaseType(EType.Double, false) }, true, SystemFunction.ClampD),
                new FunctionDef(name_clamp, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false), new BaseType(EType.Float, false), new BaseType(EType.Float, false) }, true, SystemFunction.ClampF),
                new FunctionDef(name_clamp, new BaseType(EType.Int, false), new TypeDefContent[] { new BaseType(EType.Int, false), new BaseType(EType.Int, false), new BaseType(EType.Int, false) }, true, SystemFunction.ClampI),
                new FunctionDef(name_clamp, new BaseType(EType.Long, false), new TypeDefContent[] { new BaseType(EType.Long, false), new BaseType(EType.Long, false), new BaseType(EType.Long, false) }, true, SystemFunction.ClampL)
                );

            // constE, constPi and convSuccess take no parameters, so a call to them needs an empty
            // argument list. The two constants are typed Float, not Double.
            addSystemFunctionGroup(new FunctionDef(name_constE, new BaseType(EType.Float, false), new TypeDefContent[0], true, SystemFunction.ConstE));
            addSystemFunctionGroup(new FunctionDef(name_constPi, new BaseType(EType.Float, false), new TypeDefContent[0], true, SystemFunction.ConstPi));
            addSystemFunctionGroup(new FunctionDef(name_convSuccess, new BaseType(EType.Int, false), new TypeDefContent[0], true, SystemFunction.ConvSuccess));

            addSystemFunctionGroup(
                new FunctionDef(name_cos, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false) }, true, SystemFunction.CosD),
                new FunctionDef(name_cos, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false) }, true, SystemFunction.CosF));

            // dirVector is the only built-in here that returns a Vec3. It takes two Float values.
            addSystemFunctionGroup(
                new FunctionDef(name_dirVector, new BaseType(EType.Vec3, false), new TypeDefContent[] { new BaseType(EType.Float, false), new BaseType(EType.Float, false) }, true, SystemFunction.DirVector));

            addSystemFunctionGroup(
                new FunctionDef(name_div, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false), new BaseType(EType.Double, false) }, true, SystemFunction.DivD),
                new FunctionDef(name_div, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false), new BaseType(EType.Float, false) }, true, SystemFunction.DivF),
                new FunctionDef(name_div, new BaseType(EType.Int, false), new TypeDefContent[] { new BaseType(EType.Int, false), new BaseType(EType.Int, false) }, true, SystemFunction.DivI),
                new FunctionDef(name_div, new BaseType(EType.Long, false), new TypeDefContent[] { new BaseType(EType.Long, false), new BaseType(EType.Long, false) }, true, SystemFunction.DivL)
                );

            addSystemFunctionGroup(
                new FunctionDef(name_error, new VoidType(), new TypeDefContent[] { new ArrayType(new BaseType(EType.Int, false), false) }, true, SystemFunction.Error));

            addSystemFunctionGroup(
                new FunctionDef(name_floor, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false) }, true, SystemFunction.FloorD),
                new FunctionDef(name_floor, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false) }, true, SystemFunction.FloorF));

            // frand has a single overload with no parameters that returns Float. srand, further
            // down, takes an Int and returns nothing.
            addSystemFunctionGroup(
                new FunctionDef(name_frand, new BaseType(EType.Float, false), new TypeDefContent[] { }, true, SystemFunction.FRand)
                );

            // log takes two arguments of the same type, with Double and Float overloads only;
            // there is no one-argument form among these overloads.
            addSystemFunctionGroup(
                new FunctionDef(name_log, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false), new BaseType(EType.Double, false) }, true, SystemFunction.LogD),
                new FunctionDef(name_log, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false), new BaseType(EType.Float, false) }, true, SystemFunction.LogF)
                );

            addSystemFunctionGroup(
                new FunctionDef(name_max, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false), new BaseType(EType.Double, false) }, true, SystemFunction.MaxD),
                new FunctionDef(name_max, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false), new BaseType(EType.Float, false) }, true, SystemFunction.MaxF),
                new FunctionDef(name_max, new BaseType(EType.Int, false), new TypeDefContent[] { new BaseType(EType.Int, false), new BaseType(EType.Int, false) }, true, SystemFunction.MaxI),
                new FunctionDef(name_max, new BaseType(EType.Long, false), new TypeDefContent[] { new BaseType(EType.Long, false), new BaseType(EType.Long, false) }, true, SystemFunction.MaxL));

            addSystemFunctionGroup(
                new FunctionDef(name_min, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false), new BaseType(EType.Double, false) }, true, SystemFunction.MinD),
                new FunctionDef(name_min, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false), new BaseType(EType.Float, false) }, true, SystemFunction.MinF),
                new FunctionDef(name_min, new BaseType(EType.Int, false), new TypeDefContent[] { new BaseType(EType.Int, false), new BaseType(EType.Int, false) }, true, SystemFunction.MinI),
                new FunctionDef(name_min, new BaseType(EType.Long, false), new TypeDefContent[] { new BaseType(EType.Long, false), new BaseType(EType.Long, false) }, true, SystemFunction.MinL));

            addSystemFunctionGroup(
                new FunctionDef(name_pmod, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false), new BaseType(EType.Double, false) }, true, SystemFunction.PModD),
                new FunctionDef(name_pmod, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false), new BaseType(EType.Float, false) }, true, SystemFunction.PModF),
                new FunctionDef(name_pmod, new BaseType(EType.Int, false), new TypeDefContent[] { new BaseType(EType.Int, false), new BaseType(EType.Int, false) }, true, SystemFunction.PModI),
                new FunctionDef(name_pmod, new BaseType(EType.Long, false), new TypeDefContent[] { new BaseType(EType.Long, false), new BaseType(EType.Long, false) }, true, SystemFunction.PModL));

            addSystemFunctionGroup(
                new FunctionDef(name_pow, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false), new BaseType(EType.Double, false) }, true, SystemFunction.PowD),
                new FunctionDef(name_pow, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false), new BaseType(EType.Float, false) }, true, SystemFunction.PowF));

            addSystemFunctionGroup(
                new FunctionDef(name_root, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false), new BaseType(EType.Double, false) }, true, SystemFunction.RootD),
                new FunctionDef(name_root, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false), new BaseType(EType.Float, false) }, true, SystemFunction.RootF));

            addSystemFunctionGroup(
                new FunctionDef(name_rotDelta, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false), new BaseType(EType.Double, false) }, true, SystemFunction.RotDeltaD),
                new FunctionDef(name_rotDelta, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false), new BaseType(EType.Float, false) }, true, SystemFunction.RotDeltaF)
                );

            // The overloads of sign all return Int, whatever the argument type. Their parameter
            // BaseTypes differ in the second constructor flag: it is true for Double, Float and
            // Long and false for Int.
            addSystemFunctionGroup(
                new FunctionDef(name_sign, new BaseType(EType.Int, false), new TypeDefContent[] { new BaseType(EType.Double, true) }, true, SystemFunction.SignD),
                new FunctionDef(name_sign, new BaseType(EType.Int, false), new TypeDefContent[] { new BaseType(EType.Float, true) }, true, SystemFunction.SignF),
                new FunctionDef(name_sign, new BaseType(EType.Int, false), new TypeDefContent[] { new BaseType(EType.Int, false) }, true, SystemFunction.SignI),
                new FunctionDef(name_sign, new BaseType(EType.Int, false), new TypeDefContent[] { new BaseType(EType.Long, true) }, true, SystemFunction.SignL));

            addSystemFunctionGroup(
                new FunctionDef(name_sin, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false) }, true, SystemFunction.SinD),
                new FunctionDef(name_sin, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false) }, true, SystemFunction.SinF));

            // Every sort overload takes an array of one numeric type and returns an int array, not
            // an array of the input's element type. sortStable below follows the same shape,
            // mapped to separate Stable SystemFunction values.
            addSystemFunctionGroup(
                new FunctionDef(name_sort, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new ArrayType(new BaseType(EType.Double, false), false) }, true, SystemFunction.SortD),
                new FunctionDef(name_sort, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new ArrayType(new BaseType(EType.Float, false), false) }, true, SystemFunction.SortF),
                new FunctionDef(name_sort, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new ArrayType(new BaseType(EType.Int, false), false) }, true, SystemFunction.SortI),
                new FunctionDef(name_sort, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new ArrayType(new BaseType(EType.Long, false), false) }, true, SystemFunction.SortL));

            addSystemFunctionGroup(
                new FunctionDef(name_sortStable, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new ArrayType(new BaseType(EType.Double, false), false) }, true, SystemFunction.SortDStable),
                new FunctionDef(name_sortStable, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new ArrayType(new BaseType(EType.Float, false), false) }, true, SystemFunction.SortFStable),
                new FunctionDef(name_sortStable, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new ArrayType(new BaseType(EType.Int, false), false) }, true, SystemFunction.SortIStable),
                new FunctionDef(name_sortStable, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new ArrayType(new BaseType(EType.Long, false), false) }, true, SystemFunction.SortLStable));

            // sortStrings and sortStringsStable take an array whose elements are int arrays. They
            // return an int array, like the numeric sorts.
            addSystemFunctionGroup(
                new FunctionDef(name_sortStrings, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new ArrayType(new ArrayType(new BaseType(EType.Int, false), true), false) }, true, SystemFunction.SortStrings));

            addSystemFunctionGroup(
                new FunctionDef(name_sortStringsStable, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new ArrayType(new ArrayType(new BaseType(EType.Int, false), true), false) }, true, SystemFunction.SortStringsStable));

            addSystemFunctionGroup(
                new FunctionDef(name_sqr, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false) }, true, SystemFunction.SqrD),
                new FunctionDef(name_sqr, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false) }, true, SystemFunction.SqrF));

            addSystemFunctionGroup(
                new FunctionDef(name_sqrt, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false) }, true, SystemFunction.SqrtD),
                new FunctionDef(name_sqrt, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false) }, true, SystemFunction.SqrtF));

            addSystemFunctionGroup(
                new FunctionDef(name_srand, new VoidType(), new TypeDefContent[] { new BaseType(EType.Int, false) }, true, SystemFunction.SRand)
                );

            addSystemFunctionGroup(
                new FunctionDef(name_tan, new BaseType(EType.Double, false), new TypeDefContent[] { new BaseType(EType.Double, false) }, true, SystemFunction.TanD),
                new FunctionDef(name_tan, new BaseType(EType.Float, false), new TypeDefContent[] { new BaseType(EType.Float, false) }, true, SystemFunction.TanF));

            // Each conversion has one overload, taking an int array and returning the named
            // numeric type.
            addSystemFunctionGroup(
                new FunctionDef(name_toDouble, new BaseType(EType.Double, false), new TypeDefContent[] { new ArrayType(new BaseType(EType.Int, false), false) }, true, SystemFunction.ToDouble));
            addSystemFunctionGroup(
                new FunctionDef(name_toFloat, new BaseType(EType.Float, false), new TypeDefContent[] { new ArrayType(new BaseType(EType.Int, false), false) }, true, SystemFunction.ToFloat));
            addSystemFunctionGroup(
                new FunctionDef(name_toInt, new BaseType(EType.Int, false), new TypeDefContent[] { new ArrayType(new BaseType(EType.Int, false), false) }, true, SystemFunction.ToInt));
            addSystemFunctionGroup(
                new FunctionDef(name_toLong, new BaseType(EType.Long, false), new TypeDefContent[] { new ArrayType(new BaseType(EType.Int, false), false) }, true, SystemFunction.ToLong));

            // toString goes the other way from the conversions above: numeric argument in, int
            // array out, with one overload per numeric type.
            addSystemFunctionGroup(
                new FunctionDef(name_toString, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new BaseType(EType.Double, false) }, true, SystemFunction.ToStringD),
                new FunctionDef(name_toString, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new BaseType(EType.Float, false) }, true, SystemFunction.ToStringF),
                new FunctionDef(name_toString, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new BaseType(EType.Int, false) }, true, SystemFunction.ToStringI),
                new FunctionDef(name_toString, new ArrayType(new BaseType(EType.Int, false), false), new TypeDefContent[] { new BaseType(EType.Long, false) }, true, SystemFunction.ToStringL));
            // The try/finally wraps only the compile and check stage. The setup above is not
            // covered, and the state reset runs whether this stage returns or throws.
            try
            {
                // The top-level call into the recursive compile step. It receives the file path,
                // the flag true, null and the optional source override.
                compile(filePath, true, null, optionalActualSourceOverride);

                // Tag works as a temporary marker. Each function that has a definition in the
                // output gets false, so a Tag still null after this loop means the function was
                // never defined.
                foreach (FunctionDefinition funcDef in icc.FunctionDefs)
                    funcDef.Function.Tag = false;
                // Example: a function declared and called (FirstUsageToken set) but never given a
                // body keeps Tag null and gets an error at its first use. A system function is
                // skipped because SystemFunction is non-null, and a declared function never used
                // is skipped because FirstUsageToken is null.
                foreach (FunctionDef funcDef in allFunctionDefs)
                {
                    SystemFunction? sys = funcDef.SystemFunction;
                    // The message takes its text from NamesForDisplay at funcDef.Name, so the
                    // display list must hold an entry for every name index that reaches here.
                    if (sys == null && funcDef.FirstUsageToken != null && funcDef.Tag == null)
                        CompilationError("Use of or call to declared but undefined function \"" + NamesForDisplay[funcDef.Name] + "\".", funcDef.FirstUsageToken);
                }
                // Tags go back to null once the check is done, so the false markers set above do
                // not outlast this step.
                foreach (FunctionDefinition funcDef in icc.FunctionDefs)
                    funcDef.Function.Tag = null;
                
                // Post-processing always runs on the compiled code. It comes before the optional
                // optimization step.
                icc.PostProcess();

                if (optimize)
                    icc.Optimize();

                // The returned reference is evaluated before the finally block runs, so the caller
                // still gets the ICCode even though the field icc is set to null there.
                return icc;
            }
            finally
            {
                // Clearing these fields frees the working data and requires the next Compile call
                // to build everything again from its own setup.
                processedFiles = null;
                currentFileName = null;
                currentFilePath = null;
                toplevelFilePath = null;
                GlobalNamespace = null;
                currentScope = null;
                icc = null;
                code = null;
                currentStaticBlock = null;
                currentFunction = null;
                allFunctionDefs = null;
                // NamesForDisplay is not cleared here, so the display names from this compilation
                // stay on the instance until the next Compile call replaces them.
                names = null;
            }
        }
    }
}
