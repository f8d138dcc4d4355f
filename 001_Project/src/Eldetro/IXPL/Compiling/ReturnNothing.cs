/*
 * A bare return: every pass is a no-op, and it always reports side effects. Loop and if
 * simplifiers keep it and cut later statements, while StaticBlock drops it together with
 * everything after it.
 */
namespace Eldetro.IXPL.Compiling
{
    public class ReturnNothing : IStatement
    {
        public void ScanUsedAsRR(bool mark)
        {
        }

        public void OptScanForUsage()
        {
        }

        public IStatement OptSubstituteUnusedVars()
        {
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
        }

        public void OptConstMathOpt(ref bool changed)
        {
        }
    }
}
