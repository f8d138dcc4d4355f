/*
 * Represents indexing into an array-typed expression, typed as the array's element type. Each pass
 * recurses into the array operand and the index. The constant-math pass also strips enclosing
 * wrappers from both. When the operand is an array literal without side effects and the index is
 * an int literal within bounds, that pass replaces the access with the literal's element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Eldetro.IXPL.Compiling
{
	public class ArrayElementAccess : TypedExpression, IBaseExpression
	{
		public IBaseExpression LValue;
		public IAssignmentExpression Index;
		public bool RefLeft;
		public bool UsedAsRR;

		public ArrayElementAccess(
			IBaseExpression lValue,
			IAssignmentExpression index,
			ArrayType arrayType,
			bool refLeft)
			: base(arrayType.ElementType)
		{
			LValue = lValue;
			Index = index;
			RefLeft = refLeft;
			UsedAsRR = false;
		}

		public override bool IsMutable()
		{
			// Writable when the array itself is, or when its elements have a ref type even though
			// the array is not.
			return LValue.IsMutable() || ((ArrayType)LValue.Type).ElementType.IsRef;
		}

		public override void ScanUsedAsRR(bool mark)
		{
			UsedAsRR = mark;
			LValue.ScanUsedAsRR(mark);
			// The index is only read for its value, so it is marked false whatever mark is passed
			// in.
			Index.ScanUsedAsRR(false);
		}

		public override void OptScanForUsage()
		{
			LValue.OptScanForUsage();
			Index.OptScanForUsage();
		}

		public override IStatement OptSubstituteUnusedVars()
		{
			LValue = (IBaseExpression)LValue.OptSubstituteUnusedVars();
			Index = (IAssignmentExpression)Index.OptSubstituteUnusedVars();

			return this;
		}

		public override bool OptScanHasSideEffects()
		{
			return true;
		}

		public override void OptScanForConstVars()
		{
			LValue.OptScanForConstVars();
			Index.OptScanForConstVars();
		}

		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			LValue = (IBaseExpression)LValue.OptConstMathOpt2(ref changed);
			if (LValue is EnclosedExpression && ((EnclosedExpression)LValue).A is IBaseExpression)
			{
				LValue = (IBaseExpression)((EnclosedExpression)LValue).A;
				changed = true;
			}

			Index = Index.OptConstMathOpt2(ref changed);
			if (Index is EnclosedExpression)
			{
				Index = ((EnclosedExpression)Index).A;
				changed = true;
			}

			if (LValue is Array && !LValue.OptScanHasSideEffects() && Index is IntLiteral)
			{
				int index = ((IntLiteral)Index).Value;
				List<IAssignmentExpression> elements = ((Array)LValue).Elements;
				// For example, index 2 on a three-element literal yields its third element, while
				// -1 or 3 keeps the access unchanged.
				if (index >= 0 && index < elements.Count)
				{
					changed = true;
					return elements[index];
				}
			}

			return this;
		}
	}
}
