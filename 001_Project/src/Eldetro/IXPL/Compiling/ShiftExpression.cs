/*
 * Represents a chain of shifts over additive operands and simplifies it during optimization. Its
 * type is a shallow clone of the first operand's type, so the constructor needs a non-empty list.
 * OptConstMathOpt2 first optimizes operands right to left, dropping each shift by a literal zero.
 * It then folds leading constant int or long shifts.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling
{
    public class ShiftExpression : TypedExpression, IShiftExpression
    {
        public List<IAdditiveExpression> As;
        public List<Parser.NodeType> Operators;

        public ShiftExpression(List<IAdditiveExpression> _as, List<Parser.NodeType> operators)
            : base(_as[0].Type.ShallowClone(false))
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
            foreach (IAdditiveExpression e in As)
                e.ScanUsedAsRR(false);
        }

        public override void OptScanForUsage()
        {
            foreach (IAdditiveExpression e in As)
                e.OptScanForUsage();
        }

        public override IStatement OptSubstituteUnusedVars()
        {
            for (var i = 0; i != As.Count; i++)
                As[i] = (IAdditiveExpression)As[i].OptSubstituteUnusedVars();
            return this;
        }

        /// <summary>
        /// The inherited possibleSideEffects flag is cleared once every operand reports none.
        /// </summary>
        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                foreach (IAdditiveExpression e in As)
                    if (e.OptScanHasSideEffects())
                        return true;
                possibleSideEffects = false;
            }
            return false;
        }

        public override void OptScanForConstVars()
        {
            foreach (IAdditiveExpression e in As)
                e.OptScanForConstVars();
        }

        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            // Walking backwards lets a zero operand and Operators[i-1] be removed without
            // disturbing operands still to visit: x << 0 >> y becomes x >> y. The first operand is
            // never removed.
            for (var i = As.Count - 1; i != -1; i--)
            {
                As[i] = (IAdditiveExpression)As[i].OptConstMathOpt2(ref changed);
                if (As[i] is EnclosedExpression && ((EnclosedExpression)As[i]).A is IAdditiveExpression)
                {
                    As[i] = (IAdditiveExpression)((EnclosedExpression)As[i]).A;
                    changed = true;
                }
                if (i != 0)
                    if (As[i] is IntLiteral && ((IntLiteral)As[i]).Value == 0)
                    {
                        Operators.RemoveAt(i - 1);
                        As.RemoveAt(i);
                        changed = true;
                    }
            }
            // << uses C# int shifting, which masks the count to its low five bits. Any other
            // operator is a logical right shift through uint. For -8 >> 1, (uint)-8 is 4294967288,
            // which shifts to 2147483644.
            if (As[0] is IntLiteral)
            {
                for (var i = 1; i != As.Count; i++)
                {
                    if (!(As[1] is IntLiteral))
                        break;
                    if (Operators[0] == Parser.NodeType.Tok_ShiftL)
                        ((IntLiteral)As[0]).Value <<= ((IntLiteral)As[1]).Value;
                    else
                        ((IntLiteral)As[0]).Value = (int)((uint)((IntLiteral)As[0]).Value >> ((IntLiteral)As[1]).Value);
                    Operators.RemoveAt(0);
                    As.RemoveAt(1);
                    i--;
                    changed = true;
                }
                // The lone operand is returned only inside these literal branches. Otherwise this
                // node is returned, even if zero removal left a single operand.
                if (As.Count == 1)
                    return As[0];
            }
            else if (As[0] is LongLiteral)
            {
                // Long folding needs an IntLiteral shift count. The count is masked to six bits,
                // and right shifts go through ulong.
                for (var i = 1; i != As.Count; i++)
                {
                    if (!(As[1] is IntLiteral)) break;
                    if (Operators[0] == Parser.NodeType.Tok_ShiftL) ((LongLiteral)As[0]).Value <<= ((IntLiteral)As[1]).Value;
                    else ((LongLiteral)As[0]).Value = (long)((ulong)((LongLiteral)As[0]).Value >> ((IntLiteral)As[1]).Value);
                    Operators.RemoveAt(0);
                    As.RemoveAt(1);
                    i--;
                    changed = true;
                }
                if (As.Count == 1)
                    return As[0];
            }
            return this;
        }
    }
}
