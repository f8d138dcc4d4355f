/*
 * Tuple and Array are expression nodes that hold a fixed set of element expressions and a type
 * copied with ShallowClone(false). Each optimisation pass is forwarded to every element in order,
 * and the rewriting passes store the node an element returns back into that element's slot.
 * ScanUsedAsRR tells each element whether its slot's type is a ref: per position for a tuple, and
 * once for the whole array. The side-effect scan caches a negative answer in possibleSideEffects,
 * so later calls skip the elements.
 */
using System.Collections.Generic;
using Eldetro.IXPL.Compiling.Parser;

namespace Eldetro.IXPL.Compiling
{
    public class Tuple : TypedExpression, IBaseExpression
    {
        /// <summary>
        /// Element i pairs with ElementTypes[i] of the node's TupleType, and ScanUsedAsRR indexes
        /// both with the same i, so the two counts must agree.
        /// </summary>
        public IAssignmentExpression[] Elements;

        public Tuple(TypeDefContent type, IAssignmentExpression[] elements) : base(type.ShallowClone(false))
        {
            Elements = elements;
        }

        public override void ScanUsedAsRR(bool mark)
        {
            // The incoming mark is ignored; each element gets its own tuple slot's IsRef instead.
            for (var i = 0; i != Elements.Length; i++)
                Elements[i].ScanUsedAsRR(((TupleType) type).ElementTypes[i].IsRef);
        }

        public override bool IsMutable()
        {
            return false;
        }

        public override void OptScanForUsage()
        {
            foreach (var a in Elements)
                a.OptScanForUsage();
        }

        public override IStatement OptSubstituteUnusedVars()
        {
            for (var i = 0; i != Elements.Length; i++)
                Elements[i] = (IAssignmentExpression) Elements[i].OptSubstituteUnusedVars();
            return this;
        }

        public override bool OptScanHasSideEffects()
        {
            // Once every element reports no side effects, possibleSideEffects is cleared and later
            // calls return false without rescanning. A true answer is not cached, so it is worked
            // out again on each call.
            if (possibleSideEffects)
            {
                foreach (var a in Elements)
                    if (a.OptScanHasSideEffects())
                        return true;
                possibleSideEffects = false;
            }
            return false;
        }

        public override void OptScanForConstVars()
        {
            foreach (var a in Elements)
                a.OptScanForConstVars();
        }

        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            for (var i = 0; i != Elements.Length; i++)
            {
                Elements[i] = Elements[i].OptConstMathOpt2(ref changed);
                // An EnclosedExpression left around an element after its own folding is replaced
                // by its inner A, with no check on the inner's kind.
                if (Elements[i] is EnclosedExpression)
                {
                    Elements[i] = ((EnclosedExpression) Elements[i]).A;
                    changed = true;
                }
            }
            return this;
        }
    }

    public class Array : TypedExpression, IBaseExpression
    {
        public List<IAssignmentExpression> Elements;

        public Array(TypeDefContent type, List<IAssignmentExpression> elements) : base(type.ShallowClone(false))
        {
            Elements = elements;
        }

        public override bool IsMutable()
        {
            return false;
        }

        public override void ScanUsedAsRR(bool mark)
        {
            // One element type serves every element, so the ref flag is read once before the loop.
            var isRef = ((ArrayType)Type).ElementType.IsRef;
            foreach (var a in Elements)
                a.ScanUsedAsRR(isRef);
        }

        public override void OptScanForUsage()
        {
            foreach (var e in Elements)
                e.OptScanForUsage();
        }

        public override IStatement OptSubstituteUnusedVars()
        {
            for (var i = 0; i != Elements.Count; i++)
                Elements[i] = (IAssignmentExpression)Elements[i].OptSubstituteUnusedVars();
            return this;
        }

        public override bool OptScanHasSideEffects()
        {
            if (possibleSideEffects)
            {
                foreach (var a in Elements)
                    if (a.OptScanHasSideEffects())
                        return true;
                possibleSideEffects = false;
            }
            return false;
        }

        public override void OptScanForConstVars()
        {
            foreach (var a in Elements)
                a.OptScanForConstVars();
        }

        public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
        {
            // Folding follows the same steps as Tuple: each element is optimised, stored back and
            // stripped of an EnclosedExpression wrapper.
            for (var i = 0; i != Elements.Count; i++)
            {
                Elements[i] = Elements[i].OptConstMathOpt2(ref changed);
                if (Elements[i] is EnclosedExpression)
                {
                    Elements[i] = ((EnclosedExpression)Elements[i]).A;
                    changed = true;
                }
            }
            return this;
        }
    }
}
