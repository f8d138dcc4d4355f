/*
 * Represents an assignment of B into the target A under one of several operators, and takes part
 * in each optimizer pass the expression nodes share: marking, usage scanning, replacing writes to
 * variables with a null Tag, const-variable scanning and constant folding. Three of these passes
 * walk A through any chain of Vec3ElementAccess and TupleElementAccess wrappers down to its root,
 * so a write into an element of a variable is treated like a write to the variable itself. The
 * node's type is a clone of A's type, and OptSubstituteUnusedVars casts B to it when needed.
 */
using System;

namespace Eldetro.IXPL.Compiling
{
    public class AssignmentExpression : TypedExpression, IAssignmentExpression
    {
        public AssignmentExpression(IConditionalExpression a, Parser.NodeType @operator, IAssignmentExpression b)
            : base(a.Type.ShallowClone(false))
        {
            A = a;
            Operator = @operator;
            B = b;
        }
        public IConditionalExpression A;
        public Parser.NodeType Operator;
        public IAssignmentExpression B;
        public override bool IsMutable() { return false; }
        public override void ScanUsedAsRR(bool mark)
        {
            A.ScanUsedAsRR(false);
            // B is marked only for Tok_AssignAt, or for Tok_AssignAdd when A is an array whose
            // element type IsRef; A is never marked.
            B.ScanUsedAsRR(Operator == Compiling.Parser.NodeType.Tok_AssignAt || (Operator == Compiling.Parser.NodeType.Tok_AssignAdd && A.Type.Type == EType.Array && ((ArrayType)A.Type).ElementType.IsRef));
        }

        public override void OptScanForUsage()
        {
            bool storeA;
            // Only Tok_Assign and Tok_AssignAt may skip scanning A; with any other operator A is
            // read as well as written, so it is scanned.
            if (Operator == Parser.NodeType.Tok_Assign || Operator == Parser.NodeType.Tok_AssignAt)
            {
                storeA = true;
                IConditionalExpression c = A;
                while (true)
                {
                    if (c is Vec3ElementAccess)
                        c = ((Vec3ElementAccess)c).LValue;
                    else if (c is TupleElementAccess)
                        c = ((TupleElementAccess)c).LValue;
                    else
                        break;
                }
                // A plain write whose root is a variable does not count as a use of that variable,
                // so A is left unscanned; any other root is scanned.
                if (c is VariableAccess)
                    storeA = false;
            }
            else
                storeA = true;
            if (storeA)
                A.OptScanForUsage();
            B.OptScanForUsage();
        }

        public override IStatement OptSubstituteUnusedVars()
        {
            VariableAccess accessingVariable = null;
            if (Operator == Parser.NodeType.Tok_Assign || Operator == Parser.NodeType.Tok_AssignAt)
            {
                IConditionalExpression c = A;
                while (true)
                {
                    if (c is Vec3ElementAccess)
                        c = ((Vec3ElementAccess)c).LValue;
                    else if (c is TupleElementAccess)
                        c = ((TupleElementAccess)c).LValue;
                    else
                        break;
                }
                if (c is VariableAccess)
                    accessingVariable = (VariableAccess)c;
            }
            // When the root variable's Tag is null, the whole assignment, element writes included,
            // is replaced by its right side, so only B's value and effects remain. If the node's
            // numeric type differs from B's, B is wrapped in the matching cast so the expression
            // keeps its type; for example, an int target with a float B yields CastToInt(B). Types
            // other than these four return B as it is.
            if (accessingVariable != null && accessingVariable.Variable.Tag == null)
            {
                switch (Type.Type)
                {
                    case EType.Int: if (B.Type.Type != EType.Int) return new CastToInt((IAssignmentExpression)B.OptSubstituteUnusedVars()); break;
                    case EType.Long: if (B.Type.Type != EType.Long) return new CastToLong((IAssignmentExpression)B.OptSubstituteUnusedVars()); break;
                    case EType.Float: if (B.Type.Type != EType.Float) return new CastToFloat((IAssignmentExpression)B.OptSubstituteUnusedVars()); break;
                    case EType.Double: if (B.Type.Type != EType.Double) return new CastToDouble((IAssignmentExpression)B.OptSubstituteUnusedVars()); break;
                }
                return B.OptSubstituteUnusedVars();
            }
            A = (IConditionalExpression)A.OptSubstituteUnusedVars();
            B = (IAssignmentExpression)B.OptSubstituteUnusedVars();
            return this;
        }
        public override bool OptScanHasSideEffects() { return true; }
        public override void OptScanForConstVars()
        {
            VariableAccess accessingVariable = null;
            {
                IConditionalExpression c = A;
                while (true)
                {
                    if (c is Vec3ElementAccess)
                        c = ((Vec3ElementAccess)c).LValue;
                    else if (c is TupleElementAccess)
                        c = ((TupleElementAccess)c).LValue;
                    else
                        break;
                }
                if (c is VariableAccess)
                    accessingVariable = (VariableAccess)c;
            }
            // This unwrapping runs for every operator, not only plain assignments, so compound
            // assignments also clear the root variable's Tag.
            if (accessingVariable != null)
                accessingVariable.Variable.Tag = null;
            else
                A.OptScanForConstVars();
            B.OptScanForConstVars();
        }
        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            A = (IConditionalExpression)A.OptConstMathOpt2(ref changed);
            B = B.OptConstMathOpt2(ref changed);
            // Only B has a surrounding EnclosedExpression stripped; A is kept as folded.
            if (B is EnclosedExpression)
            {
                B = ((EnclosedExpression)B).A;
                changed = true;
            }
            return this;
        }
    }
}
