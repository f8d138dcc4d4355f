/*
 * Builds the statement-level nodes of a recursive-descent parser: namespace definitions, aliases,
 * renames and usages, statement blocks, and the statements inside them. Each match method takes
 * tokens in grammar order and throws a ParserException that gives the line and character of the
 * first token that does not fit. It wraps what it took in a RuleInstance tagged with its rule's
 * NodeType. Most choices look at one token through peekToken(laOffset). Where one token is not
 * enough, matchNamespaceUsage and matchStatement first push laOffset and a success flag onto the
 * laOffsets and laSuccess stacks. They then scan ahead with the lookahead methods, restore
 * laOffset, and only then commit to a rule.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling.Parser {
    public partial class Parser {
        #region Rule Matching Functions
        /// <summary>
        /// Parses a possibly scoped name such as a::b::c into the flat token sequence Name, Scope,
        /// Name, Scope, Name, with no nested rule nodes.
        /// </summary>
        private RuleInstance matchQNameDef() {
            List<Node> __list = new List<Node>();
            Token __token;
            if ((__token = fetchToken()).Type != NodeType.Tok_Name)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Name token.");
            __list.Add(__token);
            // A scope token is only taken when it is the next token, so a lone name like "a"
            // yields a single-token rule and the loop never runs.
            while (peekToken(laOffset).Type == NodeType.Tok_Scope) {
                if ((__token = fetchToken()).Type != NodeType.Tok_Scope)
                    throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Scope token.");
                __list.Add(__token);
                if ((__token = fetchToken()).Type != NodeType.Tok_Name)
                    throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Name token.");
                __list.Add(__token);
            }
            return new RuleInstance(NodeType.Rule_QNameDef, __list.ToArray());
        }

        /// <summary>
        /// Parses "namespace QName { ... }" and keeps the braces and every global statement as
        /// children, in source order.
        /// </summary>
        private RuleInstance matchNamespaceDefinition() {
            List<Node> __list = new List<Node>();
            Token __token;
            if ((__token = fetchToken()).Type != NodeType.Tok_KeyNamespace)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected KeyNamespace token.");
            __list.Add(__token);
            __list.Add(matchQNameDef());
            if ((__token = fetchToken()).Type != NodeType.Tok_LBrace)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected LBrace token.");
            __list.Add(__token);
            // These token types are the ones accepted as the start of a global statement. Any
            // other token ends the body, and that token must then be the closing brace or the
            // exception below is thrown.
            while ((__token = peekToken(laOffset)).Type == NodeType.Tok_KeyChar || __token.Type == NodeType.Tok_KeyDouble || __token.Type == NodeType.Tok_KeyFloat || __token.Type == NodeType.Tok_KeyFunction || __token.Type == NodeType.Tok_KeyInt || __token.Type == NodeType.Tok_KeyLong || __token.Type == NodeType.Tok_KeyNamespace || __token.Type == NodeType.Tok_KeyStatic || __token.Type == NodeType.Tok_KeyString || __token.Type == NodeType.Tok_KeyTuple || __token.Type == NodeType.Tok_KeyType || __token.Type == NodeType.Tok_KeyUsing || __token.Type == NodeType.Tok_KeyVec3 || __token.Type == NodeType.Tok_KeyVoid || __token.Type == NodeType.Tok_LPar || __token.Type == NodeType.Tok_Name || __token.Type == NodeType.Tok_Scope || __token.Type == NodeType.Tok_Semicolon)
                __list.Add(matchGlobalStatement());
            if ((__token = fetchToken()).Type != NodeType.Tok_RBrace)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected RBrace token.");
            __list.Add(__token);
            return new RuleInstance(NodeType.Rule_NamespaceDefinition, __list.ToArray());
        }

        /// <summary>
        /// Parses "namespace a = b;". It shares its first three elements with
        /// matchNamespaceNameChange, so whatever calls these two must tell them apart before
        /// calling.
        /// </summary>
        private RuleInstance matchNamespaceAlias() {
            List<Node> __list = new List<Node>();
            Token __token;
            if ((__token = fetchToken()).Type != NodeType.Tok_KeyNamespace)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected KeyNamespace token.");
            __list.Add(__token);
            __list.Add(matchQNameDef());
            if ((__token = fetchToken()).Type != NodeType.Tok_Assign)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Assign token.");
            __list.Add(__token);
            // The right side is parsed with matchQName, while the name being defined uses
            // matchQNameDef, so the two sides may accept different forms.
            __list.Add(matchQName());
            if ((__token = fetchToken()).Type != NodeType.Tok_Semicolon)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Semicolon token.");
            __list.Add(__token);
            return new RuleInstance(NodeType.Rule_NamespaceAlias, __list.ToArray());
        }

        /// <summary>
        /// Parses "namespace a = b void;". This is the alias form with a KeyVoid token required
        /// between the target name and the semicolon.
        /// </summary>
        private RuleInstance matchNamespaceNameChange() {
            List<Node> __list = new List<Node>();
            Token __token;
            if ((__token = fetchToken()).Type != NodeType.Tok_KeyNamespace)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected KeyNamespace token.");
            __list.Add(__token);
            __list.Add(matchQNameDef());
            if ((__token = fetchToken()).Type != NodeType.Tok_Assign)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Assign token.");
            __list.Add(__token);
            __list.Add(matchQName());
            if ((__token = fetchToken()).Type != NodeType.Tok_KeyVoid)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected KeyVoid token.");
            __list.Add(__token);
            if ((__token = fetchToken()).Type != NodeType.Tok_Semicolon)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Semicolon token.");
            __list.Add(__token);
            return new RuleInstance(NodeType.Rule_NamespaceNameChange, __list.ToArray());
        }

        /// <summary>
        /// Parses a using statement in one of three forms, chosen here: "using namespace X;",
        /// "using Name&lt;...&gt;;" parsed as a function object, or a plain "using Name;". In every
        /// form the closing semicolon is taken at the end.
        /// </summary>
        private RuleInstance matchNamespaceUsage() {
            List<Node> __list = new List<Node>();
            Token __token;
            if ((__token = fetchToken()).Type != NodeType.Tok_KeyUsing)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected KeyUsing token.");
            __list.Add(__token);
            // With KeyNamespace next, the keyword token is added directly and no lookahead is
            // needed.
            if (peekToken(laOffset).Type == NodeType.Tok_KeyNamespace) {
                __list.Add(fetchToken());
                __list.Add(matchQName());
            } else {
                // The current offset and an optimistic success flag are saved before scanning
                // ahead. Every check below tests laSuccess.Peek() first, so one failed element
                // makes the rest of the scan do nothing.
                laOffsets.Push(laOffset);
                laSuccess.Push(true);
                #region Rule Sequence: QName, '<'
                #region Nonterminal Element: QName
                // Scans a qualified name ahead of the current position without building nodes,
                // leaving laOffset just past it if it matched.
                lookaheadQName();
                #endregion Nonterminal Element: QName
                #region Terminal Element: '<'
                // A '<' right after the name is what separates the function-object form from a
                // plain name. For "using f<int>;" the scan reaches '<' and succeeds, while for
                // "using f;" it finds ';' and fails.
                if (laSuccess.Peek() && peekToken(laOffset).Type == NodeType.Tok_Less)
                    laOffset++;
                else {
                    // The flag is replaced, not just pushed, so the stack depth stays the same and
                    // the Pop below still removes exactly this rule's entry.
                    laSuccess.Pop();
                    laSuccess.Push(false);
                }
                #endregion Terminal Element: '<'
                #endregion Rule Sequence: QName, '<'
                // laOffset is restored before committing, so the chosen match method starts from
                // the first token after "using", not from where the scan stopped.
                laOffset = laOffsets.Pop();
                if (laSuccess.Pop())
                    __list.Add(matchFunctionObject());
                else
                    __list.Add(matchQName());
            }
            if ((__token = fetchToken()).Type != NodeType.Tok_Semicolon)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Semicolon token.");
            __list.Add(__token);
            return new RuleInstance(NodeType.Rule_NamespaceUsage, __list.ToArray());
        }

        /// <summary>
        /// Parses "{ statement* }". Statements are taken for as long as the next token can start
        /// one, and the first token that cannot must be the closing brace.
        /// </summary>
        private RuleInstance matchStatementBlock() {
            List<Node> __list = new List<Node>();
            Token __token;
            if ((__token = fetchToken()).Type != NodeType.Tok_LBrace)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected LBrace token.");
            __list.Add(__token);
            // This set covers every token that matchStatement can dispatch on, including Semicolon
            // for an empty statement and LBrace for a nested block. Adding a new statement keyword
            // to the grammar means adding it here too, or blocks will stop before it and fail on
            // the missing brace.
            while ((__token = peekToken(laOffset)).Type == NodeType.Tok_CharLiteral || __token.Type == NodeType.Tok_DoubleLiteral || __token.Type == NodeType.Tok_DoubleMinus || __token.Type == NodeType.Tok_DoublePlus || __token.Type == NodeType.Tok_Exclamation || __token.Type == NodeType.Tok_FloatLiteral || __token.Type == NodeType.Tok_IntLiteral || __token.Type == NodeType.Tok_KeyBreak || __token.Type == NodeType.Tok_KeyChar || __token.Type == NodeType.Tok_KeyContinue || __token.Type == NodeType.Tok_KeyDo || __token.Type == NodeType.Tok_KeyDouble || __token.Type == NodeType.Tok_KeyFalse || __token.Type == NodeType.Tok_KeyFloat || __token.Type == NodeType.Tok_KeyFor || __token.Type == NodeType.Tok_KeyFunction || __token.Type == NodeType.Tok_KeyIf || __token.Type == NodeType.Tok_KeyInt || __token.Type == NodeType.Tok_KeyInterpret || __token.Type == NodeType.Tok_KeyInterrupt || __token.Type == NodeType.Tok_KeyLong || __token.Type == NodeType.Tok_KeyReturn || __token.Type == NodeType.Tok_KeyString || __token.Type == NodeType.Tok_KeyTrue || __token.Type == NodeType.Tok_KeyTuple || __token.Type == NodeType.Tok_KeyType || __token.Type == NodeType.Tok_KeyUsing || __token.Type == NodeType.Tok_KeyVec3 || __token.Type == NodeType.Tok_KeyWhile || __token.Type == NodeType.Tok_LBrace || __token.Type == NodeType.Tok_LongLiteral || __token.Type == NodeType.Tok_LPar || __token.Type == NodeType.Tok_Minus || __token.Type == NodeType.Tok_Name || __token.Type == NodeType.Tok_Plus || __token.Type == NodeType.Tok_Scope || __token.Type == NodeType.Tok_Semicolon || __token.Type == NodeType.Tok_StringLiteral || __token.Type == NodeType.Tok_Tilde)
                __list.Add(matchStatement());
            if ((__token = fetchToken()).Type != NodeType.Tok_RBrace)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected RBrace token.");
            __list.Add(__token);
            return new RuleInstance(NodeType.Rule_StatementBlock, __list.ToArray());
        }

        /// <summary>
        /// Chooses among type definition, variable definition, using statement, nested block and
        /// the weaker statements. Each result is wrapped in a Rule_Statement node, so every
        /// statement in a block has exactly one child rule.
        /// </summary>
        private RuleInstance matchStatement() {
            List<Node> __list = new List<Node>();
            // KeyType is checked first, before the variable-definition lookahead that would
            // otherwise also scan a type.
            if (peekToken(laOffset).Type == NodeType.Tok_KeyType)
                __list.Add(matchTypeDefinition());
            else {
                // A trial scan follows the pattern VariableType [&] Name [= AssignExpr] then ','
                // or ';'. The scan only decides which rule to call; no tokens are consumed by it.
                laOffsets.Push(laOffset);
                laSuccess.Push(true);
                #region Rule Sequence: VariableType, [&], Name, [= AssignExpr], ',' | ';'
                #region Nonterminal Element: VariableType
                lookaheadType();
                #endregion Nonterminal Element: VariableType
                #region Optional Terminal Element: &
                // The '&' is optional, so its absence leaves the flag untouched, unlike the
                // required Name check that follows.
                if (laSuccess.Peek() && peekToken(laOffset).Type == NodeType.Tok_And)
                    laOffset++;
                #endregion Optional Terminal Element: &
                #region Terminal Element: Name
                // A declaration needs a name right after the type. Something like "int(x);" fails
                // here and falls through to the other branches.
                if (laSuccess.Peek() && peekToken(laOffset).Type == NodeType.Tok_Name)
                    laOffset++;
                else {
                    laSuccess.Pop();
                    laSuccess.Push(false);
                }
                #endregion Terminal Element: Name
                #region Optional Elements: =, AssignExpr
                // An initializer is only scanned after '='. Without '=' the scan goes straight to
                // the ',' or ';' check, so "int a;" and "int a = 5;" both succeed.
                if (laSuccess.Peek() && peekToken(laOffset).Type == NodeType.Tok_Assign) {
                    laOffset++;
                    if (laSuccess.Peek())
                        lookaheadAssignmentExpression();
                }
                #endregion Optional Elements: =, AssignExpr
                #region Terminal Element: ',' | ';'
                // Accepting ',' lets the scan stop at the first declarator, so "int a, b;" is
                // recognised as a variable definition after seeing only "int a,".
                if (laSuccess.Peek()) {
                    if (peekToken(laOffset).Type == NodeType.Tok_Comma || peekToken(laOffset).Type == NodeType.Tok_Semicolon)
                        laOffset++;
                    else {
                        laSuccess.Pop();
                        laSuccess.Push(false);
                    }
                }
                #endregion Terminal Element: ',' | ';'
                #endregion Rule Sequence: VariableType, [&], Name, [= AssignExpr], ',' | ';'
                // The scan position is discarded in both outcomes. The success flag is popped
                // here, leaving both stacks as they were before this statement.
                laOffset = laOffsets.Pop();
                if (laSuccess.Pop()) {
                    // The closing semicolon is fetched here rather than inside the definition. For
                    // "int a = 1;" the definition must therefore stop before the ';'.
                    __list.Add(matchVariableDefinition());
                    Token __token;
                    if ((__token = fetchToken()).Type != NodeType.Tok_Semicolon)
                        throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Semicolon token.");
                    __list.Add(__token);
                } else if (peekToken(laOffset).Type == NodeType.Tok_KeyUsing)
                    __list.Add(matchNamespaceUsage());
                else if (peekToken(laOffset).Type == NodeType.Tok_LBrace)
                    __list.Add(matchStatementBlock());
                else
                    __list.Add(matchWeakerStatement());
            }
            return new RuleInstance(NodeType.Rule_Statement, __list.ToArray());
        }

        /// <summary>
        /// Parses statements that are not declarations, usings or blocks: an expression statement,
        /// the control-flow statements, continue, break, return, interrupt, or a bare ';'. It is
        /// also the body form used by if, while and do without braces.
        /// </summary>
        private RuleInstance matchWeakerStatement() {
            List<Node> __list = new List<Node>();
            Token __token;
            // These token types can begin an assignment expression, including literals, unary
            // operators, names, '(' and the type keywords. When one is next, the statement is
            // parsed as an expression followed by a semicolon.
            if ((__token = peekToken(laOffset)).Type == NodeType.Tok_CharLiteral || __token.Type == NodeType.Tok_DoubleLiteral || __token.Type == NodeType.Tok_DoubleMinus || __token.Type == NodeType.Tok_DoublePlus || __token.Type == NodeType.Tok_Exclamation || __token.Type == NodeType.Tok_FloatLiteral || __token.Type == NodeType.Tok_IntLiteral || __token.Type == NodeType.Tok_KeyChar || __token.Type == NodeType.Tok_KeyDouble || __token.Type == NodeType.Tok_KeyFalse || __token.Type == NodeType.Tok_KeyFloat || __token.Type == NodeType.Tok_KeyFunction || __token.Type == NodeType.Tok_KeyInt || __token.Type == NodeType.Tok_KeyInterpret || __token.Type == NodeType.Tok_KeyLong || __token.Type == NodeType.Tok_KeyString || __token.Type == NodeType.Tok_KeyTrue || __token.Type == NodeType.Tok_KeyTuple || __token.Type == NodeType.Tok_KeyVec3 || __token.Type == NodeType.Tok_LongLiteral || __token.Type == NodeType.Tok_LPar || __token.Type == NodeType.Tok_Minus || __token.Type == NodeType.Tok_Name || __token.Type == NodeType.Tok_Plus || __token.Type == NodeType.Tok_Scope || __token.Type == NodeType.Tok_StringLiteral || __token.Type == NodeType.Tok_Tilde) {
                // The expression is parsed first and then must be followed by ';'. For "x = 1;"
                // the expression covers "x = 1" and the semicolon is taken after it.
                __list.Add(matchAssignmentExpression());
                if ((__token = fetchToken()).Type != NodeType.Tok_Semicolon)
                    throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Semicolon token.");
                __list.Add(__token);
            } else if (peekToken(laOffset).Type == NodeType.Tok_KeyIf)
                __list.Add(matchIfElseStatement());
            else if (peekToken(laOffset).Type == NodeType.Tok_KeyWhile)
                __list.Add(matchWhileLoopStatement());
            else if (peekToken(laOffset).Type == NodeType.Tok_KeyDo)
                __list.Add(matchDoWhileLoopStatement());
            else if (peekToken(laOffset).Type == NodeType.Tok_KeyFor)
                __list.Add(matchForLoopStatement());
            else if (peekToken(laOffset).Type == NodeType.Tok_KeyContinue) {
                // continue and break consist of just the keyword and a semicolon, so the keyword
                // token is added directly and no rule node is built for it.
                __list.Add(fetchToken());
                if ((__token = fetchToken()).Type != NodeType.Tok_Semicolon)
                    throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Semicolon token.");
                __list.Add(__token);
            } else if (peekToken(laOffset).Type == NodeType.Tok_KeyBreak) {
                __list.Add(fetchToken());
                if ((__token = fetchToken()).Type != NodeType.Tok_Semicolon)
                    throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Semicolon token.");
                __list.Add(__token);
            } else if (peekToken(laOffset).Type == NodeType.Tok_KeyReturn)
                __list.Add(matchReturnStatement());
            else if (peekToken(laOffset).Type == NodeType.Tok_KeyInterrupt)
                __list.Add(matchInterruptStatement());
            else {
                // Any token not matched above is treated as an empty statement. So ";" parses
                // here, while an unexpected token produces an "Expected Semicolon" error at that
                // token.
                if ((__token = fetchToken()).Type != NodeType.Tok_Semicolon)
                    throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Semicolon token.");
                __list.Add(__token);
            }
            return new RuleInstance(NodeType.Rule_WeakerStatement, __list.ToArray());
        }

        /// <summary>
        /// Parses "if ( expr ) body [else body]", where each body is a braced block or a single
        /// weaker statement.
        /// </summary>
        private RuleInstance matchIfElseStatement() {
            List<Node> __list = new List<Node>();
            Token __token;
            if ((__token = fetchToken()).Type != NodeType.Tok_KeyIf)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected KeyIf token.");
            __list.Add(__token);
            if ((__token = fetchToken()).Type != NodeType.Tok_LPar)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected LPar token.");
            __list.Add(__token);
            __list.Add(matchAssignmentExpression());
            if ((__token = fetchToken()).Type != NodeType.Tok_RPar)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected RPar token.");
            __list.Add(__token);
            // A declaration is not accepted as an unbraced body, because only a block or a weaker
            // statement is allowed here.
            if (peekToken(laOffset).Type == NodeType.Tok_LBrace)
                __list.Add(matchStatementBlock());
            else
                __list.Add(matchWeakerStatement());
            // The else check runs right after the inner body is parsed. In "if (a) if (b) x; else
            // y;" the inner if sees the else first and takes it, so an else always binds to the
            // nearest if.
            if (peekToken(laOffset).Type == NodeType.Tok_KeyElse) {
                __list.Add(fetchToken());
                if (peekToken(laOffset).Type == NodeType.Tok_LBrace)
                    __list.Add(matchStatementBlock());
                else
                    __list.Add(matchWeakerStatement());
            }
            return new RuleInstance(NodeType.Rule_IfElseStatement, __list.ToArray());
        }

        /// <summary>
        /// Parses "while ( expr ) body". It keeps the keyword and both parentheses as children, and
        /// the body is a block or a single weaker statement.
        /// </summary>
        private RuleInstance matchWhileLoopStatement() {
            List<Node> __list = new List<Node>();
            Token __token;
            if ((__token = fetchToken()).Type != NodeType.Tok_KeyWhile)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected KeyWhile token.");
            __list.Add(__token);
            if ((__token = fetchToken()).Type != NodeType.Tok_LPar)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected LPar token.");
            __list.Add(__token);
            __list.Add(matchAssignmentExpression());
            if ((__token = fetchToken()).Type != NodeType.Tok_RPar)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected RPar token.");
            __list.Add(__token);
            if (peekToken(laOffset).Type == NodeType.Tok_LBrace)
                __list.Add(matchStatementBlock());
            else
                __list.Add(matchWeakerStatement());
            return new RuleInstance(NodeType.Rule_WhileLoopStatement, __list.ToArray());
        }

        /// <summary>
        /// Parses "do body while ( expr ) ;". The trailing semicolon is required and is taken here.
        /// This differs from while and if, whose unbraced bodies supply their own semicolon.
        /// </summary>
        private RuleInstance matchDoWhileLoopStatement() {
            List<Node> __list = new List<Node>();
            Token __token;
            if ((__token = fetchToken()).Type != NodeType.Tok_KeyDo)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected KeyDo token.");
            __list.Add(__token);
            if (peekToken(laOffset).Type == NodeType.Tok_LBrace)
                __list.Add(matchStatementBlock());
            else
                __list.Add(matchWeakerStatement());
            // After the body the next token must be while. For "do x++; while (x < 3);" the weaker
            // statement takes "x++;" and parsing continues at while.
            if ((__token = fetchToken()).Type != NodeType.Tok_KeyWhile)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected KeyWhile token.");
            __list.Add(__token);
            if ((__token = fetchToken()).Type != NodeType.Tok_LPar)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected LPar token.");
            __list.Add(__token);
            __list.Add(matchAssignmentExpression());
            if ((__token = fetchToken()).Type != NodeType.Tok_RPar)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected RPar token.");
            __list.Add(__token);
            if ((__token = fetchToken()).Type != NodeType.Tok_Semicolon)
                throw new ParserException("Line " + __token.Line + ", char " + __token.CharInLine + ": Expected Semicolon token.");
            __list.Add(__token);
            return new RuleInstance(NodeType.Rule_DoWhileLoopStatement, __list.ToArray());
        }
        #endregion Rule Matching Functions
    }
}
