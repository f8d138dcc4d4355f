/*
 * Represents a call of a built-in array function on an array-typed expression, with its argument
 * list. The optimisation passes recurse into the array operand and into each argument. The
 * constant-math pass strips enclosing wrappers but never folds the call itself. The side-effect
 * scan caches a side-effect-free result by clearing the inherited possibleSideEffects flag.
 */
using System;

namespace Eldetro.IXPL.Compiling
{
	public class ArrayFunctionCall : TypedExpression, IBaseExpression
	{
		public IBaseExpression LValue;
		public ArrayFunction FType;
		public IAssignmentExpression[] Arguments;

		public ArrayFunctionCall(
			IBaseExpression lValue,
			ArrayFunction fType,
			TypeDefContent returnType,
			IAssignmentExpression[] arguments)
			: base(returnType.ShallowClone(false))
		{
			LValue = lValue;
			FType = fType;
			Arguments = arguments;
		}

		public override bool IsMutable()
		{
			return false;
		}

		public override void ScanUsedAsRR(bool mark)
		{
			// The array operand is marked by whether this call has side effects, not by the mark
			// passed in, and arguments are always marked false.
			LValue.ScanUsedAsRR(OptScanHasSideEffects());

			foreach (IAssignmentExpression a in Arguments)
			{
				a.ScanUsedAsRR(false);
			}
		}

		public override void OptScanForUsage()
		{
			LValue.OptScanForUsage();

			foreach (IAssignmentExpression a in Arguments)
			{
				a.OptScanForUsage();
			}
		}

		public override IStatement OptSubstituteUnusedVars()
		{
			LValue = (IBaseExpression)LValue.OptSubstituteUnusedVars();

			for (int a = 0; a != Arguments.Length; a++)
			{
				Arguments[a] = (IAssignmentExpression)Arguments[a].OptSubstituteUnusedVars();
			}

			return this;
		}

		public override bool OptScanHasSideEffects()
		{
			// Once a full scan finds no side effects, the flag is cleared, so later calls skip the
			// work and return false.
			if (possibleSideEffects)
			{
				if (LValue.OptScanHasSideEffects())
				{
					return true;
				}

				foreach (IAssignmentExpression a in Arguments)
				{
					if (a.OptScanHasSideEffects())
					{
						return true;
					}
				}

				// These functions count as having side effects whatever their operands are.
				// Reaching one returns true before the flag is cleared, so the scan runs again on
				// each call.
				switch (FType)
				{
					case ArrayFunction.Capacity:
					case ArrayFunction.Clear:
					case ArrayFunction.Erase_Element:
					case ArrayFunction.Erase_Range:
					case ArrayFunction.Equals:
					case ArrayFunction.IndexOf_ElementStart:
					case ArrayFunction.IndexOf_RangeStart:
					case ArrayFunction.Insert_Element:
					case ArrayFunction.Insert_Range:
					case ArrayFunction.LastIndexOf_ElementEnd:
					case ArrayFunction.LastIndexOf_RangeEnd:
					case ArrayFunction.Range:
						return true;
				}

				possibleSideEffects = false;
			}

			return false;
		}

		public override void OptScanForConstVars()
		{
			LValue.OptScanForConstVars();

			foreach (IAssignmentExpression a in Arguments)
			{
				a.OptScanForConstVars();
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

			for (int a = 0; a != Arguments.Length; a++)
			{
				Arguments[a] = Arguments[a].OptConstMathOpt2(ref changed);
				if (Arguments[a] is EnclosedExpression)
				{
					Arguments[a] = ((EnclosedExpression)Arguments[a]).A;
					changed = true;
				}
			}

			return this;
		}
	}
}
