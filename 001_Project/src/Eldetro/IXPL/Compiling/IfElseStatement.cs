/*
 * Represents an if statement with a condition and two statement lists, where an empty ElseBranch
 * means no else. Passes visit the condition, then the if branch, then the else branch. Flow
 * simplification can replace the whole statement with the branch a constant condition selects, or
 * with nothing when both branches end up empty. A cached flag spares repeated side-effect scans
 * once the statement is found pure.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling
{
    public class IfElseStatement : IStatement
    {
        public IAssignmentExpression Condition;
        public List<IStatement> IfBranch;
        public List<IStatement> ElseBranch;

        /// <summary>
        /// Cache for OptScanHasSideEffects: it starts true and is cleared once a scan finds no side
        /// effects. After that, the children are not scanned again.
        /// </summary>
        bool possibleSideEffects;

        public IfElseStatement(IAssignmentExpression condition)
        {
            this.Condition = condition;
            this.IfBranch = new List<IStatement>();
            this.ElseBranch = new List<IStatement>();

            possibleSideEffects = true;
        }



        public void ScanUsedAsRR(bool mark)
        {
            Condition.ScanUsedAsRR(false);
            foreach (IStatement st in IfBranch) st.ScanUsedAsRR(false);
            foreach (IStatement st in ElseBranch) st.ScanUsedAsRR(false);
        }

        public void OptScanForUsage()
        {
            Condition.OptScanForUsage();
            foreach (IStatement st in IfBranch) st.OptScanForUsage();
            foreach (IStatement st in ElseBranch) st.OptScanForUsage();
        }

        public IStatement OptSubstituteUnusedVars()
        {
            Condition = (IAssignmentExpression)Condition.OptSubstituteUnusedVars();

            for (int i = 0; i != this.IfBranch.Count; i++)
                IfBranch[i] = IfBranch[i].OptSubstituteUnusedVars();
            for (int i = 0; i != this.ElseBranch.Count; i++)
                ElseBranch[i] = ElseBranch[i].OptSubstituteUnusedVars();

            return this;
        }

        /// <summary>
        /// Returns true on the first side effect found in the condition, then the if branch, then
        /// the else branch. Only a full scan with none found clears the cache.
        /// </summary>
        public bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                if (Condition.OptScanHasSideEffects()) return true;

                foreach (IStatement st in IfBranch)
                    if (st.OptScanHasSideEffects()) return true;
                foreach (IStatement st in ElseBranch)
                    if (st.OptScanHasSideEffects()) return true;

                possibleSideEffects = false;
            }

            return false;
        }

        public IStatement[] OptSimplifyFlow(ref bool changed)
        {
            // A constant condition removes the if, returning the taken branch as statements to
            // splice into the parent, and always sets changed. For example, if (1) { a; return; b
            // } becomes [a', return]. An if (0) with an empty else becomes an empty array.
            if (Condition is IntLiteral)
            {
                List<IStatement> newBody;

                if (((IntLiteral)Condition).Value != 0)
                {
                    newBody = new List<IStatement>();

                    for (int i = 0; i != this.IfBranch.Count; i++)
                    {
                        // The first jump or return is kept and ends the copy; statements after it
                        // are discarded.
                        if (IfBranch[i] is LoopContinueJump || IfBranch[i] is LoopBreakJump || IfBranch[i] is ReturnNothing || IfBranch[i] is ReturnExpression)
                        {
                            newBody.Add(IfBranch[i]);
                            break;
                        }
                        else if (IfBranch[i].OptScanHasSideEffects())
                            newBody.AddRange(IfBranch[i].OptSimplifyFlow(ref changed));
                    }

                    changed = true;
                    return newBody.ToArray();
                }
                else
                {
                    newBody = new List<IStatement>();

                    for (int i = 0; i != this.ElseBranch.Count; i++)
                    {
                        if (ElseBranch[i] is LoopContinueJump || ElseBranch[i] is LoopBreakJump || ElseBranch[i] is ReturnNothing || ElseBranch[i] is ReturnExpression)
                        {
                            newBody.Add(ElseBranch[i]);
                            break;
                        }
                        else if (ElseBranch[i].OptScanHasSideEffects())
                            newBody.AddRange(ElseBranch[i].OptSimplifyFlow(ref changed));
                    }

                    changed = true;
                    return newBody.ToArray();
                }
            }

            // For a non-constant condition, each branch is trimmed like a loop body. Statements
            // after the first jump or return are cut, and side-effect-free statements are dropped.
            List<IStatement> newIfBranch = new List<IStatement>();
            int j;
            for (j = 0; j != this.IfBranch.Count; j++)
            {
                if (IfBranch[j] is LoopContinueJump || IfBranch[j] is LoopBreakJump || IfBranch[j] is ReturnNothing || IfBranch[j] is ReturnExpression)
                {
                    newIfBranch.Add(IfBranch[j]);

                    if (j + 1 == IfBranch.Count) break;
                    changed = true;
                    break;
                }
                else if (IfBranch[j].OptScanHasSideEffects())
                    newIfBranch.AddRange(IfBranch[j].OptSimplifyFlow(ref changed));
                else changed = true;
            }
            this.IfBranch = newIfBranch;

            List<IStatement> newElseBranch = new List<IStatement>();
            for (j = 0; j != this.ElseBranch.Count; j++)
            {
                if (ElseBranch[j] is LoopContinueJump || ElseBranch[j] is LoopBreakJump || ElseBranch[j] is ReturnNothing || ElseBranch[j] is ReturnExpression)
                {
                    newElseBranch.Add(ElseBranch[j]);

                    if (j + 1 == ElseBranch.Count) break;
                    changed = true;
                    break;
                }
                else if (ElseBranch[j].OptScanHasSideEffects())
                    newElseBranch.AddRange(ElseBranch[j].OptSimplifyFlow(ref changed));
                else changed = true;
            }
            this.ElseBranch = newElseBranch;



            // With both branches empty, the statement is removed. Only a condition with side
            // effects survives, as a lone expression statement.
            if (IfBranch.Count != 0 || ElseBranch.Count != 0)
                return new IStatement[] { this };

            else
            {
                changed = true;

                if (Condition.OptScanHasSideEffects())
                    return new IStatement[] { Condition };
                else return new IStatement[0];
            }
        }



        public void OptScanForConstVars()
        {
            Condition.OptScanForConstVars();
            foreach (IStatement st in IfBranch) st.OptScanForConstVars();
            foreach (IStatement st in ElseBranch) st.OptScanForConstVars();
        }

        public void OptConstMathOpt(ref bool changed)
        {
            // If folding leaves an IntLiteral here, the next OptSimplifyFlow selects a branch from
            // it.
            Condition = Condition.OptConstMathOpt2(ref changed);
            if (Condition is EnclosedExpression)
            {
                Condition = (Condition as EnclosedExpression).A;
                changed = true;
            }

            // Branch statements that are expressions use OptConstMathOpt2 with EnclosedExpression
            // unwrapped to A; other statements fold their own children.
            for (int i = 0; i != this.IfBranch.Count; i++)
                if (IfBranch[i] is IAssignmentExpression)
                {
                    IfBranch[i] = (IStatement)(IfBranch[i] as IAssignmentExpression).OptConstMathOpt2(ref changed);
                    if (IfBranch[i] is EnclosedExpression)
                    {
                        IfBranch[i] = (IStatement)(IfBranch[i] as EnclosedExpression).A;
                        changed = true;
                    }
                }
                else IfBranch[i].OptConstMathOpt(ref changed);
            for (int i = 0; i != this.ElseBranch.Count; i++)
                if (ElseBranch[i] is IAssignmentExpression)
                {
                    ElseBranch[i] = (IStatement)(ElseBranch[i] as IAssignmentExpression).OptConstMathOpt2(ref changed);
                    if (ElseBranch[i] is EnclosedExpression)
                    {
                        ElseBranch[i] = (IStatement)(ElseBranch[i] as EnclosedExpression).A;
                        changed = true;
                    }
                }
                else ElseBranch[i].OptConstMathOpt(ref changed);
        }
    }
}
