/*
 * Logical not over one operand; the node's own type is a non-ref Int BaseType, whatever the
 * operand's type is. The passes forward to the operand. Const folding unwraps an
 * EnclosedExpression around it, and when the operand is an IntLiteral it returns that literal as
 * the node's replacement.
 */
using Eldetro.IXPL.Compiling.Parser;

namespace Eldetro.IXPL.Compiling
{
    public class BoolNotExpression : TypedExpression, IUnaryExpression
    {
        public IUnaryExpression A;

        public BoolNotExpression(IUnaryExpression a) : base(new BaseType(EType.Int, false))
        {
            A = a;
        }

        public override bool IsMutable()
        {
            return false;
        }

        public override void ScanUsedAsRR(bool mark)
        {
            // The operand is always scanned with false, whatever mark is passed.
            A.ScanUsedAsRR(false);
        }

        public override void OptScanForUsage()
        {
            A.OptScanForUsage();
        }

        public override IStatement OptSubstituteUnusedVars()
        {
            A = (IUnaryExpression) A.OptSubstituteUnusedVars();
            return this;
        }

        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                if (A.OptScanHasSideEffects()) return true;
                possibleSideEffects = false;
            }
            return false;
        }

        public override void OptScanForConstVars()
        {
            A.OptScanForConstVars();
        }

        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            A = (IUnaryExpression) A.OptConstMathOpt2(ref changed);
            // The wrapper is dropped only when its inner is an IUnaryExpression, because A must
            // hold that type.
            if (A is EnclosedExpression && ((EnclosedExpression) A).A is IUnaryExpression)
            {
                A = (IUnaryExpression) ((EnclosedExpression) A).A;
                changed = true;
            }
            // The literal is edited in place and returned as the replacement. A value of 0 becomes
            // 1 and any other value becomes 0, so 5 gives 0.
            if (A is IntLiteral)
            {
                ((IntLiteral) A).Value = ((IntLiteral) A).Value == 0 ? 1 : 0;
                changed = true;
                return A;
            }
            return this;
        }
    }
}
