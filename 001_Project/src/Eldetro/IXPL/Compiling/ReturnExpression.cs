/*
 * A return with a value: each pass forwards to the expression, and the statement always reports
 * side effects. Flow simplification keeps it as is, so enclosing loops and ifs can cut the
 * statements that follow it.
 */
namespace Eldetro.IXPL.Compiling
{
    public class ReturnExpression : IStatement
    {
        /// <summary>
        /// When true, ScanUsedAsRR marks the returned expression as used by reference; otherwise it
        /// passes false.
        /// </summary>
        public bool FuncReturnsRef;
        public IAssignmentExpression Expression;

        public ReturnExpression(bool funcReturnsRef, IAssignmentExpression expression)
        {
            this.FuncReturnsRef = funcReturnsRef;
            this.Expression = expression;
        }



        public void ScanUsedAsRR(bool mark)
        {
            Expression.ScanUsedAsRR(FuncReturnsRef);
        }

        public void OptScanForUsage()
        {
            Expression.OptScanForUsage();
        }

        public IStatement OptSubstituteUnusedVars()
        {
            Expression = (IAssignmentExpression)Expression.OptSubstituteUnusedVars();
            return this;
        }

        public bool OptScanHasSideEffects()
        {
            return true;
        }

        public IStatement[] OptSimplifyFlow(ref bool changed)
        {
            return new IStatement[] { this };
        }



        public void OptScanForConstVars()
        {
            Expression.OptScanForConstVars();
        }

        public void OptConstMathOpt(ref bool changed)
        {
            // An EnclosedExpression result from folding is replaced by its inner A, setting
            // changed.
            Expression = Expression.OptConstMathOpt2(ref changed);
            if (Expression is EnclosedExpression)
            {
                Expression = (Expression as EnclosedExpression).A;
                changed = true;
            }
        }
    }
}
