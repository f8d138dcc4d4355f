/*
 * Abstract base for expressions that carry a TypeDefContent and can also stand as statements.
 * Subclasses supply the scans, substitution and OptConstMathOpt2. As a statement, flow
 * simplification returns the expression unchanged.
 */
using System;

namespace Eldetro.IXPL.Compiling
{
    public abstract class TypedExpression : IAssignmentExpression, IStatement
    {
        protected TypeDefContent type;
        /// <summary>
        /// Starts true; subclasses read and update it.
        /// </summary>
        protected bool possibleSideEffects;

        public TypeDefContent Type
        {
            get { return type; }
            set { type = value; }
        }

        public TypedExpression(TypeDefContent type)
        {
            this.type = type;
            possibleSideEffects = true;
        }

        public abstract bool IsMutable();



        public abstract void ScanUsedAsRR(bool mark);

        public abstract void OptScanForUsage();

        public abstract IStatement OptSubstituteUnusedVars();

        public abstract bool OptScanHasSideEffects();

        public IStatement[] OptSimplifyFlow(ref bool changed)
        {
            return new IStatement[] { this };
        }



        public abstract void OptScanForConstVars();

        public abstract IAssignmentExpression OptConstMathOpt2(ref bool changed);

        /// <summary>
        /// Left empty because loops, ifs and blocks fold expression statements through
        /// OptConstMathOpt2 after checking for IAssignmentExpression.
        /// </summary>
        public void OptConstMathOpt(ref bool changed)
        {
        }
    }
}
