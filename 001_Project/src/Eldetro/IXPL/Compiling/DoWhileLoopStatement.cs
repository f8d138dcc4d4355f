/*
 * Represents a do-while loop as a body list plus a condition. Each pass walks the body first and
 * then the condition, and stores any replacement a child returns back in place. Flow
 * simplification trims the body but always keeps the loop itself. Constant folding unwraps
 * EnclosedExpression results into their inner expression.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling
{
    public class DoWhileLoopStatement : IStatement
    {
        public List<IStatement> Body;
        public IAssignmentExpression Condition;

        public DoWhileLoopStatement(IAssignmentExpression condition)
        {
            this.Body = new List<IStatement>();
            this.Condition = condition;
        }



        /// <summary>
        /// Passes false to every child whatever mark this loop receives, so the loop never asks its
        /// contents to be marked as used by reference.
        /// </summary>
        public void ScanUsedAsRR(bool mark)
        {
            foreach (IStatement st in Body) st.ScanUsedAsRR(false);
            Condition.ScanUsedAsRR(false);
        }

        public void OptScanForUsage()
        {
            foreach (IStatement st in Body) st.OptScanForUsage();
            Condition.OptScanForUsage();
        }

        public IStatement OptSubstituteUnusedVars()
        {
            for (int i = 0; i != this.Body.Count; i++)
                Body[i] = Body[i].OptSubstituteUnusedVars();

            Condition = (IAssignmentExpression)Condition.OptSubstituteUnusedVars();

            return this;
        }

        /// <summary>
        /// Always true, so parents that drop side-effect-free statements keep the loop even when
        /// its body is empty.
        /// </summary>
        public bool OptScanHasSideEffects()
        {
            return true;
        }

        /// <summary>
        /// Only the body is rebuilt here; the condition is left untouched, and the loop returns
        /// itself as the single element.
        /// </summary>
        public IStatement[] OptSimplifyFlow(ref bool changed)
        {
            List<IStatement> newBody = new List<IStatement>();

            int i;
            // Copies the body up to the first jump or return. For example, [a, break, b] becomes
            // [a', break] with changed set. [a, break] keeps both and leaves changed alone,
            // because nothing was cut.
            for (i = 0; i != this.Body.Count; i++)
            {
                // A continue is dropped together with every statement after it.
                if (Body[i] is LoopContinueJump)
                {
                    changed = true;
                    break;
                }
                else if (Body[i] is LoopBreakJump || Body[i] is ReturnNothing || Body[i] is ReturnExpression)
                {
                    // A break or return is kept, but whatever follows it is discarded.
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
            foreach (IStatement st in Body) st.OptScanForConstVars();
            Condition.OptScanForConstVars();
        }

        /// <summary>
        /// Expression statements go through OptConstMathOpt2 and take its result; an
        /// EnclosedExpression result is replaced by its inner A and counts as a change. Other
        /// statements fold their own children.
        /// </summary>
        public void OptConstMathOpt(ref bool changed)
        {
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

            Condition = Condition.OptConstMathOpt2(ref changed);
            if (Condition is EnclosedExpression)
            {
                Condition = (Condition as EnclosedExpression).A;
                changed = true;
            }
        }
    }
}
