/*
 * Declares one Variable with an optional initializer, which is null when there is none. The
 * variable's Tag links the passes. OptScanForUsage sets Tag to false for ref-typed variables.
 * OptScanForConstVars stores a side-effect-free initializer in it. OptSubstituteUnusedVars
 * replaces the definition while Tag is still null.
 */
namespace Eldetro.IXPL.Compiling
{
    public class VariableDefinition : IStatement
    {
        public readonly Variable Variable;
        public IAssignmentExpression Initialization;

        public VariableDefinition(Variable variable, IAssignmentExpression initialization)
        {
            this.Variable = variable;
            this.Initialization = initialization;
        }



        public void ScanUsedAsRR(bool mark)
        {
            // The initializer is scanned as used by reference exactly when the variable's type is
            // a reference. The variable itself is marked only when the caller passes true.
            if (Initialization != null) Initialization.ScanUsedAsRR(Variable.DataType.IsRef);
            if (mark) Variable.MarkUsedAsRR();
        }

        public void OptScanForUsage()
        {
            if (this.Variable.DataType.IsRef)
                Variable.Tag = false; // Never substitute
            if (Initialization != null)
                Initialization.OptScanForUsage();
        }

        public IStatement OptSubstituteUnusedVars()
        {
            // With Tag null the definition disappears. The substituted initializer stands in its
            // place as a statement, or IntLiteral(0) when there was no initializer.
            if (this.Variable.Tag == null)
            {
                if (Initialization != null)
                    return Initialization.OptSubstituteUnusedVars();
                else return new IntLiteral(0);
            }
            else
            {
                if (Initialization != null)
                    Initialization = (IAssignmentExpression)Initialization.OptSubstituteUnusedVars();
                return this;
            }
        }

        public bool OptScanHasSideEffects()
        {
            return true;
        }

        public IStatement[] OptSimplifyFlow(ref bool changed)
        {
            // A zero initializer is dropped, leaving the definition with none and setting changed.
            // That is an int 0, a float 0.0f, or a vector built from three float 0.0f literals; a
            // float -0.0f also compares equal here.
            if ((Initialization is IntLiteral && ((IntLiteral)Initialization).Value == 0) ||
                (Initialization is FloatLiteral && ((FloatLiteral)Initialization).Value == 0.0f) ||
                (Initialization is MakeVec3 &&
                    ((MakeVec3)Initialization).X is FloatLiteral && ((MakeVec3)Initialization).Y is FloatLiteral && ((MakeVec3)Initialization).Z is FloatLiteral &&
                    ((FloatLiteral)((MakeVec3)Initialization).X).Value == 0.0f && ((FloatLiteral)((MakeVec3)Initialization).Y).Value == 0.0f && ((FloatLiteral)((MakeVec3)Initialization).Z).Value == 0.0f))
            {
                Initialization = null;
                changed = true;
            }

            return new IStatement[] { this };
        }



        public void OptScanForConstVars()
        {
            if (Initialization != null)
            {
                // Marks only when Tag is still null, so a ref-typed variable already set to false
                // by OptScanForUsage is not marked constant.
                if (Variable.Tag == null && !Initialization.OptScanHasSideEffects())
                    Variable.Tag = this.Initialization; // mark as constant var
                Initialization.OptScanForConstVars();
            }
        }

        public void OptConstMathOpt(ref bool changed)
        {
            if (Initialization != null)
            {
                Initialization = Initialization.OptConstMathOpt2(ref changed);
                if (Initialization is EnclosedExpression)
                {
                    Initialization = (Initialization as EnclosedExpression).A;
                    changed = true;
                }
            }
        }
    }
}
