/*
 * Parses the statement and expression productions of a recursive-descent parser. Each match method
 * collects the tokens and sub-rule results it consumes into a node list and wraps them in a
 * RuleInstance tagged with a NodeType. Token order is read from the shared cursor through
 * fetchToken, which consumes, and peekToken(laOffset), which only looks. The expression methods
 * form a chain from loosest to tightest binding: assignment, conditional, `||`, `^^`, `&&`, `|`,
 * `^`, `&`, equality, relational, shift, additive, multiplicative, unary, power, then inc/dec. The
 * for-loop rule alone runs a speculative lookahead that uses the laOffsets and laSuccess stacks
 * and restores laOffset before consuming anything.
 */
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling.Parser
{
	public partial class Parser
	{
		private RuleInstance matchForLoopStatement()
		{
			var nodes = new List<Node>();
			Token tok;

			// KeyFor
			tok = fetchToken();
			if( tok.Type != NodeType.Tok_KeyFor )
				throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected KeyFor token." );
			nodes.Add(tok);


			// LPar
			tok = fetchToken();
			if( tok.Type != NodeType.Tok_LPar )
				throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected LPar token." );
			nodes.Add(tok);


			// [ variable_definition | assignment_expression ]
			var
				tmpTok = peekToken(laOffset);
			tok = tmpTok;
			// tmpTok and tok hold the same token, so this is one membership test on the set of
			// token kinds that can begin an assignment expression or a variable definition. The
			// same set guards every optional expression in this file. If the next token is outside
			// the set, the initializer is skipped and the Semicolon check runs next.
			if( tmpTok.Type == NodeType.Tok_CharLiteral || tok.Type == NodeType.Tok_DoubleLiteral || tok.Type == NodeType.Tok_DoubleMinus || tok.Type == NodeType.Tok_DoublePlus || tok.Type == NodeType.Tok_Exclamation || tok.Type == NodeType.Tok_FloatLiteral || tok.Type == NodeType.Tok_IntLiteral || tok.Type == NodeType.Tok_KeyChar || tok.Type == NodeType.Tok_KeyDouble || tok.Type == NodeType.Tok_KeyFalse || tok.Type == NodeType.Tok_KeyFloat || tok.Type == NodeType.Tok_KeyFunction || tok.Type == NodeType.Tok_KeyInt || tok.Type == NodeType.Tok_KeyInterpret || tok.Type == NodeType.Tok_KeyLong || tok.Type == NodeType.Tok_KeyString || tok.Type == NodeType.Tok_KeyTrue || tok.Type == NodeType.Tok_KeyTuple || tok.Type == NodeType.Tok_KeyVec3 || tok.Type == NodeType.Tok_LongLiteral || tok.Type == NodeType.Tok_LPar || tok.Type == NodeType.Tok_Minus || tok.Type == NodeType.Tok_Name || tok.Type == NodeType.Tok_Plus || tok.Type == NodeType.Tok_Scope || tok.Type == NodeType.Tok_StringLiteral || tok.Type == NodeType.Tok_Tilde
			) {
				// Starts a speculative scan that decides whether the initializer is a variable
				// definition or an assignment expression. The current laOffset is saved so it can
				// be restored afterwards, and a true flag is pushed as the working success result
				// of this scan.
				this.laOffsets.Push( laOffset );
				this.laSuccess.Push(true);
				// The outcome of lookaheadType is read only through the top of laSuccess. Once
				// that flag is false, each later step of the scan is skipped.
				lookaheadType();
				if( this.laSuccess.Peek() ) {
					// After a type, a declaration needs a Name. For `int i = 0`, the Name `i` is
					// accepted and the offset moves past it. Any other token replaces the top flag
					// with false.
					if( peekToken(laOffset).Type == NodeType.Tok_Name )
						 laOffset++;
					else {
						this.laSuccess.Pop();
						this.laSuccess.Push(false);
					}
				}
				// An `=` after the name is optional. When present, it is stepped over and the scan
				// checks the initial value with lookaheadAssignmentExpression. Without it, the
				// scan goes directly to the terminator check.
				if( this.laSuccess.Peek() && peekToken(laOffset).Type == NodeType.Tok_Assign ) {
					if( peekToken(laOffset).Type == NodeType.Tok_Assign )
						 laOffset++;
					else {
						this.laSuccess.Pop();
						this.laSuccess.Push(false);
					}
					if( this.laSuccess.Peek() ) {
						lookaheadAssignmentExpression();
					}
				}
				// The scanned declaration must be followed by a Comma or a Semicolon to count as a
				// variable definition. In `int i = 0;` the Semicolon succeeds. In `i = 0;` the
				// scan fails earlier, because a Name is not followed by another Name.
				if( this.laSuccess.Peek() ) {
					if( peekToken(laOffset).Type == NodeType.Tok_Comma )
						 if( peekToken(laOffset).Type == NodeType.Tok_Comma )
														laOffset++;
						 else {
														this.laSuccess.Pop();
														this.laSuccess.Push(false);
						 }
					else if( peekToken(laOffset).Type == NodeType.Tok_Semicolon )
						 laOffset++;
					else {
						this.laSuccess.Pop();
						this.laSuccess.Push(false);
					}
				}
				// laOffset is restored before any token is consumed, so the real match starts from
				// the initializer's first token again. The flag is popped with it, which keeps
				// both stacks balanced for nested lookaheads.
				this.laOffset = this.laOffsets.Pop();
				// A successful scan picks matchVariableDefinition. Any failure falls back to
				// matchAssignmentExpression, which then reports its own errors if the tokens fit
				// neither form.
				if( this.laSuccess.Pop() ) {
					nodes.Add( matchVariableDefinition() );
				} else {
					nodes.Add( matchAssignmentExpression() );
				}
			}

			// Semicolon
			tok = fetchToken();
			if( tok.Type != NodeType.Tok_Semicolon )
				throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected Semicolon token." );
			nodes.Add(tok);


			// [ assignment_expression ]
			tmpTok = peekToken(laOffset);
			tok = tmpTok;
			// The loop condition is optional. For `for (;;)` the peek finds a Semicolon, which is
			// outside the start set, so only the two Semicolon tokens are recorded.
			if( tmpTok.Type == NodeType.Tok_CharLiteral || tok.Type == NodeType.Tok_DoubleLiteral || tok.Type == NodeType.Tok_DoubleMinus || tok.Type == NodeType.Tok_DoublePlus || tok.Type == NodeType.Tok_Exclamation || tok.Type == NodeType.Tok_FloatLiteral || tok.Type == NodeType.Tok_IntLiteral || tok.Type == NodeType.Tok_KeyChar || tok.Type == NodeType.Tok_KeyDouble || tok.Type == NodeType.Tok_KeyFalse || tok.Type == NodeType.Tok_KeyFloat || tok.Type == NodeType.Tok_KeyFunction || tok.Type == NodeType.Tok_KeyInt || tok.Type == NodeType.Tok_KeyInterpret || tok.Type == NodeType.Tok_KeyLong || tok.Type == NodeType.Tok_KeyString || tok.Type == NodeType.Tok_KeyTrue || tok.Type == NodeType.Tok_KeyTuple || tok.Type == NodeType.Tok_KeyVec3 || tok.Type == NodeType.Tok_LongLiteral || tok.Type == NodeType.Tok_LPar || tok.Type == NodeType.Tok_Minus || tok.Type == NodeType.Tok_Name || tok.Type == NodeType.Tok_Plus || tok.Type == NodeType.Tok_Scope || tok.Type == NodeType.Tok_StringLiteral || tok.Type == NodeType.Tok_Tilde
			) {
				nodes.Add( matchAssignmentExpression() );
			}

			// Semicolon
			tok = fetchToken();
			if( tok.Type != NodeType.Tok_Semicolon )
				throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected Semicolon token." );
			nodes.Add(tok);


			// [ assignment_expression { comma assignment_expression } ]
			tmpTok = peekToken(laOffset);
			tok = tmpTok;
			// The update section takes one or more assignment expressions separated by commas. For
			// `i++, j++` the node list gains the first expression, the Comma token, and the second
			// expression, in source order.
			if( tmpTok.Type == NodeType.Tok_CharLiteral || tok.Type == NodeType.Tok_DoubleLiteral || tok.Type == NodeType.Tok_DoubleMinus || tok.Type == NodeType.Tok_DoublePlus || tok.Type == NodeType.Tok_Exclamation || tok.Type == NodeType.Tok_FloatLiteral || tok.Type == NodeType.Tok_IntLiteral || tok.Type == NodeType.Tok_KeyChar || tok.Type == NodeType.Tok_KeyDouble || tok.Type == NodeType.Tok_KeyFalse || tok.Type == NodeType.Tok_KeyFloat || tok.Type == NodeType.Tok_KeyFunction || tok.Type == NodeType.Tok_KeyInt || tok.Type == NodeType.Tok_KeyInterpret || tok.Type == NodeType.Tok_KeyLong || tok.Type == NodeType.Tok_KeyString || tok.Type == NodeType.Tok_KeyTrue || tok.Type == NodeType.Tok_KeyTuple || tok.Type == NodeType.Tok_KeyVec3 || tok.Type == NodeType.Tok_LongLiteral || tok.Type == NodeType.Tok_LPar || tok.Type == NodeType.Tok_Minus || tok.Type == NodeType.Tok_Name || tok.Type == NodeType.Tok_Plus || tok.Type == NodeType.Tok_Scope || tok.Type == NodeType.Tok_StringLiteral || tok.Type == NodeType.Tok_Tilde
			) {
				nodes.Add( matchAssignmentExpression() );
				// Loop stops at the first non-Comma token. The RPar check that follows then
				// rejects anything left over, such as a stray operator.
				while( peekToken(laOffset).Type == NodeType.Tok_Comma ) {
					// Comma
					tok = fetchToken();
					if( tok.Type != NodeType.Tok_Comma )
						throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected Comma token." );
					nodes.Add(tok);

					nodes.Add( matchAssignmentExpression() );
				}
			}

			// RPar
			tok = fetchToken();
			if( tok.Type != NodeType.Tok_RPar )
				throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected RPar token." );
			nodes.Add(tok);


			// statement_block | weaker_statement
			if( peekToken(laOffset).Type == NodeType.Tok_LBrace )
				nodes.Add( matchStatementBlock() );
			else
				nodes.Add( matchWeakerStatement() );

			// Children stay in source order, and keyword, parentheses, semicolons and commas are
			// kept as tokens alongside the sub-rule nodes.
			return new RuleInstance( NodeType.Rule_ForLoopStatement, nodes.ToArray() );
		}

		/// <summary>
		/// Parses `KeyReturn [expression] ;` into Rule_ReturnStatement. A bare return holds just
		/// the keyword and Semicolon tokens. Otherwise one assignment expression sits between them.
		/// </summary>
		private RuleInstance matchReturnStatement()
		{
			var nodes = new List<Node>();
			Token tok;

			// KeyReturn
			tok = fetchToken();
			if( tok.Type != NodeType.Tok_KeyReturn )
				throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected KeyReturn token." );
			nodes.Add(tok);


			// [ assignment_expression ]
			var
				tmpTok = peekToken(laOffset);
			tok = tmpTok;
			// A value is parsed only when the next token can start an expression. A Semicolon here
			// leaves the return without a value. Any other token falls through to the Semicolon
			// check, which throws.
			if( tmpTok.Type == NodeType.Tok_CharLiteral || tok.Type == NodeType.Tok_DoubleLiteral || tok.Type == NodeType.Tok_DoubleMinus || tok.Type == NodeType.Tok_DoublePlus || tok.Type == NodeType.Tok_Exclamation || tok.Type == NodeType.Tok_FloatLiteral || tok.Type == NodeType.Tok_IntLiteral || tok.Type == NodeType.Tok_KeyChar || tok.Type == NodeType.Tok_KeyDouble || tok.Type == NodeType.Tok_KeyFalse || tok.Type == NodeType.Tok_KeyFloat || tok.Type == NodeType.Tok_KeyFunction || tok.Type == NodeType.Tok_KeyInt || tok.Type == NodeType.Tok_KeyInterpret || tok.Type == NodeType.Tok_KeyLong || tok.Type == NodeType.Tok_KeyString || tok.Type == NodeType.Tok_KeyTrue || tok.Type == NodeType.Tok_KeyTuple || tok.Type == NodeType.Tok_KeyVec3 || tok.Type == NodeType.Tok_LongLiteral || tok.Type == NodeType.Tok_LPar || tok.Type == NodeType.Tok_Minus || tok.Type == NodeType.Tok_Name || tok.Type == NodeType.Tok_Plus || tok.Type == NodeType.Tok_Scope || tok.Type == NodeType.Tok_StringLiteral || tok.Type == NodeType.Tok_Tilde
			) {
				nodes.Add( matchAssignmentExpression() );
			}

			// Semicolon
			tok = fetchToken();
			if( tok.Type != NodeType.Tok_Semicolon )
				throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected Semicolon token." );
			nodes.Add(tok);

			return new RuleInstance( NodeType.Rule_ReturnStatement, nodes.ToArray() );
		}

		/// <summary>
		/// Parses `KeyInterrupt ( [expr {, expr}] ) ;` into Rule_InterruptStatement. An empty
		/// argument list is allowed, giving five tokens: keyword, LPar, RPar, Semicolon, in that
		/// order, with no expression nodes.
		/// </summary>
		private RuleInstance matchInterruptStatement()
		{
			var nodes = new List<Node>();
			Token tok;

			// KeyInterrupt
			tok = fetchToken();
			if( tok.Type != NodeType.Tok_KeyInterrupt )
				throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected KeyInterrupt token." );
			nodes.Add(tok);


			// LPar
			tok = fetchToken();
			if( tok.Type != NodeType.Tok_LPar )
				throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected LPar token." );
			nodes.Add(tok);


			// [ assignment_expression { comma assignment_expression } ]
			var
				tmpTok = peekToken(laOffset);
			tok = tmpTok;
			// The first argument is optional, but after a Comma another expression is always
			// required. A trailing comma such as `(a,)` therefore reaches
			// matchAssignmentExpression with an RPar.
			if( tmpTok.Type == NodeType.Tok_CharLiteral || tok.Type == NodeType.Tok_DoubleLiteral || tok.Type == NodeType.Tok_DoubleMinus || tok.Type == NodeType.Tok_DoublePlus || tok.Type == NodeType.Tok_Exclamation || tok.Type == NodeType.Tok_FloatLiteral || tok.Type == NodeType.Tok_IntLiteral || tok.Type == NodeType.Tok_KeyChar || tok.Type == NodeType.Tok_KeyDouble || tok.Type == NodeType.Tok_KeyFalse || tok.Type == NodeType.Tok_KeyFloat || tok.Type == NodeType.Tok_KeyFunction || tok.Type == NodeType.Tok_KeyInt || tok.Type == NodeType.Tok_KeyInterpret || tok.Type == NodeType.Tok_KeyLong || tok.Type == NodeType.Tok_KeyString || tok.Type == NodeType.Tok_KeyTrue || tok.Type == NodeType.Tok_KeyTuple || tok.Type == NodeType.Tok_KeyVec3 || tok.Type == NodeType.Tok_LongLiteral || tok.Type == NodeType.Tok_LPar || tok.Type == NodeType.Tok_Minus || tok.Type == NodeType.Tok_Name || tok.Type == NodeType.Tok_Plus || tok.Type == NodeType.Tok_Scope || tok.Type == NodeType.Tok_StringLiteral || tok.Type == NodeType.Tok_Tilde
			) {
				nodes.Add( matchAssignmentExpression() );
				while( peekToken(laOffset).Type == NodeType.Tok_Comma ) {
					// Comma
					tok = fetchToken();
					if( tok.Type != NodeType.Tok_Comma )
						throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected Comma token." );
					nodes.Add(tok);

					nodes.Add( matchAssignmentExpression() );
				}
			}

			// RPar
			tok = fetchToken();
			if( tok.Type != NodeType.Tok_RPar )
				throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected RPar token." );
			nodes.Add(tok);


			// Semicolon
			tok = fetchToken();
			if( tok.Type != NodeType.Tok_Semicolon )
				throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected Semicolon token." );
			nodes.Add(tok);

			return new RuleInstance( NodeType.Rule_InterruptStatement, nodes.ToArray() );
		}

		/// <summary>
		/// Parses a conditional expression optionally followed by one assignment operator and a
		/// right-hand side. The right side is parsed by recursion, so operators group to the right.
		/// `a = b += c` becomes Conditional(a), Assign, Assignment(Conditional(b), AssignAdd,
		/// Assignment(Conditional(c))).
		/// </summary>
		private RuleInstance matchAssignmentExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchConditionalExpression() );

			// [ assign | assign_add | assign_at | assign_div | assign_int_and | assign_int_or | assign_int_xor | assign_mod | assign_mul | assign_power | assign_shift_l | assign_shift_r | assign_sub ]
			var
				tmpTok = peekToken(laOffset);
			tok = tmpTok;
			// Only these assignment-operator tokens continue the rule. Without one, the node holds
			// the single conditional expression, so every plain expression is still wrapped in a
			// Rule_AssignmentExpression.
			if( tmpTok.Type == NodeType.Tok_Assign || tok.Type == NodeType.Tok_AssignAdd || tok.Type == NodeType.Tok_AssignAt || tok.Type == NodeType.Tok_AssignDiv || tok.Type == NodeType.Tok_AssignIntAnd || tok.Type == NodeType.Tok_AssignIntOr || tok.Type == NodeType.Tok_AssignIntXOR || tok.Type == NodeType.Tok_AssignMod || tok.Type == NodeType.Tok_AssignMul || tok.Type == NodeType.Tok_AssignPower || tok.Type == NodeType.Tok_AssignShiftL || tok.Type == NodeType.Tok_AssignShiftR || tok.Type == NodeType.Tok_AssignSub
			) {
				if( peekToken(laOffset).Type == NodeType.Tok_Assign )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_AssignPower )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_AssignShiftL )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_AssignShiftR )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_AssignAt )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_AssignAdd )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_AssignDiv )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_AssignIntAnd )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_AssignIntOr )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_AssignIntXOR )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_AssignMod )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_AssignMul )
					nodes.Add( fetchToken() );
				else {
					// AssignSub
					tok = fetchToken();
					// The guard above already ensures the token is one of the listed operators, so
					// this final branch receives AssignSub. It still checks the type on fetch, in
					// the same way as every other required token.
					if( tok.Type != NodeType.Tok_AssignSub )
						throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected AssignSub token." );
					nodes.Add(tok);
				}

				// Recursing here rather than looping is what makes chained assignments nest to the
				// right instead of forming a flat list.
				nodes.Add( matchAssignmentExpression() );
			}

			return new RuleInstance( NodeType.Rule_AssignmentExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Parses `cond ? a : b` on top of a `||`-level expression. Both branches are full
		/// assignment expressions, so `c ? x = 1 : y = 2` is accepted, and a nested `?:` in either
		/// branch is handled by that recursion. A QuestionMark without a later Colon throws.
		/// </summary>
		private RuleInstance matchConditionalExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchBoolOrExpression() );

			// [ QuestionMark assignment_expression Colon assignment_expression ]
			if( peekToken(laOffset).Type == NodeType.Tok_QuestionMark ) {
				// QuestionMark
				nodes.Add( fetchToken() );


				nodes.Add( matchAssignmentExpression() );

				// Colon
				tok = fetchToken();
				if( tok.Type != NodeType.Tok_Colon )
					throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected Colon token." );
				nodes.Add(tok);


				nodes.Add( matchAssignmentExpression() );
			}

			return new RuleInstance( NodeType.Rule_ConditionalExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Handles `||` chains. Like every binary level below it, it loops instead of recursing, so
		/// `a || b || c` yields one flat node: [XOR(a), DoublePipe, XOR(b), DoublePipe, XOR(c)]. No
		/// left or right grouping is encoded at this stage.
		/// </summary>
		private RuleInstance matchBoolOrExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchBoolXORExpression() );
			// Each pass consumes one operator and one operand. An operator with no valid operand
			// after it fails inside the lower-level match.
			while( peekToken(laOffset).Type == NodeType.Tok_DoublePipe ) {
				// DoublePipe
				tok = fetchToken();
				if( tok.Type != NodeType.Tok_DoublePipe )
					throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected DoublePipe token." );
				nodes.Add(tok);

				nodes.Add( matchBoolXORExpression() );
			}

			return new RuleInstance( NodeType.Rule_BoolOrExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Handles `^^` chains between `||` and `&amp;&amp;`, so `a || b ^^ c` puts `b ^^ c` in a
		/// single operand of the `||` node.
		/// </summary>
		private RuleInstance matchBoolXORExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchBoolAndExpression() );
			while( peekToken(laOffset).Type == NodeType.Tok_DoubleCaret ) {
				// DoubleCaret
				tok = fetchToken();
				if( tok.Type != NodeType.Tok_DoubleCaret )
					throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected DoubleCaret token." );
				nodes.Add(tok);

				nodes.Add( matchBoolAndExpression() );
			}

			return new RuleInstance( NodeType.Rule_BoolXORExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Handles `&amp;&amp;` chains, binding tighter than `^^` and looser than the
		/// single-character bitwise operators. `a &amp;&amp; b | c` groups as a &amp;&amp; (b | c).
		/// </summary>
		private RuleInstance matchBoolAndExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchOrExpression() );
			while( peekToken(laOffset).Type == NodeType.Tok_DoubleAnd ) {
				// DoubleAnd
				tok = fetchToken();
				if( tok.Type != NodeType.Tok_DoubleAnd )
					throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected DoubleAnd token." );
				nodes.Add(tok);

				nodes.Add( matchOrExpression() );
			}

			return new RuleInstance( NodeType.Rule_BoolAndExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Handles single `|` chains over `^` operands.
		/// </summary>
		private RuleInstance matchOrExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchXORExpression() );
			while( peekToken(laOffset).Type == NodeType.Tok_Pipe ) {
				// Pipe
				tok = fetchToken();
				if( tok.Type != NodeType.Tok_Pipe )
					throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected Pipe token." );
				nodes.Add(tok);

				nodes.Add( matchXORExpression() );
			}

			return new RuleInstance( NodeType.Rule_OrExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Handles single `^` chains over `&amp;` operands.
		/// </summary>
		private RuleInstance matchXORExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchAndExpression() );
			while( peekToken(laOffset).Type == NodeType.Tok_Caret ) {
				// Caret
				tok = fetchToken();
				if( tok.Type != NodeType.Tok_Caret )
					throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected Caret token." );
				nodes.Add(tok);

				nodes.Add( matchAndExpression() );
			}

			return new RuleInstance( NodeType.Rule_XORExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Handles single `&amp;` chains over equality operands, so `a &amp; b == c` groups as a
		/// &amp; (b == c).
		/// </summary>
		private RuleInstance matchAndExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchEqualityExpression() );
			while( peekToken(laOffset).Type == NodeType.Tok_And ) {
				// And
				tok = fetchToken();
				if( tok.Type != NodeType.Tok_And )
					throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected And token." );
				nodes.Add(tok);

				nodes.Add( matchEqualityExpression() );
			}

			return new RuleInstance( NodeType.Rule_AndExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Handles `==` and `!=` chains over relational operands. `a == b != c` yields the flat
		/// list [Rel(a), Equals, Rel(b), NotEquals, Rel(c)].
		/// </summary>
		private RuleInstance matchEqualityExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchRelationalExpression() );

			// { equals | not_equals }
			var
				tmpTok = peekToken(laOffset);
			tok = tmpTok;
			// tmpTok and tok are refreshed at the end of each pass, so the loop condition always
			// tests the token after the last operand parsed.
			while( tmpTok.Type == NodeType.Tok_Equals || tok.Type == NodeType.Tok_NotEquals
			) {
				if( peekToken(laOffset).Type == NodeType.Tok_Equals )
					nodes.Add( fetchToken() );
				else {
					// NotEquals
					tok = fetchToken();
					if( tok.Type != NodeType.Tok_NotEquals )
						throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected NotEquals token." );
					nodes.Add(tok);
				}

				nodes.Add( matchRelationalExpression() );
				tmpTok = peekToken(laOffset);
				tok = tmpTok;
			}

			return new RuleInstance( NodeType.Rule_EqualityExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Handles `&lt;`, `&gt;`, `&lt;=`, `&gt;=` chains over shift operands. `a &lt; b &lt;&lt;
		/// 1` compares a against the shift expression `b &lt;&lt; 1`.
		/// </summary>
		private RuleInstance matchRelationalExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchShiftExpression() );

			// { greater | greater_or_equal | less | less_or_equal }
			var
				tmpTok = peekToken(laOffset);
			tok = tmpTok;
			// The loop continues while any of the four comparison tokens follows. Each is consumed
			// as written, and the operand after it is another shift expression.
			while( tmpTok.Type == NodeType.Tok_Greater || tok.Type == NodeType.Tok_GreaterOrEqual || tok.Type == NodeType.Tok_Less || tok.Type == NodeType.Tok_LessOrEqual
			) {
				if( peekToken(laOffset).Type == NodeType.Tok_Less )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_Greater )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_LessOrEqual )
					nodes.Add( fetchToken() );
				else {
					// GreaterOrEqual
					tok = fetchToken();
					if( tok.Type != NodeType.Tok_GreaterOrEqual )
						throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected GreaterOrEqual token." );
					nodes.Add(tok);
				}

				nodes.Add( matchShiftExpression() );
				tmpTok = peekToken(laOffset);
				tok = tmpTok;
			}

			return new RuleInstance( NodeType.Rule_RelationalExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Handles ShiftL and ShiftR chains over additive operands, so `a &lt;&lt; b + c` shifts a
		/// by (b + c).
		/// </summary>
		private RuleInstance matchShiftExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchAdditiveExpression() );

			// { shift_l | shift_r }
			var
				tmpTok = peekToken(laOffset);
			tok = tmpTok;
			while( tmpTok.Type == NodeType.Tok_ShiftL || tok.Type == NodeType.Tok_ShiftR
			) {
				if( peekToken(laOffset).Type == NodeType.Tok_ShiftL )
					nodes.Add( fetchToken() );
				else {
					// ShiftR
					tok = fetchToken();
					if( tok.Type != NodeType.Tok_ShiftR )
						throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected ShiftR token." );
					nodes.Add(tok);
				}

				nodes.Add( matchAdditiveExpression() );
				tmpTok = peekToken(laOffset);
				tok = tmpTok;
			}

			return new RuleInstance( NodeType.Rule_ShiftExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Handles `+` and `-` chains over multiplicative operands. Because a Minus here is taken
		/// as binary, `a - 1` yields [Mult(a), Minus, Mult(1)] rather than a unary negation.
		/// </summary>
		private RuleInstance matchAdditiveExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchMultiplicativeExpression() );

			// { minus | plus }
			var
				tmpTok = peekToken(laOffset);
			tok = tmpTok;
			while( tmpTok.Type == NodeType.Tok_Minus || tok.Type == NodeType.Tok_Plus
			) {
				if( peekToken(laOffset).Type == NodeType.Tok_Plus )
					nodes.Add( fetchToken() );
				else {
					// Minus
					tok = fetchToken();
					if( tok.Type != NodeType.Tok_Minus )
						throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected Minus token." );
					nodes.Add(tok);
				}

				nodes.Add( matchMultiplicativeExpression() );
				tmpTok = peekToken(laOffset);
				tok = tmpTok;
			}

			return new RuleInstance( NodeType.Rule_AdditiveExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Handles `*`, `/`, `%` chains over unary operands. `a * -b` parses `-b` as the second
		/// unary operand.
		/// </summary>
		private RuleInstance matchMultiplicativeExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			nodes.Add( matchUnaryExpression() );

			// { asterisk | percent | slash }
			var
				tmpTok = peekToken(laOffset);
			tok = tmpTok;
			while( tmpTok.Type == NodeType.Tok_Asterisk || tok.Type == NodeType.Tok_Percent || tok.Type == NodeType.Tok_Slash
			) {
				if( peekToken(laOffset).Type == NodeType.Tok_Asterisk )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_Slash )
					nodes.Add( fetchToken() );
				else {
					// Percent
					tok = fetchToken();
					if( tok.Type != NodeType.Tok_Percent )
						throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected Percent token." );
					nodes.Add(tok);
				}

				nodes.Add( matchUnaryExpression() );
				tmpTok = peekToken(laOffset);
				tok = tmpTok;
			}

			return new RuleInstance( NodeType.Rule_MultiplicativeExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Parses a prefix `!`, `+`, `~` or `-` by recursing on itself. With no prefix, it falls
		/// through to a power expression, so stacked prefixes like `!~x` nest one level per
		/// operator.
		/// </summary>
		private RuleInstance matchUnaryExpression()
		{
			var nodes = new List<Node>();
			Token tok;

			// [ exclamation | minus | plus | tilde ] unary_expression | [ minus ( int_literal | unary_expression ) ] | power_expression
			var
				tmpTok = peekToken(laOffset);
			tok = tmpTok;
			// The Minus case is kept out of this group because a negative integer literal gets its
			// own shape below.
			if( tmpTok.Type == NodeType.Tok_Exclamation || tok.Type == NodeType.Tok_Plus || tok.Type == NodeType.Tok_Tilde
			) {
				if( peekToken(laOffset).Type == NodeType.Tok_Exclamation )
					nodes.Add( fetchToken() );
				else if( peekToken(laOffset).Type == NodeType.Tok_Tilde )
					nodes.Add( fetchToken() );
				else {
					// Plus
					tok = fetchToken();
					if( tok.Type != NodeType.Tok_Plus )
						throw new ParserException( "Line " + tok.Line + ", char " + tok.CharInLine + ": " + "Expected Plus token." );
					nodes.Add(tok);
				}

				nodes.Add( matchUnaryExpression() );
			}
			else if( peekToken(laOffset).Type == NodeType.Tok_Minus ) {
				// Minus
				nodes.Add( fetchToken() );

				// A Minus directly before an IntLiteral stores both as plain tokens, so `-5`
				// becomes [Minus, IntLiteral]. `-x` becomes [Minus, Unary(...)] instead.
				if( peekToken(laOffset).Type == NodeType.Tok_IntLiteral ) {
					// IntLiteral
					nodes.Add( fetchToken() );
				}
				else {
					nodes.Add( matchUnaryExpression() );
				}
			}
			else {
				// No prefix operator found, so the operand is a power expression. A prefix
				// therefore applies to the whole power: `-x ** 2` becomes [Minus, Unary(Power(x **
				// 2))].
				nodes.Add( matchPowerExpression() );
			}

			return new RuleInstance( NodeType.Rule_UnaryExpression, nodes.ToArray() );
		}

		/// <summary>
		/// Parses an inc/dec expression optionally followed by a Power operator and another power
		/// expression, binding tighter than every prefix operator.
		/// </summary>
		private RuleInstance matchPowerExpression()
		{
			var nodes = new List<Node>();

			nodes.Add( matchIncDecExpression() );
			if( peekToken(laOffset).Type == NodeType.Tok_Power ) {
				// Power
				nodes.Add( fetchToken() );

				// Recursing on the right makes power group to the right. `2 ** 3 ** 2` becomes
				// [IncDec(2), Power, Power([IncDec(3), Power, Power([IncDec(2)])])].
				nodes.Add( matchPowerExpression() );
			}

			return new RuleInstance( NodeType.Rule_PowerExpression, nodes.ToArray() );
		}
	}
}
