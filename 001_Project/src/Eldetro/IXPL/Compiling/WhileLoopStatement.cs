/*
 * Represents a while loop as a condition and a body, visited condition first by every pass. Flow
 * simplification removes the loop outright when the condition is the constant 0. Otherwise it
 * trims the body as the other loops do and keeps the loop. Constant folding updates the condition
 * and body in place and unwraps EnclosedExpression results.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling
{
    public class WhileLoopStatement : IStatement
    {
        public IAssignmentExpression Condition;
        public List<IStatement> Body;

        public WhileLoopStatement(IAssignmentExpression condition)
        {
            this.Condition = condition;
            this.Body = new List<IStatement>();
        }



        /// <summary>
        /// Passes false to the condition and to every body statement, whatever mark this loop
        /// receives.
        /// </summary>
        public void ScanUsedAsRR(bool mark)
        {
            Condition.ScanUsedAsRR(false);
            foreach (IStatement st in Body) st.ScanUsedAsRR(false);
        }

        public void OptScanForUsage()
        {
            Condition.OptScanForUsage();
            foreach (IStatement st in Body) st.OptScanForUsage();
        }

        public IStatement OptSubstituteUnusedVars()
        {
            Condition = (IAssignmentExpression)Condition.OptSubstituteUnusedVars();

            for (int i = 0; i != this.Body.Count; i++)
                Body[i] = Body[i].OptSubstituteUnusedVars();

            return this;
        }

        /// <summary>
        /// Always true, so parents never drop the loop as pure.
        /// </summary>
        public bool OptScanHasSideEffects()
        {
            return true;
        }

        public IStatement[] OptSimplifyFlow(ref bool changed)
        {
            // A condition of constant 0 removes the whole loop and sets changed. A nonzero
            // constant is kept, unlike ForLoopStatement, which clears it to null.
            if (Condition is IntLiteral && ((IntLiteral)Condition).Value == 0)
            {
                changed = true;
                return new IStatement[0];
            }

            List<IStatement> newBody = new List<IStatement>();

            int i;
            // Body trimming as in DoWhileLoopStatement: [a, continue, b] becomes [a'], and [a,
            // return x, b] becomes [a', return x], both setting changed.
            for (i = 0; i != this.Body.Count; i++)
            {
                if (Body[i] is LoopContinueJump)
                {
                    changed = true;
                    break;
                }
                else if (Body[i] is LoopBreakJump || Body[i] is ReturnNothing || Body[i] is ReturnExpression)
                {
                    newBody.Add(Body[i]);

                    if (i + 1 == Body.Count) break;
                    changed = true;
                    break;
                }
                else if (Body[i].OptScanHasSideEffects())
                    newBody.AddRange(Body[i].OptSimplifyFlow(ref changed));
                else changed = true;
            }

            this.Body = newBody;
            return new IStatement[] { this };
        }



        public void OptScanForConstVars()
        {
            Condition.OptScanForConstVars();
            foreach (IStatement st in Body) st.OptScanForConstVars();
        }

        public void OptConstMathOpt(ref bool changed)
        {
            // The condition is folded first, and an EnclosedExpression result is unwrapped to its
            // inner A.
            Condition = Condition.OptConstMathOpt2(ref changed);
            if (Condition is EnclosedExpression)
            {
                Condition = (Condition as EnclosedExpression).A;
                changed = true;
            }

            // Body expression statements use OptConstMathOpt2 with the same unwrapping; other
            // statements fold their own children.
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
