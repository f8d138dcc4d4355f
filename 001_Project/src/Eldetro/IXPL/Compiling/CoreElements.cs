/*
 * Defines the leaf and wrapper nodes of an expression tree, and how each one takes part in the
 * optimizer passes. The nodes are parentheses, numeric literals, numeric casts, bit
 * reinterpretations, a three-component vector constructor, function references and variable reads.
 * Nodes with operands forward each pass to those operands, and OptConstMathOpt2 replaces a node
 * with a fresh literal once its operand has folded to one. Variable state lives in Variable.Tag:
 * OptScanForUsage writes false into it, OptScanForConstVars sets it to null for reads flagged by
 * ScanUsedAsRR, and OptConstMathOpt2 copies any literal or function value found there into the
 * tree. ScanUsedAsRR therefore has to run before OptScanForConstVars, or no read is flagged and no
 * Tag is cleared.
 */
using System;
using System.Text;

namespace Eldetro.IXPL.Compiling
{
	/// <summary>
	/// Wraps one assignment-level expression so it can stand wherever any narrower expression kind
	/// is expected. Its type is taken from A.Type through ShallowClone(false), once, at
	/// construction.
	/// </summary>
	public class EnclosedExpression : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public IAssignmentExpression A;
		public EnclosedExpression(IAssignmentExpression a)
			: base(a.Type.ShallowClone(false))
		{
			A = a;
		}
		public override bool IsMutable()
		{
			// Reports false even when A is a VariableAccess, whose IsMutable returns true, so
			// wrapping a variable in parentheses changes this answer.
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
			// The inner expression is scanned with false whatever mark this node received, so a
			// variable read inside parentheses never gets UsedAsRR set through this path.
			A.ScanUsedAsRR(false);
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
			// Forwards the scan so variables and functions used inside the parentheses are
			// reached.
			A.OptScanForUsage();
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			// The child may come back as a different node; the cast requires every replacement to
			// still be an IAssignmentExpression, or an InvalidCastException is thrown.
			A = (IAssignmentExpression)A.OptSubstituteUnusedVars();
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			// possibleSideEffects caches a negative answer: once A reports no side effects the
			// flag is cleared, and later calls return false without walking A again. A positive
			// answer is not cached, so A is rescanned on each call.
			if (possibleSideEffects)
			{
				if (A.OptScanHasSideEffects())
					return true;
				possibleSideEffects = false;
			}
			return false;
		}
		public override void OptScanForConstVars()
		{
			A.OptScanForConstVars();
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			// A is folded first, and its own fold strips the enclosure below it, so for (((x)))
			// the inner nodes collapse bottom-up and this node ends holding x directly after one
			// call. The node itself is never removed, since it returns this.
			A = A.OptConstMathOpt2(ref changed);
			if (A is EnclosedExpression)
			{
				A = ((EnclosedExpression)A).A;
				// Sets changed so the caller can tell the tree was rewritten even though this node
				// is returned unchanged.
				changed = true;
			}
			return this;
		}
	}
	/// <summary>
	/// Constant leaf of type Int. It has no operands, so every pass is a no-op and folding returns
	/// the same node; the Long, Float and Double literals below have the same shape.
	/// </summary>
	public class IntLiteral : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		/// <summary>
		/// Read by the casts and reinterpretations to build folded literals, and by VariableAccess
		/// to copy a stored constant into a new node.
		/// </summary>
		public int Value;
		public IntLiteral(int value)
			: base(new BaseType(EType.Int, false))
		{
			Value = value;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			return false;
		}
		public override void OptScanForConstVars()
		{
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			// Already fully folded; returning this never sets changed.
			return this;
		}
	}
	/// <summary>
	/// Constant leaf of type Long, with the same no-op passes as IntLiteral.
	/// </summary>
	public class LongLiteral : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public long Value;
		public LongLiteral(long value)
			: base(new BaseType(EType.Long, false))
		{
			Value = value;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			return false;
		}
		public override void OptScanForConstVars()
		{
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			return this;
		}
	}
	/// <summary>
	/// Constant leaf of type Float, with the same no-op passes as IntLiteral.
	/// </summary>
	public class FloatLiteral : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public float Value;
		public FloatLiteral(float value)
			: base(new BaseType(EType.Float, false))
		{
			Value = value;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			return false;
		}
		public override void OptScanForConstVars()
		{
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			return this;
		}
	}
	/// <summary>
	/// Constant leaf of type Double, with the same no-op passes as IntLiteral.
	/// </summary>
	public class DoubleLiteral : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public double Value;
		public DoubleLiteral(double value)
			: base(new BaseType(EType.Double, false))
		{
			Value = value;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			return false;
		}
		public override void OptScanForConstVars()
		{
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			return this;
		}
	}
	/// <summary>
	/// Converts its operand to Int by value. Folding replaces the node with an IntLiteral once the
	/// operand is a long, float or double literal.
	/// </summary>
	public class CastToInt : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public IAssignmentExpression A;
		public CastToInt(IAssignmentExpression a)
			: base(new BaseType(EType.Int, false))
		{
			A = a;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
			// As in EnclosedExpression, the operand is scanned with false regardless of mark.
			A.ScanUsedAsRR(false);
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
			A.OptScanForUsage();
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			A = (IAssignmentExpression)A.OptSubstituteUnusedVars();
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			if (possibleSideEffects)
			{
				if (A.OptScanHasSideEffects())
					return true;
				possibleSideEffects = false;
			}
			return false;
		}
		public override void OptScanForConstVars()
		{
			A.OptScanForConstVars();
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			// The operand is folded and unwrapped from one EnclosedExpression before the literal
			// checks, so (int)(2.5) still sees a DoubleLiteral.
			A = A.OptConstMathOpt2(ref changed);
			if (A is EnclosedExpression)
			{
				A = ((EnclosedExpression)A).A;
				changed = true;
			}
			// In C#'s default unchecked context, long to int keeps the low 32 bits: 4294967297L
			// becomes 1.
			if (A is LongLiteral)
				return new IntLiteral((int)((LongLiteral)A).Value);
			// Float and double convert by truncation toward zero: 2.9f gives 2 and -2.9 gives -2.
			if (A is FloatLiteral)
				return new IntLiteral((int)((FloatLiteral)A).Value);
			if (A is DoubleLiteral)
				return new IntLiteral((int)((DoubleLiteral)A).Value);
			// Any other operand, an IntLiteral included, leaves the cast node in place, with A
			// possibly rewritten.
			return this;
		}
	}
	/// <summary>
	/// Converts its operand to Long by value, folding to a LongLiteral once the operand is an int,
	/// float or double literal.
	/// </summary>
	public class CastToLong : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public IAssignmentExpression A;
		public CastToLong(IAssignmentExpression a)
			: base(new BaseType(EType.Long, false))
		{
			A = a;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
			A.ScanUsedAsRR(false);
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
			A.OptScanForUsage();
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			A = (IAssignmentExpression)A.OptSubstituteUnusedVars();
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			if (possibleSideEffects)
			{
				if (A.OptScanHasSideEffects())
					return true;
				possibleSideEffects = false;
			}
			return false;
		}
		public override void OptScanForConstVars()
		{
			A.OptScanForConstVars();
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			A = A.OptConstMathOpt2(ref changed);
			if (A is EnclosedExpression)
			{
				A = ((EnclosedExpression)A).A;
				changed = true;
			}
			// Int widens to long exactly: -5 becomes -5L.
			if (A is IntLiteral)
				return new LongLiteral(((IntLiteral)A).Value);
			// Float and double truncate toward zero, as in CastToInt: 3.99 gives 3L.
			if (A is FloatLiteral)
				return new LongLiteral((long)((FloatLiteral)A).Value);
			if (A is DoubleLiteral)
				return new LongLiteral((long)((DoubleLiteral)A).Value);
			return this;
		}
	}
	/// <summary>
	/// Converts its operand to Float by value, folding to a FloatLiteral once the operand is an
	/// int, long or double literal.
	/// </summary>
	public class CastToFloat : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public IAssignmentExpression A;
		public CastToFloat(IAssignmentExpression a)
			: base(new BaseType(EType.Float, false))
		{
			A = a;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
			A.ScanUsedAsRR(false);
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
			A.OptScanForUsage();
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			A = (IAssignmentExpression)A.OptSubstituteUnusedVars();
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			if (possibleSideEffects)
			{
				if (A.OptScanHasSideEffects())
					return true;
				possibleSideEffects = false;
			}
			return false;
		}
		public override void OptScanForConstVars()
		{
			A.OptScanForConstVars();
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			A = A.OptConstMathOpt2(ref changed);
			if (A is EnclosedExpression)
			{
				A = ((EnclosedExpression)A).A;
				changed = true;
			}
			// Int and long convert implicitly to the nearest float, which has 24 significant bits:
			// 16777217 becomes 16777216f.
			if (A is IntLiteral)
				return new FloatLiteral(((IntLiteral)A).Value);
			if (A is LongLiteral)
				return new FloatLiteral(((LongLiteral)A).Value);
			// Double narrows to the nearest float, so digits beyond float precision are lost.
			if (A is DoubleLiteral)
				return new FloatLiteral((float)((DoubleLiteral)A).Value);
			return this;
		}
	}
	/// <summary>
	/// Converts its operand to Double by value, folding to a DoubleLiteral once the operand is an
	/// int, long or float literal.
	/// </summary>
	public class CastToDouble : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public IAssignmentExpression A;
		public CastToDouble(IAssignmentExpression a)
			: base(new BaseType(EType.Double, false))
		{
			A = a;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
			A.ScanUsedAsRR(false);
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
			A.OptScanForUsage();
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			A = (IAssignmentExpression)A.OptSubstituteUnusedVars();
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			if (possibleSideEffects)
			{
				if (A.OptScanHasSideEffects())
					return true;
				possibleSideEffects = false;
			}
			return false;
		}
		public override void OptScanForConstVars()
		{
			A.OptScanForConstVars();
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			A = A.OptConstMathOpt2(ref changed);
			if (A is EnclosedExpression)
			{
				A = ((EnclosedExpression)A).A;
				changed = true;
			}
			// Int widens exactly. A long above 2^53 rounds, so 9007199254740993L becomes
			// 9007199254740992.0.
			if (A is IntLiteral)
				return new DoubleLiteral(((IntLiteral)A).Value);
			if (A is LongLiteral)
				return new DoubleLiteral(((LongLiteral)A).Value);
			// Float widens exactly, and keeps the float's rounding: 0.1f becomes about
			// 0.100000001490116, not 0.1.
			if (A is FloatLiteral)
				return new DoubleLiteral(((FloatLiteral)A).Value);
			return this;
		}
	}
	/// <summary>
	/// Builds a Vec3 value from three separate component expressions.
	/// </summary>
	public class MakeVec3 : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public IAssignmentExpression X, Y, Z;
		public MakeVec3(IAssignmentExpression x, IAssignmentExpression y, IAssignmentExpression z)
			: base(new BaseType(EType.Vec3, false))
		{
			X = x;
			Y = y;
			Z = z;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
			// Each component is scanned with false, like the single operands of the casts.
			X.ScanUsedAsRR(false);
			Y.ScanUsedAsRR(false);
			Z.ScanUsedAsRR(false);
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
			X.OptScanForUsage();
			Y.OptScanForUsage();
			Z.OptScanForUsage();
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			X = (IAssignmentExpression)X.OptSubstituteUnusedVars();
			Y = (IAssignmentExpression)Y.OptSubstituteUnusedVars();
			Z = (IAssignmentExpression)Z.OptSubstituteUnusedVars();
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			if (possibleSideEffects)
			{
				// The || stops at the first component that reports side effects. The rest are left
				// unscanned and the flag stays set, so the next call scans again.
				if (X.OptScanHasSideEffects() || Y.OptScanHasSideEffects() || Z.OptScanHasSideEffects())
					return true;
				possibleSideEffects = false;
			}
			return false;
		}
		public override void OptScanForConstVars()
		{
			X.OptScanForConstVars();
			Y.OptScanForConstVars();
			Z.OptScanForConstVars();
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			// Components are folded in order X, Y, Z, and each loses one enclosing
			// EnclosedExpression. The vector itself is never replaced, but a MakeVec3 whose three
			// fields end up as FloatLiterals is the shape VariableAccess can copy out of a
			// variable's Tag.
			X = X.OptConstMathOpt2(ref changed);
			if (X is EnclosedExpression)
			{
				X = ((EnclosedExpression)X).A;
				changed = true;
			}
			Y = Y.OptConstMathOpt2(ref changed);
			if (Y is EnclosedExpression)
			{
				Y = ((EnclosedExpression)Y).A;
				changed = true;
			}
			Z = Z.OptConstMathOpt2(ref changed);
			if (Z is EnclosedExpression)
			{
				Z = ((EnclosedExpression)Z).A;
				changed = true;
			}
			return this;
		}
	}
	/// <summary>
	/// Reinterprets the bits of its operand as an Int, rather than converting the value as
	/// CastToInt does.
	/// </summary>
	public class InterpretAsInt : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public IAssignmentExpression A;
		public InterpretAsInt(IAssignmentExpression a)
			: base(new BaseType(EType.Int, false))
		{
			A = a;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
			A.ScanUsedAsRR(false);
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
			A.OptScanForUsage();
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			A = (IAssignmentExpression)A.OptSubstituteUnusedVars();
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			if (possibleSideEffects)
			{
				if (A.OptScanHasSideEffects())
					return true;
				possibleSideEffects = false;
			}
			return false;
		}
		public override void OptScanForConstVars()
		{
			A.OptScanForConstVars();
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			// Fold and unwrap come first, so that a folded operand can be tested for being a
			// literal.
			A = A.OptConstMathOpt2(ref changed);
			if (A is EnclosedExpression)
			{
				A = ((EnclosedExpression)A).A;
				changed = true;
			}
			// Only a FloatLiteral folds. GetBytes and ToInt32 use the same machine byte order, so
			// the four bytes pass through unchanged: 1.0f gives 1065353216 (0x3F800000).
			if (A is FloatLiteral)
				return new IntLiteral(BitConverter.ToInt32(BitConverter.GetBytes(((FloatLiteral)A).Value), 0));
			return this;
		}
	}
	/// <summary>
	/// Reinterprets the bits of its operand as a Float, the reverse of InterpretAsInt.
	/// </summary>
	public class InterpretAsFloat : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public IAssignmentExpression A;
		public InterpretAsFloat(IAssignmentExpression a)
			: base(new BaseType(EType.Float, false))
		{
			A = a;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
			A.ScanUsedAsRR(false);
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
			A.OptScanForUsage();
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			A = (IAssignmentExpression)A.OptSubstituteUnusedVars();
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			if (possibleSideEffects)
			{
				if (A.OptScanHasSideEffects())
					return true;
				possibleSideEffects = false;
			}
			return false;
		}
		public override void OptScanForConstVars()
		{
			A.OptScanForConstVars();
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			A = A.OptConstMathOpt2(ref changed);
			if (A is EnclosedExpression)
			{
				A = ((EnclosedExpression)A).A;
				changed = true;
			}
			// Only an IntLiteral folds, with the same byte round trip: 1065353216 gives 1.0f.
			if (A is IntLiteral)
				return new FloatLiteral(BitConverter.ToSingle(BitConverter.GetBytes(((IntLiteral)A).Value), 0));
			return this;
		}
	}
	/// <summary>
	/// Reinterprets the bits of its operand as a Long.
	/// </summary>
	public class InterpretAsLong : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public IAssignmentExpression A;
		public InterpretAsLong(IAssignmentExpression a)
			: base(new BaseType(EType.Long, false))
		{
			A = a;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
			A.ScanUsedAsRR(false);
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
			A.OptScanForUsage();
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			A = (IAssignmentExpression)A.OptSubstituteUnusedVars();
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			if (possibleSideEffects)
			{
				if (A.OptScanHasSideEffects())
					return true;
				possibleSideEffects = false;
			}
			return false;
		}
		public override void OptScanForConstVars()
		{
			A.OptScanForConstVars();
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			A = A.OptConstMathOpt2(ref changed);
			if (A is EnclosedExpression)
			{
				A = ((EnclosedExpression)A).A;
				changed = true;
			}
			// Only a DoubleLiteral folds, through eight bytes: 1.0 gives 4607182418800017408
			// (0x3FF0000000000000).
			if (A is DoubleLiteral)
				return new LongLiteral(BitConverter.ToInt64(BitConverter.GetBytes(((DoubleLiteral)A).Value), 0));
			return this;
		}
	}
	/// <summary>
	/// Reinterprets the bits of its operand as a Double, the reverse of InterpretAsLong.
	/// </summary>
	public class InterpretAsDouble : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public IAssignmentExpression A;
		public InterpretAsDouble(IAssignmentExpression a)
			: base(new BaseType(EType.Double, false))
		{
			A = a;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
			A.ScanUsedAsRR(false);
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
			A.OptScanForUsage();
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			A = (IAssignmentExpression)A.OptSubstituteUnusedVars();
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			if (possibleSideEffects)
			{
				if (A.OptScanHasSideEffects())
					return true;
				possibleSideEffects = false;
			}
			return false;
		}
		public override void OptScanForConstVars()
		{
			A.OptScanForConstVars();
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			A = A.OptConstMathOpt2(ref changed);
			if (A is EnclosedExpression)
			{
				A = ((EnclosedExpression)A).A;
				changed = true;
			}
			// Only a LongLiteral folds: 4607182418800017408 gives 1.0.
			if (A is LongLiteral)
				return new DoubleLiteral(BitConverter.ToDouble(BitConverter.GetBytes(((LongLiteral)A).Value), 0));
			return this;
		}
	}
	/// <summary>
	/// Names a function as a value. Its type is a FunctionType built from the function's return and
	/// parameter types at construction.
	/// </summary>
	public class FunctionObject : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public FunctionDef Function;
		public FunctionObject(FunctionDef function)
			: base(new FunctionType(function.ReturnType, function.ParameterTypes, false))
		{
			Function = function;
		}
		public override bool IsMutable()
		{
			return false;
		}
		public override void ScanUsedAsRR(bool mark)
		{
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
			// Function.Tag doubles as a visit marker, and the body is scanned only while Tag still
			// holds the FunctionDefinition. Tag is overwritten with false before the body is
			// walked, so a function that refers back to itself, directly or through others, is
			// scanned once instead of recursing without end.
			if (Function.Tag is FunctionDefinition)
			{
				FunctionDefinition f = (FunctionDefinition)Function.Tag;
				Function.Tag = false;// already visited
				// Each body statement is scanned, which reaches the variables and further function
				// objects the body uses.
				foreach (IStatement statement in f.Body)
					statement.OptScanForUsage();
			}
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			// Evaluating the reference itself is reported as free of side effects, and nothing is
			// cached.
			return false;
		}
		public override void OptScanForConstVars()
		{
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			// Returns the same node; VariableAccess is what creates new FunctionObject instances
			// when it substitutes a stored function.
			return this;
		}
	}
	/// <summary>
	/// Reads or refers to a Variable, and is the only node here whose IsMutable returns true.
	/// </summary>
	public class VariableAccess : TypedExpression, IBaseExpression, IIncDecExpression, IPowerExpression, IUnaryExpression, IMultiplicativeExpression, IAdditiveExpression, IShiftExpression, IRelationalExpression, IEqualityExpression, IAndExpression, IXORExpression, IOrExpression, IBoolAndExpression, IBoolXORExpression, IBoolOrExpression, IConditionalExpression, IAssignmentExpression, IStatement
	{
		public Variable Variable;
		public bool RefLeft;
		/// <summary>
		/// Set only by ScanUsedAsRR and false at construction, so a read that is never scanned
		/// never clears its variable's Tag in OptScanForConstVars.
		/// </summary>
		public bool UsedAsRR;
		public VariableAccess(Variable variable, bool refLeft)
			: base(variable.DataType)
		{
			Variable = variable;
			RefLeft = refLeft;
			UsedAsRR = false;
		}
		public override bool IsMutable()
		{
			return true;
		}
		public override void ScanUsedAsRR(bool mark)
		{
			// mark is stored even when false, so a later scan with false resets this flag, but a
			// Variable.MarkUsedAsRR call made by an earlier true scan stays in effect.
			UsedAsRR = mark;
			if (UsedAsRR)
				Variable.MarkUsedAsRR();
		}
		// Dead-code elimination
		public override void OptScanForUsage()
		{
			// Overwrites whatever Tag held with false; a stored literal there is lost once the
			// usage scan reaches this read.
			Variable.Tag = false;
		}
		// Subexpressions substitution
		public override IStatement OptSubstituteUnusedVars()
		{
			return this;
		}
		public override bool OptScanHasSideEffects()
		{
			return false;
		}
		public override void OptScanForConstVars()
		{
			// Only reads flagged by ScanUsedAsRR set the Tag to null, and OptConstMathOpt2 then
			// leaves such a variable's reads in place.
			if (UsedAsRR)
				Variable.Tag = null;
		}
		public override IAssignmentExpression OptConstMathOpt2(ref bool changed)
		{
			// Each match returns a new node rather than the Tag object. The stored value is then
			// never shared between uses, so an in-place rewrite of one use, such as MakeVec3
			// replacing its fields, cannot reach the Tag or other uses.
			if (Variable.Tag != null)
			{
				if (Variable.Tag is IntLiteral)
				{
					// For example, a Tag holding IntLiteral(7) turns this read into a fresh
					// IntLiteral(7) and sets changed.
					changed = true;
					return new IntLiteral(((IntLiteral)Variable.Tag).Value);
				}
				if (Variable.Tag is LongLiteral)
				{
					changed = true;
					return new LongLiteral(((LongLiteral)Variable.Tag).Value);
				}
				if (Variable.Tag is FloatLiteral)
				{
					changed = true;
					return new FloatLiteral(((FloatLiteral)Variable.Tag).Value);
				}
				if (Variable.Tag is DoubleLiteral)
				{
					changed = true;
					return new DoubleLiteral(((DoubleLiteral)Variable.Tag).Value);
				}
				// A vector is substituted only when all three components are already
				// FloatLiterals; a vector with any other component, int literals included, stays a
				// read.
				if (Variable.Tag is MakeVec3 && ((MakeVec3)Variable.Tag).X is FloatLiteral && ((MakeVec3)Variable.Tag).Y is FloatLiteral && ((MakeVec3)Variable.Tag).Z is FloatLiteral)
				{
					changed = true;
					var mv = (MakeVec3)Variable.Tag;
					return new MakeVec3(new FloatLiteral(((FloatLiteral)mv.X).Value), new FloatLiteral(((FloatLiteral)mv.Y).Value), new FloatLiteral(((FloatLiteral)mv.Z).Value));
				}
			}
			// This check sits outside the null test, but `is` is false on null anyway. A function
			// value is substituted as a new FunctionObject for the same FunctionDef.
			if (Variable.Tag is FunctionObject)
			{
				changed = true;
				return new FunctionObject(((FunctionObject)Variable.Tag).Function);
			}
			// A Tag holding false, null or any other kind of node leaves the read unchanged, and
			// changed is not touched.
			return this;
		}
	}
}
