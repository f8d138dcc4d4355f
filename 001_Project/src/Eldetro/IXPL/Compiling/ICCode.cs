/*
 * Holds a compiled program's intermediate code as three lists (global variables, top-level global
 * statements and function definitions), rewrites it in place, and can write it out as an indented
 * text listing. PostProcess runs a usage scan over every top-level statement, and Optimize, which
 * must come after it, repeats three passes until none of them reports a change. The passes pass
 * information to each other through the Tag fields of variables and functions, and each pass sets
 * the variable Tags back to null before it returns. DumpToFile stores the writer and compiler in
 * fields for the duration of one call, then walks the tree through the recursive dump method,
 * which picks its output by the node's runtime type and uses doIndent/unIndent to nest each level
 * one tab deeper.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Eldetro.Common;
using NodeType = Eldetro.IXPL.Compiling.Parser.NodeType;

namespace Eldetro.IXPL.Compiling
{
public class ICCode
{
	/// <summary>
	/// Shrunk by optRemoveUnusedFuncsAndVars: any entry whose Tag is still null after the usage
	/// scan is removed.
	/// </summary>
	public readonly List<Variable>		GlobalVars;
	public readonly List<IStatement>	GlobalStatements;
	public readonly List<FunctionDefinition>	FunctionDefs;
	/// <summary>
	/// Current line prefix made of tab characters. It starts as null, is grown by doIndent and
	/// shrunk by unIndent, and DumpToFile resets it to empty.
	/// </summary>
	string			indent;
	/// <summary>
	/// Writer and compiler used by dump. They are set at the start of DumpToFile and are only
	/// meaningful while that call runs.
	/// </summary>
	StreamWriter	w;
	Compiler		c;
	/// <summary>
	/// Newline text that dump writes after each line, taken from Environment.NewLine in the
	/// constructor.
	/// </summary>
	string			nl;

	public ICCode()
	{
		GlobalVars = new List<Variable>();
		GlobalStatements = new List<IStatement>();
		FunctionDefs = new List<FunctionDefinition>();
		nl = Environment.NewLine;
	}

	/// <summary>
	/// Appends one tab. This also works on the first call while indent is still null, because
	/// concatenating null with a char yields just that char.
	/// </summary>
	void doIndent()
	{
		indent = indent + '\x0009';
	}

	/// <summary>
	/// Drops the last tab. Every call must follow a matching doIndent: on an empty prefix
	/// Substring(0, -1) throws ArgumentOutOfRangeException.
	/// </summary>
	void unIndent()
	{
		indent = indent.Substring(0, indent.Length - 1);
	}

	/// <summary>
	/// Calls ScanUsedAsRR(false) on each top-level global statement and each top-level statement of
	/// every function body. Optimize relies on this having run first.
	/// </summary>
	public void PostProcess()
	{
		foreach (IStatement st in GlobalStatements)
			st.ScanUsedAsRR(false);
		foreach (FunctionDefinition fd in FunctionDefs)
		{
			foreach (IStatement st in fd.Body)
				st.ScanUsedAsRR(false);
		}
	}

	// optimize to guarantee minimum code size (not just speed)
	// warning: must be run *after* PostProcess().
	public void Optimize()
	{
		// Repeats until a whole round changes nothing. Each of the three passes is called on every
		// round, since the later ones are not skipped once bChange is already true; a removal can
		// expose new constants, and folding can make more code unused.
		do
		{
			bool bChange = optRemoveUnusedFuncsAndVars();
			if (optSimplifyFlow())
				bChange = true;
			if (optEvaluateConstExpressions())
				bChange = true;
			if (!bChange)
				break;
		}
		while(true);
	}

	/// <summary>
	/// Drops functions and variables that no scan reaches and returns true if anything was removed.
	/// Tag protocol: every function's Tag first holds its own FunctionDefinition. A function whose
	/// Tag is later a bool has been scanned as a root. Functions whose Tag is still their
	/// FunctionDefinition at the end are removed, and so are variables whose Tag is still null.
	/// </summary>
	bool optRemoveUnusedFuncsAndVars()
	{
		int i;

		// include function library in pool to scan
		foreach (FunctionDefinition pfd in FunctionDefs)
			pfd.Function.Tag = pfd;

		// first pass - public variable & function roots
		// strip global statements to find roots
		foreach (IStatement st in GlobalStatements)
			st.OptScanForUsage();

		// strip functions to find new roots
		foreach (FunctionDefinition fd in FunctionDefs)
		{
			// Scans each public function as a root unless its Tag is already a bool. Setting Tag
			// to false first marks it as visited, and its parameters are marked so they are never
			// seen as untouched.
			if (fd.Function.Public && !(fd.Function.Tag is bool))
			{
				fd.Function.Tag = false;
				foreach (Variable pvar in fd.ParameterVars)
					pvar.Tag = false;
				foreach (IStatement statement in fd.Body)
					statement.OptScanForUsage();
			}
		}

		// Set by any removal below; the result lets Optimize decide whether to run another round.
		bool bStuff = false;
		// strip globals not touched
		for (i = GlobalVars.Count - 1; i >= 0; i--)
		{
			// The index runs backwards so that RemoveAt does not shift entries that have not been
			// checked yet.
			if (GlobalVars[i].Tag == null)
			{
				GlobalVars.RemoveAt(i);
				bStuff = true;
			}
		}
		for (i=0;i!=GlobalStatements.Count;i++)
		{
			// Variables declared inside a static block are kept in the block's own list, so they
			// are pruned here with the same null-Tag rule.
			if (GlobalStatements[i] is StaticBlock)
			{
				StaticBlock stb = (StaticBlock)GlobalStatements[i];
				for (int j = stb.Variables.Count - 1; j >= 0; j--)
				{
					if (stb.Variables[j].Tag == null)
					{
						stb.Variables.RemoveAt(j);
						bStuff = true;
					}
				}
			}
			// Each statement may come back as a different object, so the list slot is overwritten
			// with the result.
			GlobalStatements[i] = GlobalStatements[i].OptSubstituteUnusedVars();
		}
		// strip functions not touched
		for (i = FunctionDefs.Count - 1; i >= 0; i--)
		{
			// A Tag still holding the FunctionDefinition means neither the root scans nor the
			// usage scans changed it, so the function is dropped.
			if (FunctionDefs[i].Function.Tag is FunctionDefinition)
			{
				FunctionDefs.RemoveAt(i);
				bStuff = true;
			}
			else
			{
				FunctionDefinition fd = FunctionDefs[i];
				// Parameters get a non-null Tag before OptSubstituteUnusedVars runs on the body.
				// They are also never removed here, because only LocalVars is pruned.
				foreach (Variable pvar in fd.ParameterVars)
					pvar.Tag = false;
				for (int j = fd.LocalVars.Count - 1; j >= 0; j--)
				{
					if (fd.LocalVars[j].Tag == null)
					{
						fd.LocalVars.RemoveAt(j);
						bStuff = true;
					}
				}
				for (int j = 0; j != fd.Body.Count; j++)
					fd.Body[j] = fd.Body[j].OptSubstituteUnusedVars();
			}
		}

		// Sets the variable Tags back to null so the next pass, or the next round, starts clean.
		// Function Tags are not reset here, because the first loop of this method reassigns them
		// on every call.
		foreach (Variable var in GlobalVars)
			var.Tag = null;
		foreach (IStatement statement in GlobalStatements)
		{
			if (statement is StaticBlock)
			{
				foreach (Variable var in ((StaticBlock)statement).Variables)
					var.Tag = null;
			}
		}
		foreach (FunctionDefinition fd in FunctionDefs)
		{
			foreach (Variable var in fd.ParameterVars)
				var.Tag = null;
			foreach (Variable var in fd.LocalVars)
				var.Tag = null;
		}

		return bStuff;
	}

	// optimize out redundant return, break, continue statements & empty if-else statements
	bool optSimplifyFlow()
	{
		// Rebuilds the global list and each function body. Top-level statements without side
		// effects are dropped, and the others are replaced by whatever OptSimplifyFlow returns,
		// which may be zero, one or several statements.
		bool bAnyChange = false;

		// first pass - global statements
		List<IStatement> list = new List<IStatement>();
		for (int i = 0; i != GlobalStatements.Count; i++)
		{
			if (GlobalStatements[i].OptScanHasSideEffects())
			{
				// The returned array is spliced in in place of the statement, so a statement can
				// expand or vanish here.
				IStatement[] isOkay = GlobalStatements[i].OptSimplifyFlow(ref bAnyChange);
				list.AddRange(isOkay);
			}
			else
				bAnyChange = true;
		}
		GlobalStatements.Clear();
		GlobalStatements.AddRange(list);

		// second pass - statements in functions
		foreach (FunctionDefinition fd in FunctionDefs)
		{
			List<IStatement> statements = new List<IStatement>();
			for (int i = 0; i != fd.Body.Count; i++)
			{
				// A bare return at the top level of a body ends the function anyway, so it and
				// every statement after it are dropped. Example: [a, return, b] becomes [a] and a
				// change is reported.
				if (fd.Body[i] is ReturnNothing)
				{
					bAnyChange = true;
					break;
				}
				else if (fd.Body[i] is ReturnExpression)
				{
					// A value return is kept and everything after it is unreachable. A change is
					// reported only if something followed it: [a, return x] gives no change, while
					// [a, return x, b] becomes [a, return x] with a change.
					statements.Add(fd.Body[i]);
					if (i + 1 == fd.Body.Count)
						break;
					bAnyChange = true;
					break;
				}
				else if (fd.Body[i].OptScanHasSideEffects())
				{
					IStatement[] isOkay = fd.Body[i].OptSimplifyFlow(ref bAnyChange);
					statements.AddRange(isOkay);
				}
				else
					bAnyChange = true;
			}
			// Replaces the body list as a whole instead of editing it, so any earlier references
			// to the old list no longer match fd.Body.
			fd.Body = statements;
		}

		return bAnyChange;
	}

	/// <summary>
	/// First lets every top-level statement record which variables are constant, then folds
	/// constants into the statements, then clears the variable Tags. Returns true if any folding or
	/// unwrapping happened.
	/// </summary>
	bool optEvaluateConstExpressions()
	{
		// scan for const variables
		foreach (IStatement st in GlobalStatements)
			st.OptScanForConstVars();
		foreach (FunctionDefinition fd in FunctionDefs)
		{
			foreach (IStatement st in fd.Body)
				st.OptScanForConstVars();
		}

		// put const variables in expressions
		bool bAnyChange = false;
		// The loop uses an index rather than foreach because it writes list slots, and changing a
		// List through its indexer during a foreach makes the enumerator throw.
		for (int i = 0; i != GlobalStatements.Count; i++)
		{
			if (GlobalStatements[i] is IAssignmentExpression)
			{
				// Statements that are assignment expressions may be replaced by the folded result.
				// If that result is a parenthesized wrapper, the wrapper is removed and only its
				// inner expression is kept as the statement.
				GlobalStatements[i] = ((IAssignmentExpression)GlobalStatements[i]).OptConstMathOpt2(ref bAnyChange);
				if (GlobalStatements[i] is EnclosedExpression)
				{
					GlobalStatements[i] = ((EnclosedExpression)GlobalStatements[i]).A;
					bAnyChange = true;
				}
			}
			else
				GlobalStatements[i].OptConstMathOpt(ref bAnyChange);
		}
		// The same replacement and unwrapping rules as for the global statements, applied to the
		// top-level statements of each function body.
		foreach (FunctionDefinition fd in FunctionDefs)
		{
			for (int i = 0; i != fd.Body.Count; i++)
			{
				if (fd.Body[i] is IAssignmentExpression)
				{
					fd.Body[i] = ((IAssignmentExpression)fd.Body[i]).OptConstMathOpt2(ref bAnyChange);
					if (fd.Body[i] is EnclosedExpression)
					{
						fd.Body[i] = ((EnclosedExpression)fd.Body[i]).A;
						bAnyChange = true;
					}
				}
				else
					fd.Body[i].OptConstMathOpt(ref bAnyChange);
			}
		}

		// cleanup
		foreach (Variable var in GlobalVars)
			var.Tag = null;
		foreach (IStatement statement in GlobalStatements)
		{
			if (statement is StaticBlock)
			{
				foreach (Variable var in ((StaticBlock)statement).Variables)
					var.Tag = null;
			}
		}
		foreach (FunctionDefinition fd in FunctionDefs)
		{
			foreach (Variable var in fd.ParameterVars)
				var.Tag = null;
			foreach (Variable var in fd.LocalVars)
				var.Tag = null;
		}

		return bAnyChange;
	}

	/// <summary>
	/// Writes the listing to filePath, creating or overwriting the file. The global variables,
	/// global statements and functions sections each appear only when their list is non-empty.
	/// Example header: "Global variables (3)".
	/// </summary>
	public void DumpToFile(string filePath, Compiler c)
	{
		this.c = c;
		w = null;
		try
		{
			// The output goes through a BufferedStream, so the text may only reach the file when
			// the writer is closed in the finally block.
			w = Common.Common.MakeStreamWriter(new BufferedStream(File.Create(filePath)));
			string nl = Environment.NewLine;
			w.Write("IXPL intermediate code");
			w.Write(nl);
			if (GlobalVars.Count != 0)
			{
				w.Write("Global variables (" + GlobalVars.Count + ')');
				w.Write(nl);
				doIndent();
				foreach (Variable v in GlobalVars)
					dump(v);
				unIndent();
			}
			if (GlobalStatements.Count != 0)
			{
				w.Write("Global statements (" + GlobalStatements.Count + ')');
				w.Write(nl);
				doIndent();
				foreach (IStatement st in GlobalStatements)
					dump(st);
				unIndent();
			}
			if (FunctionDefs.Count != 0)
			{
				// The function count excludes entries whose Function has SystemFunction set. Those
				// entries are also skipped when dumping, so the number in the header matches the
				// number of entries listed.
				int j = 0;
				foreach (FunctionDefinition fh in FunctionDefs)
				{
					if (!fh.Function.SystemFunction.HasValue)
						j++;
				}
				w.Write("Function definitions (" + j + ')');
				w.Write(nl);
				doIndent();
				foreach (FunctionDefinition fh in FunctionDefs)
				{
					if (!fh.Function.SystemFunction.HasValue)
						dump(fh);
				}
				unIndent();
			}
		}
		finally
		{
			// Resets the indentation so that a dump that failed midway does not leave extra tabs
			// in place for the next call.
			indent = "";
			c = null;
			if (w != null)
				w.Close();
		}
	}

	/// <summary>
	/// Writes one node and, recursively, its children. bIndent is false when the node goes on the
	/// same line after a label, as in "Variable access for variable var x (local)". The type tests
	/// run in order and the first match wins. An object that matches none of them produces only the
	/// indent, with no text and no newline.
	/// </summary>
	void dump(object obj, bool bIndent=true)
	{
		if (bIndent)
			w.Write(indent);
		if (obj is Variable)
		{
			Variable var = (Variable)obj;
			w.Write("var ");
			// The text shown is looked up in the compiler's NamesForDisplay by the variable's
			// Name, so every dumped variable needs an entry there.
			w.Write(c.NamesForDisplay[var.Name]);
			if (var.Public)
				w.Write(" (public)");
			else
				w.Write(" (local)");
			w.Write(nl);
			return;
		}
		if (obj is FunctionDef)
		{
			w.Write("func ");
			w.Write(((FunctionDef)obj).MakeDeclarationSignatureString(c));
			w.Write(nl);
			return;
		}
		// Layout used throughout: the node's own line at the current indent, section labels one
		// tab deeper, and section contents two tabs deeper. Each doIndent is paired with an
		// unIndent before the method returns.
		if (obj is StaticBlock)
		{
			w.Write("Static block");
			w.Write(nl);
			doIndent();
			{
				StaticBlock b = (StaticBlock)obj;
					if (b.Variables.Count != 0)
					{
						w.Write(indent);
						w.Write("Variables (");
						w.Write(b.Variables.Count);
						w.Write(')');
						w.Write(nl);
						doIndent();
						foreach (Variable v in b.Variables)
							dump(v);
						unIndent();
					}
					if (b.Body.Count != 0)
					{
						w.Write(indent);
						w.Write("Body (");
						w.Write(b.Body.Count);
						w.Write(')');
						w.Write(nl);
						doIndent();
						foreach (IStatement st in b.Body)
							dump(st);
						unIndent();
					}
			}
			unIndent();
			return;
		}
		if (obj is VariableDefinition)
		{
			VariableDefinition vd = (VariableDefinition)obj;
			w.Write("Variable definition for variable ");
			// The variable goes on the same line as the label, so it is dumped with bIndent false.
			// The initializer is nested two levels under it.
			dump(vd.Variable, false);
			if (vd.Initialization != null)
			{
				doIndent();
				w.Write(indent);
				w.Write("Initialization");
				w.Write(nl);
				doIndent();
				dump(vd.Initialization);
				unIndent();
				unIndent();
			}
			return;
		}
		if (obj is FunctionDefinition)
		{
			FunctionDefinition fd = (FunctionDefinition)obj;
			w.Write("Function definition for function ");
			// The signature follows the label on the same line. Parameters, local variables and
			// body are each printed only when non-empty, each under its own label line.
			dump(fd.Function, false);
			if (fd.ParameterVars.Count != 0)
			{
				doIndent();
				w.Write(indent);
				w.Write("Parameter variables (");
				w.Write(fd.ParameterVars.Count);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (Variable v in fd.ParameterVars)
					dump(v);
				unIndent();
				unIndent();
			}
			if (fd.LocalVars.Count != 0)
			{
				doIndent();
				w.Write(indent);
				w.Write("Local variables (");
				w.Write(fd.LocalVars.Count);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (Variable v in fd.LocalVars)
					dump(v);
				unIndent();
				unIndent();
			}
			if (fd.Body.Count != 0)
			{
				doIndent();
				w.Write(indent);
				w.Write("Body (");
				w.Write(fd.Body.Count);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IStatement st in fd.Body)
					dump(st);
				unIndent();
				unIndent();
			}
			return;
		}
		if (obj is IfElseStatement)
		{
			w.Write("If-Else statement");
			w.Write(nl);
			doIndent();
			IfElseStatement ie = (IfElseStatement)obj;
			w.Write(indent);
			w.Write("Condition");
			w.Write(nl);
			doIndent();
			dump(ie.Condition);
			unIndent();
			// Empty branches are left out completely, so an if statement without an else shows
			// only its condition and its if branch.
			if (ie.IfBranch.Count != 0)
			{
				w.Write(indent);
				w.Write("If branch (");
				w.Write(ie.IfBranch.Count);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IStatement st in ie.IfBranch)
					dump(st);
				unIndent();
			}
			if (ie.ElseBranch.Count != 0)
			{
				w.Write(indent);
				w.Write("Else branch (");
				w.Write(ie.ElseBranch.Count);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IStatement st in ie.ElseBranch)
					dump(st);
				unIndent();
			}
			unIndent();
			return;
		}
		if (obj is WhileLoopStatement)
		{
			w.Write("While-Loop statement");
			w.Write(nl);
			doIndent();
			WhileLoopStatement wl = (WhileLoopStatement)obj;
			w.Write(indent);
			w.Write("Condition");
			w.Write(nl);
			doIndent();
			dump(wl.Condition);
			unIndent();
			if (wl.Body.Count != 0)
			{
				w.Write(indent);
				w.Write("Body (");
				w.Write(wl.Body.Count);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IStatement st in wl.Body)
					dump(st);
				unIndent();
			}
			unIndent();
			return;
		}
		if (obj is DoWhileLoopStatement)
		{
			w.Write("Do-While-Loop statement");
			w.Write(nl);
			doIndent();
			DoWhileLoopStatement dwl = (DoWhileLoopStatement)obj;
			// The body is listed before the condition, which matches the order in which a do-while
			// runs them.
			if (dwl.Body.Count != 0)
			{
				w.Write(indent);
				w.Write("Body (");
				w.Write(dwl.Body.Count);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IStatement st in dwl.Body)
					dump(st);
				unIndent();
			}
			w.Write(indent);
			w.Write("Condition");
			w.Write(nl);
			doIndent();
			dump(dwl.Condition);
			unIndent();
			unIndent();
			return;
		}
		if (obj is ForLoopStatement)
		{
			w.Write("Foor-Loop statement");
			w.Write(nl);
			doIndent();
			ForLoopStatement fl = (ForLoopStatement)obj;
			if (fl.Initialization.Count != 0)
			{
				w.Write(indent);
				w.Write("Initialization (");
				w.Write(fl.Initialization.Count);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IStatement st in fl.Initialization)
					dump(st);
				unIndent();
			}
			// The condition may be null, which simply omits that section. The initialization,
			// increments and body sections are omitted when they are empty.
			if (fl.Condition != null)
			{
				w.Write(indent);
				w.Write("Condition");
				w.Write(nl);
				doIndent();
				dump(fl.Condition);
				unIndent();
			}
			if (fl.Increments.Count != 0)
			{
				w.Write(indent);
				w.Write("Increments (");
				w.Write(fl.Increments.Count);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IAssignmentExpression ae in fl.Increments)
					dump(ae);
				unIndent();
			}
			if (fl.Body.Count != 0)
			{
				w.Write(indent);
				w.Write("Body (");
				w.Write(fl.Body.Count);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IStatement st in fl.Body)
					dump(st);
				unIndent();
			}
			unIndent();
			return;
		}
		if (obj is LoopContinueJump)
		{
			w.Write("Loop continue jump");
			w.Write(nl);
			return;
		}
		if (obj is LoopBreakJump)
		{
			w.Write("Loop break jump");
			w.Write(nl);
			return;
		}
		if (obj is ReturnNothing)
		{
			w.Write("Return nothing");
			w.Write(nl);
			return;
		}
		if (obj is ReturnExpression)
		{
			w.Write("Return expression");
			w.Write(nl);
			doIndent();
			dump(((ReturnExpression)obj).Expression);
			unIndent();
			return;
		}
		if (obj is InterruptStatement)
		{
			w.Write("Interrupt statement");
			w.Write(nl);
			InterruptStatement ist = (InterruptStatement)obj;
			// The arguments follow the same two-level nesting as function-call arguments: an
			// "Arguments (n)" label one tab deeper and each argument one tab below that.
			if (ist.Arguments.Length != 0)
			{
				doIndent();
				w.Write(indent);
				w.Write("Arguments (");
				w.Write(ist.Arguments.Length);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IAssignmentExpression ae in ist.Arguments)
					dump(ae);
				unIndent();
				unIndent();
			}
			return;
		}
		if (obj is AssignmentExpression)
		{
			AssignmentExpression asx = (AssignmentExpression)obj;
			w.Write("Assignment expression");
			w.Write(nl);
			doIndent();
			dump(asx.A);
			w.Write(indent);
			// The operator line sits between the target and the value. Any operator not matched by
			// a case is written as "-=".
			switch (asx.Operator)
			{
				case NodeType.Tok_Assign: w.Write('='); break;
				case NodeType.Tok_AssignPower: w.Write("**="); break;
				case NodeType.Tok_AssignShiftL: w.Write("<<="); break;
				case NodeType.Tok_AssignShiftR: w.Write(">>="); break;
				case NodeType.Tok_AssignAt: w.Write("@="); break;
				case NodeType.Tok_AssignAdd: w.Write("+="); break;
				case NodeType.Tok_AssignDiv: w.Write("/="); break;
				case NodeType.Tok_AssignIntAnd: w.Write("&="); break;
				case NodeType.Tok_AssignIntOr: w.Write("|="); break;
				case NodeType.Tok_AssignIntXOR: w.Write("^="); break;
				case NodeType.Tok_AssignMod: w.Write("%="); break;
				case NodeType.Tok_AssignMul: w.Write("*="); break;
				default: w.Write("-="); break;
			}
			w.Write(nl);
			dump(asx.B);
			unIndent();
			return;
		}
		if (obj is ConditionalExpression)
		{
			ConditionalExpression cex = (ConditionalExpression)obj;
			w.Write("Conditional expression");
			w.Write(nl);
			doIndent();
			dump(cex.Condition);
			w.Write(indent);
			w.Write('?');
			w.Write(nl);
			dump(cex.ThenExpr);
			w.Write(indent);
			w.Write(':');
			w.Write(nl);
			dump(cex.ElseExpr);
			unIndent();
			return;
		}
		if (obj is BoolOrExpression)
		{
			BoolOrExpression boe = (BoolOrExpression)obj;
			w.Write("Boolean or-expression");
			w.Write(nl);
			doIndent();
			// The first operand is printed without a separator line. Each later operand gets a
			// preceding separator line, so n operands produce n-1 separators. This requires As to
			// contain at least one element.
			dump(boe.As[0]);
			for (int i = 1; i != boe.As.Count; i++)
			{
				w.Write(indent);
				w.Write("||");
				w.Write(nl);
				dump(boe.As[i]);
			}
			unIndent();
			return;
		}
		if (obj is BoolXORExpression)
		{
			BoolXORExpression boex = (BoolXORExpression)obj;
			w.Write("Boolean xor-expression");
			w.Write(nl);
			doIndent();
			dump(boex.As[0]);
			for (int i = 1; i != boex.As.Count; i++)
			{
				w.Write(indent);
				w.Write("^^");
				w.Write(nl);
				dump(boex.As[i]);
			}
			unIndent();
			return;
		}
		if (obj is BoolAndExpression)
		{
			BoolAndExpression bae = (BoolAndExpression)obj;
			w.Write("Boolean and-expression");
			w.Write(nl);
			doIndent();
			dump(bae.As[0]);
			for (int i = 1; i != bae.As.Count; i++)
			{
				w.Write(indent);
				w.Write("&&");
				w.Write(nl);
				dump(bae.As[i]);
			}
			unIndent();
			return;
		}
		if (obj is OrExpression)
		{
			OrExpression oe = (OrExpression)obj;
			w.Write("Or-expression");
			w.Write(nl);
			doIndent();
			dump(oe.As[0]);
			for (int i = 1; i != oe.As.Count; i++)
			{
				w.Write(indent);
				w.Write('|');
				w.Write(nl);
				dump(oe.As[i]);
			}
			unIndent();
			return;
		}
		if (obj is XORExpression)
		{
			XORExpression xoe = (XORExpression)obj;
			w.Write("XOR-expression");
			w.Write(nl);
			doIndent();
			dump(xoe.As[0]);
			for (int i = 1; i != xoe.As.Count; i++)
			{
				w.Write(indent);
				w.Write('^');
				w.Write(nl);
				dump(xoe.As[i]);
			}
			unIndent();
			return;
		}
		if (obj is AndExpression)
		{
			AndExpression ae = (AndExpression)obj;
			w.Write("And-expression");
			w.Write(nl);
			doIndent();
			dump(ae.As[0]);
			for (int i = 1; i != ae.As.Count; i++)
			{
				w.Write(indent);
				w.Write('&');
				w.Write(nl);
				dump(ae.As[i]);
			}
			unIndent();
			return;
		}
		if (obj is EqualityExpression)
		{
			EqualityExpression eqe = (EqualityExpression)obj;
			w.Write("Equality expression");
			w.Write(nl);
			doIndent();
			dump(eqe.As[0]);
			for (int i = 1; i != eqe.As.Count; i++)
			{
				w.Write(indent);
				// Operators[i-1] is the operator between As[i-1] and As[i], so Operators has one
				// fewer entry than As. Example: As = [a, b, c] with Operators = [==, !=] prints a,
				// ==, b, !=, c. Any operator other than Tok_Equals is written as "!=".
				w.Write((eqe.Operators[i-1] == NodeType.Tok_Equals) ? "==" : "!=");
				w.Write(nl);
				dump(eqe.As[i]);
			}
			unIndent();
			return;
		}
		if (obj is RelationalExpression)
		{
			RelationalExpression re = (RelationalExpression)obj;
			w.Write("Relational expression");
			w.Write(nl);
			doIndent();
			dump(re.As[0]);
			for (int i = 1; i != re.As.Count; i++)
			{
				w.Write(indent);
				// Any operator that is not greater, less-or-equal or less is written as ">=".
				switch (re.Operators[i-1])
				{
					case NodeType.Tok_Greater: w.Write('>'); break;
					case NodeType.Tok_LessOrEqual: w.Write("<="); break;
					case NodeType.Tok_Less: w.Write('<'); break;
					default: w.Write(">="); break;
				}
				w.Write(nl);
				dump(re.As[i]);
			}
			unIndent();
			return;
		}
		if (obj is ShiftExpression)
		{
			ShiftExpression se = (ShiftExpression)obj;
			w.Write("Shift expression");
			w.Write(nl);
			doIndent();
			dump(se.As[0]);
			for (int i = 1; i != se.As.Count; i++)
			{
				w.Write(indent);
				// Anything other than Tok_ShiftL is written as ">>".
				w.Write((se.Operators[i-1] == NodeType.Tok_ShiftL) ? "<<" : ">>");
				w.Write(nl);
				dump(se.As[i]);
			}
			unIndent();
			return;
		}
		if (obj is AdditiveExpression)
		{
			AdditiveExpression ae = (AdditiveExpression)obj;
			w.Write("Additive expression");
			w.Write(nl);
			doIndent();
			dump(ae.As[0]);
			for (int i = 1; i != ae.As.Count; i++)
			{
				w.Write(indent);
				w.Write((ae.Operators[i-1] == NodeType.Tok_Plus) ? '+' : '-');
				w.Write(nl);
				dump(ae.As[i]);
			}
			unIndent();
			return;
		}
		if (obj is MultiplicativeExpression)
		{
			MultiplicativeExpression me = (MultiplicativeExpression)obj;
			w.Write("Multiplicative expression");
			w.Write(nl);
			doIndent();
			dump(me.As[0]);
			for (int i = 1; i != me.As.Count; i++)
			{
				w.Write(indent);
				// Any operator that is not asterisk or slash is written as '%'.
				switch (me.Operators[i-1])
				{
					case NodeType.Tok_Asterisk: w.Write('*'); break;
					case NodeType.Tok_Slash: w.Write('/'); break;
					default: w.Write('%'); break;
				}
				w.Write(nl);
				dump(me.As[i]);
			}
			unIndent();
			return;
		}
		if (obj is BoolNotExpression)
		{
			w.Write("Bool not-expression");
			w.Write(nl);
			doIndent();
			w.Write(indent);
			w.Write('!');
			w.Write(nl);
			dump(((BoolNotExpression)obj).A);
			unIndent();
			return;
		}
		if (obj is IntNotExpression)
		{
			w.Write("Not-expression");
			w.Write(nl);
			doIndent();
			w.Write(indent);
			w.Write('~');
			w.Write(nl);
			dump(((IntNotExpression)obj).A);
			unIndent();
			return;
		}
		if (obj is NegateExpression)
		{
			w.Write("Negate expression");
			w.Write(nl);
			doIndent();
			w.Write(indent);
			w.Write('-');
			w.Write(nl);
			dump(((NegateExpression)obj).A);
			unIndent();
			return;
		}
		if (obj is PowerExpression)
		{
			PowerExpression pe = (PowerExpression)obj;
			w.Write("Power expression");
			w.Write(nl);
			doIndent();
			dump(pe.A);
			w.Write(indent);
			w.Write("**");
			w.Write(nl);
			dump(pe.B);
			unIndent();
			return;
		}
		if (obj is PreIncDecExpression)
		{
			PreIncDecExpression pidc = (PreIncDecExpression)obj;
			w.Write("++Increment expression");
			w.Write(nl);
			doIndent();
			w.Write(indent);
			// Tok_DoublePlus is printed as an increment, and any other operator as a decrement.
			w.Write((pidc.Operator == NodeType.Tok_DoublePlus) ? "++expr" : "--expr");
			w.Write(nl);
			dump(pidc.A);
			unIndent();
			return;
		}
		if (obj is PostIncDecExpression)
		{
			PostIncDecExpression pidc = (PostIncDecExpression)obj;
			w.Write("Increment++ expression");
			w.Write(nl);
			doIndent();
			w.Write(indent);
			w.Write((pidc.Operator == NodeType.Tok_DoublePlus) ? "expr++" : "expr--");
			w.Write(nl);
			dump(pidc.A);
			unIndent();
			return;
		}
		// A tuple's Elements is read through Length, while an array's Elements is read through
		// Count. Each element is printed one tab deeper.
		if (obj is Tuple)
		{
			Tuple tple = (Tuple)obj;
			w.Write("Tuple with ");
			w.Write(tple.Elements.Length);
			w.Write(" elements");
			w.Write(nl);
			doIndent();
			foreach (IAssignmentExpression ae in tple.Elements)
				dump(ae);
			unIndent();
			return;
		}
		if (obj is Array)
		{
			Array arr = (Array)obj;
			w.Write("Array with ");
			w.Write(arr.Elements.Count);
			w.Write(" elements");
			w.Write(nl);
			doIndent();
			foreach (IAssignmentExpression ae in arr.Elements)
				dump(ae);
			unIndent();
			return;
		}
		if (obj is EnclosedExpression)
		{
			w.Write("Enclosed expression");
			w.Write(nl);
			doIndent();
			dump(((EnclosedExpression)obj).A);
			unIndent();
			return;
		}
		// Literal values are formatted with Compiler.InvariantCulture rather than the current
		// thread culture.
		if (obj is IntLiteral)
		{
			w.Write("Int ");
			w.Write(((IntLiteral)obj).Value.ToString(Compiler.InvariantCulture));
			w.Write(nl);
			return;
		}
		if (obj is LongLiteral)
		{
			w.Write("Long ");
			w.Write(((LongLiteral)obj).Value.ToString(Compiler.InvariantCulture));
			w.Write(nl);
			return;
		}
		if (obj is FloatLiteral)
		{
			w.Write("Float ");
			w.Write(((FloatLiteral)obj).Value.ToString(Compiler.InvariantCulture));
			w.Write(nl);
			return;
		}
		if (obj is DoubleLiteral)
		{
			w.Write("Double ");
			w.Write(((DoubleLiteral)obj).Value.ToString(Compiler.InvariantCulture));
			w.Write(nl);
			return;
		}
		if (obj is CastToInt)
		{
			w.Write("Cast to int");
			w.Write(nl);
			doIndent();
			dump(((CastToInt)obj).A);
			unIndent();
			return;
		}
		if (obj is CastToLong)
		{
			w.Write("Cast to long");
			w.Write(nl);
			doIndent();
			dump(((CastToLong)obj).A);
			unIndent();
			return;
		}
		if (obj is CastToFloat)
		{
			w.Write("Cast to float");
			w.Write(nl);
			doIndent();
			dump(((CastToFloat)obj).A);
			unIndent();
			return;
		}
		if (obj is CastToDouble)
		{
			w.Write("Cast to double");
			w.Write(nl);
			doIndent();
			dump(((CastToDouble)obj).A);
			unIndent();
			return;
		}
		if (obj is MakeVec3)
		{
			MakeVec3 mdv = (MakeVec3)obj;
			w.Write("Make vec3");
			w.Write(nl);
			doIndent();
			dump(mdv.X);
			dump(mdv.Y);
			dump(mdv.Z);
			unIndent();
			return;
		}
		if (obj is InterpretAsInt)
		{
			w.Write("Interpret as int");
			w.Write(nl);
			doIndent();
			dump(((InterpretAsInt)obj).A);
			unIndent();
			return;
		}
		if (obj is InterpretAsLong)
		{
			w.Write("Interpret as long");
			w.Write(nl);
			doIndent();
			dump(((InterpretAsLong)obj).A);
			unIndent();
			return;
		}
		if (obj is InterpretAsFloat)
		{
			w.Write("Interpret as float");
			w.Write(nl);
			doIndent();
			dump(((InterpretAsFloat)obj).A);
			unIndent();
			return;
		}
		if (obj is InterpretAsDouble)
		{
			w.Write("Interpret as double");
			w.Write(nl);
			doIndent();
			dump(((InterpretAsDouble)obj).A);
			unIndent();
			return;
		}
		// Function objects, variable accesses and function calls print the referenced function or
		// variable on the same line as their label, with bIndent false.
		if (obj is FunctionObject)
		{
			w.Write("Function object for function ");
			dump(((FunctionObject)obj).Function, false);
			return;
		}
		if (obj is VariableAccess)
		{
			w.Write("Variable access for variable ");
			dump(((VariableAccess)obj).Variable, false);
			return;
		}
		if (obj is FunctionCall)
		{
			FunctionCall fc = (FunctionCall)obj;
			w.Write("Function call for function ");
			dump(fc.Function, false);
			// The function's line has already been written at the outer level, so the argument
			// label is one tab deeper and the arguments two tabs deeper.
			if (fc.Arguments.Length != 0)
			{
				doIndent();
				w.Write(indent);
				w.Write("Arguments (");
				w.Write(fc.Arguments.Length);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IAssignmentExpression ae in fc.Arguments)
					dump(ae);
				unIndent();
				unIndent();
			}
			return;
		}
		// The called value is printed under its own "L-Value" label, and the arguments sit one tab
		// below their label.
		if (obj is FunctionObjectCall)
		{
			FunctionObjectCall foc = (FunctionObjectCall)obj;
			w.Write("Function object call");
			w.Write(nl);
			doIndent();
			w.Write(indent);
			w.Write("L-Value");
			w.Write(nl);
			doIndent();
			dump(foc.LValue);
			unIndent();
			if (foc.Arguments.Length != 0)
			{
				w.Write(indent);
				w.Write("Arguments (");
				w.Write(foc.Arguments.Length);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IAssignmentExpression ae in foc.Arguments)
					dump(ae);
				unIndent();
			}
			unIndent();
			return;
		}
		if (obj is Vec3FunctionCall)
		{
			Vec3FunctionCall mfc = (Vec3FunctionCall)obj;
			w.Write("Vec3 function call");
			w.Write(nl);
			doIndent();
			w.Write(indent);
			w.Write("L-Value");
			w.Write(nl);
			doIndent();
			dump(mfc.LValue);
			unIndent();
			w.Write(indent);
			w.Write("Function: ");
			// Any function kind not matched by a case is written as "angle".
			switch (mfc.FType)
			{
				case Vec3Function.CrossP: w.Write("crossP"); break;
				case Vec3Function.Length: w.Write("length"); break;
				case Vec3Function.SquaredLength: w.Write("squaredLength"); break;
				case Vec3Function.Negate: w.Write("negate"); break;
				case Vec3Function.Rotate: w.Write("rotate"); break;
				case Vec3Function.RotateH: w.Write("rotateH"); break;
				case Vec3Function.RotateP: w.Write("rotateP"); break;
				case Vec3Function.RotateB: w.Write("rotateB"); break;
				case Vec3Function.RotateDegOrtho: w.Write("rotateDegOrtho"); break;
				case Vec3Function.RotateDegHOrtho: w.Write("rotateDegHOrtho"); break;
				case Vec3Function.RotateDegPOrtho: w.Write("rotateDegPOrtho"); break;
				case Vec3Function.RotateDegBOrtho: w.Write("rotateDegBOrtho"); break;
				case Vec3Function.Heading: w.Write("heading"); break;
				case Vec3Function.Pitch: w.Write("pitch"); break;
				default: w.Write("angle"); break;
			}
			w.Write(nl);
			if (mfc.Arguments.Length != 0)
			{
				w.Write(indent);
				w.Write("Arguments (");
				w.Write(mfc.Arguments.Length);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IAssignmentExpression ae in mfc.Arguments)
					dump(ae);
				unIndent();
			}
			unIndent();
			return;
		}
		if (obj is ArrayFunctionCall)
		{
			ArrayFunctionCall ofc = (ArrayFunctionCall)obj;
			w.Write("Array function call");
			w.Write(nl);
			doIndent();
			w.Write(indent);
			w.Write("L-Value");
			w.Write(nl);
			doIndent();
			dump(ofc.LValue);
			unIndent();
			w.Write(indent);
			w.Write("Function: ");
			// Any array function not matched by a case is written as "range".
			switch (ofc.FType)
			{
				case ArrayFunction.Capacity: w.Write("capacity"); break;
				case ArrayFunction.Clear: w.Write("clear"); break;
				case ArrayFunction.Erase_Element: w.Write("erase element"); break;
				case ArrayFunction.Erase_Range: w.Write("erase range"); break;
				case ArrayFunction.Equals: w.Write("equals"); break;
				case ArrayFunction.IndexOf_Element: w.Write("indexOf element"); break;
				case ArrayFunction.IndexOf_ElementStart: w.Write("indexOf element with start"); break;
				case ArrayFunction.IndexOf_Range: w.Write("indexOf subrange"); break;
				case ArrayFunction.IndexOf_RangeStart: w.Write("indexOf subrange with start"); break;
				case ArrayFunction.Insert_Element: w.Write("insert element"); break;
				case ArrayFunction.Insert_Range: w.Write("insert range"); break;
				case ArrayFunction.LastIndexOf_Element: w.Write("lastIndexOf element"); break;
				case ArrayFunction.LastIndexOf_ElementEnd: w.Write("lastIndexOf element with end"); break;
				case ArrayFunction.LastIndexOf_Range: w.Write("lastIndexOf subrange"); break;
				case ArrayFunction.LastIndexOf_RangeEnd: w.Write("lastIndexOf subrange with end"); break;
				case ArrayFunction.Length: w.Write("length"); break;
				default: w.Write("range"); break;
			}
			w.Write(nl);
			if (ofc.Arguments.Length != 0)
			{
				w.Write(indent);
				w.Write("Arguments (");
				w.Write(ofc.Arguments.Length);
				w.Write(')');
				w.Write(nl);
				doIndent();
				foreach (IAssignmentExpression ae in ofc.Arguments)
					dump(ae);
				unIndent();
			}
			unIndent();
			return;
		}
		if (obj is Vec3ElementAccess)
		{
			Vec3ElementAccess mea = (Vec3ElementAccess)obj;
			w.Write("Vec3 element access");
			w.Write(nl);
			doIndent();
			w.Write(indent);
			w.Write("L-Value");
			w.Write(nl);
			doIndent();
			dump(mea.LValue);
			unIndent();
			w.Write(indent);
			w.Write("Element: ");
			// Element 0 is printed as x and 1 as y. Any other value is printed as z, so for
			// example 2 and 7 both appear as z.
			switch (mea.Element)
			{
				case '\0': w.Write('x'); break;
				case '\u0001': w.Write('y'); break;
				default: w.Write('z'); break;
			}
			w.Write(nl);
			unIndent();
			return;
		}
		if (obj is TupleElementAccess)
		{
			TupleElementAccess tea = (TupleElementAccess)obj;
			w.Write("Tuple element access");
			w.Write(nl);
			doIndent();
			w.Write(indent);
			w.Write("L-Value");
			w.Write(nl);
			doIndent();
			dump(tea.LValue);
			unIndent();
			w.Write(indent);
			w.Write("Element: ");
			w.Write(tea.Element);
			w.Write(nl);
			unIndent();
			return;
		}
		// The index expression has its own label, just like the L-Value, and both are nested two
		// tabs below the node's header line.
		if (obj is ArrayElementAccess)
		{
			ArrayElementAccess aea = (ArrayElementAccess)obj;
			w.Write("Array element access");
			w.Write(nl);
			doIndent();
			w.Write(indent);
			w.Write("L-Value");
			w.Write(nl);
			doIndent();
			dump(aea.LValue);
			unIndent();
			w.Write(indent);
			w.Write("Index");
			w.Write(nl);
			doIndent();
			dump(aea.Index);
			unIndent();
			unIndent();
			return;
		}
	}
}

}
