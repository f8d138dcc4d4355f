/*
 * Recognises an expression grammar by recursive descent over a buffer of lexed tokens. Before the
 * parser commits to an alternative, lookaheads test whether that alternative would match. Parse
 * resets the position and runs matchStart. peekToken lexes on demand into peekedTokens, and
 * lookaheads read that buffer through laOffset without consuming anything. Each running lookahead
 * owns one flag on laSuccess: lookaheadToken clears it on a mismatch, and every later step sees
 * the cleared flag and does nothing, so a failed path runs to its end cheaply. lookaheadTrial
 * nests one lookahead inside another by saving laOffset on laOffsets and restoring it afterwards.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling.Parser
{
    /// <summary>
    /// The parser's state, its entry point, the token buffer and the filler lexer, and the
    /// lookaheads of the postfix and base expressions that the other parts call.
    /// </summary>
    public partial class Parser
    {
        /// <summary>
        /// The text being lexed, with index as the next character to read and length as its size.
        /// </summary>
        private string source;
        private int index;
        private int length;
        /// <summary>
        /// Line and character of source[index], kept in step by advance and stamped on each filler
        /// token as its start.
        /// </summary>
        private int currLine;
        private int currChar;
        /// <summary>
        /// How many buffered tokens the running lookahead has stepped over; 0 outside lookahead.
        /// </summary>
        private int laOffset;
        private bool eofReached;
        /// <summary>
        /// Tokens lexed ahead, where peekToken(n) reads entry n; the list stops growing once its
        /// last entry is the EOF token.
        /// </summary>
        private readonly List<Token> peekedTokens = new List<Token>();
        /// <summary>
        /// One success flag per running lookahead, with the innermost on top; every lookahead step
        /// reads the top flag before doing anything.
        /// </summary>
        private readonly Stack<bool> laSuccess = new Stack<bool>();
        /// <summary>
        /// The laOffset that each lookaheadTrial saves on entry and puts back on exit, so a trial
        /// leaves the outer lookahead where it was.
        /// </summary>
        private readonly Stack<int> laOffsets = new Stack<int>();
        private readonly Stack<bool> onceOrMoreB = new Stack<bool>();
        private readonly Stack<int> indices = new Stack<int>();
        private readonly Stack<int> currLines = new Stack<int>();
        private readonly Stack<int> currChars = new Stack<int>();

        /// <summary>
        /// Parses a whole source text into a Rule_Start node, or throws ParserException with the
        /// line and char. startLine and startChar number the text's first character.
        /// </summary>
        public RuleInstance Parse(string text, int startLine, int startChar)
        {
            // Every position field is reset here, so one Parser can parse several texts one after
            // another.
            source = text;
            index = 0;
            length = text.Length;
            currLine = startLine;
            currChar = startChar;
            laOffset = 0;
            eofReached = false;
            try
            {
                return matchStart();
            }
            finally
            {
                // This runs on success and on a thrown ParserException alike, so a failed parse
                // leaves no buffered tokens or lookahead flags behind for the next call.
                source = null;
                peekedTokens.Clear();
                laSuccess.Clear();
                laOffsets.Clear();
                onceOrMoreB.Clear();
            }
        }

        private Token fetchToken()
        {
            return fetchToken(true);
        }

        /// <summary>
        /// Lexes ahead into the buffer as far as offset and returns that token; past the end it
        /// returns the EOF token.
        /// </summary>
        private Token peekToken(int offset)
        {
            // Example: with [a, EOF] buffered, peekToken(5) returns EOF at the check below instead
            // of lexing past the end, so a lookahead that runs off the text just meets EOF and
            // fails on a type mismatch.
            while (peekedTokens.Count <= offset)
            {
                if (peekedTokens.Count != 0 && peekedTokens[peekedTokens.Count - 1].Type == NodeType.Tok_EOF)
                    return peekedTokens[peekedTokens.Count - 1];
                peekedTokens.Add(fetchToken(false));
            }
            return peekedTokens[offset];
        }

        /// <summary>
        /// Consumes the whitespace, "// ..." and "/* ... */" comments before the next token.
        /// </summary>
        private Token[] matchFillerTokens()
        {
            // Each run of whitespace and each comment is kept as one token with its image and
            // start position, and none of them carries filler of its own.
            List<Token> filler = new List<Token>();
            while (index != length)
            {
                // The start position is taken before anything is consumed, so the token records
                // where the filler begins.
                int start = index, line = currLine, chr = currChar;
                NodeType type;
                char c = source[index];
                if (c == ' ' || c == '\t' || c == '\r' || c == '\n')
                {
                    type = NodeType.Tok_Whitespace;
                    // One token covers the whole run, so "\r\n  " gives a single whitespace token.
                    while (index != length && ((c = source[index]) == ' ' || c == '\t' || c == '\r' || c == '\n'))
                        advance();
                }
                else if (string.CompareOrdinal(source, index, "//", 0, 2) == 0)
                {
                    type = NodeType.Tok_SingleLineComment;
                    // The line break itself is left in place, so it becomes the next whitespace
                    // token and advance counts the new line there.
                    while (index != length && source[index] != '\r' && source[index] != '\n')
                        advance();
                }
                else if (string.CompareOrdinal(source, index, "/*", 0, 2) == 0)
                {
                    type = NodeType.Tok_MultiLineComment;
                    int end = source.IndexOf("*/", index + 2, StringComparison.Ordinal);
                    if (end == -1)
                        throw new ParserException("Line " + currLine + ", char " + currChar + ": Unterminated comment.");
                    while (index != end + 2)
                        advance();
                }
                else
                {
                    // Any other character begins a real token, so the filler ends here.
                    break;
                }
                filler.Add(new Token(null, type, source.Substring(start, index - start), line, chr));
            }
            return filler.ToArray();
        }

        private void advance()
        {
            // '\n' starts a new line at char 1 and '\r' counts for nothing, so "\r\n" is one line
            // break and in "a\r\nb" the b is at char 1 of the next line.
            char c = source[index++];
            if (c == '\n')
            {
                currLine++;
                currChar = 1;
            }
            else if (c != '\r')
            {
                currChar++;
            }
        }

        /// <summary>
        /// Runs a lookahead as a trial: nothing is stepped over, and the result says whether it
        /// matched.
        /// </summary>
        private bool lookaheadTrial(Action lookahead)
        {
            // The fresh true flag makes the trial's result independent of the outer lookahead, and
            // restoring laOffset means the trial steps over nothing, even when it matched.
            laOffsets.Push(laOffset);
            laSuccess.Push(true);
            lookahead();
            laOffset = laOffsets.Pop();
            return laSuccess.Pop();
        }

        private void lookaheadToken(NodeType type)
        {
            // Once a step has failed, every later step is a no-op, so a sequence of lookaheadToken
            // calls needs no checks between them.
            if (!laSuccess.Peek())
                return;
            if (peekToken(laOffset).Type == type)
            {
                // Only the lookahead's offset moves; the buffered token stays for the parser to
                // consume.
                laOffset++;
            }
            else
            {
                // Stack<bool> has no setter, so the top flag is replaced by a pop and a push.
                laSuccess.Pop(); laSuccess.Push(false);
            }
        }

        private void lookaheadExpressionIfSuccess()
        {
            // Calls the expression lookahead only while the current lookahead still holds.
            if (laSuccess.Peek())
                lookaheadAssignmentExpression();
        }

        // "lookahead_postIncDecExpression" -> "lookahead_baseExpression ( Token_DoublePlus / Token_DoubleMinus )"
        private void lookaheadPostIncDecExpression()
        {
            lookaheadBaseExpression();
            // If the next token is "++" it is expected; any other token is checked against "--",
            // so anything but these two fails.
            if (laSuccess.Peek())
                lookaheadToken(peekToken(laOffset).Type == NodeType.Tok_DoublePlus ? NodeType.Tok_DoublePlus : NodeType.Tok_DoubleMinus);
        }

        // The mirror of matchBaseExpression, with its alternatives in the same order.
        private void lookaheadBaseExpression()
        {
            if (!laSuccess.Peek())
                return;
            // The trials run first and in this order, so "int{1, 2}" is an array and "(a, b)" is a
            // tuple before the parenthesis case can claim them. A trial restores laOffset, so the
            // chosen branch rescans from the same token.
            if (lookaheadTrial(() => { lookaheadType(); lookaheadToken(NodeType.Tok_LBrace); }))
            {
                lookaheadArray();
            }
            else if (lookaheadTrial(lookaheadTupleStart))
            {
                lookaheadTuple();
            }
            else
            {
                // The top flag is still true here: the check above passed, and each trial pushed
                // and popped a flag of its own.
                switch (peekToken(laOffset).Type)
                {
                    case NodeType.Tok_LPar:
                        // Steps over "(" without a check because the switch has just seen it;
                        // "(a)" lands here since its tuple trial failed at the missing comma.
                        laOffset++;
                        lookaheadAssignmentExpression();
                        lookaheadToken(NodeType.Tok_RPar);
                        break;
                    case NodeType.Tok_KeyFalse:
                    case NodeType.Tok_KeyTrue:
                    case NodeType.Tok_IntLiteral:
                    case NodeType.Tok_LongLiteral:
                    case NodeType.Tok_FloatLiteral:
                    case NodeType.Tok_DoubleLiteral:
                    case NodeType.Tok_CharLiteral:
                    case NodeType.Tok_StringLiteral:
                        laOffset++;
                        break;
                    // A cast in call form, such as "float(x)".
                    case NodeType.Tok_KeyChar:
                    case NodeType.Tok_KeyInt:
                    case NodeType.Tok_KeyLong:
                    case NodeType.Tok_KeyFloat:
                    case NodeType.Tok_KeyDouble:
                        laOffset++;
                        lookaheadToken(NodeType.Tok_LPar);
                        lookaheadExpressionIfSuccess();
                        lookaheadToken(NodeType.Tok_RPar);
                        break;
                    // Exactly three components, as in "vec3(x, y, z)".
                    case NodeType.Tok_KeyVec3:
                        laOffset++;
                        lookaheadToken(NodeType.Tok_LPar);
                        lookaheadExpressionIfSuccess();
                        lookaheadToken(NodeType.Tok_Comma);
                        lookaheadExpressionIfSuccess();
                        lookaheadToken(NodeType.Tok_Comma);
                        lookaheadExpressionIfSuccess();
                        lookaheadToken(NodeType.Tok_RPar);
                        break;
                    case NodeType.Tok_KeyInterpret:
                        laOffset++;
                        lookaheadToken(NodeType.Tok_Less);
                        if (laSuccess.Peek())
                        {
                            // The type between "<" and ">" must be char, int, long, float or
                            // double; any other token is checked against double, which then fails.
                            NodeType t = peekToken(laOffset).Type;
                            lookaheadToken(t == NodeType.Tok_KeyChar || t == NodeType.Tok_KeyInt || t == NodeType.Tok_KeyLong || t == NodeType.Tok_KeyFloat ? t : NodeType.Tok_KeyDouble);
                        }
                        lookaheadToken(NodeType.Tok_Greater);
                        lookaheadToken(NodeType.Tok_LPar);
                        lookaheadExpressionIfSuccess();
                        lookaheadToken(NodeType.Tok_RPar);
                        break;
                    default:
                        // A qName directly followed by "(" is a call, and one followed by a
                        // "<...>" list is a function object; anything else is read as a plain
                        // qName.
                        if (lookaheadTrial(() => { lookaheadQName(); lookaheadToken(NodeType.Tok_LPar); }))
                        {
                            lookaheadQName();
                            lookaheadFunctionCallArguments();
                        }
                        else if (lookaheadTrial(lookaheadFunctionObject))
                        {
                            lookaheadFunctionObject();
                        }
                        else
                        {
                            lookaheadQName();
                        }
                        break;
                }
            }

            // The postfix chain: ".name(...)", ".name", ".0", "[...]" and "(...)".
            while (laSuccess.Peek())
            {
                NodeType t = peekToken(laOffset).Type;
                if (t == NodeType.Tok_Period)
                {
                    // After ".", a name is a member, or a method call when "(" follows; anything
                    // else must be an integer literal, as in "t.0".
                    laOffset++;
                    if (peekToken(laOffset).Type == NodeType.Tok_Name)
                    {
                        laOffset++;
                        if (peekToken(laOffset).Type == NodeType.Tok_LPar)
                            lookaheadFunctionCallArguments();
                    }
                    else
                    {
                        lookaheadToken(NodeType.Tok_IntLiteral);
                    }
                }
                else if (t == NodeType.Tok_LBracket)
                {
                    laOffset++;
                    lookaheadAssignmentExpression();
                    lookaheadToken(NodeType.Tok_RBracket);
                }
                else if (t == NodeType.Tok_LPar)
                {
                    lookaheadFunctionCallArguments();
                }
                else
                {
                    break;
                }
            }
        }

        // What tells a tuple from a parenthesised expression: "tuple", or "(" then "&" or an
        // expression and a comma.
        private void lookaheadTupleStart()
        {
            // There is no success check here because a trial always starts with its own true flag.
            if (peekToken(laOffset).Type == NodeType.Tok_KeyTuple)
            {
                laOffset++;
                return;
            }
            lookaheadToken(NodeType.Tok_LPar);
            // A leading "&" is enough, since only the "&" form of a tuple element starts that way.
            if (laSuccess.Peek() && peekToken(laOffset).Type == NodeType.Tok_And)
            {
                laOffset++;
                return;
            }
            // Otherwise the first expression must be followed by a comma: "(a, b)" passes, while
            // "(a)" fails and is left to the parenthesis case.
            lookaheadExpressionIfSuccess();
            lookaheadToken(NodeType.Tok_Comma);
        }

        // "lookahead_tuple" -> "Token_KeyTuple "(" element ( "," element )* ")" / "(" element ( "," element )+ ")""
        private void lookaheadTuple()
        {
            // With the keyword, one element is enough, as in "tuple(a)". Without it, the first
            // element and a comma are required, so the bare form has at least two elements, as in
            // "(a, b)".
            bool keyword = peekToken(laOffset).Type == NodeType.Tok_KeyTuple;
            if (keyword)
                laOffset++;
            lookaheadToken(NodeType.Tok_LPar);
            if (!keyword)
            {
                lookaheadTupleElement();
                lookaheadToken(NodeType.Tok_Comma);
            }
            lookaheadCommaList(lookaheadTupleElement);
            lookaheadToken(NodeType.Tok_RPar);
        }

        // A tuple element: "&" "(" expression ")" or an expression.
        private void lookaheadTupleElement()
        {
            if (laSuccess.Peek() && peekToken(laOffset).Type == NodeType.Tok_And)
            {
                laOffset++;
                lookaheadToken(NodeType.Tok_LPar);
                lookaheadExpressionIfSuccess();
                lookaheadToken(NodeType.Tok_RPar);
            }
            else
            {
                lookaheadExpressionIfSuccess();
            }
        }

        // "lookahead_array" -> "lookahead_type "{" ( expression ( "," expression )* )? "}""
        private void lookaheadArray()
        {
            lookaheadType();
            lookaheadToken(NodeType.Tok_LBrace);
            // The closing brace may follow at once, so "int{}" is an empty array.
            lookaheadOptionalList(lookaheadExpressionIfSuccess, NodeType.Tok_RBrace);
        }

        // "lookahead_functionCallArguments" -> ""(" ( expression ( "," expression )* )? ")""
        private void lookaheadFunctionCallArguments()
        {
            lookaheadToken(NodeType.Tok_LPar);
            lookaheadOptionalList(lookaheadExpressionIfSuccess, NodeType.Tok_RPar);
        }

        // "lookahead_functionObject" -> "lookahead_qName "<" ( type Token_Name? ( "," type Token_Name? )* )? ">""
        private void lookaheadFunctionObject()
        {
            lookaheadQName();
            lookaheadToken(NodeType.Tok_Less);
            // Each parameter is a type with an optional name, as in "f<int x, float>".
            lookaheadOptionalList(() =>
            {
                lookaheadType();
                if (laSuccess.Peek() && peekToken(laOffset).Type == NodeType.Tok_Name)
                    laOffset++;
            }, NodeType.Tok_Greater);
        }

        // item ( "," item )*, as far as the lookahead holds.
        private void lookaheadCommaList(Action item)
        {
            // Every comma is stepped over and then followed by a call to item, so a comma never
            // ends the list.
            item();
            while (laSuccess.Peek() && peekToken(laOffset).Type == NodeType.Tok_Comma)
            {
                laOffset++;
                item();
            }
        }

        // ( item ( "," item )* )? close: no items when close comes at once.
        private void lookaheadOptionalList(Action item, NodeType close)
        {
            // The list is empty only when close comes at once: "()" has no items, while "(a" needs
            // close right after a.
            if (laSuccess.Peek() && peekToken(laOffset).Type != close)
                lookaheadCommaList(item);
            lookaheadToken(close);
        }
    }
}
