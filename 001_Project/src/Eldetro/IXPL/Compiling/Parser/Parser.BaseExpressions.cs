/*
 * Matches the grammar's primary expressions: increment and decrement forms, base expressions with
 * their postfix chains, tuples, typed array literals, reinterpretations and function calls. Each
 * method returns a RuleInstance whose children are the tokens and sub-rules in source order. Where
 * alternatives share a prefix, a method first runs a speculative probe. The probe pushes laOffset
 * onto laOffsets and true onto laSuccess, walks ahead by bumping laOffset or calling a lookahead
 * method, and swaps the flag to false on a mismatch. It then pops both, so the position is
 * unchanged before the chosen match method takes tokens with fetchToken. The stacks let probes
 * nest inside each other and inside recursive matches, and any token that does not fit raises a
 * ParserException carrying its line and character position.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling.Parser
{
    public partial class Parser
    {
        /// <summary>
        /// Chooses among three forms using two probes. A leading double plus or double minus
        /// selects the prefix form. Otherwise, a whole base expression followed by such an operator
        /// selects the postfix form, and anything else is a plain base expression. For `x++` the
        /// first probe fails on the name, then the second walks past x and finds the operator; for
        /// `x` both probes fail.
        /// </summary>
        private RuleInstance matchIncDecExpression()
        {
            List<Node> nodes = new List<Node>();
            // Saves the position and assumes success. Each failing test below swaps the top flag
            // to false rather than returning, so the pops after the probe balance these pushes on
            // every path.
            laOffsets.Push(laOffset);
            laSuccess.Push(true);
            // Prefix probe: the single next token decides, and it must be either a double plus or
            // a double minus.
            if (peekToken(laOffset).Type == NodeType.Tok_DoublePlus)
            {
                if (peekToken(laOffset).Type == NodeType.Tok_DoublePlus)
                {
                    laOffset++;
                }
                else
                {
                    laSuccess.Pop();
                    laSuccess.Push(false);
                }
            }
            else
            {
                if (peekToken(laOffset).Type == NodeType.Tok_DoubleMinus)
                {
                    laOffset++;
                }
                else
                {
                    laSuccess.Pop();
                    laSuccess.Push(false);
                }
            }
            // Restores the position before reading the verdict, so matchPreIncDecExpression starts
            // at the operator itself rather than past it.
            laOffset = laOffsets.Pop();
            if (laSuccess.Pop())
            {
                nodes.Add(matchPreIncDecExpression());
            }
            else
            {
                // Second probe, for the postfix form. It runs from the same saved position because
                // the first probe's offset was already restored.
                laOffsets.Push(laOffset);
                laSuccess.Push(true);
                // Walks laOffset over one base expression without taking tokens. If this clears
                // the flag, the operator test below is skipped and the plain form wins.
                lookaheadBaseExpression();
                if (laSuccess.Peek())
                {
                    if (peekToken(laOffset).Type == NodeType.Tok_DoublePlus)
                    {
                        if (peekToken(laOffset).Type == NodeType.Tok_DoublePlus)
                        {
                            laOffset++;
                        }
                        else
                        {
                            laSuccess.Pop();
                            laSuccess.Push(false);
                        }
                    }
                    else
                    {
                        if (peekToken(laOffset).Type == NodeType.Tok_DoubleMinus)
                        {
                            laOffset++;
                        }
                        else
                        {
                            laSuccess.Pop();
                            laSuccess.Push(false);
                        }
                    }
                }
                laOffset = laOffsets.Pop();
                if (laSuccess.Pop())
                {
                    // The probe only walked ahead over the base expression;
                    // matchPostIncDecExpression parses it again for real, so the probe and the
                    // match must accept the same input.
                    nodes.Add(matchPostIncDecExpression());
                }
                else
                {
                    // Fallback when there is no operator before or after: the base expression
                    // stands alone, and any mismatch is reported from matchBaseExpression.
                    nodes.Add(matchBaseExpression());
                }
            }
            // Always exactly one child (the prefix, postfix or base rule), so consumers unwrap one
            // level to reach the real form.
            return new RuleInstance(NodeType.Rule_IncDecExpression, nodes.ToArray());
        }

        /// <summary>
        /// Takes one increment or decrement operator, then the operand, giving the children
        /// [operator, base expression]. It is reached only after matchIncDecExpression's probe saw
        /// one of the two operators.
        /// </summary>
        private RuleInstance matchPreIncDecExpression()
        {
            List<Node> nodes = new List<Node>();
            if (peekToken(laOffset).Type == NodeType.Tok_DoublePlus)
            {
                nodes.Add((Token)fetchToken());
            }
            else
            {
                // The token is not a double plus, so the token taken here must be a double minus,
                // or parsing stops with a ParserException.
                Token t;
                if ((t = fetchToken()).Type != NodeType.Tok_DoubleMinus)
                {
                    throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected DoubleMinus token.");
                }
                nodes.Add(t);
            }
            // The operand is a base expression, not another IncDecExpression, so only one prefix
            // operator is taken at this level.
            nodes.Add(matchBaseExpression());
            return new RuleInstance(NodeType.Rule_PreIncDecExpression, nodes.ToArray());
        }

        /// <summary>
        /// Mirror of the prefix form, with the operand first and the operator second: the children
        /// are [base expression, operator].
        /// </summary>
        private RuleInstance matchPostIncDecExpression()
        {
            List<Node> nodes = new List<Node>();
            // The base expression takes its own postfix chain first, because its loop stops at
            // anything but LBracket, LPar or Period. The operator therefore attaches to the whole
            // chain; for `a[0]++`, the chain is `a[0]`.
            nodes.Add(matchBaseExpression());
            if (peekToken(laOffset).Type == NodeType.Tok_DoublePlus)
            {
                nodes.Add((Token)fetchToken());
            }
            else
            {
                Token t;
                if ((t = fetchToken()).Type != NodeType.Tok_DoubleMinus)
                {
                    throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected DoubleMinus token.");
                }
                nodes.Add(t);
            }
            return new RuleInstance(NodeType.Rule_PostIncDecExpression, nodes.ToArray());
        }

        /// <summary>
        /// Parses one primary operand, then any number of postfix suffixes. The alternatives are
        /// tried in a fixed order: typed array, tuple, parenthesised expression, literal,
        /// conversion keyword, reinterpretation, function call, function object and finally a
        /// qualified name. The order matters where prefixes overlap. For example, an opening LPar
        /// is tested as a tuple before it is taken as grouping, and a qualified name followed by
        /// LPar is taken as a call before the bare name.
        /// </summary>
        private RuleInstance matchBaseExpression()
        {
            List<Node> nodes = new List<Node>();
            laOffsets.Push(laOffset);
            laSuccess.Push(true);
            // Probe: a type directly followed by LBrace marks an array literal. A type without the
            // brace falls through to the other alternatives.
            lookaheadType();
            if (laSuccess.Peek())
            {
                if (peekToken(laOffset).Type == NodeType.Tok_LBrace)
                {
                    laOffset++;
                }
                else
                {
                    laSuccess.Pop();
                    laSuccess.Push(false);
                }
            }
            laOffset = laOffsets.Pop();
            // Shared by every branch below and by the postfix loop. It holds the token just
            // fetched, for the type check and the error message.
            Token t;
            if (laSuccess.Pop())
            {
                // matchArray parses the type again from the start, since the probe only walked
                // over it.
                nodes.Add(matchArray());
            }
            else
            {
                // Tuple probe. It succeeds on the tuple keyword, on LPar followed by an And token,
                // or on LPar followed by one assignment expression and a comma. So `(a, b)` is a
                // tuple, while `(a)` fails at the missing comma and is parsed below as grouping.
                laOffsets.Push(laOffset);
                laSuccess.Push(true);
                if (peekToken(laOffset).Type == NodeType.Tok_KeyTuple)
                {
                    if (peekToken(laOffset).Type == NodeType.Tok_KeyTuple)
                    {
                        laOffset++;
                    }
                    else
                    {
                        laSuccess.Pop();
                        laSuccess.Push(false);
                    }
                }
                else
                {
                    if (peekToken(laOffset).Type == NodeType.Tok_LPar)
                    {
                        laOffset++;
                    }
                    else
                    {
                        laSuccess.Pop();
                        laSuccess.Push(false);
                    }
                    // Reached with the flag still true only when LPar was seen; otherwise the flag
                    // is already false and the rest of this probe is skipped.
                    if (laSuccess.Peek())
                    {
                        if (peekToken(laOffset).Type == NodeType.Tok_And)
                        {
                            if (peekToken(laOffset).Type == NodeType.Tok_And)
                            {
                                laOffset++;
                            }
                            else
                            {
                                laSuccess.Pop();
                                laSuccess.Push(false);
                            }
                        }
                        else
                        {
                            // Walks over one full assignment expression. The comma after it is
                            // what separates a tuple from a parenthesised expression.
                            lookaheadAssignmentExpression();
                            if (laSuccess.Peek())
                            {
                                if (peekToken(laOffset).Type == NodeType.Tok_Comma)
                                {
                                    laOffset++;
                                }
                                else
                                {
                                    laSuccess.Pop();
                                    laSuccess.Push(false);
                                }
                            }
                        }
                    }
                }
                laOffset = laOffsets.Pop();
                if (laSuccess.Pop())
                {
                    nodes.Add(matchTuple());
                }
                else
                {
                    // Grouping parentheses. The LPar, inner expression and RPar all stay in the
                    // node list, so consumers see three children, not the bare inner expression.
                    if (peekToken(laOffset).Type == NodeType.Tok_LPar)
                    {
                        nodes.Add((Token)fetchToken());
                        nodes.Add(matchAssignmentExpression());
                        if ((t = fetchToken()).Type != NodeType.Tok_RPar)
                        {
                            throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
                        }
                        nodes.Add(t);
                    }
                    else
                    {
                        // Each literal kind and the two boolean keywords become a single token
                        // child with no further structure.
                        if (peekToken(laOffset).Type == NodeType.Tok_KeyFalse)
                        {
                            nodes.Add((Token)fetchToken());
                        }
                        else
                        {
                            if (peekToken(laOffset).Type == NodeType.Tok_KeyTrue)
                            {
                                nodes.Add((Token)fetchToken());
                            }
                            else
                            {
                                if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                                {
                                    nodes.Add((Token)fetchToken());
                                }
                                else
                                {
                                    if (peekToken(laOffset).Type == NodeType.Tok_LongLiteral)
                                    {
                                        nodes.Add((Token)fetchToken());
                                    }
                                    else
                                    {
                                        if (peekToken(laOffset).Type == NodeType.Tok_FloatLiteral)
                                        {
                                            nodes.Add((Token)fetchToken());
                                        }
                                        else
                                        {
                                            if (peekToken(laOffset).Type == NodeType.Tok_DoubleLiteral)
                                            {
                                                nodes.Add((Token)fetchToken());
                                            }
                                            else
                                            {
                                                if (peekToken(laOffset).Type == NodeType.Tok_CharLiteral)
                                                {
                                                    nodes.Add((Token)fetchToken());
                                                }
                                                else
                                                {
                                                    if (peekToken(laOffset).Type == NodeType.Tok_StringLiteral)
                                                    {
                                                        nodes.Add((Token)fetchToken());
                                                    }
                                                    else
                                                    {
                                                        // The char and int keywords share one branch: either
                                                        // keyword, then one parenthesised expression. For
                                                        // example, `int(x)` yields [KeyInt, LPar,
                                                        // expression, RPar].
                                                        Token ah = peekToken(laOffset);
                                                        t = ah;
                                                        if (ah.Type == NodeType.Tok_KeyChar || t.Type == NodeType.Tok_KeyInt)
                                                        {
                                                            if (peekToken(laOffset).Type == NodeType.Tok_KeyChar)
                                                            {
                                                                nodes.Add((Token)fetchToken());
                                                            }
                                                            else
                                                            {
                                                                if ((t = fetchToken()).Type != NodeType.Tok_KeyInt)
                                                                {
                                                                    throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected KeyInt token.");
                                                                }
                                                                nodes.Add(t);
                                                            }
                                                            if ((t = fetchToken()).Type != NodeType.Tok_LPar)
                                                            {
                                                                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LPar token.");
                                                            }
                                                            nodes.Add(t);
                                                            nodes.Add(matchAssignmentExpression());
                                                            if ((t = fetchToken()).Type != NodeType.Tok_RPar)
                                                            {
                                                                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
                                                            }
                                                            nodes.Add(t);
                                                        }
                                                        else
                                                        {
                                                            // The long, float and double keywords each take the
                                                            // same shape as char and int (keyword, LPar,
                                                            // expression, RPar), each in its own branch.
                                                            if (peekToken(laOffset).Type == NodeType.Tok_KeyLong)
                                                            {
                                                                nodes.Add((Token)fetchToken());
                                                                if ((t = fetchToken()).Type != NodeType.Tok_LPar)
                                                                {
                                                                    throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LPar token.");
                                                                }
                                                                nodes.Add(t);
                                                                nodes.Add(matchAssignmentExpression());
                                                                if ((t = fetchToken()).Type != NodeType.Tok_RPar)
                                                                {
                                                                    throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
                                                                }
                                                                nodes.Add(t);
                                                            }
                                                            else
                                                            {
                                                                if (peekToken(laOffset).Type == NodeType.Tok_KeyFloat)
                                                                {
                                                                    nodes.Add((Token)fetchToken());
                                                                    if ((t = fetchToken()).Type != NodeType.Tok_LPar)
                                                                    {
                                                                        throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LPar token.");
                                                                    }
                                                                    nodes.Add(t);
                                                                    nodes.Add(matchAssignmentExpression());
                                                                    if ((t = fetchToken()).Type != NodeType.Tok_RPar)
                                                                    {
                                                                        throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
                                                                    }
                                                                    nodes.Add(t);
                                                                }
                                                                else
                                                                {
                                                                    if (peekToken(laOffset).Type == NodeType.Tok_KeyDouble)
                                                                    {
                                                                        nodes.Add((Token)fetchToken());
                                                                        if ((t = fetchToken()).Type != NodeType.Tok_LPar)
                                                                        {
                                                                            throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LPar token.");
                                                                        }
                                                                        nodes.Add(t);
                                                                        nodes.Add(matchAssignmentExpression());
                                                                        if ((t = fetchToken()).Type != NodeType.Tok_RPar)
                                                                        {
                                                                            throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
                                                                        }
                                                                        nodes.Add(t);
                                                                    }
                                                                    else
                                                                    {
                                                                        // The vec3 keyword needs exactly three
                                                                        // comma-separated expressions in its parentheses. A
                                                                        // missing or extra element fails at a Comma or RPar
                                                                        // check. The result has eight children: keyword,
                                                                        // LPar, three expressions with two commas between
                                                                        // them, and RPar.
                                                                        if (peekToken(laOffset).Type == NodeType.Tok_KeyVec3)
                                                                        {
                                                                            nodes.Add((Token)fetchToken());
                                                                            if ((t = fetchToken()).Type != NodeType.Tok_LPar)
                                                                            {
                                                                                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LPar token.");
                                                                            }
                                                                            nodes.Add(t);
                                                                            nodes.Add(matchAssignmentExpression());
                                                                            if ((t = fetchToken()).Type != NodeType.Tok_Comma)
                                                                            {
                                                                                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected Comma token.");
                                                                            }
                                                                            nodes.Add(t);
                                                                            nodes.Add(matchAssignmentExpression());
                                                                            if ((t = fetchToken()).Type != NodeType.Tok_Comma)
                                                                            {
                                                                                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected Comma token.");
                                                                            }
                                                                            nodes.Add(t);
                                                                            nodes.Add(matchAssignmentExpression());
                                                                            if ((t = fetchToken()).Type != NodeType.Tok_RPar)
                                                                            {
                                                                                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
                                                                            }
                                                                            nodes.Add(t);
                                                                        }
                                                                        else
                                                                        {
                                                                            // The interpret keyword alone commits to this
                                                                            // branch; matchReinterpretation checks the rest of
                                                                            // the form.
                                                                            if (peekToken(laOffset).Type == NodeType.Tok_KeyInterpret)
                                                                            {
                                                                                nodes.Add(matchReinterpretation());
                                                                            }
                                                                            else
                                                                            {
                                                                                // Probe: a qualified name directly followed by LPar
                                                                                // is a function call. matchFunctionCall then takes
                                                                                // the argument list itself, so the postfix loop
                                                                                // below does not see that first LPar.
                                                                                laOffsets.Push(laOffset);
                                                                                laSuccess.Push(true);
                                                                                lookaheadQName();
                                                                                if (laSuccess.Peek())
                                                                                {
                                                                                    if (peekToken(laOffset).Type == NodeType.Tok_LPar)
                                                                                    {
                                                                                        laOffset++;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        laSuccess.Pop();
                                                                                        laSuccess.Push(false);
                                                                                    }
                                                                                }
                                                                                laOffset = laOffsets.Pop();
                                                                                if (laSuccess.Pop())
                                                                                {
                                                                                    nodes.Add(matchFunctionCall());
                                                                                }
                                                                                else
                                                                                {
                                                                                    laOffsets.Push(laOffset);
                                                                                    laSuccess.Push(true);
                                                                                    // With no call, a function object is tried next. Its
                                                                                    // probe has no trailing token test, so it succeeds
                                                                                    // whenever lookaheadFunctionObject leaves the flag
                                                                                    // set.
                                                                                    lookaheadFunctionObject();
                                                                                    laOffset = laOffsets.Pop();
                                                                                    if (laSuccess.Pop())
                                                                                    {
                                                                                        nodes.Add(matchFunctionObject());
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // Last resort: whatever token remains is handed to
                                                                                        // matchQName, so input fitting none of the earlier
                                                                                        // alternatives is judged there.
                                                                                        nodes.Add(matchQName());
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Postfix chain; it continues while the next token is LBracket, LPar or Period.
            // Suffixes are appended as flat siblings after the primary, not nested. For example,
            // `f(x).g(y)[0]` gives [FunctionCall, Period, ObjectFunctionCall, LBracket,
            // expression, RBracket], and readers must fold the children left to right.
            while (true)
            {
                Token ah = peekToken(laOffset);
                t = ah;
                if (ah.Type != NodeType.Tok_LBracket && t.Type != NodeType.Tok_LPar && t.Type != NodeType.Tok_Period)
                {
                    break;
                }
                // After a period, the node list gets the Period token, then one of three things:
                // an ObjectFunctionCall when a name is directly followed by LPar, a plain Name
                // token, or an IntLiteral token.
                if (peekToken(laOffset).Type == NodeType.Tok_Period)
                {
                    nodes.Add((Token)fetchToken());
                    // The period has already been taken, so this probe starts at the token after
                    // it.
                    laOffsets.Push(laOffset);
                    laSuccess.Push(true);
                    if (peekToken(laOffset).Type == NodeType.Tok_Name)
                    {
                        laOffset++;
                    }
                    else
                    {
                        laSuccess.Pop();
                        laSuccess.Push(false);
                    }
                    if (laSuccess.Peek())
                    {
                        if (peekToken(laOffset).Type == NodeType.Tok_LPar)
                        {
                            laOffset++;
                        }
                        else
                        {
                            laSuccess.Pop();
                            laSuccess.Push(false);
                        }
                    }
                    laOffset = laOffsets.Pop();
                    if (laSuccess.Pop())
                    {
                        // A name directly followed by LPar becomes an ObjectFunctionCall, which
                        // takes the name and the arguments together.
                        nodes.Add(matchObjectFunctionCall());
                    }
                    else
                    {
                        if (peekToken(laOffset).Type == NodeType.Tok_Name)
                        {
                            nodes.Add((Token)fetchToken());
                        }
                        else
                        {
                            // The token is neither a name nor a call, so an integer literal is the
                            // only other token accepted after a period.
                            if ((t = fetchToken()).Type != NodeType.Tok_IntLiteral)
                            {
                                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected IntLiteral token.");
                            }
                            nodes.Add(t);
                        }
                    }
                }
                else
                {
                    if (peekToken(laOffset).Type == NodeType.Tok_LBracket)
                    {
                        nodes.Add((Token)fetchToken());
                        // The index is a full assignment expression, and exactly one is allowed
                        // between the brackets.
                        nodes.Add(matchAssignmentExpression());
                        if ((t = fetchToken()).Type != NodeType.Tok_RBracket)
                        {
                            throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RBracket token.");
                        }
                        nodes.Add(t);
                    }
                    else
                    {
                        // Only LPar can remain here, since the loop condition admits just three
                        // tokens. The argument list applies to the previous suffix or primary, as
                        // in the second call of `f(x)(y)`.
                        nodes.Add(matchFunctionCallArguments());
                    }
                }
            }
            return new RuleInstance(NodeType.Rule_BaseExpression, nodes.ToArray());
        }

        /// <summary>
        /// Two spellings are accepted. The tuple keyword followed by parenthesised elements needs
        /// at least one element. A bare parenthesised list needs at least two, so it cannot be
        /// taken for grouping. An element is either a plain assignment expression or an And token
        /// followed by a parenthesised expression; the And and its parentheses stay as separate
        /// children.
        /// </summary>
        private RuleInstance matchTuple()
        {
            List<Node> nodes = new List<Node>();
            Token t;
            if (peekToken(laOffset).Type == NodeType.Tok_KeyTuple)
            {
                nodes.Add((Token)fetchToken());
                if ((t = fetchToken()).Type != NodeType.Tok_LPar)
                {
                    throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LPar token.");
                }
                nodes.Add(t);
                // The first element may be marked with an And token, in which case its expression
                // must be wrapped in its own parentheses.
                if (peekToken(laOffset).Type == NodeType.Tok_And)
                {
                    nodes.Add((Token)fetchToken());
                    if ((t = fetchToken()).Type != NodeType.Tok_LPar)
                    {
                        throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LPar token.");
                    }
                    nodes.Add(t);
                    nodes.Add(matchAssignmentExpression());
                    if ((t = fetchToken()).Type != NodeType.Tok_RPar)
                    {
                        throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
                    }
                    nodes.Add(t);
                }
                else
                {
                    nodes.Add(matchAssignmentExpression());
                }
                // Zero or more further elements, each introduced by a comma. The fetch check
                // inside cannot fail, because the peek just saw the comma.
                while (true)
                {
                    if (peekToken(laOffset).Type != NodeType.Tok_Comma)
                    {
                        break;
                    }
                    if ((t = fetchToken()).Type != NodeType.Tok_Comma)
                    {
                        throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected Comma token.");
                    }
                    nodes.Add(t);
                    if (peekToken(laOffset).Type == NodeType.Tok_And)
                    {
                        nodes.Add((Token)fetchToken());
                        if ((t = fetchToken()).Type != NodeType.Tok_LPar)
                        {
                            throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LPar token.");
                        }
                        nodes.Add(t);
                        nodes.Add(matchAssignmentExpression());
                        if ((t = fetchToken()).Type != NodeType.Tok_RPar)
                        {
                            throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
                        }
                        nodes.Add(t);
                    }
                    else
                    {
                        nodes.Add(matchAssignmentExpression());
                    }
                }
                // After every comma an element is parsed, so the RPar is expected only after a
                // complete element.
                if ((t = fetchToken()).Type != NodeType.Tok_RPar)
                {
                    throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
                }
                nodes.Add(t);
            }
            else
            {
                // Bare form: the LPar is required, and the probe in matchBaseExpression reaches
                // this branch only after seeing it.
                if ((t = fetchToken()).Type != NodeType.Tok_LPar)
                {
                    throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LPar token.");
                }
                nodes.Add(t);
                if (peekToken(laOffset).Type == NodeType.Tok_And)
                {
                    nodes.Add((Token)fetchToken());
                    if ((t = fetchToken()).Type != NodeType.Tok_LPar)
                    {
                        throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LPar token.");
                    }
                    nodes.Add(t);
                    nodes.Add(matchAssignmentExpression());
                    if ((t = fetchToken()).Type != NodeType.Tok_RPar)
                    {
                        throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
                    }
                    nodes.Add(t);
                }
                else
                {
                    nodes.Add(matchAssignmentExpression());
                }
                // onceOrMoreB makes the first comma-and-element step mandatory. While the flag is
                // false the break test is skipped, so a single element reaching here fails at the
                // comma check. After one pass the flag turns true and the loop stops at the first
                // non-comma. The flag lives on a stack because elements can contain nested tuples,
                // which push their own flag.
                onceOrMoreB.Push(false);
                while (true)
                {
                    if (onceOrMoreB.Peek() && peekToken(laOffset).Type != NodeType.Tok_Comma)
                    {
                        break;
                    }
                    if ((t = fetchToken()).Type != NodeType.Tok_Comma)
                    {
                        throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected Comma token.");
                    }
                    nodes.Add(t);
                    if (peekToken(laOffset).Type == NodeType.Tok_And)
                    {
                        nodes.Add((Token)fetchToken());
                        if ((t = fetchToken()).Type != NodeType.Tok_LPar)
                        {
                            throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LPar token.");
                        }
                        nodes.Add(t);
                        nodes.Add(matchAssignmentExpression());
                        if ((t = fetchToken()).Type != NodeType.Tok_RPar)
                        {
                            throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
                        }
                        nodes.Add(t);
                    }
                    else
                    {
                        nodes.Add(matchAssignmentExpression());
                    }
                    onceOrMoreB.Pop();
                    onceOrMoreB.Push(true);
                }
                // Pops this tuple's flag before the closing RPar, so nested and enclosing tuples
                // each see their own flag on top.
                onceOrMoreB.Pop();
                if ((t = fetchToken()).Type != NodeType.Tok_RPar)
                {
                    throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
                }
                nodes.Add(t);
            }
            return new RuleInstance(NodeType.Rule_Tuple, nodes.ToArray());
        }

        /// <summary>
        /// Typed array literal: a type, LBrace, an optional comma-separated list of assignment
        /// expressions, then RBrace. Two elements give [type, LBrace, e1, Comma, e2, RBrace]; an
        /// empty list gives [type, LBrace, RBrace]. Reached after matchBaseExpression's probe saw a
        /// type followed by LBrace.
        /// </summary>
        private RuleInstance matchArray()
        {
            List<Node> nodes = new List<Node>();
            nodes.Add(matchType());
            Token t;
            if ((t = fetchToken()).Type != NodeType.Tok_LBrace)
            {
                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LBrace token.");
            }
            nodes.Add(t);
            // The list is entered only if the next token can begin an assignment expression;
            // otherwise the RBrace is expected at once. A new token that can start an expression
            // must be added to this set as well, or arrays beginning with it fail at the RBrace
            // check.
            Token ah = peekToken(laOffset);
            t = ah;
            if (ah.Type == NodeType.Tok_CharLiteral || t.Type == NodeType.Tok_DoubleLiteral || t.Type == NodeType.Tok_DoubleMinus || t.Type == NodeType.Tok_DoublePlus || t.Type == NodeType.Tok_Exclamation || t.Type == NodeType.Tok_FloatLiteral || t.Type == NodeType.Tok_IntLiteral || t.Type == NodeType.Tok_KeyChar || t.Type == NodeType.Tok_KeyDouble || t.Type == NodeType.Tok_KeyFalse || t.Type == NodeType.Tok_KeyFloat || t.Type == NodeType.Tok_KeyFunction || t.Type == NodeType.Tok_KeyInt || t.Type == NodeType.Tok_KeyInterpret || t.Type == NodeType.Tok_KeyLong || t.Type == NodeType.Tok_KeyString || t.Type == NodeType.Tok_KeyTrue || t.Type == NodeType.Tok_KeyTuple || t.Type == NodeType.Tok_KeyVec3 || t.Type == NodeType.Tok_LongLiteral || t.Type == NodeType.Tok_LPar || t.Type == NodeType.Tok_Minus || t.Type == NodeType.Tok_Name || t.Type == NodeType.Tok_Plus || t.Type == NodeType.Tok_Scope || t.Type == NodeType.Tok_StringLiteral || t.Type == NodeType.Tok_Tilde)
            {
                nodes.Add(matchAssignmentExpression());
                // Every comma must be followed by another element, so a comma directly before
                // RBrace is handed to matchAssignmentExpression.
                while (true)
                {
                    if (peekToken(laOffset).Type != NodeType.Tok_Comma)
                    {
                        break;
                    }
                    if ((t = fetchToken()).Type != NodeType.Tok_Comma)
                    {
                        throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected Comma token.");
                    }
                    nodes.Add(t);
                    nodes.Add(matchAssignmentExpression());
                }
            }
            if ((t = fetchToken()).Type != NodeType.Tok_RBrace)
            {
                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RBrace token.");
            }
            nodes.Add(t);
            return new RuleInstance(NodeType.Rule_Array, nodes.ToArray());
        }

        /// <summary>
        /// Parses the interpret form: keyword, Less, one of the char, int, long, float or double
        /// keywords, Greater, then one parenthesised assignment expression, giving seven children.
        /// Any other target keyword fails with a message naming KeyDouble, since double is the last
        /// alternative checked.
        /// </summary>
        private RuleInstance matchReinterpretation()
        {
            List<Node> nodes = new List<Node>();
            Token t;
            // The caller only peeked at this keyword, so it is fetched and checked again here.
            if ((t = fetchToken()).Type != NodeType.Tok_KeyInterpret)
            {
                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected KeyInterpret token.");
            }
            nodes.Add(t);
            if ((t = fetchToken()).Type != NodeType.Tok_Less)
            {
                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected Less token.");
            }
            nodes.Add(t);
            if (peekToken(laOffset).Type == NodeType.Tok_KeyChar)
            {
                nodes.Add((Token)fetchToken());
            }
            else
            {
                if (peekToken(laOffset).Type == NodeType.Tok_KeyInt)
                {
                    nodes.Add((Token)fetchToken());
                }
                else
                {
                    if (peekToken(laOffset).Type == NodeType.Tok_KeyLong)
                    {
                        nodes.Add((Token)fetchToken());
                    }
                    else
                    {
                        if (peekToken(laOffset).Type == NodeType.Tok_KeyFloat)
                        {
                            nodes.Add((Token)fetchToken());
                        }
                        else
                        {
                            if ((t = fetchToken()).Type != NodeType.Tok_KeyDouble)
                            {
                                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected KeyDouble token.");
                            }
                            nodes.Add(t);
                        }
                    }
                }
            }
            // Greater closes the target type, and the value to reinterpret follows in its own
            // parentheses.
            if ((t = fetchToken()).Type != NodeType.Tok_Greater)
            {
                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected Greater token.");
            }
            nodes.Add(t);
            if ((t = fetchToken()).Type != NodeType.Tok_LPar)
            {
                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected LPar token.");
            }
            nodes.Add(t);
            nodes.Add(matchAssignmentExpression());
            if ((t = fetchToken()).Type != NodeType.Tok_RPar)
            {
                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected RPar token.");
            }
            nodes.Add(t);
            return new RuleInstance(NodeType.Rule_Reinterpretation, nodes.ToArray());
        }

        /// <summary>
        /// Two children: the qualified name and the argument list parsed by
        /// matchFunctionCallArguments. Chosen by matchBaseExpression after its probe saw the name
        /// directly followed by LPar.
        /// </summary>
        private RuleInstance matchFunctionCall()
        {
            List<Node> nodes = new List<Node>();
            nodes.Add(matchQName());
            nodes.Add(matchFunctionCallArguments());
            return new RuleInstance(NodeType.Rule_FunctionCall, nodes.ToArray());
        }

        /// <summary>
        /// Method-style call after a period, with the Name token and the argument list as children.
        /// The Period itself is taken and stored by the postfix loop in matchBaseExpression, so it
        /// is not a child of this rule.
        /// </summary>
        private RuleInstance matchObjectFunctionCall()
        {
            List<Node> nodes = new List<Node>();
            Token t;
            // Checks again the name that the caller's probe already saw before choosing this rule.
            if ((t = fetchToken()).Type != NodeType.Tok_Name)
            {
                throw new ParserException("Line " + t.Line + ", char " + t.CharInLine + ": Expected Name token.");
            }
            nodes.Add(t);
            nodes.Add(matchFunctionCallArguments());
            return new RuleInstance(NodeType.Rule_ObjectFunctionCall, nodes.ToArray());
        }
    }
}
