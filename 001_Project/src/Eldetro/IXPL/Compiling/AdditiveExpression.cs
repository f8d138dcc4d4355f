/*
 * Represents a chain of additive operands and simplifies it during the optimizer passes.
 * Operators[k] joins As[k] and As[k+1], so Operators is one shorter than As, and every rewrite
 * removes one entry from each list. The scan passes recurse into each operand. OptConstMathOpt2
 * folds leading numeric or vector literals and drops zero operands; for non-base types it merges
 * array literals instead. It may return a single operand in place of this node.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling
{
    public class AdditiveExpression : TypedExpression, IAdditiveExpression
    {
        /// <summary>
        /// Operands in source order. OptConstMathOpt2 reads As[0] without checking the count, so
        /// this list must not be empty.
        /// </summary>
        public List<IMultiplicativeExpression> As;
        /// <summary>
        /// Folding reads only Operators[0], and treats any operator other than Tok_Plus as
        /// subtraction.
        /// </summary>
        public List<Parser.NodeType> Operators;

        public AdditiveExpression(List<IMultiplicativeExpression> _as, List<Parser.NodeType> operators, TypeDefContent type)
            : base(type.ShallowClone(false))
        {
            As = _as;
            Operators = operators;
        }

        public override bool IsMutable()
        {
            return false;
        }

        /// <summary>
        /// The mark argument is ignored. The first operand is scanned with false. Once an operand's
        /// type is an array whose element type IsRef, every later operand is scanned with true. For
        /// [a, refArr, b], a and refArr get false and b gets true.
        /// </summary>
        public override void ScanUsedAsRR(bool mark)
        {
            bool temp = false;
            foreach (IMultiplicativeExpression e in As)
            {
                e.ScanUsedAsRR(temp);
                if (e.Type.Type == EType.Array && ((ArrayType)e.Type).ElementType.IsRef)
                    temp = true;
            }
        }

        public override void OptScanForUsage()
        {
            foreach (IMultiplicativeExpression e in As)
                e.OptScanForUsage();
        }

        public override IStatement OptSubstituteUnusedVars()
        {
            for (var i = 0; i != As.Count; i++)
                As[i] = (IMultiplicativeExpression)As[i].OptSubstituteUnusedVars();
            return this;
        }

        /// <summary>
        /// The inherited possibleSideEffects flag caches the answer. It is cleared once every
        /// operand reports no side effects, and later calls then return false without recursing.
        /// </summary>
        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                foreach (IMultiplicativeExpression e in As)
                    if (e.OptScanHasSideEffects())
                        return true;
                possibleSideEffects = false;
            }
            return false;
        }

        public override void OptScanForConstVars()
        {
            foreach (IMultiplicativeExpression e in As)
                e.OptScanForConstVars();
        }

        /// <summary>
        /// Operands are optimized before folding. Callers must use the returned node, because it is
        /// As[0] itself when only one operand remains. changed is only ever set to true here.
        /// </summary>
        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            for (var i = 0; i != As.Count; i++)
            {
                As[i] = (IMultiplicativeExpression)As[i].OptConstMathOpt2(ref changed);
                // An EnclosedExpression whose inner A is already a multiplicative expression is
                // unwrapped, so the inner node sits directly in this slot.
                if (As[i] is EnclosedExpression && ((EnclosedExpression)As[i]).A is IMultiplicativeExpression)
                {
                    As[i] = (IMultiplicativeExpression)((EnclosedExpression)As[i]).A;
                    changed = true;
                }
            }
            if (As[0].Type is BaseType)
            {
                // Only a run of literals at the start folds. The i-- holds i at 1, so As[1] is
                // always the next operand, and the literal in As[0] is changed in place. For 2 + 3
                // - x, As becomes [5, x] with Operators [-], and then x stops the run. In x + 2 +
                // 3 nothing folds.
                if (As[0] is IntLiteral)
                {
                    for (var i = 1; i != As.Count; i++)
                    {
                        if (!(As[1] is IntLiteral))
                            break;
                        if (Operators[0] == Parser.NodeType.Tok_Plus)
                            ((IntLiteral)As[0]).Value += ((IntLiteral)As[1]).Value;
                        else
                            ((IntLiteral)As[0]).Value -= ((IntLiteral)As[1]).Value;
                        Operators.RemoveAt(0);
                        As.RemoveAt(1);
                        i--;
                        changed = true;
                    }
                }
                else if (As[0] is LongLiteral)
                {
                    // The long, float and double folds have the same shape as the int fold. An
                    // operand of a different literal class stops the run.
                    for (var i = 1; i != As.Count; i++)
                    {
                        if (!(As[1] is LongLiteral)) break;
                        if (Operators[0] == Parser.NodeType.Tok_Plus) ((LongLiteral)As[0]).Value += ((LongLiteral)As[1]).Value;
                        else ((LongLiteral)As[0]).Value -= ((LongLiteral)As[1]).Value;
                        Operators.RemoveAt(0);
                        As.RemoveAt(1);
                        i--;
                        changed = true;
                    }
                }
                else if (As[0] is FloatLiteral)
                {
                    for (var i = 1; i != As.Count; i++)
                    {
                        if (!(As[1] is FloatLiteral)) break;
                        if (Operators[0] == Parser.NodeType.Tok_Plus) ((FloatLiteral)As[0]).Value += ((FloatLiteral)As[1]).Value;
                        else ((FloatLiteral)As[0]).Value -= ((FloatLiteral)As[1]).Value;
                        Operators.RemoveAt(0);
                        As.RemoveAt(1);
                        i--;
                        changed = true;
                    }
                }
                else if (As[0] is DoubleLiteral)
                {
                    for (var i = 1; i != As.Count; i++)
                    {
                        if (!(As[1] is DoubleLiteral)) break;
                        if (Operators[0] == Parser.NodeType.Tok_Plus)
                            ((DoubleLiteral)As[0]).Value += ((DoubleLiteral)As[1]).Value;
                        else
                            ((DoubleLiteral)As[0]).Value -= ((DoubleLiteral)As[1]).Value;
                        Operators.RemoveAt(0);
                        As.RemoveAt(1);
                        i--;
                        changed = true;
                    }
                }
                else if (As[0] is MakeVec3 && ((MakeVec3)As[0]).X is FloatLiteral && ((MakeVec3)As[0]).Y is FloatLiteral && ((MakeVec3)As[0]).Z is FloatLiteral)
                {
                    // Vectors fold only when both sides are MakeVec3 with three FloatLiteral
                    // components, working componentwise into the left vector: (1,2,3) - (1,1,1)
                    // gives (0,1,2).
                    for (var i = 1; i != As.Count; i++)
                    {
                        if (!(As[1] is MakeVec3) || !(((MakeVec3)As[1]).X is FloatLiteral) || !(((MakeVec3)As[1]).Y is FloatLiteral) || !(((MakeVec3)As[1]).Z is FloatLiteral))
                            break;
                        MakeVec3 left = (MakeVec3)As[0], right = (MakeVec3)As[1];
                        if (Operators[0] == Parser.NodeType.Tok_Plus)
                        {
                            ((FloatLiteral)left.X).Value += ((FloatLiteral)right.X).Value;
                            ((FloatLiteral)left.Y).Value += ((FloatLiteral)right.Y).Value;
                            ((FloatLiteral)left.Z).Value += ((FloatLiteral)right.Z).Value;
                        }
                        else
                        {
                            ((FloatLiteral)left.X).Value -= ((FloatLiteral)right.X).Value;
                            ((FloatLiteral)left.Y).Value -= ((FloatLiteral)right.Y).Value;
                            ((FloatLiteral)left.Z).Value -= ((FloatLiteral)right.Z).Value;
                        }
                        Operators.RemoveAt(0);
                        As.RemoveAt(1);
                        i--;
                        changed = true;
                    }
                }
                // Zero operands are dropped, walking backwards so a removal does not shift indices
                // still to visit. A zero at i > 0 removes Operators[i-1] with it: a - 0 + b
                // becomes a + b. A leading zero goes only before a plus (0 + a - b becomes a - b),
                // since 0 - a cannot drop the zero without negating a. As.Count != 1 keeps the
                // last operand.
                for (var i = As.Count - 1; i != -1; i--)
                {
                    var a = As[i];
                    if (As.Count != 1)
                        if (i != 0 || i == 0 && Operators[0] == Parser.NodeType.Tok_Plus)
                            if ((a is IntLiteral && ((IntLiteral)a).Value == 0) || (a is LongLiteral && ((LongLiteral)a).Value == 0) || (a is FloatLiteral && ((FloatLiteral)a).Value == 0) || (a is DoubleLiteral && ((DoubleLiteral)a).Value == 0D) ||
                                (a is MakeVec3 && ((MakeVec3)a).X is FloatLiteral && ((FloatLiteral)((MakeVec3)a).X).Value == 0 && ((MakeVec3)a).Y is FloatLiteral && ((FloatLiteral)((MakeVec3)a).Y).Value == 0 && ((MakeVec3)a).Z is FloatLiteral && ((FloatLiteral)((MakeVec3)a).Z).Value == 0))
                            {
                                Operators.RemoveAt(i == 0 ? 0 : i - 1);
                                As.RemoveAt(i);
                                changed = true;
                            }
                }
            }
            else
            {
                // An Array literal absorbs the operands after it. An operand assignable to the
                // array's type must itself be an Array literal, whose elements are appended; if it
                // is not, merging stops. Any other operand is appended as one element. So [a] +
                // [b, c] + d, with d not assignable, becomes [a, b, c, d].
                for (var i = 0; i != As.Count; i++)
                {
                    if (As[i] is Array)
                    {
                        var temp = ((Array)As[i]);
                        for (int j = i + 1; j != As.Count; j++)
                            if (temp.Type.IsAssignableFrom(As[j].Type, false))
                            {
                                if (!(As[j] is Array))
                                    break;
                                temp.Elements.AddRange(((Array)As[j]).Elements);
                                // After the j--, j points at the operator before the removed
                                // operand, and the loop's j++ lands on the next operand.
                                As.RemoveAt(j--);
                                Operators.RemoveAt(j);
                                changed = true;
                            }
                            else
                            {
                                temp.Elements.Add((IAssignmentExpression)As[j]);
                                As.RemoveAt(j--);
                                Operators.RemoveAt(j);
                                changed = true;
                            }
                    }
                }
            }
            if (As.Count == 1)
                return As[0];
            return this;
        }
    }
}
