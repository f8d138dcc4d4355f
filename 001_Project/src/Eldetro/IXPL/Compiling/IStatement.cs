using System;
using Eldetro.IXPL.Compiling.Parser;

namespace Eldetro.IXPL.Compiling
{
	public interface IStatement
	{
		void ScanUsedAsRR(bool mark);	// scan vars used at least as r-values	
		void OptScanForUsage();			// scan for variable usage (store it inside vars)	
		IStatement OptSubstituteUnusedVars();
		bool OptScanHasSideEffects(); // Scan code for externally visible side effects
		IStatement[] OptSimplifyFlow(ref bool changed); // Simplify control flow
		
		void OptScanForConstVars();
		
		void OptConstMathOpt(ref bool changed);
	}
	
	/// <summary>
	/// An assignment expression also stands as a statement, so it takes part in every IStatement
	/// pass as well.
	/// </summary>
	public interface IAssignmentExpression: IStatement
	{
		TypeDefContent Type { set; get; }
		bool IsMutable();
		/// <summary>
		/// Unlike OptConstMathOpt, this returns an expression node, which the caller should use in
		/// place of this one.
		/// </summary>
		IAssignmentExpression OptConstMathOpt2(ref bool changed);
	}

	/// <summary>
	/// One interface per precedence level, each higher level also standing for every lower one, so
	/// an operand of a stronger binding fits wherever a weaker expression is expected.
	/// </summary>
	public interface IBaseExpression : IIncDecExpression { }
	public interface IIncDecExpression : IPowerExpression { }
	public interface IPowerExpression : IUnaryExpression { }
	public interface IUnaryExpression : IMultiplicativeExpression { }
	public interface IMultiplicativeExpression : IAdditiveExpression { }
	public interface IAdditiveExpression : IShiftExpression { }
	public interface IShiftExpression : IRelationalExpression { }
	public interface IRelationalExpression : IEqualityExpression { }
	public interface IEqualityExpression : IAndExpression { }
	public interface IAndExpression : IXORExpression { }
	public interface IXORExpression : IOrExpression { }
	public interface IOrExpression : IBoolAndExpression { }
	public interface IBoolAndExpression : IBoolXORExpression { }
	public interface IBoolXORExpression : IBoolOrExpression { }
	public interface IBoolOrExpression : IConditionalExpression { }
	public interface IConditionalExpression : IAssignmentExpression { }
}
