/*
 * Translates the compiler's intermediate code into one flat list of instructions and inline
 * operands, which becomes the Program. Global variable slots and top-level statements come first
 * from address 0 and end with PushNull and Return, followed by every user function body and then a
 * small stub for each system function that is taken as a value. Encode drives the run and shares
 * its state with writeStatement and writeExpression through static fields, which it creates first
 * and nulls at the end. Jumps and function addresses are written as null placeholders whose list
 * index is recorded and overwritten once the target is known, and addresses are indices into the
 * list. writeExpression recurses over expression nodes and uses its flags to decide where a value
 * is cloned, stored by reference or popped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eldetro.IXPL.Compiling;
using Eldetro.IXPL.Runtime;
using Eldetro.IXPL.Compiling.Parser;

namespace Eldetro.IXPL.Encoding
{
	/// <summary>
	/// Every member is static and works on the fields below, which exist only between the setup and
	/// the teardown inside Encode, so writeStatement and writeExpression are only usable while
	/// Encode is running.
	/// </summary>
	public class Encoder
	{
		/// <summary>
		/// The output being built holds Instruction values, inline operands of several numeric
		/// types and null jump placeholders. For a short time during an assign-at it also holds
		/// object[] store groups, which the assign-at handler takes back off the end.
		/// </summary>
		static List<object> code;
		/// <summary>
		/// Indexed by a function's Tag, each list holds the positions of address operands left null
		/// by Call and PushFuncAddress; Encode fills them once every address is known.
		/// </summary>
		static List<int>[] functionUses;
		/// <summary>
		/// Holds the start address of each function body or system stub, by the same index; entries
		/// stay 0 for system functions that got no stub.
		/// </summary>
		static int[] functionAddresses;

		/// <summary>
		/// Holds the known backward jump target of each enclosing loop, innermost on top: the
		/// condition for while and for loops, the body start for do-while.
		/// </summary>
		static Stack<int> continueAddresses;
		/// <summary>
		/// Holds, per enclosing loop, the placeholder positions of jumps that leave it; they are
		/// patched to the first address after that loop.
		/// </summary>
		static Stack<List<int>> breakSlots;
		/// <summary>
		/// Holds, per enclosing loop, forward placeholders for continue jumps. A while loop pushes
		/// null instead, because its continue target is already known and sits on
		/// continueAddresses.
		/// </summary>
		static Stack<List<int>> continueSlots;
		/// <summary>
		/// Holds the placeholders of return jumps in the body being encoded. They are patched to
		/// that body's epilogue and then cleared, so the same list serves each top-level static
		/// block and each function in turn.
		/// </summary>
		static List<int> returnSlots;

		/// <summary>
		/// True while a static block is encoded. It makes public variables get their own allocation
		/// and by-slot stores, the same way local ones do.
		/// </summary>
		static bool isInStaticBlock;

		/// <summary>
		/// Runs the encoding in a fixed order: number functions and globals, emit the top-level
		/// code, then the user functions and the used system stubs, then patch addresses and
		/// collect public signatures. The returned Program starts at address 0 and maps each public
		/// non-system function's signature string to its address.
		/// </summary>
		public static Program Encode(Compiler c, ICCode icc)
		{
			code = new List<object>();
			var functions = new Dictionary<String, int>();

			isInStaticBlock = false;

			for (int i = 0; i != icc.FunctionDefs.Count; i++)
			{
				// A function's Tag is its index into FunctionDefs, and every later lookup in
				// functionUses and functionAddresses casts the Tag back to int, so this numbering
				// must happen before any call or function value is encoded.
				icc.FunctionDefs[i].Function.Tag = i;
			}
			functionUses = new List<int>[icc.FunctionDefs.Count];
			for (int i = 0; i != functionUses.Length; i++)
			{
				functionUses[i] = new List<int>();
			}
			functionAddresses = new int[icc.FunctionDefs.Count];

			// Global variables take slots 0, 1, 2 in declaration order. Because isInStaticBlock is
			// still false, writeVariableAllocation pushes an initial value here only for the
			// non-public ones.
			for (int i = 0; i != icc.GlobalVars.Count; i++)
			{
				icc.GlobalVars[i].Tag = i;
				writeVariableAllocation(icc.GlobalVars[i]);
			}

			// The loop stacks start empty. Break and continue read them with Peek, which throws
			// InvalidOperationException on an empty Stack, so those statements can only be encoded
			// inside a loop.
			continueAddresses = new Stack<int>();
			breakSlots = new Stack<List<int>>();
			continueSlots = new Stack<List<int>>();
			returnSlots = new List<int>();

			// staticSlots counts the top-level VariableDefinition statements met so far, and a
			// static block numbers its own variables from that count. Example: two definitions
			// before the block and a block with three variables give those variables Tags 2, 3 and
			// 4.
			var staticSlots = 0;
			foreach (IStatement stmt in icc.GlobalStatements)
			{
				if (stmt is StaticBlock)
				{
					var s = (StaticBlock)stmt;
					// While the flag is set, the block's public variables are allocated and stored
					// by slot like locals. The flag is cleared again after the block's epilogue.
					isInStaticBlock = true;
					for (int i = 0; i != s.Variables.Count; i++)
					{
						s.Variables[i].Tag = staticSlots + i;
						writeVariableAllocation(s.Variables[i]);
					}
					foreach (IStatement ss in s.Body)
					{
						writeStatement(ss);
					}
					// A return inside a static block jumps here, to the block's own cleanup,
					// rather than ending the top-level code.
					foreach (int ret in returnSlots)
					{
						code[ret] = code.Count;
					}
					returnSlots.Clear();
					// The block's slots are removed after its body: one slot with Pop, more than
					// one with Deallocate and the count, and none with no instruction at all.
					// Example: three variables give Deallocate, 3.
					if (s.Variables.Count == 1)
					{
						code.Add(Instruction.Pop);
					}
					else if (s.Variables.Count != 0)
					{
						code.Add(Instruction.Deallocate);
						code.Add(s.Variables.Count);
					}
					isInStaticBlock = false;
				}
				else
				{
					// A top-level definition outside a static block pushes its value and leaves it
					// on the stack (see writeStatement), so each such definition takes up one more
					// slot.
					if (stmt is VariableDefinition)
					{
						staticSlots += 1;
					}
					writeStatement(stmt);
				}
			}
			// Ends the top-level code, which is the program's entry at address 0, with a null
			// result; the function bodies are placed after it.
			code.Add(Instruction.PushNull);
			code.Add(Instruction.Return);

			for (int i = 0; i != icc.FunctionDefs.Count; i++)
			{
				var f = icc.FunctionDefs[i];

				// System functions have no body here. They are handled after all user functions,
				// and only when they are used as values.
				if (f.Function.SystemFunction == null)
				{
					// Parameters take slots 0 to P-1, which matches the caller pushing the
					// arguments in order before Call. Locals follow from slot P, each pushed here
					// by writeVariableAllocation.
					functionAddresses[i] = code.Count;

					for (int j = 0; j != f.ParameterVars.Count; j++)
					{
						f.ParameterVars[j].Tag = j;
					}
					for (int j = 0; j != f.LocalVars.Count; j++)
					{
						f.LocalVars[j].Tag = f.ParameterVars.Count + j;
						writeVariableAllocation(f.LocalVars[j]);
					}

					// returnImplicit only looks at top-level statements, so a ReturnExpression
					// nested in an if or a loop does not count. When none is found in a non-void
					// function, a zero value of the return type is written with WriteReturnValue
					// after the body. Return jumps are patched after that point, so they skip it.
					bool returnImplicit = true;
					foreach (IStatement stmt in f.Body)
					{
						writeStatement(stmt);
						if (stmt is ReturnExpression)
						{
							returnImplicit = false;
						}
					}
					if (f.Function.ReturnType.Type != EType.Void)
					{
						if (returnImplicit)
						{
							WriteInit0Code(f.Function.ReturnType, code, false);
							code.Add(Instruction.WriteReturnValue);
						}
					}

					// Every return jump of this body lands here, after any implicit return value,
					// so the slot cleanup and the Return run on each path.
					foreach (int ret in returnSlots)
					{
						code[ret] = code.Count;
					}
					returnSlots.Clear();

					// Parameters and locals are dropped together. Example: two parameters and one
					// local give Deallocate, 3; a single parameter and no locals give Pop.
					if ((f.ParameterVars.Count + f.LocalVars.Count) == 1)
					{
						code.Add(Instruction.Pop);
					}
					else if ((f.ParameterVars.Count + f.LocalVars.Count) != 0)
					{
						code.Add(Instruction.Deallocate);
						code.Add(f.ParameterVars.Count + f.LocalVars.Count);
					}

					code.Add(Instruction.Return);
				}
			}
			// Stubs are emitted only for system functions whose address is needed, and that only
			// happens through a function value (PushFuncAddress). Direct calls inline the
			// instruction and record no use.
			for (int i = 0; i != icc.FunctionDefs.Count; i++)
			{
				if (icc.FunctionDefs[i].Function.SystemFunction != null &&
					functionUses[i].Count != 0)
				{
					functionAddresses[i] = code.Count;
					// Each stub runs the function's instruction on the arguments already on the
					// stack, writes the result with WriteReturnValue and returns. Error and SRand
					// get no WriteReturnValue.
					switch (icc.FunctionDefs[i].Function.SystemFunction.Value)
					{
						case SystemFunction.AbsD:
							code.Add(Instruction.AbsD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.AbsF:
							code.Add(Instruction.AbsF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.AbsI:
							code.Add(Instruction.AbsI);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.AbsL:
							code.Add(Instruction.AbsL);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ACosD:
							code.Add(Instruction.ACosD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ACosF:
							code.Add(Instruction.ACosF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ASinD:
							code.Add(Instruction.ASinD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ASinF:
							code.Add(Instruction.ASinF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ATanD:
							code.Add(Instruction.ATanD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ATanF:
							code.Add(Instruction.ATanF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ATan2D:
							code.Add(Instruction.ATan2D);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ATan2F:
							code.Add(Instruction.ATan2F);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ClampD:
							code.Add(Instruction.ClampD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ClampF:
							code.Add(Instruction.ClampF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ClampI:
							code.Add(Instruction.ClampI);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ClampL:
							code.Add(Instruction.ClampL);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ConstE:
							code.Add(Instruction.PushF);
							code.Add(2.7182817f);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ConstPi:
							code.Add(Instruction.PushF);
							code.Add(3.1415927f);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ConvSuccess:
							code.Add(Instruction.ConvSuccess);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.CosD:
							code.Add(Instruction.CosD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.CosF:
							code.Add(Instruction.CosF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.DirVector:
							code.Add(Instruction.DirVector);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.DivD:
							code.Add(Instruction.DivD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.DivF:
							code.Add(Instruction.DivF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.DivI:
							code.Add(Instruction.DivI);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.DivL:
							code.Add(Instruction.DivL);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.Error:
							code.Add(Instruction.Error);
							break;
						case SystemFunction.FloorD:
							code.Add(Instruction.FloorD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.FloorF:
							code.Add(Instruction.FloorF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.FRand:
							code.Add(Instruction.FRand);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.LogD:
							code.Add(Instruction.LogD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.LogF:
							code.Add(Instruction.LogF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.MaxD:
							code.Add(Instruction.MaxD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.MaxF:
							code.Add(Instruction.MaxF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.MaxI:
							code.Add(Instruction.MaxI);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.MaxL:
							code.Add(Instruction.MaxL);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.MinD:
							code.Add(Instruction.MinD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.MinF:
							code.Add(Instruction.MinF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.MinI:
							code.Add(Instruction.MinI);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.MinL:
							code.Add(Instruction.MinL);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.PModD:
							code.Add(Instruction.PModD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.PModF:
							code.Add(Instruction.PModF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.PModI:
							code.Add(Instruction.PModI);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.PModL:
							code.Add(Instruction.PModL);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.PowD:
							code.Add(Instruction.PowerD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.PowF:
							code.Add(Instruction.PowerF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.RootD:
							code.Add(Instruction.RootD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.RootF:
							code.Add(Instruction.RootF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.RotDeltaD:
							code.Add(Instruction.RotDeltaD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.RotDeltaF:
							code.Add(Instruction.RotDeltaF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SignD:
							code.Add(Instruction.SignD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SignF:
							code.Add(Instruction.SignF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SignI:
							code.Add(Instruction.SignI);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SignL:
							code.Add(Instruction.SignL);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SinD:
							code.Add(Instruction.SinD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SinF:
							code.Add(Instruction.SinF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SortD:
							code.Add(Instruction.SortD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SortDStable:
							code.Add(Instruction.SortDStable);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SortF:
							code.Add(Instruction.SortF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SortFStable:
							code.Add(Instruction.SortFStable);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SortI:
							code.Add(Instruction.SortI);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SortIStable:
							code.Add(Instruction.SortIStable);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SortL:
							code.Add(Instruction.SortL);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SortLStable:
							code.Add(Instruction.SortLStable);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SortStrings:
							code.Add(Instruction.SortStrings);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SortStringsStable:
							code.Add(Instruction.SortStringsStable);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SqrD:
							code.Add(Instruction.SqrD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SqrF:
							code.Add(Instruction.SqrF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SqrtD:
							code.Add(Instruction.SqrtD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SqrtF:
							code.Add(Instruction.SqrtF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.SRand:
							code.Add(Instruction.SRand);
							break;
						case SystemFunction.TanD:
							code.Add(Instruction.TanD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.TanF:
							code.Add(Instruction.TanF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ToDouble:
							code.Add(Instruction.ToDouble);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ToFloat:
							code.Add(Instruction.ToFloat);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ToInt:
							code.Add(Instruction.ToInt);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ToLong:
							code.Add(Instruction.ToLong);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ToStringD:
							code.Add(Instruction.ToStringD);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ToStringF:
							code.Add(Instruction.ToStringF);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ToStringI:
							code.Add(Instruction.ToStringI);
							code.Add(Instruction.WriteReturnValue);
							break;
						case SystemFunction.ToStringL:
							code.Add(Instruction.ToStringL);
							code.Add(Instruction.WriteReturnValue);
							break;
						default:
							code.Add(Instruction.ToStringI);
							code.Add(Instruction.WriteReturnValue);
							break;
					}
					code.Add(Instruction.Return);
				}
			}

			// All bodies and stubs are placed by now, so each recorded operand position can
			// receive its function's address.
			for (int i = 0; i != functionUses.Length; i++)
			{
				for (int j = 0; j != functionUses[i].Count; j++)
				{
					code[functionUses[i][j]] = functionAddresses[i];
				}
			}

			// Only public user functions are exported. Dictionary.Add throws ArgumentException if
			// two of them produce the same signature string.
			for (int i = 0; i != icc.FunctionDefs.Count; i++)
			{
				if (icc.FunctionDefs[i].Function.Public &&
					icc.FunctionDefs[i].Function.SystemFunction == null)
				{
					functions.Add(icc.FunctionDefs[i].Function.MakeDeclarationSignatureString(c), functionAddresses[i]);
				}
			}

			// The Program keeps the list. The static fields are cleared afterwards so they no
			// longer hold this run's data.
			var program = new Program(code, 0, functions);

			code = null;
			functionUses = null;
			functionAddresses = null;

			continueAddresses = null;
			breakSlots = null;
			continueSlots = null;
			returnSlots = null;

			return program;
		}

		/// <summary>
		/// Pushes the starting value that forms a variable's slot. A public variable outside a
		/// static block gets nothing here, because its definition statement pushes it instead.
		/// </summary>
		public static void writeVariableAllocation(Variable var)
		{
			if ((var.Public && isInStaticBlock) ||
				!var.Public)
			{
				// A variable declared with an initializer or inside a loop only needs a
				// placeholder, because its definition stores over it. Any other variable gets a
				// full zero value.
				if (var.DeclWAss ||
					var.DeclInLoop)
				{
					// Reference types and loop variables rebound by reference start as null; other
					// placeholders are a write-only zero, in which tuple elements are null.
					if ((var.DeclInLoop && var.UsedAsRR) ||
						var.DataType.IsRef)
					{
						code.Add(Instruction.PushNull);
					}
					else
					{
						WriteInit0Code(var.DataType, code, true);
					}
				}
				else
				{
					WriteInit0Code(var.DataType, code, false);
				}
			}
		}

		/// <summary>
		/// Emits one statement according to its node type, and a type not matched here emits
		/// nothing. Each loop pushes entries on the three loop stacks and pops them at its end, so
		/// break and continue always refer to the innermost enclosing loop.
		/// </summary>
		public static void writeStatement(IStatement stmt)
		{
			if (stmt is VariableDefinition)
			{
				var svd = (VariableDefinition)stmt;
				// For a local, or a public variable in a static block, that has an initializer or
				// is declared in a loop, the target is pushed first with the Copy instruction so
				// that the StoreValuePop below can write into it. Reference types skip this step
				// and are stored through RefStoreVar*Pop with the slot as operand.
				if ((svd.Variable.Public && isInStaticBlock) ||
					!svd.Variable.Public)
				{
					if (!svd.Variable.DataType.IsRef)
					{
						if (svd.Initialization != null ||
							svd.Variable.DeclInLoop)
						{
							// A loop variable rebound by reference skips the address push, because
							// it is stored with RefStoreVarLocalPop and its Tag operand instead.
							if (!svd.Variable.DeclInLoop ||
								!svd.Variable.UsedAsRR)
							{
								code.Add(svd.Variable.Public ? Instruction.GlobalVarCopy : Instruction.LocalVarCopy);
								code.Add(svd.Variable.Tag);
							}
						}
					}
				}
				// The initializer is cloned for value types and written as a reference for
				// reference types. Without an initializer, a loop variable is reset to zero on
				// every pass, and a public top-level variable gets its zero value pushed, which
				// then is its slot.
				if (svd.Initialization != null)
				{
					writeExpression(svd.Initialization, true, !svd.Variable.DataType.IsRef, svd.Variable.DataType.IsRef, false);
				}
				else if (svd.Variable.DeclInLoop ||
					(!svd.Variable.DeclInLoop && svd.Variable.Public && !isInStaticBlock))
				{
					WriteInit0Code(svd.Variable.DataType, code, false);
				}
				// A store is emitted only where the target was set up above or a reference is
				// rebound. Public top-level definitions are skipped, since their pushed value
				// stays on the stack as the slot itself.
				if ((((svd.Variable.Public && isInStaticBlock) ||
					!svd.Variable.Public) &&
					(svd.Initialization != null ||
					svd.Variable.DeclInLoop)))
				{
					if (svd.Variable.DataType.IsRef ||
						(svd.Variable.DeclInLoop && svd.Variable.UsedAsRR))
					{
						code.Add(svd.Variable.Public ? Instruction.RefStoreVarGlobalPop : Instruction.RefStoreVarLocalPop);
						code.Add(svd.Variable.Tag);
					}
					else
					{
						code.Add(Instruction.StoreValuePop);
					}
				}
			}
			else if (stmt is IfElseStatement)
			{
				// Layout: condition, JumpZero to the else part (or to the end), the if branch,
				// and, when an else exists, a Jump over it. Example: with no else, slotElse gets
				// the address just after the if branch.
				var ifStmt = (IfElseStatement)stmt;
				writeExpression(ifStmt.Condition, true, false, false, false);
				code.Add(Instruction.JumpZero);
				var slotElse = code.Count;
				code.Add(null);
				foreach (IStatement st in ifStmt.IfBranch)
				{
					writeStatement(st);
				}
				if (ifStmt.ElseBranch.Count == 0)
				{
					code[slotElse] = code.Count;
				}
				else
				{
					code.Add(Instruction.Jump);
					var slotEnd = code.Count;
					code.Add(null);
					code[slotElse] = code.Count;
					foreach (IStatement st in ifStmt.ElseBranch)
					{
						writeStatement(st);
					}
					code[slotEnd] = code.Count;
				}
			}
			else if (stmt is WhileLoopStatement)
			{
				// Layout: condition at the loop start, JumpZero out, body, then a Jump back to the
				// condition. A continue inside the loop jumps straight to the known start, which
				// is why null is pushed instead of a slot list.
				var whileStmt = (WhileLoopStatement)stmt;
				breakSlots.Push(new List<int>());
				continueSlots.Push(null);

				continueAddresses.Push(code.Count);
				writeExpression(whileStmt.Condition, true, false, false, false);
				code.Add(Instruction.JumpZero);
				breakSlots.Peek().Add(code.Count);
				code.Add(null);
				foreach (IStatement st in whileStmt.Body)
				{
					writeStatement(st);
				}
				code.Add(Instruction.Jump);
				code.Add(continueAddresses.Pop());

				foreach (int slot in breakSlots.Pop())
				{
					code[slot] = code.Count;
				}
				continueSlots.Pop();
			}
			else if (stmt is DoWhileLoopStatement)
			{
				// Layout: body, condition, JumpZero out, then a Jump back to the body start. The
				// continue target is the condition, which comes after the body, so continues are
				// forward placeholders patched just before the condition is written.
				var whileStmt = (DoWhileLoopStatement)stmt;
				breakSlots.Push(new List<int>());
				continueSlots.Push(new List<int>());

				continueAddresses.Push(code.Count);
				foreach (IStatement st in whileStmt.Body)
				{
					writeStatement(st);
				}
				foreach (int slot in continueSlots.Pop())
				{
					code[slot] = code.Count;
				}
				writeExpression(whileStmt.Condition, true, false, false, false);
				code.Add(Instruction.JumpZero);
				breakSlots.Peek().Add(code.Count);
				code.Add(null);
				code.Add(Instruction.Jump);
				code.Add(continueAddresses.Pop());

				foreach (int slot in breakSlots.Pop())
				{
					code[slot] = code.Count;
				}
			}
			else if (stmt is ForLoopStatement)
			{
				// Layout: initialization once, then the condition with JumpZero out (left out when
				// there is no condition), body, increments, and a Jump back to the condition.
				// Continue lands on the increments, so its placeholders are patched after the
				// body; the increments are written with their results unused.
				var forStmt = (ForLoopStatement)stmt;
				breakSlots.Push(new List<int>());
				continueSlots.Push(new List<int>());

				foreach (IStatement st in forStmt.Initialization)
				{
					writeStatement(st);
				}
				continueAddresses.Push(code.Count);
				if (forStmt.Condition != null)
				{
					writeExpression(forStmt.Condition, true, false, false, false);
					code.Add(Instruction.JumpZero);
					breakSlots.Peek().Add(code.Count);
					code.Add(null);
				}
				foreach (IStatement st in forStmt.Body)
				{
					writeStatement(st);
				}
				foreach (int slot in continueSlots.Pop())
				{
					code[slot] = code.Count;
				}
				foreach (IAssignmentExpression ie in forStmt.Increments)
				{
					writeExpression(ie, false, false, false, false);
				}
				code.Add(Instruction.Jump);
				code.Add(continueAddresses.Pop());

				foreach (int slot in breakSlots.Pop())
				{
					code[slot] = code.Count;
				}
			}
			else if (stmt is LoopContinueJump)
			{
				// Inside a while loop the address is written directly; do-while and for loops
				// record a placeholder in the innermost list.
				code.Add(Instruction.Jump);
				if (continueSlots.Peek() == null)
				{
					code.Add(continueAddresses.Peek());
				}
				else
				{
					continueSlots.Peek().Add(code.Count);
					code.Add(null);
				}
			}
			else if (stmt is LoopBreakJump)
			{
				// A break is always a placeholder, patched to the first address after the
				// innermost loop.
				code.Add(Instruction.Jump);
				breakSlots.Peek().Add(code.Count);
				code.Add(null);
			}
			else if (stmt is ReturnNothing)
			{
				// Jumps to the epilogue of the current function or static block, patched once that
				// body is finished.
				code.Add(Instruction.Jump);
				returnSlots.Add(code.Count);
				code.Add(null);
			}
			else if (stmt is ReturnExpression)
			{
				// The value is cloned unless the function returns a reference, in which case it is
				// written as a reference. WriteReturnValue stores it before the jump to the
				// epilogue.
				var retStmt = (ReturnExpression)stmt;
				writeExpression(retStmt.Expression, true, !retStmt.FuncReturnsRef, retStmt.FuncReturnsRef, false);
				code.Add(Instruction.WriteReturnValue);
				code.Add(Instruction.Jump);
				returnSlots.Add(code.Count);
				code.Add(null);
			}
			else if (stmt is InterruptStatement)
			{
				// The arguments are pushed in order, followed by Interrupt and the number of
				// arguments.
				var intStmt = (InterruptStatement)stmt;
				foreach (IAssignmentExpression expr in intStmt.Arguments)
				{
					writeExpression(expr, true, false, false, false);
				}
				code.Add(Instruction.Interrupt);
				code.Add(intStmt.Arguments.Length);
			}
			else if (stmt is IAssignmentExpression)
			{
				// An expression used as a statement is encoded with its result unused, so an
				// expression that produces a value pops what it pushed.
				writeExpression((IAssignmentExpression)stmt, false, false, false, false);
			}
		}

		/// <summary>
		/// Emits the code for one expression node. resultUsed false means the value is discarded,
		/// usually with a trailing Pop; cloneValue asks for an independent value; usedAsRR asks for
		/// a reference, and accesses not marked UsedAsRR clone instead; forAssignAt makes an access
		/// push its store groups for the assign-at handler. In operator chains the first operand is
		/// usually cloned and the rest are not. Compound assignments use the same instructions on
		/// an uncloned target and emit no store.
		/// </summary>
		public static void writeExpression(IAssignmentExpression expr, bool resultUsed, bool cloneValue, bool usedAsRR, bool forAssignAt)
		{
			if (expr is AssignmentExpression)
			{
				var ae = (AssignmentExpression)expr;
				// The target is pushed without cloning so the instructions below act on it; for
				// assign-at it pushes its store groups instead.
				writeExpression(ae.A, true, false, false, ae.Operator == NodeType.Tok_AssignAt);
				switch (ae.Operator)
				{
					case NodeType.Tok_Assign:
						// Plain assignment clones the right side so the target gets its own copy.
						// StoreValue leaves the result on the stack, StoreValuePop does not.
						writeExpression(ae.B, true, true, false, false);
						code.Add(resultUsed ? Instruction.StoreValue : Instruction.StoreValuePop);
						break;
					// Compound operators emit no store: the operator instruction applies to the
					// target pushed above, and the result is popped when unused. The target's type
					// chooses between the int and long variants.
					case NodeType.Tok_AssignIntOr:
						writeExpression(ae.B, true, false, false, false);
						code.Add(ae.A.Type.Type == EType.Int ? Instruction.BitOrI : Instruction.BitOrL);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case NodeType.Tok_AssignIntXOR:
						writeExpression(ae.B, true, false, false, false);
						code.Add(ae.A.Type.Type == EType.Int ? Instruction.BitXORI : Instruction.BitXORL);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case NodeType.Tok_AssignIntAnd:
						writeExpression(ae.B, true, false, false, false);
						code.Add(ae.A.Type.Type == EType.Int ? Instruction.BitAndI : Instruction.BitAndL);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case NodeType.Tok_AssignShiftL:
						writeExpression(ae.B, true, false, false, false);
						code.Add(ae.A.Type.Type == EType.Int ? Instruction.ShiftLII : Instruction.ShiftLLI);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case NodeType.Tok_AssignShiftR:
						writeExpression(ae.B, true, false, false, false);
						code.Add(ae.A.Type.Type == EType.Int ? Instruction.ShiftRII : Instruction.ShiftRLI);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case NodeType.Tok_AssignAdd:
						// When the right side is assignable to the target, like values are added
						// or arrays concatenated. Otherwise the target is an array and the right
						// side is a single element appended with AddToArray, cloned unless the
						// element type is a reference.
						if (ae.A.Type.IsAssignableFrom(ae.B.Type, true))
						{
							switch (ae.A.Type.Type)
							{
								case EType.Int:
									// Adding the literal 1 or -1 becomes a single IncrementI or
									// DecrementI, without pushing the operand. Example: x += -1 on
									// a local emits LocalVarCopy, its slot, DecrementI.
									if (ae.B is IntLiteral &&
										Math.Abs(((IntLiteral)ae.B).Value) == 1)
									{
										code.Add(((IntLiteral)ae.B).Value == 1 ? Instruction.IncrementI : Instruction.DecrementI);
									}
									else
									{
										writeExpression(ae.B, true, false, false, false);
										code.Add(Instruction.AddI);
									}
									break;
								case EType.Long:
									if (ae.B is LongLiteral &&
										Math.Abs(((LongLiteral)ae.B).Value) == 1)
									{
										code.Add(((LongLiteral)ae.B).Value == 1 ? Instruction.IncrementL : Instruction.DecrementL);
									}
									else
									{
										writeExpression(ae.B, true, false, false, false);
										code.Add(Instruction.AddL);
									}
									break;
								case EType.Float:
									writeExpression(ae.B, true, false, false, false);
									code.Add(Instruction.AddF);
									break;
								case EType.Double:
									writeExpression(ae.B, true, false, false, false);
									code.Add(Instruction.AddD);
									break;
								case EType.Vec3:
									writeExpression(ae.B, true, false, false, false);
									code.Add(Instruction.AddVec3);
									break;
								// Any other assignable type is joined with ConcatArrays, and the
								// right side is cloned first.
								default:
									writeExpression(ae.B, true, true, false, false);
									code.Add(Instruction.ConcatArrays);
									break;
							}
						}
						else
						{
							writeExpression(ae.B, true, !((ArrayType)ae.A.Type).ElementType.IsRef, ((ArrayType)ae.A.Type).ElementType.IsRef, false);
							code.Add(Instruction.AddToArray);
						}
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case NodeType.Tok_AssignSub:
						// Subtraction mirrors the addition shortcut with the roles swapped.
						// Example: x -= -1 emits IncrementI; any type other than the four numeric
						// ones uses SubtractVec3.
						switch (ae.A.Type.Type)
						{
							case EType.Int:
								if (ae.B is IntLiteral &&
									Math.Abs(((IntLiteral)ae.B).Value) == 1)
								{
									code.Add(((IntLiteral)ae.B).Value == 1 ? Instruction.DecrementI : Instruction.IncrementI);
								}
								else
								{
									writeExpression(ae.B, true, false, false, false);
									code.Add(Instruction.SubtractI);
								}
								break;
							case EType.Long:
								if (ae.B is LongLiteral &&
									Math.Abs(((LongLiteral)ae.B).Value) == 1)
								{
									code.Add(((LongLiteral)ae.B).Value == 1 ? Instruction.DecrementL : Instruction.IncrementL);
								}
								else
								{
									writeExpression(ae.B, true, false, false, false);
									code.Add(Instruction.SubtractL);
								}
								break;
							case EType.Float:
								writeExpression(ae.B, true, false, false, false);
								code.Add(Instruction.SubtractF);
								break;
							case EType.Double:
								writeExpression(ae.B, true, false, false, false);
								code.Add(Instruction.SubtractD);
								break;
							default:
								writeExpression(ae.B, true, false, false, false);
								code.Add(Instruction.SubtractVec3);
								break;
						}
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					// The target's type picks the multiply form: a vec3 target is scaled by a
					// float, and any target that is neither numeric nor vec3 uses MultiplyArrayXI.
					case NodeType.Tok_AssignMul:
						writeExpression(ae.B, true, false, false, false);
						switch (ae.A.Type.Type)
						{
							case EType.Int:
								code.Add(Instruction.MultiplyI);
								break;
							case EType.Long:
								code.Add(Instruction.MultiplyL);
								break;
							case EType.Float:
								code.Add(Instruction.MultiplyF);
								break;
							case EType.Double:
								code.Add(Instruction.MultiplyD);
								break;
							case EType.Vec3:
								code.Add(Instruction.MultiplyVec3XF);
								break;
							default:
								code.Add(Instruction.MultiplyArrayXI);
								break;
						}
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					// Division works the same way, and types not listed use DivideVec3XF.
					case NodeType.Tok_AssignDiv:
						writeExpression(ae.B, true, false, false, false);
						switch (ae.A.Type.Type)
						{
							case EType.Int:
								code.Add(Instruction.DivideI);
								break;
							case EType.Long:
								code.Add(Instruction.DivideL);
								break;
							case EType.Float:
								code.Add(Instruction.DivideF);
								break;
							case EType.Double:
								code.Add(Instruction.DivideD);
								break;
							default:
								code.Add(Instruction.DivideVec3XF);
								break;
						}
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					// Modulo has int, long, float and double forms.
					case NodeType.Tok_AssignMod:
						writeExpression(ae.B, true, false, false, false);
						switch (ae.A.Type.Type)
						{
							case EType.Int:
								code.Add(Instruction.ModuloI);
								break;
							case EType.Long:
								code.Add(Instruction.ModuloL);
								break;
							case EType.Float:
								code.Add(Instruction.ModuloF);
								break;
							case EType.Double:
								code.Add(Instruction.ModuloD);
								break;
						}
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					// Power uses PowerF for a float target and PowerD for any other target.
					case NodeType.Tok_AssignPower:
						writeExpression(ae.B, true, false, false, false);
						code.Add(ae.A.Type.Type == EType.Float ? Instruction.PowerF : Instruction.PowerD);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					// Assign-at, and any operator not handled above, rebinds the target. If the
					// target pushed a pair of store groups, both are taken back off the list: the
					// last one stores and pops, the one before it stores and keeps the result. The
					// right side is then written as a reference and the chosen group is spliced in
					// with AddRange. Example: for local slot 4 with an unused result, the list
					// ends with RefStoreVarLocalPop, 4. Without the pair, StoreValue or
					// StoreValuePop is used.
					case NodeType.Tok_AssignAt:
					default:
						{
							object[] storePop;
							object[] storePush;
							// Store groups are the only object[] values this class adds, and the
							// target's code leaves them as its last two entries.
							if (code[code.Count - 1] is object[])
							{
								storePop = (object[])code[code.Count - 1];
								code.RemoveAt(code.Count - 1);
							}
							else
							{
								storePop = null;
							}
							if (storePop != null)
							{
								storePush = (object[])code[code.Count - 1];
								code.RemoveAt(code.Count - 1);
							}
							else
							{
								storePush = null;
							}
							writeExpression(ae.B, true, false, true, false);
							if (storePop != null)
							{
								code.AddRange(resultUsed ? storePush : storePop);
							}
							else
							{
								code.Add(resultUsed ? Instruction.StoreValue : Instruction.StoreValuePop);
							}
							break;
						}
				}
				// A clone is added after the whole assignment when the caller needs an independent
				// value.
				if (cloneValue)
				{
					code.Add(Instruction.Clone);
				}
			}
			else if (expr is ConditionalExpression)
			{
				// Layout: condition, JumpZero to the else value, the then value, a Jump over the
				// else value, then the else value. Both branches get the same resultUsed and
				// cloneValue, so either path leaves the same stack effect.
				var ce = (ConditionalExpression)expr;
				writeExpression(ce.Condition, true, false, false, false);
				code.Add(Instruction.JumpZero);
				var slot1 = code.Count;
				code.Add(null);
				writeExpression(ce.ThenExpr, resultUsed, cloneValue, false, false);
				code.Add(Instruction.Jump);
				var slot2 = code.Count;
				code.Add(null);
				code[slot1] = code.Count;
				writeExpression(ce.ElseExpr, resultUsed, cloneValue, false, false);
				code[slot2] = code.Count;
			}
			else if (expr is BoolOrExpression)
			{
				// This is a short-circuit chain. The first operand is cloned, and each later one
				// is preceded by a JumpBoolOr whose placeholder is patched to the end of the
				// chain. Example: a || b || c emits a, JumpBoolOr end, b, BoolOr, JumpBoolOr end,
				// c, BoolOr, where end is the address after the last BoolOr.
				var boe = (BoolOrExpression)expr;
				writeExpression(boe.As[0], true, true, false, false);
				var jumpsTo = new int[boe.As.Count - 1];
				for (int i = 1; i != boe.As.Count; i++)
				{
					code.Add(Instruction.JumpBoolOr);
					jumpsTo[i - 1] = code.Count;
					code.Add(null);
					writeExpression(boe.As[i], true, false, false, false);
					code.Add(Instruction.BoolOr);
				}
				foreach (int j in jumpsTo)
				{
					code[j] = code.Count;
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is BoolXORExpression)
			{
				// There is no short circuit here: every operand is evaluated and combined from
				// left to right.
				var boe = (BoolXORExpression)expr;
				writeExpression(boe.As[0], true, true, false, false);
				for (int i = 1; i != boe.As.Count; i++)
				{
					writeExpression(boe.As[i], true, false, false, false);
					code.Add(Instruction.BoolXOR);
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is BoolAndExpression)
			{
				// Uses the same layout as the or chain, with JumpBoolAnd and BoolAnd.
				var boe = (BoolAndExpression)expr;
				writeExpression(boe.As[0], true, true, false, false);
				var jumpsTo = new int[boe.As.Count - 1];
				for (int i = 1; i != boe.As.Count; i++)
				{
					code.Add(Instruction.JumpBoolAnd);
					jumpsTo[i - 1] = code.Count;
					code.Add(null);
					writeExpression(boe.As[i], true, false, false, false);
					code.Add(Instruction.BoolAnd);
				}
				foreach (int j in jumpsTo)
				{
					code[j] = code.Count;
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is OrExpression)
			{
				// Bitwise chains choose the int or long instruction once, from the first operand's
				// type, and apply it to every later operand.
				var boe = (OrExpression)expr;
				writeExpression(boe.As[0], true, true, false, false);
				var instruction = boe.As[0].Type.Type == EType.Int ? Instruction.BitOrI : Instruction.BitOrL;
				for (int i = 1; i != boe.As.Count; i++)
				{
					writeExpression(boe.As[i], true, false, false, false);
					code.Add(instruction);
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is XORExpression)
			{
				var boe = (XORExpression)expr;
				writeExpression(boe.As[0], true, true, false, false);
				var instruction = boe.As[0].Type.Type == EType.Int ? Instruction.BitXORI : Instruction.BitXORL;
				for (int i = 1; i != boe.As.Count; i++)
				{
					writeExpression(boe.As[i], true, false, false, false);
					code.Add(instruction);
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is AndExpression)
			{
				var boe = (AndExpression)expr;
				writeExpression(boe.As[0], true, true, false, false);
				var instruction = boe.As[0].Type.Type == EType.Int ? Instruction.BitAndI : Instruction.BitAndL;
				for (int i = 1; i != boe.As.Count; i++)
				{
					writeExpression(boe.As[i], true, false, false, false);
					code.Add(instruction);
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is EqualityExpression)
			{
				var ee = (EqualityExpression)expr;
				// In an equality chain only an int first operand is cloned. Each comparison's
				// instruction is chosen by the type of its right operand, and any operator other
				// than equals is treated as not-equals. Types other than the numeric ones and vec3
				// use the Others forms.
				writeExpression(ee.As[0], true, ee.As[0].Type.Type == EType.Int, false, false);
				for (int i = 1; i != ee.As.Count; i++)
				{
					writeExpression(ee.As[i], true, false, false, false);
					if (ee.Operators[i - 1] == NodeType.Tok_Equals)
					{
						switch (ee.As[i].Type.Type)
						{
							case EType.Int:
								code.Add(Instruction.EqualsI);
								break;
							case EType.Long:
								code.Add(Instruction.EqualsL);
								break;
							case EType.Float:
								code.Add(Instruction.EqualsF);
								break;
							case EType.Double:
								code.Add(Instruction.EqualsD);
								break;
							case EType.Vec3:
								code.Add(Instruction.EqualsVec3);
								break;
							default:
								code.Add(Instruction.EqualsOthers);
								break;
						}
					}
					else
					{
						switch (ee.As[i].Type.Type)
						{
							case EType.Int:
								code.Add(Instruction.NotEqualsI);
								break;
							case EType.Long:
								code.Add(Instruction.NotEqualsL);
								break;
							case EType.Float:
								code.Add(Instruction.NotEqualsF);
								break;
							case EType.Double:
								code.Add(Instruction.NotEqualsD);
								break;
							case EType.Vec3:
								code.Add(Instruction.NotEqualsVec3);
								break;
							default:
								code.Add(Instruction.NotEqualsOthers);
								break;
						}
					}
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is RelationalExpression)
			{
				var re = (RelationalExpression)expr;
				// Relational chains clone an int first operand in the same way. The right
				// operand's type picks the instruction family, with the double forms for any type
				// not listed, and greater-or-equal is the fallback operator.
				writeExpression(re.As[0], true, re.As[0].Type.Type == EType.Int, false, false);
				for (int i = 1; i != re.As.Count; i++)
				{
					writeExpression(re.As[i], true, false, false, false);
					switch (re.As[i].Type.Type)
					{
						case EType.Int:
							switch (re.Operators[i - 1])
							{
								case NodeType.Tok_LessOrEqual:
									code.Add(Instruction.LessOrEqualI);
									break;
								case NodeType.Tok_Greater:
									code.Add(Instruction.GreaterI);
									break;
								case NodeType.Tok_Less:
									code.Add(Instruction.LessI);
									break;
								default:
									code.Add(Instruction.GreaterOrEqualI);
									break;
							}
							break;
						case EType.Long:
							switch (re.Operators[i - 1])
							{
								case NodeType.Tok_LessOrEqual:
									code.Add(Instruction.LessOrEqualL);
									break;
								case NodeType.Tok_Greater:
									code.Add(Instruction.GreaterL);
									break;
								case NodeType.Tok_Less:
									code.Add(Instruction.LessL);
									break;
								default:
									code.Add(Instruction.GreaterOrEqualL);
									break;
							}
							break;
						case EType.Float:
							switch (re.Operators[i - 1])
							{
								case NodeType.Tok_LessOrEqual:
									code.Add(Instruction.LessOrEqualF);
									break;
								case NodeType.Tok_Greater:
									code.Add(Instruction.GreaterF);
									break;
								case NodeType.Tok_Less:
									code.Add(Instruction.LessF);
									break;
								default:
									code.Add(Instruction.GreaterOrEqualF);
									break;
							}
							break;
						default:
							switch (re.Operators[i - 1])
							{
								case NodeType.Tok_LessOrEqual:
									code.Add(Instruction.LessOrEqualD);
									break;
								case NodeType.Tok_Greater:
									code.Add(Instruction.GreaterD);
									break;
								case NodeType.Tok_Less:
									code.Add(Instruction.LessD);
									break;
								default:
									code.Add(Instruction.GreaterOrEqualD);
									break;
							}
							break;
					}
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is ShiftExpression)
			{
				var se = (ShiftExpression)expr;
				// The shift width comes from the first operand's type, not from the shift count's:
				// int uses the II forms and anything else the LI forms.
				writeExpression(se.As[0], true, true, false, false);
				for (int i = 1; i != se.As.Count; i++)
				{
					writeExpression(se.As[i], true, false, false, false);
					var type = se.As[0].Type.Type;
					if (type == EType.Int)
					{
						code.Add(se.Operators[i - 1] == NodeType.Tok_ShiftL ? Instruction.ShiftLII : Instruction.ShiftRII);
					}
					else
					{
						code.Add(se.Operators[i - 1] == NodeType.Tok_ShiftL ? Instruction.ShiftLLI : Instruction.ShiftRLI);
					}
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is AdditiveExpression)
			{
				var ae = (AdditiveExpression)expr;
				// The first operand's type decides the whole chain. For int and long, adding or
				// subtracting a literal 1 or -1 becomes a single increment or decrement. Example:
				// a + 1 emits a's clone and IncrementI, a - 1 gives DecrementI, and a + 5 emits
				// a's clone, PushISByte, 5, AddI.
				writeExpression(ae.As[0], true, true, false, false);
				switch (ae.As[0].Type.Type)
				{
					case EType.Int:
						{
							for (int i = 1; i != ae.As.Count; i++)
							{
								if (ae.As[i] is IntLiteral &&
									Math.Abs(((IntLiteral)ae.As[i]).Value) == 1)
								{
									code.Add(((IntLiteral)ae.As[i]).Value == 1 ?
										ae.Operators[i - 1] == NodeType.Tok_Plus ? Instruction.IncrementI : Instruction.DecrementI :
										ae.Operators[i - 1] == NodeType.Tok_Plus ? Instruction.DecrementI : Instruction.IncrementI);
								}
								else
								{
									writeExpression(ae.As[i], true, false, false, false);
									code.Add(ae.Operators[i - 1] == NodeType.Tok_Plus ? Instruction.AddI : Instruction.SubtractI);
								}
							}
							break;
						}
					case EType.Long:
						{
							for (int i = 1; i != ae.As.Count; i++)
							{
								if (ae.As[i] is LongLiteral &&
									Math.Abs(((LongLiteral)ae.As[i]).Value) == 1)
								{
									code.Add(((LongLiteral)ae.As[i]).Value == 1 ?
										ae.Operators[i - 1] == NodeType.Tok_Plus ? Instruction.IncrementL : Instruction.DecrementL :
										ae.Operators[i - 1] == NodeType.Tok_Plus ? Instruction.DecrementL : Instruction.IncrementL);
								}
								else
								{
									writeExpression(ae.As[i], true, false, false, false);
									code.Add(ae.Operators[i - 1] == NodeType.Tok_Plus ? Instruction.AddL : Instruction.SubtractL);
								}
							}
							break;
						}
					case EType.Float:
						{
							for (int i = 1; i != ae.As.Count; i++)
							{
								writeExpression(ae.As[i], true, false, false, false);
								code.Add(ae.Operators[i - 1] == NodeType.Tok_Plus ? Instruction.AddF : Instruction.SubtractF);
							}
							break;
						}
					case EType.Double:
						{
							for (int i = 1; i != ae.As.Count; i++)
							{
								writeExpression(ae.As[i], true, false, false, false);
								code.Add(ae.Operators[i - 1] == NodeType.Tok_Plus ? Instruction.AddD : Instruction.SubtractD);
							}
							break;
						}
					case EType.Vec3:
						{
							for (int i = 1; i != ae.As.Count; i++)
							{
								writeExpression(ae.As[i], true, false, false, false);
								code.Add(ae.Operators[i - 1] == NodeType.Tok_Plus ? Instruction.AddVec3 : Instruction.SubtractVec3);
							}
							break;
						}
					// Any other first-operand type is handled as an array. Each later operand is
					// either an array of that type, cloned and concatenated, or one element
					// appended with AddToArray.
					default:
						{
							for (int i = 1; i != ae.As.Count; i++)
							{
								if (ae.As[0].Type.IsAssignableFrom(ae.As[i].Type, true))
								{
									writeExpression(ae.As[i], true, true, false, false);
									code.Add(Instruction.ConcatArrays);
								}
								else
								{
									writeExpression(ae.As[i], true, !((ArrayType)ae.As[0].Type).ElementType.IsRef, ((ArrayType)ae.As[0].Type).ElementType.IsRef, false);
									code.Add(Instruction.AddToArray);
								}
							}
							break;
						}
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is MultiplicativeExpression)
			{
				// The running result type can change along the chain, so it is kept in type. The
				// first operand is written inside the first pass, where it is known which side the
				// instruction works on. int times array pushes the int uncloned, clones the array
				// for MultiplyIXArray and then continues as an array; float times vec3 does the
				// same with MultiplyFXVec3. Example: 2 * v * 3, with v an int array, emits
				// PushISByte 2, clone of v, MultiplyIXArray, PushISByte 3, MultiplyArrayXI.
				var me = (MultiplicativeExpression)expr;
				bool writtenFirst = true;
				var type = me.As[0].Type;
				for (int i = 1; i != me.As.Count; i++)
				{
					switch (type.Type)
					{
						case EType.Int:
							{
								if (me.As[i].Type.Type == EType.Int)
								{
									if (writtenFirst)
									{
										writeExpression(me.As[0], true, true, false, false);
										writtenFirst = false;
									}
									writeExpression(me.As[i], true, false, false, false);
									switch (me.Operators[i - 1])
									{
										case NodeType.Tok_Asterisk:
											code.Add(Instruction.MultiplyI);
											break;
										case NodeType.Tok_Slash:
											code.Add(Instruction.DivideI);
											break;
										default:
											code.Add(Instruction.ModuloI);
											break;
									}
								}
								else
								{
									if (writtenFirst)
									{
										writeExpression(me.As[0], true, false, false, false);
										writtenFirst = false;
									}
									writeExpression(me.As[i], true, true, false, false);
									code.Add(Instruction.MultiplyIXArray);
									type = me.As[i].Type;
								}
								break;
							}
						// A long chain has no mixed forms: slash gives DivideL, and any operator
						// other than asterisk or slash gives ModuloL.
						case EType.Long:
							{
								if (writtenFirst)
								{
									writeExpression(me.As[0], true, true, false, false);
									writtenFirst = false;
								}
								writeExpression(me.As[i], true, false, false, false);
								switch (me.Operators[i - 1])
								{
									case NodeType.Tok_Asterisk:
										code.Add(Instruction.MultiplyL);
										break;
									case NodeType.Tok_Slash:
										code.Add(Instruction.DivideL);
										break;
									default:
										code.Add(Instruction.ModuloL);
										break;
								}
								break;
							}
						case EType.Float:
							{
								if (me.As[i].Type.Type == EType.Float)
								{
									if (writtenFirst)
									{
										writeExpression(me.As[0], true, true, false, false);
										writtenFirst = false;
									}
									writeExpression(me.As[i], true, false, false, false);
									switch (me.Operators[i - 1])
									{
										case NodeType.Tok_Asterisk:
											code.Add(Instruction.MultiplyF);
											break;
										case NodeType.Tok_Slash:
											code.Add(Instruction.DivideF);
											break;
										default:
											code.Add(Instruction.ModuloF);
											break;
									}
								}
								else
								{
									if (writtenFirst)
									{
										writeExpression(me.As[0], true, false, false, false);
										writtenFirst = false;
									}
									writeExpression(me.As[i], true, true, false, false);
									code.Add(Instruction.MultiplyFXVec3);
									type = me.As[i].Type;
								}
								break;
							}
						case EType.Double:
							{
								if (writtenFirst)
								{
									writeExpression(me.As[0], true, true, false, false);
									writtenFirst = false;
								}
								writeExpression(me.As[i], true, false, false, false);
								switch (me.Operators[i - 1])
								{
									case NodeType.Tok_Asterisk:
										code.Add(Instruction.MultiplyD);
										break;
									case NodeType.Tok_Slash:
										code.Add(Instruction.DivideD);
										break;
									default:
										code.Add(Instruction.ModuloD);
										break;
								}
								break;
							}
						case EType.Vec3:
							{
								// A vec3 multiplied or divided by a float keeps the vec3 type. Any
								// other right operand is a vec3 combined with MultiplyVec3XVec3,
								// after which the chain continues as float.
								if (me.As[i].Type.Type == EType.Float)
								{
									if (writtenFirst)
									{
										writeExpression(me.As[0], true, true, false, false);
										writtenFirst = false;
									}
									writeExpression(me.As[i], true, false, false, false);
									code.Add(me.Operators[i - 1] == NodeType.Tok_Asterisk ? Instruction.MultiplyVec3XF : Instruction.DivideVec3XF);
								}
								else
								{
									if (writtenFirst)
									{
										writeExpression(me.As[0], true, false, false, false);
										writtenFirst = false;
									}
									writeExpression(me.As[i], true, false, false, false);
									code.Add(Instruction.MultiplyVec3XVec3);
									type = new BaseType(EType.Float, false);
								}
								break;
							}
						default:
							{
								if (writtenFirst)
								{
									writeExpression(me.As[0], true, true, false, false);
									writtenFirst = false;
								}
								writeExpression(me.As[i], true, false, false, false);
								code.Add(Instruction.MultiplyArrayXI);
								break;
							}
					}
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is BoolNotExpression)
			{
				// Unary operators clone their operand and then apply their instruction to it.
				writeExpression(((BoolNotExpression)expr).A, true, true, false, false);
				code.Add(Instruction.BoolNot);
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is IntNotExpression)
			{
				var ine = (IntNotExpression)expr;
				writeExpression(ine.A, true, true, false, false);
				code.Add(ine.A.Type.Type == EType.Int ? Instruction.BitNotI : Instruction.BitNotL);
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is NegateExpression)
			{
				var ne = (NegateExpression)expr;
				writeExpression(ne.A, true, true, false, false);
				switch (ne.A.Type.Type)
				{
					case EType.Int:
						code.Add(Instruction.NegateI);
						break;
					case EType.Long:
						code.Add(Instruction.NegateL);
						break;
					case EType.Float:
						code.Add(Instruction.NegateF);
						break;
					case EType.Double:
						code.Add(Instruction.NegateD);
						break;
					default:
						code.Add(Instruction.NegateVec3);
						break;
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is PowerExpression)
			{
				var pe = (PowerExpression)expr;
				// Power clones the base, pushes the exponent, and picks PowerF only when the base
				// is a float.
				writeExpression(pe.A, true, true, false, false);
				writeExpression(pe.B, true, false, false, false);
				code.Add(pe.A.Type.Type == EType.Float ? Instruction.PowerF : Instruction.PowerD);
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is PreIncDecExpression)
			{
				var p = (PreIncDecExpression)expr;
				// The operand is pushed uncloned so the increment changes the variable itself. The
				// stepped value is then cloned if the caller needs an independent copy, or popped
				// if unused; any type other than int uses the long instructions.
				writeExpression(p.A, true, false, false, false);
				var type = p.A.Type.Type;
				if (type == EType.Int)
				{
					code.Add(p.Operator == NodeType.Tok_DoublePlus ? Instruction.IncrementI : Instruction.DecrementI);
				}
				else
				{
					code.Add(p.Operator == NodeType.Tok_DoublePlus ? Instruction.IncrementL : Instruction.DecrementL);
				}
				if (cloneValue)
				{
					code.Add(Instruction.Clone);
				}
				else if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is PostIncDecExpression)
			{
				var p = (PostIncDecExpression)expr;
				// As in the pre form, the operand is stepped in place first.
				writeExpression(p.A, true, false, false, false);
				var type = p.A.Type.Type;
				if (type == EType.Int)
				{
					code.Add(p.Operator == NodeType.Tok_DoublePlus ? Instruction.IncrementI : Instruction.DecrementI);
				}
				else
				{
					code.Add(p.Operator == NodeType.Tok_DoublePlus ? Instruction.IncrementL : Instruction.DecrementL);
				}
				// A used post-increment then steps a clone back (CloneDecrement or CloneIncrement),
				// which gives the old value. An unused one simply pops, which makes it the same as
				// a pre-increment.
				if (resultUsed)
				{
					type = p.A.Type.Type;
					if (type == EType.Int)
					{
						code.Add(p.Operator == NodeType.Tok_DoublePlus ? Instruction.CloneDecrementI : Instruction.CloneIncrementI);
					}
					else
					{
						code.Add(p.Operator == NodeType.Tok_DoublePlus ? Instruction.CloneDecrementL : Instruction.CloneIncrementL);
					}
				}
				else
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is Compiling.Tuple)
			{
				// Elements are pushed in order, each cloned unless its element type is a
				// reference. MakeTuple takes the count and then one byte per group of eight
				// elements, where bit k of byte j is set when element 8j+k is a reference.
				// Example: ten elements with references at 0 and 9 give the bytes 1 and 2, and an
				// empty tuple gets no bytes.
				var t = (Compiling.Tuple)expr;
				var subtypes = ((TupleType)t.Type).ElementTypes;
				for (int i = 0; i != t.Elements.Length; i++)
				{
					writeExpression(t.Elements[i], true, !subtypes[i].IsRef, subtypes[i].IsRef, false);
				}
				code.Add(Instruction.MakeTuple);
				code.Add(t.Elements.Length);
				for (int i = 0; i < t.Elements.Length; i += 8)
				{
					code.Add((byte)(
						(subtypes[i].IsRef ? 1 : 0) |
						((i + 1) < t.Elements.Length && subtypes[i + 1].IsRef ? 2 : 0) |
						((i + 2) < t.Elements.Length && subtypes[i + 2].IsRef ? 4 : 0) |
						((i + 3) < t.Elements.Length && subtypes[i + 3].IsRef ? 8 : 0) |
						((i + 4) < t.Elements.Length && subtypes[i + 4].IsRef ? 16 : 0) |
						((i + 5) < t.Elements.Length && subtypes[i + 5].IsRef ? 32 : 0) |
						((i + 6) < t.Elements.Length && subtypes[i + 6].IsRef ? 64 : 0) |
						((i + 7) < t.Elements.Length && subtypes[i + 7].IsRef ? 128 : 0)));
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is Compiling.Array)
			{
				// Elements are pushed the same way as tuple elements. A non-empty literal uses
				// MakeArray with the count and an empty one uses AllocateArray with no count; both
				// end with one byte, 1 if the elements are references and 0 otherwise.
				var ae = (Compiling.Array)expr;
				var isRef = ((ArrayType)ae.Type).ElementType.IsRef;
				for (int i = 0; i != ae.Elements.Count; i++)
				{
					writeExpression(ae.Elements[i], true, !isRef, isRef, false);
				}
				if (ae.Elements.Count != 0)
				{
					code.Add(Instruction.MakeArray);
					code.Add(ae.Elements.Count);
				}
				else
				{
					code.Add(Instruction.AllocateArray);
				}
				code.Add((byte)(isRef ? 1 : 0));
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is EnclosedExpression)
			{
				// Parentheses add no code. All four flags pass through unchanged, so an enclosed
				// target still works with assign-at.
				writeExpression(((EnclosedExpression)expr).A, resultUsed, cloneValue, usedAsRR, forAssignAt);
			}
			else if (expr is IntLiteral)
			{
				// The shortest push form is picked by range: 0 and 1 have their own instructions,
				// -128..127 get a one-byte operand, -32768..32767 a short operand, and anything
				// else a full int. Example: 200 gives PushISShort with (short)200, and -5 gives
				// PushISByte.
				var il = ((IntLiteral)expr).Value;
				if (il == 0)
				{
					code.Add(Instruction.PushI0);
				}
				else if (il == 1)
				{
					code.Add(Instruction.PushI1);
				}
				else if (il >= sbyte.MinValue && il <= sbyte.MaxValue)
				{
					code.Add(Instruction.PushISByte);
					code.Add((sbyte)il);
				}
				else if (il >= short.MinValue && il <= short.MaxValue)
				{
					code.Add(Instruction.PushISShort);
					code.Add((short)il);
				}
				else
				{
					code.Add(Instruction.PushI);
					code.Add(il);
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is LongLiteral)
			{
				// Long literals use the same ranges with the long push instructions.
				var il = ((LongLiteral)expr).Value;
				if (il == 0)
				{
					code.Add(Instruction.PushL0);
				}
				else if (il == 1)
				{
					code.Add(Instruction.PushL1);
				}
				else if (il >= sbyte.MinValue && il <= sbyte.MaxValue)
				{
					code.Add(Instruction.PushLSByte);
					code.Add((sbyte)il);
				}
				else if (il >= short.MinValue && il <= short.MaxValue)
				{
					code.Add(Instruction.PushLSShort);
					code.Add((short)il);
				}
				else
				{
					code.Add(Instruction.PushL);
					code.Add(il);
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is FloatLiteral)
			{
				// A value counts as small when converting it to short and comparing it back gives
				// equality, which holds for whole numbers in the short range; these get the short
				// forms and all others get PushF with the float itself. Example: 3.0 gives
				// PushFSByte 3, 1000.0 gives PushFSShort 1000, and 2.5 gives PushF 2.5. NaN never
				// compares equal, so it always takes PushF.
				var il = ((FloatLiteral)expr).Value;
				var s = (short)il;
				if (s == il)
				{
					if (s == 0)
					{
						code.Add(Instruction.PushF0);
					}
					else if (s == 1)
					{
						code.Add(Instruction.PushF1);
					}
					else if (s >= sbyte.MinValue && il <= sbyte.MaxValue)
					{
						code.Add(Instruction.PushFSByte);
						code.Add((sbyte)s);
					}
					else
					{
						code.Add(Instruction.PushFSShort);
						code.Add(s);
					}
				}
				else
				{
					code.Add(Instruction.PushF);
					code.Add(il);
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is DoubleLiteral)
			{
				// Double literals use the same test with the double push instructions.
				var il = ((DoubleLiteral)expr).Value;
				var s = (short)il;
				if (s == il)
				{
					if (s == 0)
					{
						code.Add(Instruction.PushD0);
					}
					else if (s == 1)
					{
						code.Add(Instruction.PushD1);
					}
					else if (s >= sbyte.MinValue && il <= sbyte.MaxValue)
					{
						code.Add(Instruction.PushDSByte);
						code.Add((sbyte)s);
					}
					else
					{
						code.Add(Instruction.PushDSShort);
						code.Add(s);
					}
				}
				else
				{
					code.Add(Instruction.PushD);
					code.Add(il);
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is CastToInt)
			{
				// Each conversion is chosen by the source type. A source other than the two listed
				// ones uses the double form, here ConvDI, and the other casts follow the same
				// pattern.
				var ctl = (CastToInt)expr;
				writeExpression(ctl.A, true, false, false, false);
				switch (ctl.A.Type.Type)
				{
					case EType.Long:
						code.Add(Instruction.ConvLI);
						break;
					case EType.Float:
						code.Add(Instruction.ConvFI);
						break;
					default:
						code.Add(Instruction.ConvDI);
						break;
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is CastToLong)
			{
				var ctl = (CastToLong)expr;
				writeExpression(ctl.A, true, false, false, false);
				switch (ctl.A.Type.Type)
				{
					case EType.Int:
						code.Add(Instruction.ConvIL);
						break;
					case EType.Float:
						code.Add(Instruction.ConvFL);
						break;
					default:
						code.Add(Instruction.ConvDL);
						break;
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is CastToFloat)
			{
				var ctl = (CastToFloat)expr;
				writeExpression(ctl.A, true, false, false, false);
				switch (ctl.A.Type.Type)
				{
					case EType.Int:
						code.Add(Instruction.ConvIF);
						break;
					case EType.Long:
						code.Add(Instruction.ConvLF);
						break;
					default:
						code.Add(Instruction.ConvDF);
						break;
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is CastToDouble)
			{
				var ctl = (CastToDouble)expr;
				writeExpression(ctl.A, true, false, false, false);
				switch (ctl.A.Type.Type)
				{
					case EType.Int:
						code.Add(Instruction.ConvID);
						break;
					case EType.Long:
						code.Add(Instruction.ConvLD);
						break;
					default:
						code.Add(Instruction.ConvFD);
						break;
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is MakeVec3)
			{
				// When all three parts are float literals, the vector is pushed inline: all zero
				// gives PushVec30, all one gives PushVec31, and anything else gives PushVec3 with
				// the three floats as operands. If any part is not a literal, all three are pushed
				// and combined with Conv3FVec3.
				var mv = (MakeVec3)expr;
				if (mv.X is FloatLiteral &&
					mv.Y is FloatLiteral &&
					mv.Z is FloatLiteral)
				{
					if (((FloatLiteral)mv.X).Value == 0 &&
						((FloatLiteral)mv.Y).Value == 0 &&
						((FloatLiteral)mv.Z).Value == 0)
					{
						code.Add(Instruction.PushVec30);
					}
					else if (((FloatLiteral)mv.X).Value == 1 &&
						((FloatLiteral)mv.Y).Value == 1 &&
						((FloatLiteral)mv.Z).Value == 1)
					{
						code.Add(Instruction.PushVec31);
					}
					else
					{
						code.Add(Instruction.PushVec3);
						code.Add(((FloatLiteral)mv.X).Value);
						code.Add(((FloatLiteral)mv.Y).Value);
						code.Add(((FloatLiteral)mv.Z).Value);
					}
				}
				else
				{
					writeExpression(mv.X, true, false, false, false);
					writeExpression(mv.Y, true, false, false, false);
					writeExpression(mv.Z, true, false, false, false);
					code.Add(Instruction.Conv3FVec3);
				}
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is InterpretAsInt)
			{
				// Each reinterpret node maps to one fixed instruction, whatever its operand's
				// type.
				writeExpression(((InterpretAsInt)expr).A, true, false, false, false);
				code.Add(Instruction.InterpretFI);
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is InterpretAsFloat)
			{
				writeExpression(((InterpretAsFloat)expr).A, true, false, false, false);
				code.Add(Instruction.InterpretIF);
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is InterpretAsLong)
			{
				writeExpression(((InterpretAsLong)expr).A, true, false, false, false);
				code.Add(Instruction.InterpretDL);
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is InterpretAsDouble)
			{
				writeExpression(((InterpretAsDouble)expr).A, true, false, false, false);
				code.Add(Instruction.InterpretLD);
				if (!resultUsed)
				{
					code.Add(Instruction.Pop);
				}
			}
			else if (expr is FunctionObject)
			{
				// The function's address is unknown until all bodies are placed, so a null operand
				// is left and recorded under the function's index. This is also what makes Encode
				// emit a stub for a system function.
				var fo = (FunctionObject)expr;
				code.Add(Instruction.PushFuncAddress);
				functionUses[(int)fo.Function.Tag].Add(code.Count);
				code.Add(null);
			}
			else if (expr is VariableAccess)
			{
				// A clone is made when the caller asks for one, or when a reference is wanted but
				// this access is not marked to be used by reference. Otherwise assign-at gets the
				// two store groups for the variable's slot, and every other use pushes the
				// variable with the Copy instruction, public variables through the global forms.
				var va = (VariableAccess)expr;
				if (cloneValue ||
					(usedAsRR && !va.UsedAsRR))
				{
					code.Add(va.Variable.Public ? Instruction.GlobalVarClone : Instruction.LocalVarClone);
					code.Add(va.Variable.Tag);
				}
				else
				{
					if (forAssignAt)
					{
						if (va.Variable.Public)
						{
							code.Add(new object[] { Instruction.RefStoreVarGlobal, va.Variable.Tag });
							code.Add(new object[] { Instruction.RefStoreVarGlobalPop, va.Variable.Tag });
						}
						else
						{
							code.Add(new object[] { Instruction.RefStoreVarLocal, va.Variable.Tag });
							code.Add(new object[] { Instruction.RefStoreVarLocalPop, va.Variable.Tag });
						}
					}
					else
					{
						code.Add(va.Variable.Public ? Instruction.GlobalVarCopy : Instruction.LocalVarCopy);
						code.Add(va.Variable.Tag);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
					}
				}
			}
			else if (expr is FunctionCall)
			{
				// A user function that returns a value gets a null pushed ahead of its arguments,
				// then the arguments, then Call with a null address placeholder and the argument
				// count. System functions push only their arguments and inline their instruction,
				// so they need no address.
				var fc = (FunctionCall)expr;
				if (fc.Function.SystemFunction == null)
				{
					if (fc.Function.ReturnType.Type != EType.Void)
					{
						code.Add(Instruction.PushNull);
					}
				}
				for (int i = 0; i != fc.Arguments.Length; i++)
				{
					bool noNeedToClone;
					// noNeedToClone skips the clone for system-function arguments: the first
					// argument of the listed functions and every argument after the first.
					// Reference parameters are never cloned and are written as references.
					if (fc.Function.SystemFunction != null)
					{
						if (i == 0)
						{
							switch (fc.Function.SystemFunction.Value)
							{
								case SystemFunction.DirVector:
								case SystemFunction.Error:
								case SystemFunction.SortD:
								case SystemFunction.SortDStable:
								case SystemFunction.SortF:
								case SystemFunction.SortFStable:
								case SystemFunction.SortI:
								case SystemFunction.SortIStable:
								case SystemFunction.SortL:
								case SystemFunction.SortLStable:
								case SystemFunction.SortStrings:
								case SystemFunction.SortStringsStable:
								case SystemFunction.SRand:
								case SystemFunction.ToDouble:
								case SystemFunction.ToFloat:
								case SystemFunction.ToInt:
								case SystemFunction.ToLong:
								case SystemFunction.ToStringD:
								case SystemFunction.ToStringF:
								case SystemFunction.ToStringI:
								case SystemFunction.ToStringL:
									noNeedToClone = true;
									break;
								default:
									noNeedToClone = false;
									break;
							}
						}
						else
						{
							noNeedToClone = true;
						}
					}
					else
					{
						noNeedToClone = false;
					}
					writeExpression(fc.Arguments[i], true, !fc.Function.ParameterTypes[i].IsRef && !noNeedToClone, fc.Function.ParameterTypes[i].IsRef, false);
				}
				if (fc.Function.SystemFunction != null)
				{
					switch (fc.Function.SystemFunction.Value)
					{
						case SystemFunction.AbsD:
							code.Add(Instruction.AbsD);
							break;
						case SystemFunction.AbsF:
							code.Add(Instruction.AbsF);
							break;
						case SystemFunction.AbsI:
							code.Add(Instruction.AbsI);
							break;
						case SystemFunction.AbsL:
							code.Add(Instruction.AbsL);
							break;
						case SystemFunction.ACosD:
							code.Add(Instruction.ACosD);
							break;
						case SystemFunction.ACosF:
							code.Add(Instruction.ACosF);
							break;
						case SystemFunction.ASinD:
							code.Add(Instruction.ASinD);
							break;
						case SystemFunction.ASinF:
							code.Add(Instruction.ASinF);
							break;
						case SystemFunction.ATanD:
							code.Add(Instruction.ATanD);
							break;
						case SystemFunction.ATanF:
							code.Add(Instruction.ATanF);
							break;
						case SystemFunction.ATan2D:
							code.Add(Instruction.ATan2D);
							break;
						case SystemFunction.ATan2F:
							code.Add(Instruction.ATan2F);
							break;
						case SystemFunction.ClampD:
							code.Add(Instruction.ClampD);
							break;
						case SystemFunction.ClampF:
							code.Add(Instruction.ClampF);
							break;
						case SystemFunction.ClampI:
							code.Add(Instruction.ClampI);
							break;
						case SystemFunction.ClampL:
							code.Add(Instruction.ClampL);
							break;
						case SystemFunction.ConvSuccess:
							code.Add(Instruction.ConvSuccess);
							break;
						case SystemFunction.CosD:
							code.Add(Instruction.CosD);
							break;
						case SystemFunction.CosF:
							code.Add(Instruction.CosF);
							break;
						case SystemFunction.DirVector:
							code.Add(Instruction.DirVector);
							break;
						case SystemFunction.DivD:
							code.Add(Instruction.DivD);
							break;
						case SystemFunction.DivF:
							code.Add(Instruction.DivF);
							break;
						case SystemFunction.DivI:
							code.Add(Instruction.DivI);
							break;
						case SystemFunction.DivL:
							code.Add(Instruction.DivL);
							break;
						case SystemFunction.Error:
							code.Add(Instruction.Error);
							break;
						case SystemFunction.FloorD:
							code.Add(Instruction.FloorD);
							break;
						case SystemFunction.FloorF:
							code.Add(Instruction.FloorF);
							break;
						case SystemFunction.FRand:
							code.Add(Instruction.FRand);
							break;
						case SystemFunction.LogD:
							code.Add(Instruction.LogD);
							break;
						case SystemFunction.LogF:
							code.Add(Instruction.LogF);
							break;
						case SystemFunction.MaxD:
							code.Add(Instruction.MaxD);
							break;
						case SystemFunction.MaxF:
							code.Add(Instruction.MaxF);
							break;
						case SystemFunction.MaxI:
							code.Add(Instruction.MaxI);
							break;
						case SystemFunction.MaxL:
							code.Add(Instruction.MaxL);
							break;
						case SystemFunction.MinD:
							code.Add(Instruction.MinD);
							break;
						case SystemFunction.MinF:
							code.Add(Instruction.MinF);
							break;
						case SystemFunction.MinI:
							code.Add(Instruction.MinI);
							break;
						case SystemFunction.MinL:
							code.Add(Instruction.MinL);
							break;
						case SystemFunction.PModD:
							code.Add(Instruction.PModD);
							break;
						case SystemFunction.PModF:
							code.Add(Instruction.PModF);
							break;
						case SystemFunction.PModI:
							code.Add(Instruction.PModI);
							break;
						case SystemFunction.PModL:
							code.Add(Instruction.PModL);
							break;
						case SystemFunction.PowD:
							code.Add(Instruction.PowerD);
							break;
						case SystemFunction.PowF:
							code.Add(Instruction.PowerF);
							break;
						case SystemFunction.RootD:
							code.Add(Instruction.RootD);
							break;
						case SystemFunction.RootF:
							code.Add(Instruction.RootF);
							break;
						case SystemFunction.RotDeltaD:
							code.Add(Instruction.RotDeltaD);
							break;
						case SystemFunction.RotDeltaF:
							code.Add(Instruction.RotDeltaF);
							break;
						case SystemFunction.SignD:
							code.Add(Instruction.SignD);
							break;
						case SystemFunction.SignF:
							code.Add(Instruction.SignF);
							break;
						case SystemFunction.SignI:
							code.Add(Instruction.SignI);
							break;
						case SystemFunction.SignL:
							code.Add(Instruction.SignL);
							break;
						case SystemFunction.SinD:
							code.Add(Instruction.SinD);
							break;
						case SystemFunction.SinF:
							code.Add(Instruction.SinF);
							break;
						case SystemFunction.SortD:
							code.Add(Instruction.SortD);
							break;
						case SystemFunction.SortDStable:
							code.Add(Instruction.SortDStable);
							break;
						case SystemFunction.SortF:
							code.Add(Instruction.SortF);
							break;
						case SystemFunction.SortFStable:
							code.Add(Instruction.SortFStable);
							break;
						case SystemFunction.SortI:
							code.Add(Instruction.SortI);
							break;
						case SystemFunction.SortIStable:
							code.Add(Instruction.SortIStable);
							break;
						case SystemFunction.SortL:
							code.Add(Instruction.SortL);
							break;
						case SystemFunction.SortLStable:
							code.Add(Instruction.SortLStable);
							break;
						case SystemFunction.SortStrings:
							code.Add(Instruction.SortStrings);
							break;
						case SystemFunction.SortStringsStable:
							code.Add(Instruction.SortStringsStable);
							break;
						case SystemFunction.SqrD:
							code.Add(Instruction.SqrD);
							break;
						case SystemFunction.SqrF:
							code.Add(Instruction.SqrF);
							break;
						case SystemFunction.SqrtD:
							code.Add(Instruction.SqrtD);
							break;
						case SystemFunction.SqrtF:
							code.Add(Instruction.SqrtF);
							break;
						case SystemFunction.SRand:
							code.Add(Instruction.SRand);
							break;
						case SystemFunction.TanD:
							code.Add(Instruction.TanD);
							break;
						case SystemFunction.TanF:
							code.Add(Instruction.TanF);
							break;
						case SystemFunction.ToDouble:
							code.Add(Instruction.ToDouble);
							break;
						case SystemFunction.ToFloat:
							code.Add(Instruction.ToFloat);
							break;
						case SystemFunction.ToInt:
							code.Add(Instruction.ToInt);
							break;
						case SystemFunction.ToLong:
							code.Add(Instruction.ToLong);
							break;
						case SystemFunction.ToStringD:
							code.Add(Instruction.ToStringD);
							break;
						case SystemFunction.ToStringF:
							code.Add(Instruction.ToStringF);
							break;
						case SystemFunction.ToStringI:
							code.Add(Instruction.ToStringI);
							break;
						default:
							code.Add(Instruction.ToStringL);
							break;
					}
				}
				else
				{
					// The address operand stays null until Encode patches every recorded use, once
					// all bodies are placed.
					code.Add(Instruction.Call);
					functionUses[(int)fc.Function.Tag].Add(code.Count);
					code.Add(null);
					code.Add(fc.Arguments.Length);
				}
				// A reference return value is cloned only when the caller asks for an independent
				// value, and a non-void result is popped when unused.
				if (cloneValue &&
					fc.Function.ReturnType.IsRef)
				{
					code.Add(Instruction.Clone);
				}
				if (!resultUsed)
				{
					if (fc.Function.ReturnType.Type != EType.Void)
					{
						code.Add(Instruction.Pop);
					}
				}
			}
			else if (expr is FunctionObjectCall)
			{
				var f = (FunctionObjectCall)expr;
				// The function value is pushed first, then its arguments, then a call instruction
				// whose operand is the parameter count. A void function type uses FunctionObjectCallVoid.
				writeExpression(f.LValue, true, false, false, false);
				var type = (FunctionType)f.LValue.Type;
				for (int i = 0; i != f.Arguments.Length; i++)
				{
					writeExpression(f.Arguments[i], true, !type.ParameterTypes[i].IsRef, type.ParameterTypes[i].IsRef, false);
				}
				code.Add(((FunctionType)f.LValue.Type).ReturnType.Type == EType.Void ? Instruction.FunctionObjectCallVoid : Instruction.FunctionObjectCallNonVoid);
				code.Add(((FunctionType)f.LValue.Type).ParameterTypes.Length);
				if (!resultUsed)
				{
					if (type.ReturnType.Type != EType.Void)
					{
						code.Add(Instruction.Pop);
					}
				}
			}
			else if (expr is Vec3FunctionCall)
			{
				// The vector and the arguments are pushed uncloned, then ObjFunc followed by a
				// second selector. The Rotate variants are never followed by Pop; the others are
				// when the result is unused.
				var vfc = (Vec3FunctionCall)expr;
				writeExpression(vfc.LValue, true, false, false, false);
				foreach (IAssignmentExpression e in vfc.Arguments)
				{
					writeExpression(e, true, false, false, false);
				}
				code.Add(Instruction.ObjFunc);
				switch (vfc.FType)
				{
					case Vec3Function.CrossP:
						code.Add(InstructionObjFunc.Vec3CrossP);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case Vec3Function.Length:
						code.Add(InstructionObjFunc.Vec3Length);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case Vec3Function.SquaredLength:
						code.Add(InstructionObjFunc.Vec3SquaredLength);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case Vec3Function.Negate:
						code.Add(InstructionObjFunc.Vec3Negate);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case Vec3Function.Rotate:
						code.Add(InstructionObjFunc.Vec3Rotate);
						break;
					case Vec3Function.RotateH:
						code.Add(InstructionObjFunc.Vec3RotateH);
						break;
					case Vec3Function.RotateP:
						code.Add(InstructionObjFunc.Vec3RotateP);
						break;
					case Vec3Function.RotateB:
						code.Add(InstructionObjFunc.Vec3RotateB);
						break;
					case Vec3Function.RotateDegOrtho:
						code.Add(InstructionObjFunc.Vec3RotateDegOrtho);
						break;
					case Vec3Function.RotateDegHOrtho:
						code.Add(InstructionObjFunc.Vec3RotateDegHOrtho);
						break;
					case Vec3Function.RotateDegPOrtho:
						code.Add(InstructionObjFunc.Vec3RotateDegPOrtho);
						break;
					case Vec3Function.RotateDegBOrtho:
						code.Add(InstructionObjFunc.Vec3RotateDegBOrtho);
						break;
					case Vec3Function.Heading:
						code.Add(InstructionObjFunc.Vec3Heading);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case Vec3Function.Pitch:
						code.Add(InstructionObjFunc.Vec3Pitch);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					default:
						code.Add(InstructionObjFunc.Vec3Angle);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
				}
			}
			else if (expr is ArrayFunctionCall)
			{
				// The array is pushed uncloned, and only the third argument of the two insert
				// functions is cloned; other arguments are pushed as they are. Capacity, Clear and
				// the erase and insert functions get no Pop, while the others get one when the
				// result is unused.
				var afc = (ArrayFunctionCall)expr;
				writeExpression(afc.LValue, true, false, false, false);
				for (int i = 0; i != afc.Arguments.Length; i++)
				{
					writeExpression(afc.Arguments[i], true, i == 2 &&
						(afc.FType == ArrayFunction.Insert_Element ||
						afc.FType == ArrayFunction.Insert_Range), false, false);
				}
				code.Add(Instruction.ObjFunc);
				switch (afc.FType)
				{
					case ArrayFunction.Capacity:
						code.Add(InstructionObjFunc.ArrayCapacity);
						break;
					case ArrayFunction.Clear:
						code.Add(InstructionObjFunc.ArrayClear);
						break;
					case ArrayFunction.Erase_Element:
						code.Add(InstructionObjFunc.ArrayEraseElement);
						break;
					case ArrayFunction.Erase_Range:
						code.Add(InstructionObjFunc.ArrayEraseRange);
						break;
					case ArrayFunction.Equals:
						code.Add(InstructionObjFunc.ArrayEquals);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case ArrayFunction.IndexOf_Element:
						code.Add(InstructionObjFunc.ArrayIndexOfElement);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case ArrayFunction.IndexOf_ElementStart:
						code.Add(InstructionObjFunc.ArrayIndexOfElementStart);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case ArrayFunction.IndexOf_Range:
						code.Add(InstructionObjFunc.ArrayIndexOfRange);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case ArrayFunction.IndexOf_RangeStart:
						code.Add(InstructionObjFunc.ArrayIndexOfRangeStart);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case ArrayFunction.Insert_Element:
						code.Add(InstructionObjFunc.ArrayInsertElement);
						break;
					case ArrayFunction.Insert_Range:
						code.Add(InstructionObjFunc.ArrayInsertRange);
						break;
					case ArrayFunction.LastIndexOf_Element:
						code.Add(InstructionObjFunc.ArrayLastIndexOfElement);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case ArrayFunction.LastIndexOf_ElementEnd:
						code.Add(InstructionObjFunc.ArrayLastIndexOfElementEnd);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case ArrayFunction.LastIndexOf_Range:
						code.Add(InstructionObjFunc.ArrayLastIndexOfRange);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case ArrayFunction.LastIndexOf_RangeEnd:
						code.Add(InstructionObjFunc.ArrayLastIndexOfRangeEnd);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					case ArrayFunction.Length:
						code.Add(InstructionObjFunc.ArrayLength);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
					default:
						code.Add(InstructionObjFunc.ArrayRange);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
						break;
				}
			}
			else if (expr is Vec3ElementAccess)
			{
				// Element 0 selects X, 1 selects Y and any other value Z. The clone forms are used
				// when an independent value is asked for, and the copy forms otherwise, with a Pop
				// when unused.
				var vea = (Vec3ElementAccess)expr;
				writeExpression(vea.LValue, true, false, false, false);
				if (cloneValue)
				{
					switch (vea.Element)
					{
						case '\x00':
							code.Add(Instruction.Vec3XClone);
							break;
						case '\x01':
							code.Add(Instruction.Vec3YClone);
							break;
						default:
							code.Add(Instruction.Vec3ZClone);
							break;
					}
				}
				else
				{
					switch (vea.Element)
					{
						case '\x00':
							code.Add(Instruction.Vec3XCopy);
							break;
						case '\x01':
							code.Add(Instruction.Vec3YCopy);
							break;
						default:
							code.Add(Instruction.Vec3ZCopy);
							break;
					}
					if (!resultUsed)
					{
						code.Add(Instruction.Pop);
					}
				}
			}
			else if (expr is TupleElementAccess)
			{
				// The tuple is pushed uncloned, and the element index is an operand of the access
				// or store instruction. The choice between clone, store groups and copy follows
				// the same rule as for variables.
				var tea = (TupleElementAccess)expr;
				writeExpression(tea.LValue, true, false, false, false);
				if (cloneValue ||
					(usedAsRR && !tea.UsedAsRR))
				{
					code.Add(Instruction.TupleElementClone);
					code.Add(tea.Element);
				}
				else
				{
					if (forAssignAt)
					{
						code.Add(new object[] { Instruction.RefStoreTupleElement, tea.Element });
						code.Add(new object[] { Instruction.RefStoreTupleElementPop, tea.Element });
					}
					else
					{
						code.Add(Instruction.TupleElementCopy);
						code.Add(tea.Element);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
					}
				}
			}
			else
			{
				// Every node type not matched above is cast to ArrayElementAccess, so any other
				// type throws InvalidCastException here. The array and the index are pushed, then
				// the clone, store-group or copy form as for variables, where the store groups
				// take no operand.
				var aea = (ArrayElementAccess)expr;
				writeExpression(aea.LValue, true, false, false, false);
				writeExpression(aea.Index, true, false, false, false);
				if (cloneValue ||
					(usedAsRR && !aea.UsedAsRR))
				{
					code.Add(Instruction.ArrayElementClone);
				}
				else
				{
					if (forAssignAt)
					{
						code.Add(new object[] { Instruction.RefStoreArrayElement });
						code.Add(new object[] { Instruction.RefStoreArrayElementPop });
					}
					else
					{
						code.Add(Instruction.ArrayElementCopy);
						if (!resultUsed)
						{
							code.Add(Instruction.Pop);
						}
					}
				}
			}
		}

		/// <summary>
		/// Pushes the zero value of a type into the list passed in rather than the static code
		/// field, so it also works outside Encode. Base types get their zero push, with PushVec30
		/// for any base type other than int, long, float and double. Tuples are built from their
		/// elements' zero values; arrays start empty.
		/// </summary>
		public static void WriteInit0Code(TypeDefContent tdc, List<object> code, bool forWriteOnly)
		{
			if (tdc is BaseType)
			{
				switch (((BaseType)tdc).Type)
				{
					case EType.Int:
						code.Add(Instruction.PushI0);
						break;
					case EType.Long:
						code.Add(Instruction.PushL0);
						break;
					case EType.Float:
						code.Add(Instruction.PushF0);
						break;
					case EType.Double:
						code.Add(Instruction.PushD0);
						break;
					default:
						code.Add(Instruction.PushVec30);
						break;
				}
			}
			else if (tdc is TupleType)
			{
				var tt = (TupleType)tdc;
				// forWriteOnly pushes one null per element, for slots whose definition stores a
				// value over them. Nested tuples always get full zero values, because the
				// recursion passes false.
				if (forWriteOnly)
				{
					for (int i = 0; i != tt.ElementTypes.Length; i++)
					{
						code.Add(Instruction.PushNull);
					}
				}
				else
				{
					foreach (TypeDefContent t in tt.ElementTypes)
					{
						WriteInit0Code(t, code, false);
					}
				}
				code.Add(Instruction.MakeTuple);
				code.Add(tt.ElementTypes.Length);
				// This is the same reference mask as in tuple literals: one byte per eight
				// elements, lowest bit first.
				for (int i = 0; i < tt.ElementTypes.Length; i += 8)
				{
					code.Add((byte)(
						(tt.ElementTypes[i].IsRef ? 1 : 0) |
						((i + 1) < tt.ElementTypes.Length && tt.ElementTypes[i + 1].IsRef ? 2 : 0) |
						((i + 2) < tt.ElementTypes.Length && tt.ElementTypes[i + 2].IsRef ? 4 : 0) |
						((i + 3) < tt.ElementTypes.Length && tt.ElementTypes[i + 3].IsRef ? 8 : 0) |
						((i + 4) < tt.ElementTypes.Length && tt.ElementTypes[i + 4].IsRef ? 16 : 0) |
						((i + 5) < tt.ElementTypes.Length && tt.ElementTypes[i + 5].IsRef ? 32 : 0) |
						((i + 6) < tt.ElementTypes.Length && tt.ElementTypes[i + 6].IsRef ? 64 : 0) |
						((i + 7) < tt.ElementTypes.Length && tt.ElementTypes[i + 7].IsRef ? 128 : 0)));
				}
			}
			else if (tdc is ArrayType)
			{
				code.Add(Instruction.AllocateArray);
				code.Add(((ArrayType)tdc).ElementType.IsRef ? (byte)1 : (byte)0);
			}
			else
			{
				// Any type that is not a base, tuple or array type gets -1 pushed as a signed
				// byte.
				code.Add(Instruction.PushISByte);
				code.Add((sbyte)(-1));
			}
		}
	}
}
