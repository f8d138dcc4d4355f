/*
 * Holds a chain of operands As joined by Operators, where Operators[i] sits between As[i] and
 * As[i+1], so there is one fewer operator than operands. The scan methods forward to every
 * operand, and OptScanHasSideEffects also reports true for a division or remainder by a literal
 * zero. OptConstMathOpt2 first optimises and unwraps each operand, then folds the leading run of
 * literals from the left, then drops operands equal to 1 where they multiply or divide. When only
 * one operand is left, it returns that operand in place of the node.
 */
using System.Collections.Generic;
using Eldetro.IXPL.Compiling.Parser;

namespace Eldetro.IXPL.Compiling
{
    public class MultiplicativeExpression : TypedExpression, IMultiplicativeExpression
    {
        /// <summary>
        /// As and Operators are edited in step. Each fold removes Operators[0] and As[1] together,
        /// so the rule that Operators[i] lies between As[i] and As[i+1] keeps holding.
        /// </summary>
        public List<IUnaryExpression> As;
        public List<NodeType> Operators;

        public MultiplicativeExpression(List<IUnaryExpression> @as, List<NodeType> operators, TypeDefContent type) :
            base(type.ShallowClone(false))
        {
            As = @as;
            Operators = operators;
        }

        public override bool IsMutable()
        {
            return false;
        }

        public override void ScanUsedAsRR(bool mark)
        {
            // Operands are always scanned with false, whatever mark is passed.
            foreach (var a in As)
                a.ScanUsedAsRR(false);
        }

        public override void OptScanForUsage()
        {
            foreach (var a in As)
                a.OptScanForUsage();
        }

        public override IStatement OptSubstituteUnusedVars()
        {
            for (var i = 0; i != As.Count; i++)
                As[i] = (IUnaryExpression) As[i].OptSubstituteUnusedVars();
            return this;
        }

        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                foreach (var a in As)
                    if (a.OptScanHasSideEffects())
                        return true;
                // Operators[i] takes As[i+1] as its right operand, so that is the operand checked
                // for a zero literal.
                for (var i = 0; i != Operators.Count; i++)
                {
                    if (Operators[i] != NodeType.Tok_Slash && Operators[i] != NodeType.Tok_Percent) continue;
                    // A literal zero divisor of any numeric kind makes the chain count as having
                    // side effects, and possibleSideEffects is left set.
                    if (As[i + 1] is IntLiteral && ((IntLiteral) As[i + 1]).Value == 0 ||
                        As[i + 1] is LongLiteral && ((LongLiteral) As[i + 1]).Value == 0 ||
                        As[i + 1] is FloatLiteral && ((FloatLiteral) As[i + 1]).Value == 0 ||
                        As[i + 1] is DoubleLiteral && ((DoubleLiteral) As[i + 1]).Value == 0)
                    {
                        return true;
                    }
                }
                possibleSideEffects = false;
            }
            return false;
        }

        public override void OptScanForConstVars()
        {
            foreach (var a in As)
                a.OptScanForConstVars();
        }

        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            for (var i = 0; i != As.Count; i++)
            {
                As[i] = (IUnaryExpression) As[i].OptConstMathOpt2(ref changed);
                // Only wrappers whose inner is an IUnaryExpression are unwrapped, because As holds
                // that type.
                if (!(As[i] is EnclosedExpression) || !(((EnclosedExpression) As[i]).A is IUnaryExpression)) continue;
                As[i] = (IUnaryExpression) ((EnclosedExpression) As[i]).A;
                changed = true;
            }

            // Folding only ever combines As[0] with As[1], so only a leading run of same-kind
            // literals is reduced, and x * 2 * 3 stays as it is. Trace: As [2, 3, x] with
            // Operators [*, /]; 2 * 3 stores 6 in As[0] and removes * and 3, giving [6, x] with
            // [/]; As[1] is then not an IntLiteral, so the loop stops.
            if (As[0] is IntLiteral)
            {
                // After each fold, i is stepped back so the loop keeps going while As shrinks; i
                // only counts attempts and is never used as an index.
                for (var i = 1; i != As.Count; i++)
                {
                    if (!(As[1] is IntLiteral))
                        break;
                    switch (Operators[0])
                    {
                        case NodeType.Tok_Asterisk:
                            ((IntLiteral) As[0]).Value *= ((IntLiteral) As[1]).Value;
                            Operators.RemoveAt(0);
                            As.RemoveAt(1);
                            i--;
                            changed = true;
                            break;
                        // A zero divisor is never folded. Setting i to As.Count - 1 ends the loop
                        // after this pass and leaves the division in the tree.
                        case NodeType.Tok_Slash:
                            if (((IntLiteral) As[1]).Value != 0)
                            {
                                ((IntLiteral) As[0]).Value /= ((IntLiteral) As[1]).Value;
                                Operators.RemoveAt(0);
                                As.RemoveAt(1);
                                i--;
                                changed = true;
                            }
                            else
                                i = As.Count - 1;
                            break;
                        // Any operator other than * and / is folded with %, again only when the
                        // divisor is not zero.
                        default:
                            if (((IntLiteral) As[1]).Value != 0)
                            {
                                ((IntLiteral) As[0]).Value %= ((IntLiteral) As[1]).Value;
                                Operators.RemoveAt(0);
                                As.RemoveAt(1);
                                i--;
                                changed = true;
                            }
                            else
                                i = As.Count - 1;
                            break;
                    }
                }
            }
            else if (As[0] is LongLiteral)
            {
                // The LongLiteral and DoubleLiteral branches repeat the IntLiteral steps, and each
                // needs As[1] to be the same literal kind as As[0].
                for (var i = 1; i != As.Count; i++)
                {
                    if (!(As[1] is LongLiteral))
                        break;
                    switch (Operators[0])
                    {
                        case NodeType.Tok_Asterisk:
                            ((LongLiteral) As[0]).Value *= ((LongLiteral) As[1]).Value;
                            Operators.RemoveAt(0);
                            As.RemoveAt(1);
                            i--;
                            changed = true;
                            break;
                        case NodeType.Tok_Slash:
                            if (((LongLiteral) As[1]).Value != 0)
                            {
                                ((LongLiteral) As[0]).Value /= ((LongLiteral) As[1]).Value;
                                Operators.RemoveAt(0);
                                As.RemoveAt(1);
                                i--;
                                changed = true;
                            }
                            else
                                i = As.Count - 1;
                            break;
                        default:
                            if (((LongLiteral) As[1]).Value != 0)
                            {
                                ((LongLiteral) As[0]).Value %= ((LongLiteral) As[1]).Value;
                                Operators.RemoveAt(0);
                                As.RemoveAt(1);
                                i--;
                                changed = true;
                            }
                            else
                                i = As.Count - 1;
                            break;
                    }
                }
            }
            else if (As[0] is DoubleLiteral)
            {
                for (var i = 1; i != As.Count; i++)
                {
                    if (!(As[1] is DoubleLiteral))
                        break;
                    switch (Operators[0])
                    {
                        case NodeType.Tok_Asterisk:
                            ((DoubleLiteral) As[0]).Value *= ((DoubleLiteral) As[1]).Value;
                            Operators.RemoveAt(0);
                            As.RemoveAt(1);
                            i--;
                            changed = true;
                            break;
                        case NodeType.Tok_Slash:
                            if (((DoubleLiteral) As[1]).Value != 0)
                            {
                                ((DoubleLiteral) As[0]).Value /= ((DoubleLiteral) As[1]).Value;
                                Operators.RemoveAt(0);
                                As.RemoveAt(1);
                                i--;
                                changed = true;
                            }
                            else
                                i = As.Count - 1;
                            break;
                        default:
                            if (((DoubleLiteral) As[1]).Value != 0)
                            {
                                ((DoubleLiteral) As[0]).Value %= ((DoubleLiteral) As[1]).Value;
                                Operators.RemoveAt(0);
                                As.RemoveAt(1);
                                i--;
                                changed = true;
                            }
                            else
                                i = As.Count - 1;
                            break;
                    }
                }
            }
            else
            {
                // Here As[0] may be a FloatLiteral, or a MakeVec3 whose X, Y and Z are all
                // FloatLiterals. Each step combines As[0] with As[1] and stops at the first pair
                // it cannot fold.
                for (var i = 1; i != As.Count; i++)
                {
                    if ((As[0] as FloatLiteral) != null)
                    {
                        if (As[1] is FloatLiteral)
                        {
                            switch (Operators[0])
                            {
                                case NodeType.Tok_Asterisk:
                                    ((FloatLiteral) As[0]).Value *= ((FloatLiteral) As[1]).Value;
                                    Operators.RemoveAt(0);
                                    As.RemoveAt(1);
                                    i--;
                                    changed = true;
                                    break;
                                case NodeType.Tok_Slash:
                                    if (((FloatLiteral) As[1]).Value != 0)
                                    {
                                        ((FloatLiteral) As[0]).Value /= ((FloatLiteral) As[1]).Value;
                                        Operators.RemoveAt(0);
                                        As.RemoveAt(1);
                                        i--;
                                        changed = true;
                                    }
                                    else
                                        i = As.Count - 1;
                                    break;
                                default:
                                    if (((FloatLiteral) As[1]).Value != 0)
                                    {
                                        ((FloatLiteral) As[0]).Value %= ((FloatLiteral) As[1]).Value;
                                        Operators.RemoveAt(0);
                                        As.RemoveAt(1);
                                        i--;
                                        changed = true;
                                    }
                                    else
                                        i = As.Count - 1;
                                    break;
                            }
                        }
                        else if (As[1] is MakeVec3 && ((MakeVec3) As[1]).X is FloatLiteral &&
                                 ((MakeVec3) As[1]).Y is FloatLiteral && ((MakeVec3) As[1]).Z is FloatLiteral)
                        {
                            // A float scalar followed by an all-literal vector: each component of
                            // the vector is multiplied by the scalar, and the vector takes the
                            // scalar's place. For example, 2 with (1, 2, 3) gives (2, 4, 6).
                            var vec = (MakeVec3) As[1];
                            ((FloatLiteral) vec.X).Value *= ((FloatLiteral) As[0]).Value;
                            ((FloatLiteral) vec.Y).Value *= ((FloatLiteral) As[0]).Value;
                            ((FloatLiteral) vec.Z).Value *= ((FloatLiteral) As[0]).Value;
                            As[0] = vec;
                            Operators.RemoveAt(0);
                            As.RemoveAt(1);
                            i--;
                            changed = true;
                        }
                        else
                            break;
                    }
                    else if (As[0] is MakeVec3 && ((MakeVec3) As[0]).X is FloatLiteral &&
                             ((MakeVec3) As[0]).Y is FloatLiteral && ((MakeVec3) As[0]).Z is FloatLiteral)
                    {
                        var vec1 = (MakeVec3) As[0];
                        if (As[1] is FloatLiteral)
                        {
                            // A vector followed by a scalar: * scales each component, any other
                            // operator divides each component, and a zero scalar stops the
                            // folding.
                            if (Operators[0] == NodeType.Tok_Asterisk)
                            {
                                ((FloatLiteral) vec1.X).Value *= ((FloatLiteral) As[1]).Value;
                                ((FloatLiteral) vec1.Y).Value *= ((FloatLiteral) As[1]).Value;
                                ((FloatLiteral) vec1.Z).Value *= ((FloatLiteral) As[1]).Value;
                                Operators.RemoveAt(0);
                                As.RemoveAt(1);
                                i--;
                                changed = true;
                            }
                            else if (((FloatLiteral) As[1]).Value != 0)
                            {
                                ((FloatLiteral) vec1.X).Value /= ((FloatLiteral) As[1]).Value;
                                ((FloatLiteral) vec1.Y).Value /= ((FloatLiteral) As[1]).Value;
                                ((FloatLiteral) vec1.Z).Value /= ((FloatLiteral) As[1]).Value;
                                Operators.RemoveAt(0);
                                As.RemoveAt(1);
                                i--;
                                changed = true;
                            }
                            else
                                break;
                        }
                        else if (As[1] is MakeVec3 && ((MakeVec3) As[1]).X is FloatLiteral &&
                                 ((MakeVec3) As[1]).Y is FloatLiteral && ((MakeVec3) As[1]).Z is FloatLiteral)
                        {
                            // Two all-literal vectors become one FloatLiteral holding the sum of
                            // the component products, so (1, 2, 3) and (4, 5, 6) give 4 + 10 + 18
                            // = 32.
                            var vec2 = (MakeVec3) As[1];
                            As[0] = new FloatLiteral(((FloatLiteral) vec1.X).Value*((FloatLiteral) vec2.X).Value +
                                                     ((FloatLiteral) vec1.Y).Value*((FloatLiteral) vec2.Y).Value +
                                                     ((FloatLiteral) vec1.Z).Value*((FloatLiteral) vec2.Z).Value);
                            Operators.RemoveAt(0);
                            As.RemoveAt(1);
                            i--;
                            changed = true;
                        }
                        else
                            break;
                    }
                    else
                        break;
                }
            }

            // Walking from the end keeps the indexes of operands not yet visited valid while items
            // are removed. An operand equal to 1 is dropped when the operator before it is * or /,
            // or when it is the first operand and the next operator is *; in 1 / x the 1 stays.
            // Example: [x, 1, y] with [*, *] loses the 1 and Operators[0], giving [x, y] with [*].
            for (var i = As.Count - 1; i != -1; i--)
            {
                var a = As[i];
                // The last remaining operand is never removed, so [1, 1] with [*] reduces to a
                // single 1 rather than to nothing.
                if (As.Count == 1) continue;
                if (!(i != 0 && (Operators[i - 1] == NodeType.Tok_Asterisk || Operators[i - 1] == NodeType.Tok_Slash) ||
                      i == 0 && Operators[0] == NodeType.Tok_Asterisk)) continue;
                if ((a is IntLiteral && ((IntLiteral)a).Value == 1 ||
                    a is LongLiteral && ((LongLiteral)a).Value == 1 ||
                    a is FloatLiteral && ((FloatLiteral)a).Value == 1 ||
                    a is DoubleLiteral && ((DoubleLiteral)a).Value == 1))
                {
                    // For the first operand, the operator after it is removed; for any other
                    // operand, the operator before it.
                    Operators.RemoveAt(i == 0 ? 0 : i - 1);
                    As.RemoveAt(i);
                    changed = true;
                }
            }
            // A chain reduced to one operand is replaced by that operand.
            if (As.Count == 1)
                return As[0];
            return this;
        }
    }
}
