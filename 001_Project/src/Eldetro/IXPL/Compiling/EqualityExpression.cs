/*
 * Represents a chain of equality comparisons over relational operands and folds constant
 * comparisons during optimization. The node's type is a new int base type, and each folded result
 * is an IntLiteral holding 1 or 0. Operators[k] joins As[k] and As[k+1]. The scan passes recurse
 * into each operand. OptConstMathOpt2 folds from the left and may return the lone remaining
 * operand instead of this node.
 */
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling
{
    public class EqualityExpression : TypedExpression, IEqualityExpression
    {
        public List<IRelationalExpression> As;
        public List<Parser.NodeType> Operators;

        public EqualityExpression(List<IRelationalExpression> _as, List<Parser.NodeType> operators)
            : base(new BaseType(EType.Int))
        {
            As = _as;
            Operators = operators;
        }

        public override bool IsMutable()
        {
            return false;
        }

        /// <summary>
        /// Every operand is scanned with false, whatever mark is.
        /// </summary>
        public override void ScanUsedAsRR(bool mark)
        {
            foreach (IRelationalExpression e in As)
                e.ScanUsedAsRR(false);
        }

        public override void OptScanForUsage()
        {
            foreach (IRelationalExpression e in As)
                e.OptScanForUsage();
        }

        public override IStatement OptSubstituteUnusedVars()
        {
            for (var i = 0; i != As.Count; i++)
                As[i] = (IRelationalExpression)As[i].OptSubstituteUnusedVars();
            return this;
        }

        /// <summary>
        /// Clears the inherited possibleSideEffects flag once all operands report none, so later
        /// calls skip the walk.
        /// </summary>
        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                foreach (IRelationalExpression e in As)
                    if (e.OptScanHasSideEffects())
                        return true;
                possibleSideEffects = false;
            }
            return false;
        }

        public override void OptScanForConstVars()
        {
            foreach (IRelationalExpression e in As)
                e.OptScanForConstVars();
        }

        /// <summary>
        /// Folds while the two leading operands are literals of the same kind; the first pair that
        /// is not stops the fold. Each fold leaves an IntLiteral in As[0], so chains resolve left
        /// to right. For 1.0 == 1.0 == 1, the first pair gives 1, and then 1 == 1 gives 1. A float
        /// third operand would instead stop at the int branch.
        /// </summary>
        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            for (var i = 0; i != As.Count; i++)
            {
                As[i] = (IRelationalExpression)As[i].OptConstMathOpt2(ref changed);
                if (As[i] is EnclosedExpression && ((EnclosedExpression)As[i]).A is IRelationalExpression)
                {
                    As[i] = (IRelationalExpression)((EnclosedExpression)As[i]).A;
                    changed = true;
                }
            }
            for (var i = 1; i != As.Count; i++)
                if (As[0] is IntLiteral)
                {
                    if (!(As[1] is IntLiteral))
                        break;
                    IntLiteral lit = (IntLiteral)As[0];
                    // Tok_Equals yields 1 for equal values. Any other operator yields 1 for
                    // different values. The int literal is overwritten in place; the other kinds
                    // are replaced by a new IntLiteral.
                    lit.Value = Operators[0] == Parser.NodeType.Tok_Equals ? ((IntLiteral)As[0]).Value == ((IntLiteral)As[1]).Value ? 1 : 0 : ((IntLiteral)As[0]).Value == ((IntLiteral)As[1]).Value ? 0 : 1;
                    Operators.RemoveAt(0);
                    As.RemoveAt(1);
                    i--;
                    changed = true;
                }
                else if (As[0] is LongLiteral)
                {
                    if (!(As[1] is LongLiteral))
                        break;
                    As[0] = new IntLiteral(Operators[0] == Parser.NodeType.Tok_Equals ? ((LongLiteral)As[0]).Value == ((LongLiteral)As[1]).Value ? 1 : 0 : ((LongLiteral)As[0]).Value == ((LongLiteral)As[1]).Value ? 0 : 1);
                    Operators.RemoveAt(0);
                    As.RemoveAt(1);
                    i--;
                    changed = true;
                }
                else if (As[0] is FloatLiteral)
                {
                    if (!(As[1] is FloatLiteral))
                        break;
                    As[0] = new IntLiteral(Operators[0] == Parser.NodeType.Tok_Equals ? ((FloatLiteral)As[0]).Value == ((FloatLiteral)As[1]).Value ? 1 : 0 : ((FloatLiteral)As[0]).Value == ((FloatLiteral)As[1]).Value ? 0 : 1);
                    Operators.RemoveAt(0);
                    As.RemoveAt(1);
                    i--;
                    changed = true;
                }
                else if (As[0] is DoubleLiteral)
                {
                    if (!(As[1] is DoubleLiteral))
                        break;
                    As[0] = new IntLiteral(Operators[0] == Parser.NodeType.Tok_Equals ? ((DoubleLiteral)As[0]).Value == ((DoubleLiteral)As[1]).Value ? 1 : 0 : ((DoubleLiteral)As[0]).Value == ((DoubleLiteral)As[1]).Value ? 0 : 1);
                    Operators.RemoveAt(0);
                    As.RemoveAt(1);
                    i--;
                    changed = true;
                }
                else if (As[0] is MakeVec3 && ((MakeVec3)As[0]).X is FloatLiteral && ((MakeVec3)As[0]).Y is FloatLiteral && ((MakeVec3)As[0]).Z is FloatLiteral && As[1] is MakeVec3 && ((MakeVec3)As[1]).X is FloatLiteral && ((MakeVec3)As[1]).Y is FloatLiteral && ((MakeVec3)As[1]).Z is FloatLiteral)
                {
                    // Vectors compare only when both sides are MakeVec3 with three FloatLiteral
                    // components. Equality needs all three components equal, so (1,2,3) != (1,2,4)
                    // folds to 1.
                    MakeVec3 left = (MakeVec3)As[0], right = (MakeVec3)As[1];
                    As[0] = new IntLiteral(Operators[0] == Parser.NodeType.Tok_Equals ? ((FloatLiteral)left.X).Value == ((FloatLiteral)right.X).Value && ((FloatLiteral)left.Y).Value == ((FloatLiteral)right.Y).Value && ((FloatLiteral)left.Z).Value == ((FloatLiteral)right.Z).Value ? 1 : 0 : ((FloatLiteral)left.X).Value == ((FloatLiteral)right.X).Value && ((FloatLiteral)left.Y).Value == ((FloatLiteral)right.Y).Value && ((FloatLiteral)left.Z).Value == ((FloatLiteral)right.Z).Value ? 0 : 1);
                    Operators.RemoveAt(0);
                    As.RemoveAt(1);
                    i--;
                    changed = true;
                }
                else
                    break;
            // Once one operand remains, it replaces this node. After any fold that operand is an
            // IntLiteral.
            if (As.Count == 1)
                return As[0];
            return this;
        }
    }
}
