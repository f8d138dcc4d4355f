/*
 * Parses a token stream's top-level declarations into a tree of RuleInstance nodes, each holding
 * its tokens and sub-rules in source order. matchStart loops over global statements until it
 * reaches a token that cannot begin one, and then it requires EOF. matchGlobalStatement picks an
 * alternative by speculative lookahead: it saves laOffset on laOffsets, pushes a flag on laSuccess
 * and walks ahead with peekToken without consuming. It then restores the offset, pops the flag and
 * lets the chosen match method consume with fetchToken. Type parsing, with tuple, function and
 * qualified-name types and array suffixes, is shared by type, variable and parameter rules, and a
 * token mismatch on a committed path throws ParserException with line and character.
 */
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling.Parser
{
	public partial class Parser
	{
		/// <summary>
		/// Root rule: includes and global statements in any order, then EOF, which is kept as the
		/// last child. The loop stops at the first token outside the start set, so a stray token
		/// there is reported as "Expected EOF token" rather than by a deeper rule.
		/// </summary>
		private RuleInstance matchStart()
		{
			var children = new List<Node>();
			Token temp;
			while (true)
			{
				Token pt;
				// This set lists every token that can begin a global statement alternative:
				// namespace, using, static and type keywords, a semicolon, void, the type
				// keywords, LPar for bare tuples, and Name or Scope for qualified names. A new
				// kind of top-level statement needs its first token added here, or the loop stops
				// before it and the EOF check fails.
				if ((pt = peekToken(laOffset)).Type != NodeType.Tok_Include && pt.Type != NodeType.Tok_KeyChar && pt.Type != NodeType.Tok_KeyDouble && pt.Type != NodeType.Tok_KeyFloat && pt.Type != NodeType.Tok_KeyFunction && pt.Type != NodeType.Tok_KeyInt && pt.Type != NodeType.Tok_KeyLong && pt.Type != NodeType.Tok_KeyNamespace && pt.Type != NodeType.Tok_KeyStatic && pt.Type != NodeType.Tok_KeyString && pt.Type != NodeType.Tok_KeyTuple && pt.Type != NodeType.Tok_KeyType && pt.Type != NodeType.Tok_KeyUsing && pt.Type != NodeType.Tok_KeyVec3 && pt.Type != NodeType.Tok_KeyVoid && pt.Type != NodeType.Tok_LPar && pt.Type != NodeType.Tok_Name && pt.Type != NodeType.Tok_Scope && pt.Type != NodeType.Tok_Semicolon)
					break;
				if (peekToken(laOffset).Type == NodeType.Tok_Include)
				{
					children.Add(matchIncludeStatement());
					continue;
				}
				else
				{
					children.Add(matchGlobalStatement());
					continue;
				}
			}
			if ((temp = fetchToken()).Type != NodeType.Tok_EOF)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected EOF token.");
			children.Add(temp);
			return new RuleInstance(NodeType.Rule_Start, children.ToArray());
		}

		/// <summary>
		/// An include statement is exactly one Include token.
		/// </summary>
		private RuleInstance matchIncludeStatement()
		{
			var children = new List<Node>();
			Token temp;
			if ((temp = fetchToken()).Type != NodeType.Tok_Include)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Include token.");
			children.Add(temp);
			return new RuleInstance(NodeType.Rule_IncludeStatement, children.ToArray());
		}

		/// <summary>
		/// Alternatives are tried in a fixed order: namespace definition, namespace name change,
		/// namespace alias, using, function declaration, function definition, static block, type
		/// definition, empty statement, and finally variable definition. Both speculative namespace
		/// forms must run before the one-token test that sends any other statement starting with
		/// namespace to the alias rule. The function declaration test runs before the shorter
		/// function definition prefix test.
		/// </summary>
		private RuleInstance matchGlobalStatement()
		{
			var children = new List<Node>();
			// Speculation protocol: save the current offset and assume success. Each check either
			// steps laOffset past a matching token or replaces the top flag with false, and later
			// checks are skipped once the flag is false.
			laOffsets.Push(laOffset);
			laSuccess.Push(true);
			if (peekToken(laOffset).Type == NodeType.Tok_KeyNamespace)
				laOffset++;
			else
			{
				// Stack has no set-top operation, so the flag is overwritten by popping and
				// pushing false.
				laSuccess.Pop();
				laSuccess.Push(false);
			}
			if (laSuccess.Peek())
				lookaheadQNameDef();
			if (laSuccess.Peek())
			{
				if (peekToken(laOffset).Type == NodeType.Tok_LBrace)
					laOffset++;
				else
				{
					laSuccess.Pop();
					laSuccess.Push(false);
				}
			}
			// Restoring the offset before committing makes the chosen match method start at the
			// statement's first token. Popping both stacks here keeps them balanced for lookaheads
			// nested inside the matched rules.
			laOffset = laOffsets.Pop();
			// For example, "namespace a::b {" passes the keyword, the qualified name and the
			// LBrace checks and is parsed as a namespace definition. "namespace a = b void" fails
			// at the LBrace check, because it sees Assign, and falls to the next test.
			if (laSuccess.Pop())
				children.Add(matchNamespaceDefinition());
			else
			{
				// Second speculation: namespace, qualified name, Assign, qualified name and void
				// must all match for a namespace name change.
				laOffsets.Push(laOffset);
				laSuccess.Push(true);
				if (peekToken(laOffset).Type == NodeType.Tok_KeyNamespace)
					laOffset++;
				else
				{
					laSuccess.Pop();
					laSuccess.Push(false);
				}
				if (laSuccess.Peek())
					lookaheadQNameDef();
				if (laSuccess.Peek())
				{
					if (peekToken(laOffset).Type == NodeType.Tok_Assign)
						laOffset++;
					else
					{
						laSuccess.Pop();
						laSuccess.Push(false);
					}
				}
				if (laSuccess.Peek())
					lookaheadQName();
				if (laSuccess.Peek())
				{
					if (peekToken(laOffset).Type == NodeType.Tok_KeyVoid)
						laOffset++;
					else
					{
						laSuccess.Pop();
						laSuccess.Push(false);
					}
				}
				laOffset = laOffsets.Pop();
				// When the name-change test fails, any other statement starting with namespace
				// becomes an alias and one starting with using becomes a usage.
				if (laSuccess.Pop())
					children.Add(matchNamespaceNameChange());
				else if (peekToken(laOffset).Type == NodeType.Tok_KeyNamespace)
					children.Add(matchNamespaceAlias());
				else if (peekToken(laOffset).Type == NodeType.Tok_KeyUsing)
					children.Add(matchNamespaceUsage());
				else
				{
					// Function declarations are recognised only if lookaheadFunctionDeclaration
					// leaves the flag true.
					laOffsets.Push(laOffset);
					laSuccess.Push(true);
					lookaheadFunctionDeclaration();
					laOffset = laOffsets.Pop();
					if (laSuccess.Pop())
						children.Add(matchFunctionDeclaration());
					else
					{
						// A return type followed by Name and LPar marks a function definition. For
						// example, "int f(" passes, while "int f = 1" fails at the LPar check and
						// falls through to the later branches.
						laOffsets.Push(laOffset);
						laSuccess.Push(true);
						lookaheadFunctionReturnType();
						if (laSuccess.Peek())
						{
							if (peekToken(laOffset).Type == NodeType.Tok_Name)
								laOffset++;
							else
							{
								laSuccess.Pop();
								laSuccess.Push(false);
							}
						}
						if (laSuccess.Peek())
						{
							if (peekToken(laOffset).Type == NodeType.Tok_LPar)
								laOffset++;
							else
							{
								laSuccess.Pop();
								laSuccess.Push(false);
							}
						}
						laOffset = laOffsets.Pop();
						if (laSuccess.Pop())
							children.Add(matchFunctionDefinition());
						else if (peekToken(laOffset).Type == NodeType.Tok_KeyStatic)
							children.Add(matchStaticBlock());
						else if (peekToken(laOffset).Type == NodeType.Tok_KeyType)
							children.Add(matchTypeDefinition());
						else if (peekToken(laOffset).Type == NodeType.Tok_Semicolon)
							children.Add(fetchToken());
						else
						{
							// Every remaining start token is treated as a variable definition,
							// which must be followed by a Semicolon. That Semicolon is added as a
							// sibling of the definition, not inside it.
							children.Add(matchVariableDefinition());
							Token temp;
							if ((temp = fetchToken()).Type != NodeType.Tok_Semicolon)
								throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Semicolon token.");
							children.Add(temp);
						}
					}
				}
			}
			return new RuleInstance(NodeType.Rule_GlobalStatement, children.ToArray());
		}

		/// <summary>
		/// Grammar: type Name = Type, then any number of ", Name = Type" pairs. For example, "type
		/// a = int, b = float" yields KeyType, a, Assign, Type, Comma, b, Assign, Type. No
		/// semicolon is consumed here, so a following semicolon is parsed by matchStart as a
		/// separate empty global statement.
		/// </summary>
		private RuleInstance matchTypeDefinition()
		{
			var children = new List<Node>();
			Token temp;
			if ((temp = fetchToken()).Type != NodeType.Tok_KeyType)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected KeyType token.");
			children.Add(temp);
			if ((temp = fetchToken()).Type != NodeType.Tok_Name)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Name token.");
			children.Add(temp);
			if ((temp = fetchToken()).Type != NodeType.Tok_Assign)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Assign token.");
			children.Add(temp);
			children.Add(matchType());
			while (true)
			{
				if (peekToken(laOffset).Type != NodeType.Tok_Comma)
					break;
				if ((temp = fetchToken()).Type != NodeType.Tok_Comma)
					throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Comma token.");
				children.Add(temp);
				if ((temp = fetchToken()).Type != NodeType.Tok_Name)
					throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Name token.");
				children.Add(temp);
				if ((temp = fetchToken()).Type != NodeType.Tok_Assign)
					throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Assign token.");
				children.Add(temp);
				children.Add(matchType());
				continue;
			}
			return new RuleInstance(NodeType.Rule_TypeDefinition, children.ToArray());
		}

		/// <summary>
		/// The first token selects the form: a base type keyword, string, tuple (the keyword or a
		/// bare LPar), function, and otherwise a qualified name, which throws unless the token is
		/// Scope or Name.
		/// </summary>
		private RuleInstance matchType()
		{
			var children = new List<Node>();
			Token pt;
			if ((pt = peekToken(laOffset)).Type == NodeType.Tok_KeyChar || pt.Type == NodeType.Tok_KeyDouble || pt.Type == NodeType.Tok_KeyFloat || pt.Type == NodeType.Tok_KeyInt || pt.Type == NodeType.Tok_KeyLong || pt.Type == NodeType.Tok_KeyVec3)
				children.Add(matchBaseType());
			else if (peekToken(laOffset).Type == NodeType.Tok_KeyString)
				children.Add(fetchToken());
			else if ((pt = peekToken(laOffset)).Type == NodeType.Tok_KeyTuple || pt.Type == NodeType.Tok_LPar)
				children.Add(matchTupleType());
			else if (peekToken(laOffset).Type == NodeType.Tok_KeyFunction)
				children.Add(matchFunctionType());
			else
				children.Add(matchQName());
			// Array suffixes are found speculatively because an And token after a type can begin a
			// modifier or be the optional And that callers accept after the type. The loop
			// consumes a modifier only when the lookahead accepts it.
			while (true)
			{
				laOffsets.Push(laOffset);
				laSuccess.Push(true);
				lookaheadTypeArrayModifier();
				laOffset = laOffsets.Pop();
				if (!laSuccess.Pop())
					break;
				children.Add(matchTypeArrayModifier());
				continue;
			}
			return new RuleInstance(NodeType.Rule_Type, children.ToArray());
		}

		/// <summary>
		/// A modifier is an optional And followed by LBracket and RBracket. For example, "int[][]"
		/// gives a Type with a BaseType and two TypeArrayModifier children.
		/// </summary>
		private RuleInstance matchTypeArrayModifier()
		{
			var children = new List<Node>();
			if (peekToken(laOffset).Type == NodeType.Tok_And)
				children.Add(fetchToken());
			Token temp;
			if ((temp = fetchToken()).Type != NodeType.Tok_LBracket)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected LBracket token.");
			children.Add(temp);
			if ((temp = fetchToken()).Type != NodeType.Tok_RBracket)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected RBracket token.");
			children.Add(temp);
			return new RuleInstance(NodeType.Rule_TypeArrayModifier, children.ToArray());
		}

		/// <summary>
		/// Callers reach this only after matchType has checked for these keywords, so the final
		/// branch normally sees KeyVec3. Any other token throws "Expected KeyVec3 token".
		/// </summary>
		private RuleInstance matchBaseType()
		{
			var children = new List<Node>();
			if (peekToken(laOffset).Type == NodeType.Tok_KeyChar)
				children.Add(fetchToken());
			else if (peekToken(laOffset).Type == NodeType.Tok_KeyInt)
				children.Add(fetchToken());
			else if (peekToken(laOffset).Type == NodeType.Tok_KeyLong)
				children.Add(fetchToken());
			else if (peekToken(laOffset).Type == NodeType.Tok_KeyFloat)
				children.Add(fetchToken());
			else if (peekToken(laOffset).Type == NodeType.Tok_KeyDouble)
				children.Add(fetchToken());
			else
			{
				Token temp;
				if ((temp = fetchToken()).Type != NodeType.Tok_KeyVec3)
					throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected KeyVec3 token.");
				children.Add(temp);
			}
			return new RuleInstance(NodeType.Rule_BaseType, children.ToArray());
		}

		/// <summary>
		/// Two forms: "tuple(...)" allows a single element, while a bare "(...)" needs at least
		/// two. Each element is a Type, an optional And and an optional Name, with elements
		/// separated by commas.
		/// </summary>
		private RuleInstance matchTupleType()
		{
			var children = new List<Node>();
			Token temp;
			if (peekToken(laOffset).Type == NodeType.Tok_KeyTuple)
			{
				children.Add(fetchToken());
				if ((temp = fetchToken()).Type != NodeType.Tok_LPar)
					throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected LPar token.");
				children.Add(temp);
				children.Add(matchType());
				if (peekToken(laOffset).Type == NodeType.Tok_And)
					children.Add(fetchToken());
				if (peekToken(laOffset).Type == NodeType.Tok_Name)
					children.Add(fetchToken());
				while (true)
				{
					if (peekToken(laOffset).Type != NodeType.Tok_Comma)
						break;
					if ((temp = fetchToken()).Type != NodeType.Tok_Comma)
						throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Comma token.");
					children.Add(temp);
					children.Add(matchType());
					if (peekToken(laOffset).Type == NodeType.Tok_And)
						children.Add(fetchToken());
					if (peekToken(laOffset).Type == NodeType.Tok_Name)
						children.Add(fetchToken());
					continue;
				}
				if ((temp = fetchToken()).Type != NodeType.Tok_RPar)
					throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected RPar token.");
				children.Add(temp);
			}
			else
			{
				if ((temp = fetchToken()).Type != NodeType.Tok_LPar)
					throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected LPar token.");
				children.Add(temp);
				children.Add(matchType());
				if (peekToken(laOffset).Type == NodeType.Tok_And)
					children.Add(fetchToken());
				if (peekToken(laOffset).Type == NodeType.Tok_Name)
					children.Add(fetchToken());
				// The flag is false on the first pass, so the comma is mandatory once. "(int)"
				// throws "Expected Comma token", while "(int, float)" is accepted. A stack is used
				// so that tuple types nested through matchType each keep their own flag.
				onceOrMoreB.Push(false);
				while (true)
				{
					if (onceOrMoreB.Peek() && peekToken(laOffset).Type != NodeType.Tok_Comma)
						break;
					if ((temp = fetchToken()).Type != NodeType.Tok_Comma)
						throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Comma token.");
					children.Add(temp);
					children.Add(matchType());
					if (peekToken(laOffset).Type == NodeType.Tok_And)
						children.Add(fetchToken());
					if (peekToken(laOffset).Type == NodeType.Tok_Name)
						children.Add(fetchToken());
					onceOrMoreB.Pop();
					onceOrMoreB.Push(true);
					continue;
				}
				// Popping the flag here keeps the stack balanced for the enclosing tuple, if there
				// is one.
				onceOrMoreB.Pop();
				if ((temp = fetchToken()).Type != NodeType.Tok_RPar)
					throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected RPar token.");
				children.Add(temp);
			}
			return new RuleInstance(NodeType.Rule_TupleType, children.ToArray());
		}

		/// <summary>
		/// Grammar: function &lt; return type parameter list &gt;. For example,
		/// "function&lt;int(float, char)&gt;" has the children KeyFunction, Less,
		/// FullFunctionTypeSignature and Greater.
		/// </summary>
		private RuleInstance matchFunctionType()
		{
			var children = new List<Node>();
			Token temp;
			if ((temp = fetchToken()).Type != NodeType.Tok_KeyFunction)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected KeyFunction token.");
			children.Add(temp);
			if ((temp = fetchToken()).Type != NodeType.Tok_Less)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Less token.");
			children.Add(temp);
			children.Add(matchFullFunctionTypeSignature());
			if ((temp = fetchToken()).Type != NodeType.Tok_Greater)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Greater token.");
			children.Add(temp);
			return new RuleInstance(NodeType.Rule_FunctionType, children.ToArray());
		}

		/// <summary>
		/// A signature is a return type followed by a parenthesized parameter list with no function
		/// name. The parameter names are optional because it uses the declaration parameter rule.
		/// </summary>
		private RuleInstance matchFullFunctionTypeSignature()
		{
			var children = new List<Node>();
			children.Add(matchFunctionReturnType());
			children.Add(matchFunctionDeclarationParameters());
			return new RuleInstance(NodeType.Rule_FullFunctionTypeSignature, children.ToArray());
		}

		/// <summary>
		/// void stands alone, while any other return type is a Type that may be followed by an And.
		/// </summary>
		private RuleInstance matchFunctionReturnType()
		{
			var children = new List<Node>();
			if (peekToken(laOffset).Type == NodeType.Tok_KeyVoid)
				children.Add(fetchToken());
			else
			{
				children.Add(matchType());
				if (peekToken(laOffset).Type == NodeType.Tok_And)
					children.Add(fetchToken());
			}
			return new RuleInstance(NodeType.Rule_FunctionReturnType, children.ToArray());
		}

		/// <summary>
		/// The static keyword followed by a statement block.
		/// </summary>
		private RuleInstance matchStaticBlock()
		{
			var children = new List<Node>();
			Token temp;
			if ((temp = fetchToken()).Type != NodeType.Tok_KeyStatic)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected KeyStatic token.");
			children.Add(temp);
			children.Add(matchStatementBlock());
			return new RuleInstance(NodeType.Rule_StaticBlock, children.ToArray());
		}

		/// <summary>
		/// Grammar: Type, optional And, Name and an optional "= expression", then any number of ",
		/// [And] Name [= expression]". The type is written once and shared by all names, so "int a
		/// = 1, b" yields Type, a, Assign, expression, Comma, b. The terminating Semicolon is left
		/// for the caller.
		/// </summary>
		private RuleInstance matchVariableDefinition()
		{
			var children = new List<Node>();
			children.Add(matchType());
			if (peekToken(laOffset).Type == NodeType.Tok_And)
				children.Add(fetchToken());
			Token temp;
			if ((temp = fetchToken()).Type != NodeType.Tok_Name)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Name token.");
			children.Add(temp);
			if (peekToken(laOffset).Type == NodeType.Tok_Assign)
			{
				children.Add(fetchToken());
				children.Add(matchAssignmentExpression());
			}
			while (true)
			{
				if (peekToken(laOffset).Type != NodeType.Tok_Comma)
					break;
				if ((temp = fetchToken()).Type != NodeType.Tok_Comma)
					throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Comma token.");
				children.Add(temp);
				if (peekToken(laOffset).Type == NodeType.Tok_And)
					children.Add(fetchToken());
				if ((temp = fetchToken()).Type != NodeType.Tok_Name)
					throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Name token.");
				children.Add(temp);
				if (peekToken(laOffset).Type == NodeType.Tok_Assign)
				{
					children.Add(fetchToken());
					children.Add(matchAssignmentExpression());
				}
				continue;
			}
			return new RuleInstance(NodeType.Rule_VariableDefinition, children.ToArray());
		}

		/// <summary>
		/// Grammar: return type, Name, parameter list and a terminating Semicolon. There is no
		/// body.
		/// </summary>
		private RuleInstance matchFunctionDeclaration()
		{
			var children = new List<Node>();
			children.Add(matchFunctionReturnType());
			Token temp;
			if ((temp = fetchToken()).Type != NodeType.Tok_Name)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Name token.");
			children.Add(temp);
			children.Add(matchFunctionDeclarationParameters());
			if ((temp = fetchToken()).Type != NodeType.Tok_Semicolon)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Semicolon token.");
			children.Add(temp);
			return new RuleInstance(NodeType.Rule_FunctionDeclaration, children.ToArray());
		}

		/// <summary>
		/// The peek set lists the tokens that can begin a Type. "()" skips straight to the RPar
		/// check, and any other token there throws "Expected RPar token".
		/// </summary>
		private RuleInstance matchFunctionDeclarationParameters()
		{
			var children = new List<Node>();
			Token temp;
			if ((temp = fetchToken()).Type != NodeType.Tok_LPar)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected LPar token.");
			children.Add(temp);
			Token pt;
			if ((pt = peekToken(laOffset)).Type == NodeType.Tok_KeyChar || pt.Type == NodeType.Tok_KeyDouble || pt.Type == NodeType.Tok_KeyFloat || pt.Type == NodeType.Tok_KeyFunction || pt.Type == NodeType.Tok_KeyInt || pt.Type == NodeType.Tok_KeyLong || pt.Type == NodeType.Tok_KeyString || pt.Type == NodeType.Tok_KeyTuple || pt.Type == NodeType.Tok_KeyVec3 || pt.Type == NodeType.Tok_LPar || pt.Type == NodeType.Tok_Name || pt.Type == NodeType.Tok_Scope)
			{
				children.Add(matchFunctionDeclarationParameter());
				while (true)
				{
					if (peekToken(laOffset).Type != NodeType.Tok_Comma)
						break;
					if ((temp = fetchToken()).Type != NodeType.Tok_Comma)
						throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Comma token.");
					children.Add(temp);
					children.Add(matchFunctionDeclarationParameter());
					continue;
				}
			}
			if ((temp = fetchToken()).Type != NodeType.Tok_RPar)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected RPar token.");
			children.Add(temp);
			return new RuleInstance(NodeType.Rule_FunctionDeclarationParameters, children.ToArray());
		}

		/// <summary>
		/// In declarations and function types the parameter name is optional, so "(int,
		/// float&amp;)" is accepted. Definition parameters in matchFunctionDefinitionParameter must
		/// have a name.
		/// </summary>
		private RuleInstance matchFunctionDeclarationParameter()
		{
			var children = new List<Node>();
			children.Add(matchType());
			if (peekToken(laOffset).Type == NodeType.Tok_And)
				children.Add(fetchToken());
			if (peekToken(laOffset).Type == NodeType.Tok_Name)
				children.Add(fetchToken());
			return new RuleInstance(NodeType.Rule_FunctionDeclarationParameter, children.ToArray());
		}

		/// <summary>
		/// The parameters are parsed inline rather than through matchFunctionDeclarationParameters.
		/// As a result, the LPar, each FunctionDefinitionParameter, the commas and the RPar become
		/// direct children of this rule instead of being wrapped in a parameters node.
		/// </summary>
		private RuleInstance matchFunctionDefinition()
		{
			var children = new List<Node>();
			children.Add(matchFunctionReturnType());
			Token temp;
			if ((temp = fetchToken()).Type != NodeType.Tok_Name)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Name token.");
			children.Add(temp);
			if ((temp = fetchToken()).Type != NodeType.Tok_LPar)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected LPar token.");
			children.Add(temp);
			Token pt;
			if ((pt = peekToken(laOffset)).Type == NodeType.Tok_KeyChar || pt.Type == NodeType.Tok_KeyDouble || pt.Type == NodeType.Tok_KeyFloat || pt.Type == NodeType.Tok_KeyFunction || pt.Type == NodeType.Tok_KeyInt || pt.Type == NodeType.Tok_KeyLong || pt.Type == NodeType.Tok_KeyString || pt.Type == NodeType.Tok_KeyTuple || pt.Type == NodeType.Tok_KeyVec3 || pt.Type == NodeType.Tok_LPar || pt.Type == NodeType.Tok_Name || pt.Type == NodeType.Tok_Scope)
			{
				children.Add(matchFunctionDefinitionParameter());
				while (true)
				{
					if (peekToken(laOffset).Type != NodeType.Tok_Comma)
						break;
					if ((temp = fetchToken()).Type != NodeType.Tok_Comma)
						throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Comma token.");
					children.Add(temp);
					children.Add(matchFunctionDefinitionParameter());
					continue;
				}
			}
			if ((temp = fetchToken()).Type != NodeType.Tok_RPar)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected RPar token.");
			children.Add(temp);
			// An LBrace selects a statement block body. Otherwise the body is a single statement
			// parsed by matchWeakerStatement.
			if (peekToken(laOffset).Type == NodeType.Tok_LBrace)
				children.Add(matchStatementBlock());
			else
				children.Add(matchWeakerStatement());
			return new RuleInstance(NodeType.Rule_FunctionDefinition, children.ToArray());
		}

		/// <summary>
		/// Type, optional And, then a mandatory Name.
		/// </summary>
		private RuleInstance matchFunctionDefinitionParameter()
		{
			var children = new List<Node>();
			children.Add(matchType());
			if (peekToken(laOffset).Type == NodeType.Tok_And)
				children.Add(fetchToken());
			Token temp;
			if ((temp = fetchToken()).Type != NodeType.Tok_Name)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Name token.");
			children.Add(temp);
			return new RuleInstance(NodeType.Rule_FunctionDefinitionParameter, children.ToArray());
		}

		/// <summary>
		/// Grammar: an optional leading Scope, then Name, then any number of "Scope Name" pairs.
		/// For example, "::a::b" yields Scope, a, Scope, b, while a trailing "a::" throws "Expected
		/// Name token".
		/// </summary>
		private RuleInstance matchQName()
		{
			var children = new List<Node>();
			if (peekToken(laOffset).Type == NodeType.Tok_Scope)
				children.Add(fetchToken());
			Token temp;
			if ((temp = fetchToken()).Type != NodeType.Tok_Name)
				throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Name token.");
			children.Add(temp);
			while (true)
			{
				if (peekToken(laOffset).Type != NodeType.Tok_Scope)
					break;
				if ((temp = fetchToken()).Type != NodeType.Tok_Scope)
					throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Scope token.");
				children.Add(temp);
				if ((temp = fetchToken()).Type != NodeType.Tok_Name)
					throw new ParserException("Line " + temp.Line + ", char " + temp.CharInLine + ": Expected Name token.");
				children.Add(temp);
				continue;
			}
			return new RuleInstance(NodeType.Rule_QName, children.ToArray());
		}
	}
}
