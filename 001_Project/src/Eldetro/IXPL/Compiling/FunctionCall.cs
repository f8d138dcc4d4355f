/*
 * Represents a call to a FunctionDef inside the expression tree and takes part in the optimiser's
 * passes over that tree. ScanUsedAsRR pushes each parameter's IsRef flag down to the matching
 * argument. The usage scan walks the arguments and, the first time a definition is reached through
 * its Tag, the callee's body as well. Constant folding first simplifies each argument. Then, for a
 * call to a built-in SystemFunction whose arguments are all literals of the right kind, it
 * replaces the whole call with the value computed by the static OptConstMathOpt2SysFunc table.
 */
using System;
using System.Linq;

namespace Eldetro.IXPL.Compiling
{
    public class FunctionCall : TypedExpression, IBaseExpression
    {
        /// <summary>
        /// Callee whose ParameterTypes are indexed in step with Arguments; its Tag drives the usage
        /// scan and its SystemFunction enables folding.
        /// </summary>
        public FunctionDef Function;
        /// <summary>
        /// One entry per argument. The optimisation methods replace entries in place, so the array
        /// passed to the constructor is itself rewritten, not a copy.
        /// </summary>
        public IAssignmentExpression[] Arguments;

        /// <summary>
        /// Set only by ScanUsedAsRR from the mark the parent passes in; false until that scan runs.
        /// </summary>
        public bool UsedAsRR;

        /// <summary>
        /// function must be non-null, because its ReturnType is read for the base constructor
        /// before the body runs.
        /// </summary>
        public FunctionCall(FunctionDef function, IAssignmentExpression[] arguments) : base(function.ReturnType.ShallowClone(false))
        {
            Function = function;
            Arguments = arguments;

            UsedAsRR = false;
        }

        /// <summary>
        /// A call's result never counts as mutable, whatever the callee returns.
        /// </summary>
        public override bool IsMutable()
        {
            return false;
        }

        /// <summary>
        /// Each argument is marked by whether its parameter is a ref parameter, not by this node's
        /// own mark. Function.ParameterTypes must have at least Arguments.Length entries.
        /// </summary>
        public override void ScanUsedAsRR(bool mark)
        {
            UsedAsRR = mark;
            for (int i = 0; i != Arguments.Length; i++)
            {
                Arguments[i].ScanUsedAsRR(Function.ParameterTypes[i].IsRef);
            }
        }

        #region Optimisations

        public override void OptScanForUsage()
        {
            foreach (IAssignmentExpression e in Arguments)
            {
                e.OptScanForUsage();
            }

            // Tag doubles as a visited marker. It holds the FunctionDefinition until the first
            // scan reaches it and is then replaced with false, so the body is scanned at most once
            // while Tag stays false.
            if (Function.Tag is FunctionDefinition)
            {
                FunctionDefinition f = (FunctionDefinition)Function.Tag;
                // Tag is cleared before the body is walked so that a call to the same function
                // inside its own body sees false and does not re-enter. Without this, a recursive
                // function would make the scan recurse without end.
                Function.Tag = false;

                foreach (IStatement s in f.Body)
                {
                    s.OptScanForUsage();
                }
            }
        }

        /// <summary>
        /// Only the arguments are rewritten, and the call node itself is always returned. Each
        /// result is cast back to IAssignmentExpression, and the cast throws InvalidCastException
        /// if a substitution yields a different statement kind.
        /// </summary>
        public override IStatement OptSubstituteUnusedVars()
        {
            for (int i = 0; i != Arguments.Length; i++)
            {
                Arguments[i] = (IAssignmentExpression)Arguments[i].OptSubstituteUnusedVars();
            }

            return this;
        }

        /// <summary>
        /// Every call reports side effects, without looking at the callee or the arguments, so a
        /// call never qualifies as side-effect free.
        /// </summary>
        public override bool OptScanHasSideEffects()
        {
            return true;
        }

        /// <summary>
        /// Only the arguments are scanned; unlike OptScanForUsage, the callee's body is not visited
        /// here.
        /// </summary>
        public override void OptScanForConstVars()
        {
            foreach (IAssignmentExpression e in Arguments)
            {
                e.OptScanForConstVars();
            }
        }

        /// <summary>
        /// Arguments are folded first so the system-function table sees literals wherever folding
        /// produces them. For example, if MaxI's first argument folds to IntLiteral 5 and its
        /// second is IntLiteral 4, the call becomes IntLiteral 5.
        /// </summary>
        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            for (int i = 0; i != Arguments.Length; i++)
            {
                Arguments[i] = Arguments[i].OptConstMathOpt2(ref changed);
                // An EnclosedExpression is replaced by its inner A so that a literal inside it can
                // match the type checks in OptConstMathOpt2SysFunc.
                if (Arguments[i] is EnclosedExpression)
                {
                    Arguments[i] = ((EnclosedExpression)Arguments[i]).A;
                    changed = true;
                }
            }

            // Only calls bound to a SystemFunction can fold. A null result from the table means
            // the arguments were not all suitable literals, so the call is kept.
            if (Function.SystemFunction != null)
            {
                IBaseExpression ret = OptConstMathOpt2SysFunc(Function.SystemFunction.Value, Arguments);
                if (ret != null)
                {
                    changed = true;
                    return ret;
                }
            }

            return this;
        }

        /// <summary>
        /// Evaluates a built-in function at compile time. The suffix picks the literal kind: D
        /// means DoubleLiteral, F FloatLiteral, I IntLiteral and L LongLiteral, and every argument
        /// a case reads must already be that kind, otherwise the case breaks and null is returned.
        /// No length check is made, so args must hold as many entries as the case reads.
        /// </summary>
        public static IBaseExpression OptConstMathOpt2SysFunc(SystemFunction fType, IAssignmentExpression[] args)
        {
            switch (fType)
            {
                case SystemFunction.AbsD: if (args[0] is DoubleLiteral) return new DoubleLiteral(Math.Abs(((DoubleLiteral)args[0]).Value)); break;
                case SystemFunction.AbsF: if (args[0] is FloatLiteral) return new FloatLiteral(Math.Abs(((FloatLiteral)args[0]).Value)); break;
                case SystemFunction.AbsI: if (args[0] is IntLiteral) return new IntLiteral(Math.Abs(((IntLiteral)args[0]).Value)); break;
                case SystemFunction.AbsL: if (args[0] is LongLiteral) return new LongLiteral(Math.Abs(((LongLiteral)args[0]).Value)); break;
                case SystemFunction.ACosD: if (args[0] is DoubleLiteral) return new DoubleLiteral(Math.Acos(((DoubleLiteral)args[0]).Value)); break;
                // Float variants compute through double-precision Math methods and cast the result
                // back to float, so the folded literal holds a float-precision value.
                case SystemFunction.ACosF: if (args[0] is FloatLiteral) return new FloatLiteral((float)Math.Acos(((FloatLiteral)args[0]).Value)); break;
                case SystemFunction.ASinD: if (args[0] is DoubleLiteral) return new DoubleLiteral(Math.Asin(((DoubleLiteral)args[0]).Value)); break;
                case SystemFunction.ASinF: if (args[0] is FloatLiteral) return new FloatLiteral((float)Math.Asin(((FloatLiteral)args[0]).Value)); break;
                case SystemFunction.ATanD: if (args[0] is DoubleLiteral) return new DoubleLiteral(Math.Atan(((DoubleLiteral)args[0]).Value)); break;
                case SystemFunction.ATanF: if (args[0] is FloatLiteral) return new FloatLiteral((float)Math.Atan(((FloatLiteral)args[0]).Value)); break;
                // args[0] is passed as the first (y) operand of Math.Atan2 and args[1] as the
                // second (x).
                case SystemFunction.ATan2D: if (args[0] is DoubleLiteral && args[1] is DoubleLiteral) return new DoubleLiteral(Math.Atan2(((DoubleLiteral)args[0]).Value, ((DoubleLiteral)args[1]).Value)); break;
                case SystemFunction.ATan2F: if (args[0] is FloatLiteral && args[1] is FloatLiteral) return new FloatLiteral((float)Math.Atan2(((FloatLiteral)args[0]).Value, ((FloatLiteral)args[1]).Value)); break;
                // The three arguments are passed to Common.Common.Clamp in call order; the folded
                // value is whatever that helper returns.
                case SystemFunction.ClampD: if (args[0] is DoubleLiteral && args[1] is DoubleLiteral && args[2] is DoubleLiteral) return new DoubleLiteral(Common.Common.Clamp(((DoubleLiteral)args[0]).Value, ((DoubleLiteral)args[1]).Value, ((DoubleLiteral)args[2]).Value)); break;
                case SystemFunction.ClampF: if (args[0] is FloatLiteral && args[1] is FloatLiteral && args[2] is FloatLiteral) return new FloatLiteral(Common.Common.Clamp(((FloatLiteral)args[0]).Value, ((FloatLiteral)args[1]).Value, ((FloatLiteral)args[2]).Value)); break;
                case SystemFunction.ClampI: if (args[0] is IntLiteral && args[1] is IntLiteral && args[2] is IntLiteral) return new IntLiteral(Common.Common.Clamp(((IntLiteral)args[0]).Value, ((IntLiteral)args[1]).Value, ((IntLiteral)args[2]).Value)); break;
                case SystemFunction.ClampL: if (args[0] is LongLiteral && args[1] is LongLiteral && args[2] is LongLiteral) return new LongLiteral(Common.Common.Clamp(((LongLiteral)args[0]).Value, ((LongLiteral)args[1]).Value, ((LongLiteral)args[2]).Value)); break;
                case SystemFunction.CosD: if (args[0] is DoubleLiteral) return new DoubleLiteral(Math.Cos(((DoubleLiteral)args[0]).Value)); break;
                case SystemFunction.CosF: if (args[0] is FloatLiteral) return new FloatLiteral((float)Math.Cos(((FloatLiteral)args[0]).Value)); break;
                // DirVector is the only case that yields a vector. The two floats go through
                // Common.vec3.DirectionVector, and the result is rebuilt as a MakeVec3 of three
                // FloatLiterals, the shape Vec3FunctionCall folding recognises as a constant
                // vector.
                case SystemFunction.DirVector: if (args[0] is FloatLiteral && args[1] is FloatLiteral) {Common.vec3 v = Common.vec3.DirectionVector(((FloatLiteral)args[0]).Value, ((FloatLiteral)args[1]).Value); return new MakeVec3(new FloatLiteral(v.X), new FloatLiteral(v.Y), new FloatLiteral(v.Z)); } break;
                case SystemFunction.DivD: if (args[0] is DoubleLiteral && args[1] is DoubleLiteral) return new DoubleLiteral(Common.Common.Div(((DoubleLiteral)args[0]).Value, ((DoubleLiteral)args[1]).Value)); break;
                case SystemFunction.DivF: if (args[0] is FloatLiteral && args[1] is FloatLiteral) return new FloatLiteral(Common.Common.Div(((FloatLiteral)args[0]).Value, ((FloatLiteral)args[1]).Value)); break;
                case SystemFunction.DivI: if (args[0] is IntLiteral && args[1] is IntLiteral) return new IntLiteral(Common.Common.Div(((IntLiteral)args[0]).Value, ((IntLiteral)args[1]).Value)); break;
                case SystemFunction.DivL: if (args[0] is LongLiteral && args[1] is LongLiteral) return new LongLiteral(Common.Common.Div(((LongLiteral)args[0]).Value, ((LongLiteral)args[1]).Value)); break;
                case SystemFunction.FloorD: if (args[0] is DoubleLiteral) return new DoubleLiteral(Math.Floor(((DoubleLiteral)args[0]).Value)); break;
                case SystemFunction.FloorF: if (args[0] is FloatLiteral) return new FloatLiteral((float)Math.Floor(((FloatLiteral)args[0]).Value)); break;
                // Math.Log(a, b) is the logarithm of args[0] in base args[1]; for example,
                // LogD(8.0, 2.0) folds to 3.0.
                case SystemFunction.LogD: if (args[0] is DoubleLiteral && args[1] is DoubleLiteral) return new DoubleLiteral(Math.Log(((DoubleLiteral)args[0]).Value, ((DoubleLiteral)args[1]).Value)); break;
                case SystemFunction.LogF: if (args[0] is FloatLiteral && args[1] is FloatLiteral) return new FloatLiteral((float)Math.Log(((FloatLiteral)args[0]).Value, ((FloatLiteral)args[1]).Value)); break;
                case SystemFunction.MaxD: if (args[0] is DoubleLiteral && args[1] is DoubleLiteral) return new DoubleLiteral(Math.Max(((DoubleLiteral)args[0]).Value, ((DoubleLiteral)args[1]).Value)); break;
                case SystemFunction.MaxF: if (args[0] is FloatLiteral && args[1] is FloatLiteral) return new FloatLiteral(Math.Max(((FloatLiteral)args[0]).Value, ((FloatLiteral)args[1]).Value)); break;
                case SystemFunction.MaxI: if (args[0] is IntLiteral && args[1] is IntLiteral) return new IntLiteral(Math.Max(((IntLiteral)args[0]).Value, ((IntLiteral)args[1]).Value)); break;
                case SystemFunction.MaxL: if (args[0] is LongLiteral && args[1] is LongLiteral) return new LongLiteral(Math.Max(((LongLiteral)args[0]).Value, ((LongLiteral)args[1]).Value)); break;
                case SystemFunction.MinD: if (args[0] is DoubleLiteral && args[1] is DoubleLiteral) return new DoubleLiteral(Math.Min(((DoubleLiteral)args[0]).Value, ((DoubleLiteral)args[1]).Value)); break;
                case SystemFunction.MinF: if (args[0] is FloatLiteral && args[1] is FloatLiteral) return new FloatLiteral(Math.Min(((FloatLiteral)args[0]).Value, ((FloatLiteral)args[1]).Value)); break;
                case SystemFunction.MinI: if (args[0] is IntLiteral && args[1] is IntLiteral) return new IntLiteral(Math.Min(((IntLiteral)args[0]).Value, ((IntLiteral)args[1]).Value)); break;
                case SystemFunction.MinL: if (args[0] is LongLiteral && args[1] is LongLiteral) return new LongLiteral(Math.Min(((LongLiteral)args[0]).Value, ((LongLiteral)args[1]).Value)); break;
                case SystemFunction.PModD: if (args[0] is DoubleLiteral && args[1] is DoubleLiteral) return new DoubleLiteral(Common.Common.PMod(((DoubleLiteral)args[0]).Value, ((DoubleLiteral)args[1]).Value)); break;
                case SystemFunction.PModF: if (args[0] is FloatLiteral && args[1] is FloatLiteral) return new FloatLiteral(Common.Common.PMod(((FloatLiteral)args[0]).Value, ((FloatLiteral)args[1]).Value)); break;
                case SystemFunction.PModI: if (args[0] is IntLiteral && args[1] is IntLiteral) return new IntLiteral(Common.Common.PMod(((IntLiteral)args[0]).Value, ((IntLiteral)args[1]).Value)); break;
                case SystemFunction.PModL: if (args[0] is LongLiteral && args[1] is LongLiteral) return new LongLiteral(Common.Common.PMod(((LongLiteral)args[0]).Value, ((LongLiteral)args[1]).Value)); break;
                case SystemFunction.PowD: if (args[0] is DoubleLiteral && args[1] is DoubleLiteral) return new DoubleLiteral(Math.Pow(((DoubleLiteral)args[0]).Value, ((DoubleLiteral)args[1]).Value)); break;
                case SystemFunction.PowF: if (args[0] is FloatLiteral && args[1] is FloatLiteral) return new FloatLiteral((float)Math.Pow(((FloatLiteral)args[0]).Value, ((FloatLiteral)args[1]).Value)); break;
                // A root is folded as a power of the reciprocal. RootD(27.0, 3.0) becomes
                // Math.Pow(27.0, 1.0 / 3.0), which is about 3.0, and a root index of zero gives an
                // exponent of infinity.
                case SystemFunction.RootD: if (args[0] is DoubleLiteral && args[1] is DoubleLiteral) return new DoubleLiteral(Math.Pow(((DoubleLiteral)args[0]).Value, 1.0 / ((DoubleLiteral)args[1]).Value)); break;
                case SystemFunction.RootF: if (args[0] is FloatLiteral && args[1] is FloatLiteral) return new FloatLiteral((float)Math.Pow(((FloatLiteral)args[0]).Value, 1.0f / ((FloatLiteral)args[1]).Value)); break;
                case SystemFunction.RotDeltaD: if (args[0] is DoubleLiteral && args[1] is DoubleLiteral) return new DoubleLiteral(Common.Common.RotationDelta(((DoubleLiteral)args[0]).Value, ((DoubleLiteral)args[1]).Value)); break;
                case SystemFunction.RotDeltaF: if (args[0] is FloatLiteral && args[1] is FloatLiteral) return new FloatLiteral(Common.Common.RotationDelta(((FloatLiteral)args[0]).Value, ((FloatLiteral)args[1]).Value)); break;
                // Every Sign variant yields an IntLiteral whatever the argument type, because
                // Math.Sign returns int; for example, SignL(-7L) folds to IntLiteral -1.
                case SystemFunction.SignD: if (args[0] is DoubleLiteral) return new IntLiteral(Math.Sign(((DoubleLiteral)args[0]).Value)); break;
                case SystemFunction.SignF: if (args[0] is FloatLiteral) return new IntLiteral(Math.Sign(((FloatLiteral)args[0]).Value)); break;
                case SystemFunction.SignI: if (args[0] is IntLiteral) return new IntLiteral(Math.Sign(((IntLiteral)args[0]).Value)); break;
                case SystemFunction.SignL: if (args[0] is LongLiteral) return new IntLiteral(Math.Sign(((LongLiteral)args[0]).Value)); break;
                case SystemFunction.SinD: if (args[0] is DoubleLiteral) return new DoubleLiteral(Math.Sin(((DoubleLiteral)args[0]).Value)); break;
                case SystemFunction.SinF: if (args[0] is FloatLiteral) return new FloatLiteral((float)Math.Sin(((FloatLiteral)args[0]).Value)); break;
                // Squaring multiplies the value by itself rather than calling Math.Pow; for
                // example, SqrD(3.0) folds to 9.0.
                case SystemFunction.SqrD: if (args[0] is DoubleLiteral) return new DoubleLiteral(((DoubleLiteral)args[0]).Value * ((DoubleLiteral)args[0]).Value); break;
                case SystemFunction.SqrF: if (args[0] is FloatLiteral) return new FloatLiteral(((FloatLiteral)args[0]).Value * ((FloatLiteral)args[0]).Value); break;
                case SystemFunction.SqrtD: if (args[0] is DoubleLiteral) return new DoubleLiteral(Math.Sqrt(((DoubleLiteral)args[0]).Value)); break;
                case SystemFunction.SqrtF: if (args[0] is FloatLiteral) return new FloatLiteral((float)Math.Sqrt(((FloatLiteral)args[0]).Value)); break;
                case SystemFunction.TanD: if (args[0] is DoubleLiteral) return new DoubleLiteral(Math.Tan(((DoubleLiteral)args[0]).Value)); break;
                case SystemFunction.TanF: if (args[0] is FloatLiteral) return new FloatLiteral((float)Math.Tan(((FloatLiteral)args[0]).Value)); break;
            }

            // Reached for any SystemFunction not listed above, and for listed ones whose arguments
            // are not all literals of the matching kind.
            return null;
        }

        #endregion
    }
}
