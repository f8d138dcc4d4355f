/*
 * Models a choice between ThenExpr and ElseExpr driven by Condition, typed as a clone of
 * ThenExpr's type. It implements the same optimizer passes as the other expression nodes,
 * recursing into all three parts. Constant folding differs: a condition that folds to an int
 * literal selects one branch, and that branch replaces the whole node.
 */
using System;

namespace Eldetro.IXPL.Compiling
{
    public class ConditionalExpression : TypedExpression, IConditionalExpression
    {
        public ConditionalExpression(IBoolOrExpression condition, IAssignmentExpression thenExpr, IAssignmentExpression elseExpr)
            : base(thenExpr.Type.ShallowClone(false))
        {
            Condition = condition;
            ThenExpr = thenExpr;
            ElseExpr = elseExpr;
        }
        public IBoolOrExpression Condition;
        public IAssignmentExpression ThenExpr;
        public IAssignmentExpression ElseExpr;
        public override void ScanUsedAsRR(bool mark)
        {
            // None of the three parts is marked, whatever mark says.
            Condition.ScanUsedAsRR(false);
            ThenExpr.ScanUsedAsRR(false);
            ElseExpr.ScanUsedAsRR(false);
        }
        public override bool IsMutable() { return false; }

        public override void OptScanForUsage()
        {
            Condition.OptScanForUsage();
            ThenExpr.OptScanForUsage();
            ElseExpr.OptScanForUsage();
        }
        public override IStatement OptSubstituteUnusedVars()
        {
            Condition = (IBoolOrExpression)Condition.OptSubstituteUnusedVars();
            ThenExpr = (IAssignmentExpression)ThenExpr.OptSubstituteUnusedVars();
            ElseExpr = (IAssignmentExpression)ElseExpr.OptSubstituteUnusedVars();
            return this;
        }
        public override bool OptScanHasSideEffects()
        {
            // Both branches count toward side effects even though only one is evaluated; a
            // negative answer is cached in possibleSideEffects.
            if (possibleSideEffects)
            {
                if (Condition.OptScanHasSideEffects()) return true;
                if (ThenExpr.OptScanHasSideEffects()) return true;
                if (ElseExpr.OptScanHasSideEffects()) return true;
                possibleSideEffects = false;
            }
            return false;
        }
        public override void OptScanForConstVars()
        {
            Condition.OptScanForConstVars();
            ThenExpr.OptScanForConstVars();
            ElseExpr.OptScanForConstVars();
        }
        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            Condition = (IBoolOrExpression)Condition.OptConstMathOpt2(ref changed);
            // The wrapper is removed before the literal test, so a parenthesized literal condition
            // still selects a branch.
            if (Condition is EnclosedExpression && Condition != null)
            {
                Condition = (IBoolOrExpression)((EnclosedExpression)Condition).A;
                changed = true;
            }
            // Nonzero selects ThenExpr and zero selects ElseExpr. The other branch is dropped, and
            // the chosen one is folded and unwrapped before it is returned. changed is set in
            // either case because the node itself is replaced.
            if (Condition is IntLiteral)
            {
                if (((IntLiteral)Condition).Value != 0)
                {
                    ThenExpr = ThenExpr.OptConstMathOpt2(ref changed);
                    if (ThenExpr is EnclosedExpression)
                        ThenExpr = ((EnclosedExpression)ThenExpr).A;
                    changed = true;
                    return ThenExpr;
                }
                else
                {
                    ElseExpr = ElseExpr.OptConstMathOpt2(ref changed);
                    if (ElseExpr is EnclosedExpression)
                        ElseExpr = ((EnclosedExpression)ElseExpr).A;
                    changed = true;
                    return ElseExpr;
                }
            }
            // With a non-literal condition, both branches are folded and unwrapped, and the node
            // itself is kept.
            ThenExpr = ThenExpr.OptConstMathOpt2(ref changed);
            if (ThenExpr is EnclosedExpression)
            {
                ThenExpr = ((EnclosedExpression)ThenExpr).A;
                changed = true;
            }
            ElseExpr = ElseExpr.OptConstMathOpt2(ref changed);
            if (ElseExpr is EnclosedExpression)
            {
                ElseExpr = ((EnclosedExpression)ElseExpr).A;
                changed = true;
            }
            return this;
        }
    }
}
