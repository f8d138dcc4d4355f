/*
 * Represents reading one component of a vec3 expression, always typed as a float base type. Each
 * pass recurses into the vector operand. When that operand is a MakeVec3 construction without side
 * effects, the constant-math pass replaces the access with the matching component expression.
 */
namespace Eldetro.IXPL.Compiling
{
	public class Vec3ElementAccess : TypedExpression, IBaseExpression
	{
		public IBaseExpression LValue;
		public char Element;
		public bool UsedAsRR;

		public Vec3ElementAccess(
			IBaseExpression lValue,
			char element)
			: base(new BaseType(EType.Float, false))
		{
			LValue = lValue;
			Element = element;
			UsedAsRR = false;
		}

		public override bool IsMutable()
		{
			// Mutability follows the vector operand alone.
			return LValue.IsMutable();
		}

		public override void ScanUsedAsRR(bool mark)
		{
			UsedAsRR = mark;
			LValue.ScanUsedAsRR(mark);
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

			if (LValue is MakeVec3 && !LValue.OptScanHasSideEffects())
			{
				changed = true;
				// Element holds a component number stored as a char: 0 picks X, 1 picks Y, and any
				// other value picks Z.
				switch (Element)
				{
					case '\0':
						return ((MakeVec3)LValue).X;
					case '\u0001':
						return ((MakeVec3)LValue).Y;
					default:
						return ((MakeVec3)LValue).Z;
				}
			}

			return this;
		}
	}
}
