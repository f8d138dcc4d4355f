/*
 * Arithmetic negation of one operand, typed as a shallow clone of the operand's type. The passes
 * forward to the operand. Const folding unwraps an EnclosedExpression and, when the operand is a
 * numeric literal or an all-float-literal MakeVec3, negates it in place and returns it as the
 * node's replacement.
 */
using Eldetro.IXPL.Compiling.Parser;

namespace Eldetro.IXPL.Compiling
{
    public class NegateExpression : TypedExpression, IUnaryExpression
    {
        public IUnaryExpression A;

        public NegateExpression(IUnaryExpression a) : base(a.Type.ShallowClone(false))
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
            A = (IUnaryExpression)A.OptConstMathOpt2(ref changed);
            // The wrapper is dropped only when its inner is an IUnaryExpression, because A must
            // hold that type.
            if (A is EnclosedExpression && ((EnclosedExpression)A).A is IUnaryExpression)
            {
                A = (IUnaryExpression)((EnclosedExpression)A).A;
                changed = true;
            }
            // IntLiteral, LongLiteral, FloatLiteral and DoubleLiteral operands each have their
            // sign flipped in place, so 7 becomes -7 and 2.5 becomes -2.5.
            if (A is IntLiteral)
            {
                ((IntLiteral) A).Value = -((IntLiteral) A).Value;
                changed = true;
                return A;
            }
            if (A is LongLiteral)
            {
                ((LongLiteral) A).Value = -((LongLiteral) A).Value;
                changed = true;
                return A;
            }
            if (A is FloatLiteral)
            {
                ((FloatLiteral)A).Value = -((FloatLiteral)A).Value;
                changed = true;
                return A;
            }
            if (A is DoubleLiteral)
            {
                ((DoubleLiteral)A).Value = -((DoubleLiteral)A).Value;
                changed = true;
                return A;
            }
            // A MakeVec3 is folded only when X, Y and Z are all FloatLiterals, and each of them is
            // negated, so (1, -2, 3) becomes (-1, 2, -3). Any other operand keeps the negation
            // node.
            if (A is MakeVec3 && ((MakeVec3)A).X is FloatLiteral &&
                ((MakeVec3)A).Y is FloatLiteral && ((MakeVec3)A).Z is FloatLiteral)
            {
                ((FloatLiteral)((MakeVec3)A).X).Value = -((FloatLiteral)((MakeVec3)A).X).Value;
                ((FloatLiteral)((MakeVec3)A).Y).Value = -((FloatLiteral)((MakeVec3)A).Y).Value;
                ((FloatLiteral)((MakeVec3)A).Z).Value = -((FloatLiteral)((MakeVec3)A).Z).Value;
                changed = true;
                return A;
            }
            return this;
        }
    }
}
