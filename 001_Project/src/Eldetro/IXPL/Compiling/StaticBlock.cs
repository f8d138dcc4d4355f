/*
 * Represents a block with its own Variables list and a body; passes walk only the body, never the
 * variables. Flow simplification stops at the first bare return and removes the whole block when
 * nothing is left. A cached flag spares repeated side-effect scans once the block is found pure.
 */
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling
{
    public class StaticBlock : IStatement
    {
        public readonly List<Variable> Variables;
        public List<IStatement> Body;

        /// <summary>
        /// Same cache as in IfElseStatement: cleared after a scan finds no side effects, so a pure
        /// block is not rescanned.
        /// </summary>
        bool possibleSideEffects;

        public StaticBlock()
        {
            this.Variables = new List<Variable>();
            this.Body = new List<IStatement>();

            possibleSideEffects = true;
        }



        public void ScanUsedAsRR(bool mark)
        {
            foreach (IStatement st in Body) st.ScanUsedAsRR(false);
        }

        public void OptScanForUsage()
        {
            foreach (IStatement st in Body) st.OptScanForUsage();
        }

        public IStatement OptSubstituteUnusedVars()
        {
            for (int i = 0; i != this.Body.Count; i++)
                Body[i] = Body[i].OptSubstituteUnusedVars();

            return this;
        }

        public bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                foreach (IStatement st in Body)
                    if (st.OptScanHasSideEffects()) return true;

                possibleSideEffects = false;
            }

            return false;
        }

        public IStatement[] OptSimplifyFlow(ref bool changed)
        {
            List<IStatement> newBody = new List<IStatement>();

            for (int i = 0; i != this.Body.Count; i++)
            {
                // A ReturnNothing and every later statement are dropped. Breaks, continues and
                // ReturnExpression get no special treatment here. For example, [a, return, b]
                // becomes [a'] with changed set.
                if (Body[i] is ReturnNothing)
                {
                    changed = true;
                    break;
                }
                else if (Body[i].OptScanHasSideEffects())
                    newBody.AddRange(Body[i].OptSimplifyFlow(ref changed));
                else changed = true;
            }

            this.Body = newBody;
            // An empty body returns an empty array, so the parent drops the block.
            if (Body.Count != 0)
                return new IStatement[] { this };
            else return new IStatement[0];
        }



        public void OptScanForConstVars()
        {
            foreach (IStatement st in Body) st.OptScanForConstVars();
        }

        public void OptConstMathOpt(ref bool changed)
        {
            // Expression statements fold through OptConstMathOpt2 with EnclosedExpression
            // unwrapped to A; other statements fold their own children.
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
