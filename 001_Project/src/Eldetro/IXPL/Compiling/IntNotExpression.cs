/*
 * Bitwise complement of one operand, typed as a shallow clone of the operand's type. The passes
 * forward to the operand. Const folding unwraps an EnclosedExpression and, when the operand is an
 * IntLiteral or LongLiteral, complements its value in place and returns it as the node's
 * replacement.
 */
using Eldetro.IXPL.Compiling.Parser;

namespace Eldetro.IXPL.Compiling
{
    public class IntNotExpression : TypedExpression, IUnaryExpression
    {
        public IUnaryExpression A;

        public IntNotExpression(IUnaryExpression a) : base(a.Type.ShallowClone(false))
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
            A = (IUnaryExpression)A.OptSubstituteUnusedVars();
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
            A = (IUnaryExpression)A.OptConstMathOpt2(ref changed);
            // The wrapper is dropped only when its inner is an IUnaryExpression, so the cast back
            // into A stays valid.
            if (A is EnclosedExpression && ((EnclosedExpression)A).A is IUnaryExpression)
            {
                A = (IUnaryExpression)((EnclosedExpression)A).A;
                changed = true;
            }
            // The ~ operator flips every bit, so an IntLiteral 5 becomes -6. Other operand kinds,
            // floats included, leave the node in place.
            if (A is IntLiteral)
            {
                ((IntLiteral)A).Value = ~((IntLiteral)A).Value;
                changed = true;
                return A;
            }
            if (A is LongLiteral)
            {
                ((LongLiteral)A).Value = ~((LongLiteral)A).Value;
                changed = true;
                return A;
            }
            return this;
        }
    }
}
