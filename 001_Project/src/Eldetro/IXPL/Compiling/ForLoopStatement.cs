/*
 * Represents a for loop with four parts: initialization statements, an optional condition,
 * increment expressions and a body, visited in that order by every pass. A null Condition means
 * the loop has no test, and every pass checks for null before using it. Flow simplification prunes
 * each part and turns a constant nonzero condition into null. Constant folding replaces each part
 * with its folded form and unwraps EnclosedExpression results to their inner A.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling
{
    public class ForLoopStatement : IStatement
    {
        public List<IStatement> Initialization;
        /// <summary>
        /// May be null; OptSimplifyFlow also sets it to null when it is a nonzero IntLiteral.
        /// </summary>
        public IAssignmentExpression Condition;
        public List<IAssignmentExpression> Increments;
        public List<IStatement> Body;

        public ForLoopStatement(IAssignmentExpression condition)
        {
            this.Initialization = new List<IStatement>();
            this.Condition = condition;
            this.Increments = new List<IAssignmentExpression>();
            this.Body = new List<IStatement>();
        }



        /// <summary>
        /// Every part is scanned with mark false, whatever mark this loop receives.
        /// </summary>
        public void ScanUsedAsRR(bool mark)
        {
            foreach (IStatement st in Initialization) st.ScanUsedAsRR(false);
            if (Condition != null) Condition.ScanUsedAsRR(false);
            foreach (IAssignmentExpression ex in Increments) ex.ScanUsedAsRR(false);
            foreach (IStatement st in Body) st.ScanUsedAsRR(false);
        }

        public void OptScanForUsage()
        {
            foreach (IStatement st in Initialization) st.OptScanForUsage();
            if (Condition != null) Condition.OptScanForUsage();
            foreach (IAssignmentExpression ex in Increments) ex.OptScanForUsage();
            foreach (IStatement st in Body) st.OptScanForUsage();
        }

        public IStatement OptSubstituteUnusedVars()
        {
            for (int i = 0; i != this.Initialization.Count; i++)
                Initialization[i] = Initialization[i].OptSubstituteUnusedVars();

            if (Condition != null)
                Condition = (IAssignmentExpression)Condition.OptSubstituteUnusedVars();

            for (int i = 0; i != this.Increments.Count; i++)
                Increments[i] = (IAssignmentExpression)Increments[i].OptSubstituteUnusedVars();

            for (int i = 0; i != this.Body.Count; i++)
                Body[i] = Body[i].OptSubstituteUnusedVars();

            return this;
        }

        /// <summary>
        /// Always true, so a surrounding block never drops the loop, even when every part is empty.
        /// </summary>
        public bool OptScanHasSideEffects()
        {
            return true;
        }

        public IStatement[] OptSimplifyFlow(ref bool changed)
        {
            List<IStatement> newInit = new List<IStatement>();
            // Initialization statements without side effects are dropped and set changed; the
            // others are replaced by their own simplified statements, which may be zero or
            // several.
            for (int i = 0; i != this.Initialization.Count; i++)
                if (Initialization[i].OptScanHasSideEffects())
                    newInit.AddRange(Initialization[i].OptSimplifyFlow(ref changed));
                else changed = true;
            this.Initialization = newInit;

            // Clearing a constant true condition here does not set changed.
            if (Condition is IntLiteral && ((IntLiteral)Condition).Value != 0)
                Condition = null; // present for loops as while(true) loop

            // Walks backward so RemoveAt never shifts an index still to be visited. For example,
            // with three increments where indices 2 and 0 are pure, removing 2 first leaves 0 and
            // 1 where they were.
            for (int i = Increments.Count - 1; i != -1; i--)
                if (!Increments[i].OptScanHasSideEffects())
                {
                    Increments.RemoveAt(i);
                    changed = true;
                }

            List<IStatement> newBody = new List<IStatement>();

            int i2;
            // Same body trimming as the other loops: a continue and everything after it are
            // dropped. A break or return is kept but ends the body. Side-effect-free statements
            // are removed, each setting changed.
            for (i2 = 0; i2 != this.Body.Count; i2++)
            {
                if (Body[i2] is LoopContinueJump)
                {
                    changed = true;
                    break;
                }
                else if (Body[i2] is LoopBreakJump || Body[i2] is ReturnNothing || Body[i2] is ReturnExpression)
                {
                    newBody.Add(Body[i2]);

                    if (i2 + 1 == Body.Count) break;
                    changed = true;
                    break;
                }
                else if (Body[i2].OptScanHasSideEffects())
                    newBody.AddRange(Body[i2].OptSimplifyFlow(ref changed));
                else changed = true;
            }

            this.Body = newBody;
            return new IStatement[] { this };
        }



        public void OptScanForConstVars()
        {
            foreach (IStatement st in Initialization) st.OptScanForConstVars();
            if (Condition != null) Condition.OptScanForConstVars();
            foreach (IAssignmentExpression ex in Increments) ex.OptScanForConstVars();
            foreach (IStatement st in Body) st.OptScanForConstVars();
        }

        public void OptConstMathOpt(ref bool changed)
        {
            // Statements that are expressions fold through OptConstMathOpt2, with
            // EnclosedExpression results unwrapped to A; other statements fold their own children
            // through OptConstMathOpt.
            for (int i = 0; i != this.Initialization.Count; i++)
                if (Initialization[i] is IAssignmentExpression)
                {
                    Initialization[i] = (IStatement)(Initialization[i] as IAssignmentExpression).OptConstMathOpt2(ref changed);
                    if (Initialization[i] is EnclosedExpression)
                    {
                        Initialization[i] = (IStatement)(Initialization[i] as EnclosedExpression).A;
                        changed = true;
                    }
                }
                else Initialization[i].OptConstMathOpt(ref changed);

            if (Condition != null)
            {
                Condition = Condition.OptConstMathOpt2(ref changed);
                if (Condition is EnclosedExpression)
                {
                    Condition = (Condition as EnclosedExpression).A;
                    changed = true;
                }
            }

            // Increments are always expressions, so they go straight to OptConstMathOpt2 without a
            // type check.
            for (int i = 0; i != this.Increments.Count; i++)
            {
                Increments[i] = Increments[i].OptConstMathOpt2(ref changed);
                if (Increments[i] is EnclosedExpression)
                {
                    Increments[i] = (Increments[i] as EnclosedExpression).A;
                    changed = true;
                }
            }

            for (int i = 0; i != this.Body.Count; i++)
                if (Body[i] is IAssignmentExpression)
                {
                    Body[i] = (IStatement)(Body[i] as IAssignmentExpression).OptConstMathOpt2(ref changed);
                    if (Body[i] is EnclosedExpression)
                    {
                        Body[i] = (IStatement)(Body[i] as EnclosedExpression).A;
                        changed = true;
                    }
                }
                else Body[i].OptConstMathOpt(ref changed);
        }
    }
}
