/*
 * Represents a vec3 operation, chosen by a Vec3Function code, applied to the vec3 expression
 * LValue with extra arguments. Side-effect analysis decides how LValue is marked in ScanUsedAsRR
 * and whether the node counts as pure, and a negative answer is cached in possibleSideEffects.
 * Constant folding simplifies LValue and the arguments first. When LValue is a MakeVec3 of three
 * FloatLiterals, it then evaluates cross product, length, squared length, heading, pitch and
 * angle.
 */
using System;

namespace Eldetro.IXPL.Compiling
{
    public class Vec3FunctionCall : TypedExpression, IBaseExpression
    {
        public IBaseExpression LValue;
        /// <summary>
        /// Only the Vec3Function values named in OptScanHasSideEffects and OptConstMathOpt2 are
        /// treated specially in this class.
        /// </summary>
        public Vec3Function FType;
        public IAssignmentExpression[] Arguments;

        /// <summary>
        /// The result type comes from the caller rather than being derived from FType.
        /// </summary>
        public Vec3FunctionCall(IBaseExpression lValue, Vec3Function fType, TypeDefContent returnType, IAssignmentExpression[] arguments) : base(returnType.ShallowClone(false))
        {
            LValue = lValue;
            FType = fType;
            Arguments = arguments;
        }

        public override bool IsMutable()
        {
            return false;
        }

        /// <summary>
        /// The parent's mark is ignored. LValue is marked true exactly when this call may have side
        /// effects, and every argument is marked false. Calling OptScanHasSideEffects here can also
        /// clear the cached possibleSideEffects flag.
        /// </summary>
        public override void ScanUsedAsRR(bool mark)
        {
            LValue.ScanUsedAsRR(OptScanHasSideEffects());
            foreach (IAssignmentExpression a in Arguments)
            {
                a.ScanUsedAsRR(false);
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
            LValue = (IBaseExpression)LValue.OptSubstituteUnusedVars();

            for (int i = 0; i != Arguments.Length; i++)
            {
                Arguments[i] = (IAssignmentExpression)Arguments[i].OptSubstituteUnusedVars();
            }

            return this;
        }

        /// <summary>
        /// possibleSideEffects works as a one-way cache. Once a scan finds no side effects it is
        /// set false, and later calls return false without rescanning, while a true result is
        /// recomputed on every call.
        /// </summary>
        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                if (LValue.OptScanHasSideEffects())
                    return true;

                foreach (IAssignmentExpression a in Arguments)
                    if (a.OptScanHasSideEffects())
                        return true;

                // These operations count as side-effecting even when LValue and all arguments are
                // pure.
                switch (FType)
                {
                    case Vec3Function.Negate:
                    case Vec3Function.Rotate:
                    case Vec3Function.RotateH:
                    case Vec3Function.RotateP:
                    case Vec3Function.RotateB:
                    case Vec3Function.RotateDegOrtho:
                    case Vec3Function.RotateDegHOrtho:
                    case Vec3Function.RotateDegPOrtho:
                    case Vec3Function.RotateDegBOrtho:
                        return true;
                }

                possibleSideEffects = false;
            }
            return false;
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

            // Nothing folds unless LValue is a literal vector. If any component is not a
            // FloatLiteral, the node is returned unchanged after its children are simplified.
            if (LValue is MakeVec3 && ((MakeVec3)LValue).X is FloatLiteral && ((MakeVec3)LValue).Y is FloatLiteral && ((MakeVec3)LValue).Z is FloatLiteral)
            {
                switch (FType)
                {
                    case Vec3Function.CrossP:
                        if (Arguments[0] is MakeVec3 && ((MakeVec3)Arguments[0]).X is FloatLiteral && ((MakeVec3)Arguments[0]).Y is FloatLiteral && ((MakeVec3)Arguments[0]).Z is FloatLiteral)
                        {
                            // For (1,0,0) × (0,1,0): x = 0*0 - 0*1 = 0, y = 0*0 - 1*0 = 0 and z =
                            // 1*1 - 0*0 = 1, giving (0,0,1). The result is stored into m's
                            // existing FloatLiteral nodes, and m is returned.
                            MakeVec3 m = (MakeVec3)LValue;
                            MakeVec3 m2 = (MakeVec3)Arguments[0];

                            // All three components are computed into locals before any is stored,
                            // because each formula reads components of m that an earlier store
                            // would overwrite.
                            float x = ((FloatLiteral)m.Y).Value * ((FloatLiteral)m2.Z).Value - ((FloatLiteral)m.Z).Value * ((FloatLiteral)m2.Y).Value;
                            float y = ((FloatLiteral)m.Z).Value * ((FloatLiteral)m2.X).Value - ((FloatLiteral)m.X).Value * ((FloatLiteral)m2.Z).Value;
                            float z = ((FloatLiteral)m.X).Value * ((FloatLiteral)m2.Y).Value - ((FloatLiteral)m.Y).Value * ((FloatLiteral)m2.X).Value;
                            
                            ((FloatLiteral)m.X).Value = x;
                            ((FloatLiteral)m.Y).Value = y;
                            ((FloatLiteral)m.Z).Value = z;
                            
                            changed = true;
                            return m;
                        }
                        break;
                    // Length and SquaredLength use only LValue and ignore Arguments; for (3,4,0),
                    // Length folds to 5 and SquaredLength to 25. The sum of squares is formed in
                    // float, and only the square root is taken in double.
                    case Vec3Function.Length:
                        {
                            MakeVec3 m = (MakeVec3)LValue;
                            changed = true;
                            return new FloatLiteral((float)Math.Sqrt(((FloatLiteral)m.X).Value * ((FloatLiteral)m.X).Value + ((FloatLiteral)m.Y).Value * ((FloatLiteral)m.Y).Value + ((FloatLiteral)m.Z).Value * ((FloatLiteral)m.Z).Value));
                        }
                    case Vec3Function.SquaredLength:
                        {
                            MakeVec3 m = (MakeVec3)LValue;
                            changed = true;
                            return new FloatLiteral(((FloatLiteral)m.X).Value * ((FloatLiteral)m.X).Value + ((FloatLiteral)m.Y).Value * ((FloatLiteral)m.Y).Value + ((FloatLiteral)m.Z).Value * ((FloatLiteral)m.Z).Value);
                        }
                    // Heading and Pitch are delegated to Common.vec3, so the folded value is
                    // whatever that type computes for the literal components.
                    case Vec3Function.Heading:
                        {
                            MakeVec3 m = (MakeVec3)LValue;
                            float res = new Eldetro.Common.vec3(((FloatLiteral)m.X).Value, ((FloatLiteral)m.Y).Value, ((FloatLiteral)m.Z).Value).Heading();
                            changed = true;
                            return new FloatLiteral(res);
                        }
                    case Vec3Function.Pitch:
                        {
                            MakeVec3 m = (MakeVec3)LValue;
                            float res = new Eldetro.Common.vec3(((FloatLiteral)m.X).Value, ((FloatLiteral)m.Y).Value, ((FloatLiteral)m.Z).Value).Pitch();
                            changed = true;
                            return new FloatLiteral(res);
                        }
                    case Vec3Function.Angle:
                        // Angle folds only when Arguments[0] is also a literal vector and
                        // Arguments[1] is a FloatLiteral; that float is passed as the extra
                        // argument to vec3.Angle.
                        if (Arguments[0] is MakeVec3 && ((MakeVec3)Arguments[0]).X is FloatLiteral && ((MakeVec3)Arguments[0]).Y is FloatLiteral && ((MakeVec3)Arguments[0]).Z is FloatLiteral && Arguments[1] is FloatLiteral)
                        {
                            MakeVec3 m = (MakeVec3)LValue;
                            MakeVec3 m2 = (MakeVec3)Arguments[0];

                            Eldetro.Common.vec3 v1 = new Eldetro.Common.vec3(((FloatLiteral)m.X).Value, ((FloatLiteral)m.Y).Value, ((FloatLiteral)m.Z).Value);
                            Eldetro.Common.vec3 v2 = new Eldetro.Common.vec3(((FloatLiteral)m2.X).Value, ((FloatLiteral)m2.Y).Value, ((FloatLiteral)m2.Z).Value);
                            float res = v1.Angle(v2, ((FloatLiteral)Arguments[1]).Value);
                            changed = true;
                            return new FloatLiteral(res);
                        }
                        break;
                }
            }

            // Reached for FTypes without a folding case here, and when the arguments a case needs
            // are not literals.
            return this;
        }

        #endregion
    }
}
