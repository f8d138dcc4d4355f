/*
 * Represents a chain of relational comparisons over shift operands, typed as a new int base type.
 * Constant comparisons fold to IntLiterals of 1 or 0. Operators[k] joins As[k] and As[k+1]. The
 * scan passes recurse into each operand, and OptConstMathOpt2 folds the leading pair repeatedly,
 * returning the sole operand once one remains.
 */
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling
{
    public class RelationalExpression : TypedExpression, IRelationalExpression
    {
        public List<IShiftExpression> As;
        public List<Parser.NodeType> Operators;

        public RelationalExpression(List<IShiftExpression> _as, List<Parser.NodeType> operators)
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
        /// Every operand is scanned with false; mark is not passed on.
        /// </summary>
        public override void ScanUsedAsRR(bool mark)
        {
            foreach (IShiftExpression e in As)
                e.ScanUsedAsRR(false);
        }

        public override void OptScanForUsage()
        {
            foreach (IShiftExpression e in As)
                e.OptScanForUsage();
        }

        public override IStatement OptSubstituteUnusedVars()
        {
            for (var i = 0; i != As.Count; i++)
                As[i] = (IShiftExpression)As[i].OptSubstituteUnusedVars();
            return this;
        }

        /// <summary>
        /// The inherited possibleSideEffects flag is cleared once all operands report none, and
        /// later calls then return false at once.
        /// </summary>
        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                foreach (IShiftExpression e in As)
                    if (e.OptScanHasSideEffects())
                        return true;
                possibleSideEffects = false;
            }
            return false;
        }

        public override void OptScanForConstVars()
        {
            foreach (IShiftExpression e in As)
                e.OptScanForConstVars();
        }

        /// <summary>
        /// Folds the first two operands repeatedly, stopping at the first pair that is not two
        /// literals of the same kind. Each fold leaves an IntLiteral in As[0]. So 1 &lt; 2 &lt; 3
        /// becomes 1 &lt; 3, and then 1.
        /// </summary>
        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            for (var i = 0; i != As.Count; i++)
            {
                As[i] = (IShiftExpression)As[i].OptConstMathOpt2(ref changed);
                if (As[i] is EnclosedExpression && ((EnclosedExpression)As[i]).A is IShiftExpression)
                {
                    As[i] = (IShiftExpression)((EnclosedExpression)As[i]).A;
                    changed = true;
                }
            }
            for (var i = 1; i != As.Count; i++)
                if (As[0] is IntLiteral)
                {
                    if (!(As[1] is IntLiteral))
                        break;
                    IntLiteral lit = (IntLiteral)As[0];
                    // Tok_Less and Tok_Greater compare directly. Tok_LessOrEqual is computed as
                    // not-greater, and any other operator as not-less. For 5 <= 5, 5 > 5 is false,
                    // so the result is 1.
                    lit.Value = Operators[0] == Parser.NodeType.Tok_Less ? ((IntLiteral)As[0]).Value < ((IntLiteral)As[1]).Value ? 1 : 0 : Operators[0] == Parser.NodeType.Tok_Greater ? ((IntLiteral)As[0]).Value > ((IntLiteral)As[1]).Value ? 1 : 0 : Operators[0] == Parser.NodeType.Tok_LessOrEqual ? ((IntLiteral)As[0]).Value > ((IntLiteral)As[1]).Value ? 0 : 1 : ((IntLiteral)As[0]).Value < ((IntLiteral)As[1]).Value ? 0 : 1;
                    Operators.RemoveAt(0);
                    As.RemoveAt(1);
                    i--;
                    changed = true;
                }
                else if (As[0] is LongLiteral)
                {
                    if (!(As[1] is LongLiteral))
                        break;
                    As[0] = new IntLiteral(Operators[0] == Parser.NodeType.Tok_Less ? ((LongLiteral)As[0]).Value < ((LongLiteral)As[1]).Value ? 1 : 0 : Operators[0] == Parser.NodeType.Tok_Greater ? ((LongLiteral)As[0]).Value > ((LongLiteral)As[1]).Value ? 1 : 0 : Operators[0] == Parser.NodeType.Tok_LessOrEqual ? ((LongLiteral)As[0]).Value > ((LongLiteral)As[1]).Value ? 0 : 1 : ((LongLiteral)As[0]).Value < ((LongLiteral)As[1]).Value ? 0 : 1);
                    Operators.RemoveAt(0);
                    As.RemoveAt(1);
                    i--;
                    changed = true;
                }
                else if (As[0] is FloatLiteral)
                {
                    if (!(As[1] is FloatLiteral))
                        break;
                    // Float and double use <= and >= directly rather than the negated comparisons
                    // used for int and long.
                    As[0] = new IntLiteral(Operators[0] == Parser.NodeType.Tok_Less ? ((FloatLiteral)As[0]).Value < ((FloatLiteral)As[1]).Value ? 1 : 0 : Operators[0] == Parser.NodeType.Tok_Greater ? ((FloatLiteral)As[0]).Value > ((FloatLiteral)As[1]).Value ? 1 : 0 : Operators[0] == Parser.NodeType.Tok_LessOrEqual ? ((FloatLiteral)As[0]).Value <= ((FloatLiteral)As[1]).Value ? 1 : 0 : ((FloatLiteral)As[0]).Value >= ((FloatLiteral)As[1]).Value ? 1 : 0);
                    Operators.RemoveAt(0);
                    As.RemoveAt(1);
                    i--;
                    changed = true;
                }
                else if (As[0] is DoubleLiteral && As[1] is DoubleLiteral)
                {
                    // This branch's condition checks both operands, so a double followed by
                    // anything else falls through to the break.
                    As[0] = new IntLiteral(Operators[0] == Parser.NodeType.Tok_Less ? ((DoubleLiteral)As[0]).Value < ((DoubleLiteral)As[1]).Value ? 1 : 0 : Operators[0] == Parser.NodeType.Tok_Greater ? ((DoubleLiteral)As[0]).Value > ((DoubleLiteral)As[1]).Value ? 1 : 0 : Operators[0] == Parser.NodeType.Tok_LessOrEqual ? ((DoubleLiteral)As[0]).Value <= ((DoubleLiteral)As[1]).Value ? 1 : 0 : ((DoubleLiteral)As[0]).Value >= ((DoubleLiteral)As[1]).Value ? 1 : 0);
                    Operators.RemoveAt(0);
                    As.RemoveAt(1);
                    i--;
                    changed = true;
                }
                else
                    break;
            // Callers must use the returned node, since it may be the sole remaining operand.
            if (As.Count == 1)
                return As[0];
            return this;
        }
    }
}
