/*
 * Represents a call made through a function-valued expression rather than a named definition, with
 * its type taken from the FunctionType's return type. Each optimisation pass visits the callee
 * expression and then each argument. Constant folding turns the node into a direct FunctionCall
 * once the callee folds to a FunctionObject.
 */
using System;

namespace Eldetro.IXPL.Compiling
{
    public class FunctionObjectCall : TypedExpression, IBaseExpression
    {
        public IBaseExpression LValue;
        public IAssignmentExpression[] Arguments;

        public bool UsedAsRR;

        public FunctionObjectCall(IBaseExpression lValue, FunctionType functionType, IAssignmentExpression[] arguments) : base(functionType.ReturnType.ShallowClone(false))
        {
            LValue = lValue;
            Arguments = arguments;

            UsedAsRR = false;
        }

        public override bool IsMutable()
        {
            return false;
        }

        public override void ScanUsedAsRR(bool mark)
        {
            UsedAsRR = mark;
            LValue.ScanUsedAsRR(mark);
            // LValue.Type must be a FunctionType, otherwise this cast throws. Its ParameterTypes
            // supply the IsRef flag for each argument, and there must be at least Arguments.Length
            // of them.
            FunctionType t = (FunctionType)LValue.Type;
            for (int i = 0; i != Arguments.Length; i++)
            {
                Arguments[i].ScanUsedAsRR(t.ParameterTypes[i].IsRef);
            }
        }

        #region Optimisations

        public override void OptScanForUsage()
        {
            LValue.OptScanForUsage();
            foreach (IAssignmentExpression e in Arguments)
            {
                e.OptScanForUsage();
            }
        }

        public override IStatement OptSubstituteUnusedVars()
        {
            // The callee is rewritten as well as the arguments, and each result is cast back to
            // its field's interface type.
            LValue = (IBaseExpression)LValue.OptSubstituteUnusedVars();

            for (int i = 0; i != Arguments.Length; i++)
            {
                Arguments[i] = (IAssignmentExpression)Arguments[i].OptSubstituteUnusedVars();
            }

            return this;
        }

        public override bool OptScanHasSideEffects()
        {
            return true;
        }

        public override void OptScanForConstVars()
        {
            LValue.OptScanForConstVars();
            foreach (IAssignmentExpression e in Arguments)
            {
                e.OptScanForConstVars();
            }
        }

        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            LValue = (IBaseExpression)LValue.OptConstMathOpt2(ref changed);
            // The wrapper is removed only when its inner A is an IBaseExpression, because the
            // LValue field cannot hold any other kind.
            if (LValue is EnclosedExpression && ((EnclosedExpression)LValue).A is IBaseExpression)
            {
                LValue = (IBaseExpression)((EnclosedExpression)LValue).A;
                changed = true;
            }

            for (int i = 0; i != Arguments.Length; i++)
            {
                Arguments[i] = Arguments[i].OptConstMathOpt2(ref changed);
                if (Arguments[i] is EnclosedExpression)
                {
                    Arguments[i] = ((EnclosedExpression)Arguments[i]).A;
                    changed = true;
                }
            }

            // Once the callee is a known FunctionObject, the node is rebuilt as a FunctionCall
            // that shares the same Arguments array, so FunctionCall's own folding, including
            // system functions, can apply to it.
            if (LValue is FunctionObject)
            {
                changed = true;
                return new FunctionCall(((FunctionObject)LValue).Function, Arguments);
            }

            return this;
        }

        #endregion
    }
}
