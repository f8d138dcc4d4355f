/*
 * Six n-ary operator nodes, each holding its operands in the list As: logical or, xor and and,
 * typed int, and bitwise or, xor and and, typed after their first operand. They share one pass
 * shape: the scans recurse into every operand, OptSubstituteUnusedVars replaces each operand in
 * place, and OptScanHasSideEffects caches a negative answer in possibleSideEffects.
 * OptConstMathOpt2 folds each operand, strips EnclosedExpression wrappers whose inner expression
 * still fits the list, then applies the operator's own literal rules. It may return a single
 * operand or literal in place of the node, and it sets changed whenever the list or a literal is
 * altered.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling
{
    /// <summary>
    /// Logical or over As; the constructor gives it an int type whatever its operands are.
    /// </summary>
    public class BoolOrExpression : TypedExpression, IBoolOrExpression
    {
        public BoolOrExpression(List<IBoolXORExpression> @as)
            : base(new BaseType(EType.Int, false))
        {
            As = @as;
        }
        public List<IBoolXORExpression> As;
        public override bool IsMutable() { return false; }
        public override void ScanUsedAsRR(bool mark)
        {
            // Operands are never marked, whatever mark says; every node in this file does the
            // same.
            foreach (IBoolXORExpression a in As) a.ScanUsedAsRR(false);
        }

        public override void OptScanForUsage()
        {
            foreach (IBoolXORExpression a in As)
                a.OptScanForUsage();
        }
        public override IStatement OptSubstituteUnusedVars()
        {
            for (int i = 0; i != As.Count; i++)
                As[i] = (IBoolXORExpression)As[i].OptSubstituteUnusedVars();
            return this;
        }
        public override bool OptScanHasSideEffects()
        {
            // While possibleSideEffects is set, the operands are walked. Once a walk finds none
            // with side effects, the flag is cleared, and later calls return false without
            // walking. A true result is not cached, so the operands are walked again on every
            // call.
            if (possibleSideEffects)
            {
                foreach (IBoolXORExpression statement in As)
                    if (statement.OptScanHasSideEffects()) return true;
                possibleSideEffects = false;
            }
            return false;
        }
        public override void OptScanForConstVars()
        {
            foreach (IBoolXORExpression statement in As)
                statement.OptScanForConstVars();
        }
        /// <summary>
        /// Operands are walked from last to first. Once a nonzero literal is seen, every operand to
        /// its right is dropped and operands to its left are dropped unless they have side effects
        /// or are nonzero literals themselves (which cut off what follows them in turn), since the
        /// result is fixed at 1.
        /// </summary>
        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            // this | 1 = 1, this | 0 = this
            bool clearing = false;
            // Walking backwards lets a nonzero literal cut off everything to its right before the
            // operands to its left are judged. For example, with x and y free of side effects, [x,
            // 5, y] keeps y at i=2. At i=1 the 5 removes y, becomes 1 and starts clearing. At i=0
            // x is removed, leaving [1], which is returned.
            for (int i = As.Count - 1; i != -1; i--)
            {
                As[i] = (IBoolXORExpression)As[i].OptConstMathOpt2(ref changed);
                if (As[i] is EnclosedExpression && ((EnclosedExpression)As[i]).A is IBoolXORExpression)
                {
                    As[i] = (IBoolXORExpression)((EnclosedExpression)As[i]).A;
                    changed = true;
                }
                // While clearing, an operand with side effects survives, and so does another
                // nonzero literal. That literal then takes the branch below and removes everything
                // after it, including side-effecting operands kept between the two.
                if (clearing && !As[i].OptScanHasSideEffects() && !(As[i] is IntLiteral && ((IntLiteral)As[i]).Value != 0))
                {
                    As.RemoveAt(i);
                    changed = true;
                }
                else if (As[i] is IntLiteral)
                    if (((IntLiteral)As[i]).Value != 0)
                    {
                        if ((i + 1) != As.Count)
                        {
                            As.RemoveRange(i + 1, As.Count - (i + 1));
                            changed = true;
                        }
                        if (((IntLiteral)As[i]).Value != 1)
                        {
                            ((IntLiteral)As[i]).Value = 1;
                            changed = true;
                        }
                        clearing = true;
                    }
                    else if (i != 0)
                    {
                        // A zero literal adds nothing and is removed, except at index 0, where the
                        // padding literal inserted below must stay.
                        As.RemoveAt(i);
                        changed = true;
                    }
            }
            if (As.Count == 1)
            {
                if (As[0] is IntLiteral) return As[0];
                // A lone non-literal operand is not returned bare; a 0 is put in front so the node
                // stays an or of two operands. For example, in [x, 0] the 0 at index 1 is removed,
                // then [0, x] is built; on the next pass the 0 at index 0 is kept, so the list is
                // stable.
                As.Insert(0, new IntLiteral(0));
            }
            return this;
        }
    }
    /// <summary>
    /// Logical xor over As, with an int type whatever its operands are.
    /// </summary>
    public class BoolXORExpression : TypedExpression, IBoolXORExpression
    {
        public BoolXORExpression(List<IBoolAndExpression> @as)
            : base(new BaseType(EType.Int, false))
        {
            As = @as;
        }
        public List<IBoolAndExpression> As;
        public override bool IsMutable() { return false; }
        public override void ScanUsedAsRR(bool mark)
        {
            foreach (IBoolAndExpression a in As) a.ScanUsedAsRR(false);
        }

        public override void OptScanForUsage()
        {
            foreach (IBoolAndExpression a in As)
                a.OptScanForUsage();
        }
        public override IStatement OptSubstituteUnusedVars()
        {
            for (int i = 0; i != As.Count; i++)
                As[i] = (IBoolAndExpression)As[i].OptSubstituteUnusedVars();
            return this;
        }
        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                foreach (IBoolAndExpression statement in As)
                    if (statement.OptScanHasSideEffects()) return true;
                possibleSideEffects = false;
            }
            return false;
        }
        public override void OptScanForConstVars()
        {
            foreach (IBoolAndExpression statement in As)
                statement.OptScanForConstVars();
        }
        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            for (int i = 0; i != As.Count; i++)
            {
                As[i] = (IBoolAndExpression)As[i].OptConstMathOpt2(ref changed);
                if (As[i] is EnclosedExpression && ((EnclosedExpression)As[i]).A is IBoolAndExpression)
                {
                    As[i] = (IBoolAndExpression)((EnclosedExpression)As[i]).A;
                    changed = true;
                }
            }
            // Only runs of adjacent literals are combined; literals separated by a non-literal
            // operand stay apart, and zero literals are not removed. Each pair folds to 0 when
            // both are nonzero or both are zero, and to 1 otherwise. For example, [3, 2, x]
            // becomes [0, x] because 3 and 2 are both nonzero.
            for (int i = 0; i != As.Count; i++)
            {
                if (As[i] is IntLiteral)
                {
                    // canonicalize a lone int literal to 1
                    if (i + 1 == As.Count || !(As[i + 1] is IntLiteral))
                    {
                        // A lone 0 or 1 falls through to the inner loop, which does nothing
                        // because no literal follows it; any other lone value, such as 7, becomes
                        // 1.
                        if (((IntLiteral)As[i]).Value != 0 && ((IntLiteral)As[i]).Value != 1)
                        {
                            ((IntLiteral)As[i]).Value = 1;
                            changed = true;
                            continue;
                        }
                    }
                    for (int j = i + 1; j != As.Count; j++)
                    {
                        if (!(As[j] is IntLiteral)) break;
                        ((IntLiteral)As[i]).Value = (((IntLiteral)As[i]).Value != 0) == (((IntLiteral)As[j]).Value != 0) ? 0 : 1;
                        // j is stepped back so that the operand shifted into slot j is examined
                        // next.
                        As.RemoveAt(j--);
                        changed = true;
                    }
                }
            }
            // A single remaining operand, literal or not, replaces the node.
            if (As.Count == 1)
                return As[0];
            return this;
        }
    }
    /// <summary>
    /// Logical and over As, with an int type whatever its operands are.
    /// </summary>
    public class BoolAndExpression : TypedExpression, IBoolAndExpression
    {
        public BoolAndExpression(List<IOrExpression> @as)
            : base(new BaseType(EType.Int, false))
        {
            As = @as;
        }
        public List<IOrExpression> As;
        public override bool IsMutable() { return false; }
        public override void ScanUsedAsRR(bool mark)
        {
            foreach (IOrExpression a in As) a.ScanUsedAsRR(false);
        }

        public override void OptScanForUsage()
        {
            foreach (IOrExpression a in As)
                a.OptScanForUsage();
        }
        public override IStatement OptSubstituteUnusedVars()
        {
            for (int i = 0; i != As.Count; i++)
                As[i] = (IOrExpression)As[i].OptSubstituteUnusedVars();
            return this;
        }
        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                foreach (IOrExpression statement in As)
                    if (statement.OptScanHasSideEffects()) return true;
                possibleSideEffects = false;
            }
            return false;
        }
        public override void OptScanForConstVars()
        {
            foreach (IOrExpression statement in As)
                statement.OptScanForConstVars();
        }
        /// <summary>
        /// Mirrors BoolOrExpression with the roles of 0 and 1 swapped. A zero literal fixes the
        /// result at 0; operands to its right are dropped, and operands to its left are dropped
        /// unless they have side effects or are zero literals themselves.
        /// </summary>
        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            // this & 0 = 0, this & 1 = this
            bool clearing = false;
            // For example, [x, 1] loses the 1 at i=1, then becomes [1, x] through the padding
            // below, which later passes keep. [x, 0, y] with no side effects loses y when the 0 is
            // reached, then loses x, and the lone 0 is returned.
            for (int i = As.Count - 1; i != -1; i--)
            {
                As[i] = (IOrExpression)As[i].OptConstMathOpt2(ref changed);
                if (As[i] is EnclosedExpression && ((EnclosedExpression)As[i]).A is IOrExpression)
                {
                    As[i] = (IOrExpression)((EnclosedExpression)As[i]).A;
                    changed = true;
                }
                // While clearing, side-effecting operands and further zero literals survive; a
                // zero further left then removes everything after it.
                if (clearing && !As[i].OptScanHasSideEffects() && !(As[i] is IntLiteral && ((IntLiteral)As[i]).Value == 0))
                {
                    As.RemoveAt(i);
                    changed = true;
                }
                else if (As[i] is IntLiteral)
                    if (((IntLiteral)As[i]).Value == 0)
                    {
                        if ((i + 1) != As.Count)
                        {
                            As.RemoveRange(i + 1, As.Count - (i + 1));
                            changed = true;
                        }
                        clearing = true;
                    }
                    else if (i != 0)
                    {
                        As.RemoveAt(i);
                        changed = true;
                    }
                    else if (((IntLiteral)As[i]).Value != 1)
                    {
                        ((IntLiteral)As[i]).Value = 1;
                        // A nonzero literal is kept only at index 0, the padding slot, where it is
                        // set to 1.
                        changed = true;
                    }
            }
            if (As.Count == 1)
            {
                if (As[0] is IntLiteral) return As[0];
                As.Insert(0, new IntLiteral(1));
            }
            return this;
        }
    }
    public class OrExpression : TypedExpression, IOrExpression
    {
        public OrExpression(List<IXORExpression> @as)
            : base(@as[0].Type.ShallowClone(false))
        {
            As = @as;
        }
        public List<IXORExpression> As;
        public override bool IsMutable() { return false; }
        public override void ScanUsedAsRR(bool mark)
        {
            foreach (IXORExpression a in As) a.ScanUsedAsRR(false);
        }

        public override void OptScanForUsage()
        {
            foreach (IXORExpression a in As)
                a.OptScanForUsage();
        }
        public override IStatement OptSubstituteUnusedVars()
        {
            for (int i = 0; i != As.Count; i++)
                As[i] = (IXORExpression)As[i].OptSubstituteUnusedVars();
            return this;
        }
        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                foreach (IXORExpression statement in As)
                    if (statement.OptScanHasSideEffects()) return true;
                possibleSideEffects = false;
            }
            return false;
        }
        public override void OptScanForConstVars()
        {
            foreach (IXORExpression statement in As)
                statement.OptScanForConstVars();
        }
        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            for (int i = 0; i != As.Count; i++)
            {
                As[i] = (IXORExpression)As[i].OptConstMathOpt2(ref changed);
                if (As[i] is EnclosedExpression && ((EnclosedExpression)As[i]).A is IXORExpression)
                {
                    As[i] = (IXORExpression)((EnclosedExpression)As[i]).A;
                    changed = true;
                }
            }
            // Adjacent literals of the same kind are merged into the first one in place; for
            // example, [x, 4, 1, y] becomes [x, 5, y]. An IntLiteral next to a LongLiteral is not
            // merged.
            for (int i = 0; i != As.Count; i++)
                if (As[i] is IntLiteral)
                {
                    for (int j = i + 1; j != As.Count; j++)
                    {
                        if (!(As[j] is IntLiteral)) break;
                        ((IntLiteral)As[i]).Value |= ((IntLiteral)As[j]).Value;
                        As.RemoveAt(j--);
                        changed = true;
                    }
                }
                else if (As[i] is LongLiteral)
                {
                    for (int j = i + 1; j != As.Count; j++)
                    {
                        if (!(As[j] is LongLiteral)) break;
                        ((LongLiteral)As[i]).Value |= ((LongLiteral)As[j]).Value;
                        As.RemoveAt(j--);
                        changed = true;
                    }
                }
            // Zero literals are dropped from the end toward the start, but the loop stops once one
            // operand is left. So [0] stays, while [0, x] becomes [x] and x is returned.
            for (int i = As.Count - 1; i != -1 && As.Count != 1; i--)
            {
                if (As[i] is IntLiteral && ((IntLiteral)As[i]).Value == 0 || As[i] is LongLiteral && ((LongLiteral)As[i]).Value == 0)
                {
                    As.RemoveAt(i);
                    changed = true;
                }
            }
            if (As.Count == 1)
                return As[0];
            return this;
        }
    }
    /// <summary>
    /// Bitwise xor over As, typed as a clone of its first operand's type.
    /// </summary>
    public class XORExpression : TypedExpression, IXORExpression
    {
        public XORExpression(List<IAndExpression> @as)
            : base(@as[0].Type.ShallowClone(false))
        {
            As = @as;
        }
        public List<IAndExpression> As;
        public override bool IsMutable() { return false; }
        public override void ScanUsedAsRR(bool mark)
        {
            foreach (IAndExpression a in As) a.ScanUsedAsRR(false);
        }
        public override void OptScanForUsage()
        {
            foreach (IAndExpression a in As)
                a.OptScanForUsage();
        }
        public override IStatement OptSubstituteUnusedVars()
        {
            for (int i = 0; i != As.Count; i++)
                As[i] = (IAndExpression)As[i].OptSubstituteUnusedVars();
            return this;
        }
        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                foreach (IAndExpression statement in As)
                    if (statement.OptScanHasSideEffects()) return true;
                possibleSideEffects = false;
            }
            return false;
        }
        public override void OptScanForConstVars()
        {
            foreach (IAndExpression statement in As)
                statement.OptScanForConstVars();
        }
        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            for (int i = 0; i != As.Count; i++)
            {
                As[i] = (IAndExpression)As[i].OptConstMathOpt2(ref changed);
                if (As[i] is EnclosedExpression && ((EnclosedExpression)As[i]).A is IAndExpression)
                {
                    As[i] = (IAndExpression)((EnclosedExpression)As[i]).A;
                    changed = true;
                }
            }
            // Adjacent same-kind literals are merged with ^; for example, [6, 3, x] becomes [5,
            // x]. No identity literal is removed afterwards, so a 0 stays as an operand.
            for (int i = 0; i != As.Count; i++)
                if (As[i] is IntLiteral)
                {
                    for (int j = i + 1; j != As.Count; j++)
                    {
                        if (!(As[j] is IntLiteral)) break;
                        ((IntLiteral)As[i]).Value ^= ((IntLiteral)As[j]).Value;
                        As.RemoveAt(j--);
                        changed = true;
                    }
                }
                else if (As[i] is LongLiteral)
                {
                    for (int j = i + 1; j != As.Count; j++)
                    {
                        if (!(As[j] is LongLiteral)) break;
                        ((LongLiteral)As[i]).Value ^= ((LongLiteral)As[j]).Value;
                        As.RemoveAt(j--);
                        changed = true;
                    }
                }
            if (As.Count == 1)
                return As[0];
            return this;
        }
    }
    /// <summary>
    /// Bitwise and over As, typed as a clone of its first operand's type.
    /// </summary>
    public class AndExpression : TypedExpression, IAndExpression
    {
        public AndExpression(List<IEqualityExpression> @as)
            : base(@as[0].Type.ShallowClone(false))
        {
            As = @as;
        }
        public List<IEqualityExpression> As;
        public override bool IsMutable() { return false; }
        public override void ScanUsedAsRR(bool mark)
        {
            foreach (IEqualityExpression a in As) a.ScanUsedAsRR(false);
        }

        public override void OptScanForUsage()
        {
            foreach (IEqualityExpression a in As)
                a.OptScanForUsage();
        }
        public override IStatement OptSubstituteUnusedVars()
        {
            for (int i = 0; i != As.Count; i++)
                As[i] = (IEqualityExpression)As[i].OptSubstituteUnusedVars();
            return this;
        }
        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                foreach (IEqualityExpression statement in As)
                    if (statement.OptScanHasSideEffects()) return true;
                possibleSideEffects = false;
            }
            return false;
        }
        public override void OptScanForConstVars()
        {
            foreach (IEqualityExpression statement in As)
                statement.OptScanForConstVars();
        }
        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            for (int i = 0; i != As.Count; i++)
            {
                As[i] = (IEqualityExpression)As[i].OptConstMathOpt2(ref changed);
                if (As[i] is EnclosedExpression && ((EnclosedExpression)As[i]).A is IEqualityExpression)
                {
                    As[i] = (IEqualityExpression)((EnclosedExpression)As[i]).A;
                    changed = true;
                }
            }
            // Adjacent same-kind literals are merged with &; for example, [12, 10, x] becomes [8,
            // x].
            for (int i = 0; i != As.Count; i++)
                if (As[i] is IntLiteral)
                {
                    for (int j = i + 1; j != As.Count; j++)
                    {
                        if (!(As[j] is IntLiteral)) break;
                        ((IntLiteral)As[i]).Value &= ((IntLiteral)As[j]).Value;
                        As.RemoveAt(j--);
                        changed = true;
                    }
                }
                else if (As[i] is LongLiteral)
                {
                    for (int j = i + 1; j != As.Count; j++)
                    {
                        if (!(As[j] is LongLiteral)) break;
                        ((LongLiteral)As[i]).Value &= ((LongLiteral)As[j]).Value;
                        As.RemoveAt(j--);
                        changed = true;
                    }
                }
            // -1 has every bit set, so it leaves the other operands unchanged and is dropped,
            // stopping once one operand remains; [-1, x] becomes x.
            for (int i = As.Count - 1; i != -1 && As.Count != 1; i--)
            {
                if (As[i] is IntLiteral && ((IntLiteral)As[i]).Value == -1)
                {
                    As.RemoveAt(i);
                    changed = true;
                }
                else if (As[i] is LongLiteral && ((LongLiteral)As[i]).Value == -1)
                {
                    As.RemoveAt(i);
                    changed = true;
                }
            }
            if (As.Count == 1)
                return As[0];
            return this;
        }
    }
}
