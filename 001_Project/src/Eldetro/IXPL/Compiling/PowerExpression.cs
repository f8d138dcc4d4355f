/*
 * Raises A to the power B, with the node typed as a shallow clone of A's type. The passes forward
 * to both operands, A before B. Const folding optimises and unwraps each operand, then replaces
 * the node with A when both are FloatLiterals or both are DoubleLiterals.
 */
using System;
using Eldetro.IXPL.Compiling.Parser;

namespace Eldetro.IXPL.Compiling
{
    public class PowerExpression : TypedExpression, IPowerExpression
    {
        public IIncDecExpression A;
        public IPowerExpression B;

        public PowerExpression(IIncDecExpression a, IPowerExpression b) : base(a.Type.ShallowClone(false))
        {
            A = a;
            B = b;
        }

        public override bool IsMutable()
        {
            return false;
        }

        public override void ScanUsedAsRR(bool mark)
        {
            // Both operands are always scanned with false, whatever mark is passed.
            A.ScanUsedAsRR(false);
            B.ScanUsedAsRR(false);
        }

        public override void OptScanForUsage()
        {
            A.OptScanForUsage();
            B.OptScanForUsage();
        }

        public override IStatement OptSubstituteUnusedVars()
        {
            A = (IIncDecExpression)A.OptSubstituteUnusedVars();
            B = (IPowerExpression)B.OptSubstituteUnusedVars();
            return this;
        }

        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                if (A.OptScanHasSideEffects() || B.OptScanHasSideEffects()) return true;
                possibleSideEffects = false;
            }
            return false;
        }

        public override void OptScanForConstVars()
        {
            A.OptScanForConstVars();
            B.OptScanForConstVars();
        }

        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            A = (IIncDecExpression)A.OptConstMathOpt2(ref changed);
            if (A is EnclosedExpression && ((EnclosedExpression)A).A is IIncDecExpression)
            {
                A = (IIncDecExpression)((EnclosedExpression)A).A;
                changed = true;
            }
            // B may itself be a power node. Folding it first lets a literal chain collapse from
            // the right: 2.0 ^ 3.0 ^ 2.0 becomes 2.0 ^ 9.0, and that node then folds as well.
            B = (IIncDecExpression)B.OptConstMathOpt2(ref changed);
            if (B is EnclosedExpression && ((EnclosedExpression)B).A is IIncDecExpression)
            {
                B = (IIncDecExpression)((EnclosedExpression)B).A;
                changed = true;
            }
            // Math.Pow works in double, so for floats the result is narrowed back with a cast; 2 ^
            // 0.5 stores about 1.4142135. Integer literals and mixed literal kinds are not folded.
            if (A is FloatLiteral && B is FloatLiteral)
            {
                ((FloatLiteral)A).Value = (float)Math.Pow(((FloatLiteral)A).Value, ((FloatLiteral)B).Value);
                changed = true;
                return A;
            }
            if (A is DoubleLiteral && B is DoubleLiteral)
            {
                ((DoubleLiteral)A).Value = Math.Pow(((DoubleLiteral)A).Value, ((DoubleLiteral)B).Value);
                changed = true;
                return A;
            }
            return this;
        }
    }
}
