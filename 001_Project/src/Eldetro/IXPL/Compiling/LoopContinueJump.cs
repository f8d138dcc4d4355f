/*
 * A continue statement with no operands: every pass leaves it alone, and it always reports side
 * effects. The loop simplifiers drop it along with the statements after it, while if branches keep
 * it but cut what follows.
 */
namespace Eldetro.IXPL.Compiling
{
    public class LoopContinueJump : IStatement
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
