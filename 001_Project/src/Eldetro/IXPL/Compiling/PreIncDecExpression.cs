/*
 * Pairs an Operator with operand A; the node's type is a non-ref Int BaseType. It always counts as
 * having side effects and is never folded away. Its const-variable scan clears the Tag of the
 * variable at the root of the operand.
 */
using Eldetro.IXPL.Compiling.Parser;

namespace Eldetro.IXPL.Compiling
{
    public class PreIncDecExpression : TypedExpression, IIncDecExpression
    {
        public NodeType Operator;
        public IBaseExpression A;

        public PreIncDecExpression(NodeType @operator, IBaseExpression a) : base(new BaseType(EType.Int, false))
        {
            Operator = @operator;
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
            A = (IBaseExpression) A.OptSubstituteUnusedVars();
            return this;
        }

        public override bool OptScanHasSideEffects()
        {
            // The answer is always true, so this node is never treated as free of effects,
            // whatever its operand is.
            return true;
        }

        public override void OptScanForConstVars()
        {
            VariableAccess var = null;
            var a = (IConditionalExpression)A;
            // The walk follows Vec3ElementAccess and TupleElementAccess LValue links down to the
            // root. If that root is a VariableAccess, its Variable.Tag is set to null even when
            // only one element is touched. Otherwise, A is scanned like any other expression.
            while (true)
            {
                if (a is Vec3ElementAccess)
                    a = ((Vec3ElementAccess)a).LValue;
                else if (a is TupleElementAccess)
                    a = ((TupleElementAccess)a).LValue;
                else break;
            }
            if (a is VariableAccess)
                var = (VariableAccess) a;
            if (var != null) var.Variable.Tag = null;
            else A.OptScanForConstVars();
        }

        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            // Only the operand is optimised. The node itself is never folded, and no
            // EnclosedExpression is unwrapped here.
            A = (IBaseExpression) A.OptConstMathOpt2(ref changed);
            return this;
        }
    }
}
