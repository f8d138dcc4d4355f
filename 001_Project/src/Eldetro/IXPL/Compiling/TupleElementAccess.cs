/*
 * Represents reading one element, by position, of a tuple-typed expression, typed as that
 * element's type. Each pass recurses only into the tuple operand. A side-effect-free scan result
 * is cached by clearing the inherited possibleSideEffects flag. When the operand is a tuple
 * literal without side effects, the constant-math pass replaces the access with the chosen
 * element.
 */
using System;

namespace Eldetro.IXPL.Compiling
{
	public class TupleElementAccess : TypedExpression, IBaseExpression
	{
		public IBaseExpression LValue;
		public int Element;
		public bool RefLeft;
		public bool UsedAsRR;

		public TupleElementAccess(
			IBaseExpression lValue,
			int element,
			TupleType tupleType,
			bool refLeft)
			: base(tupleType.ElementTypes[element])
		{
			LValue = lValue;
			Element = element;
			RefLeft = refLeft;
			UsedAsRR = false;
		}

		public override void ScanUsedAsRR(bool mark)
		{
			UsedAsRR = mark;
			LValue.ScanUsedAsRR(mark);
		}

		public override bool IsMutable()
		{
			// Writable when the tuple is, or when the selected element has a ref type.
			return LValue.IsMutable() || ((TupleType)LValue.Type).ElementTypes[Element].IsRef;
		}

		public override void OptScanForUsage()
		{
			LValue.OptScanForUsage();
		}

		public override IStatement OptSubstituteUnusedVars()
		{
			LValue = (IBaseExpression)LValue.OptSubstituteUnusedVars();

			return this;
		}

		public override bool OptScanHasSideEffects()
		{
			if (possibleSideEffects)
			{
				if (LValue.OptScanHasSideEffects())
				{
					return true;
				}

				possibleSideEffects = false;
			}

			return false;
		}

		public override void OptScanForConstVars()
		{
			LValue.OptScanForConstVars();
		}

		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			LValue = (IBaseExpression)LValue.OptConstMathOpt2(ref changed);
			if (LValue is EnclosedExpression && ((EnclosedExpression)LValue).A is IBaseExpression)
			{
				LValue = (IBaseExpression)((EnclosedExpression)LValue).A;
				changed = true;
			}

			// For example, element 1 of a literal (a, b) becomes b.
			if (LValue is Tuple && !LValue.OptScanHasSideEffects())
			{
				changed = true;
				return ((Tuple)LValue).Elements[Element];
			}

			return this;
		}
	}
}
