/*
 * Represents an interrupt statement with a fixed array of argument expressions. Every pass just
 * walks the arguments, and flow simplification never removes or restructures the statement.
 */
namespace Eldetro.IXPL.Compiling
{
    public class InterruptStatement : IStatement
    {
        public IAssignmentExpression[] Arguments;

        public InterruptStatement(IAssignmentExpression[] arguments)
        {
            this.Arguments = arguments;
        }



        /// <summary>
        /// Unlike the other statements here, passes true to each argument, marking it as used by
        /// reference whatever mark this statement receives.
        /// </summary>
        public void ScanUsedAsRR(bool mark)
        {
            foreach (IAssignmentExpression arg in Arguments) arg.ScanUsedAsRR(true);
        }

        public void OptScanForUsage()
        {
            foreach (IAssignmentExpression arg in Arguments) arg.OptScanForUsage();
        }

        public IStatement OptSubstituteUnusedVars()
        {
            for (int i = 0; i != this.Arguments.Length; i++)
                this.Arguments[i] = (IAssignmentExpression)Arguments[i].OptSubstituteUnusedVars();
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
            foreach (IAssignmentExpression arg in Arguments) arg.OptScanForConstVars();
        }

        public void OptConstMathOpt(ref bool changed)
        {
            for (int i = 0; i != this.Arguments.Length; i++)
            {
                // Folded arguments that come back as EnclosedExpression are replaced by their
                // inner A.
                Arguments[i] = Arguments[i].OptConstMathOpt2(ref changed);
                if (Arguments[i] is EnclosedExpression)
                {
                    Arguments[i] = (Arguments[i] as EnclosedExpression).A;
                    changed = true;
                }
            }
        }
    }
}
