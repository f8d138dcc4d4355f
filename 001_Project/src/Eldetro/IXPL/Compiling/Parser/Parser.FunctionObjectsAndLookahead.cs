/*
 * Builds parse-tree nodes for function-call argument lists and function objects, and scans ahead
 * to test whether the coming tokens form a type, qualified name, function signature or expression.
 * The match methods take tokens with fetchToken, throw ParserException on a mismatch, and wrap the
 * taken tokens and sub-rule results in a RuleInstance. The lookahead methods here never call
 * fetchToken. They move the shared laOffset cursor through peekToken and record failure by
 * replacing the top of the shared laSuccess stack with false. Speculative tries push entries onto
 * laOffsets and laSuccess and pop both afterwards, so the caller's state is left as it was.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling.Parser
{
    public partial class Parser
    {
        // "rule_functionCallArguments" -> "\"(\" ( rule_assignmentExpression ( \",\" rule_assignmentExpression )* )? \")\""
        private RuleInstance matchFunctionCallArguments()
        {
            // Children are collected in source order: the LPar token, each argument expression
            // with the Comma tokens between them, and the RPar token. With n of at least one
            // argument the RuleInstance gets 2n+1 children, for example five for (a, b). An empty
            // list gives just the two parenthesis tokens.
            List<Node> res = new List<Node>();
            {
                // "("
                Token tmp_token;
                // fetchToken takes the token before it is compared, so the exception reports the
                // line and character of the token that was actually found there.
                if ((tmp_token = fetchToken()).Type != NodeType.Tok_LPar)
                    throw new ParserException("Line " + tmp_token.Line + ", char " +
                        tmp_token.CharInLine + ": Expected LPar token.");
                res.Add((Node)tmp_token);
                
                // ( rule_assignmentExpression ( "," rule_assignmentExpression )* )?
                tmp_token = peekToken(laOffset);
                // The argument list is entered only if the token at laOffset is one of these 27
                // types: literals, unary and prefix operators, type keywords, Name, Scope and
                // LPar. Any other token, RPar included, skips the list and falls through to the
                // RPar check, so an unexpected token here is reported as a missing RPar.
                if (tmp_token.Type == NodeType.Tok_CharLiteral ||
                    tmp_token.Type == NodeType.Tok_DoubleLiteral ||
                    tmp_token.Type == NodeType.Tok_DoubleMinus ||
                    tmp_token.Type == NodeType.Tok_DoublePlus ||
                    tmp_token.Type == NodeType.Tok_Exclamation ||
                    tmp_token.Type == NodeType.Tok_FloatLiteral ||
                    tmp_token.Type == NodeType.Tok_IntLiteral ||
                    tmp_token.Type == NodeType.Tok_KeyChar ||
                    tmp_token.Type == NodeType.Tok_KeyDouble ||
                    tmp_token.Type == NodeType.Tok_KeyFalse ||
                    tmp_token.Type == NodeType.Tok_KeyFloat ||
                    tmp_token.Type == NodeType.Tok_KeyFunction ||
                    tmp_token.Type == NodeType.Tok_KeyInt ||
                    tmp_token.Type == NodeType.Tok_KeyInterpret ||
                    tmp_token.Type == NodeType.Tok_KeyLong ||
                    tmp_token.Type == NodeType.Tok_KeyString ||
                    tmp_token.Type == NodeType.Tok_KeyTrue ||
                    tmp_token.Type == NodeType.Tok_KeyTuple ||
                    tmp_token.Type == NodeType.Tok_KeyVec3 ||
                    tmp_token.Type == NodeType.Tok_LongLiteral ||
                    tmp_token.Type == NodeType.Tok_LPar ||
                    tmp_token.Type == NodeType.Tok_Minus ||
                    tmp_token.Type == NodeType.Tok_Name ||
                    tmp_token.Type == NodeType.Tok_Plus ||
                    tmp_token.Type == NodeType.Tok_Scope ||
                    tmp_token.Type == NodeType.Tok_StringLiteral ||
                    tmp_token.Type == NodeType.Tok_Tilde)
                {
                    // rule_assignmentExpression
                    res.Add((Node)matchAssignmentExpression());
    
                    // Each Comma seen at laOffset commits to another argument. The comma is taken
                    // and matchAssignmentExpression is called from the token after it, so (a,) is
                    // not accepted as a list with an empty last argument.
                    while (peekToken(laOffset).Type == NodeType.Tok_Comma)
                    {
                        // ","
                        if ((tmp_token = fetchToken()).Type != NodeType.Tok_Comma)
                            throw new ParserException("Line " + tmp_token.Line + ", char " +
                                tmp_token.CharInLine + ": Expected Comma token.");
                        // Commas are kept as children of their own, so consumers of the node must
                        // skip them to reach the argument expressions.
                        res.Add((Node)tmp_token);
                        
                        // rule_assignmentExpression
                        res.Add((Node)matchAssignmentExpression());
                    }
                }
                
                // ")"
                if ((tmp_token = fetchToken()).Type != NodeType.Tok_RPar)
                    throw new ParserException("Line " + tmp_token.Line + ", char " +
                        tmp_token.CharInLine + ": Expected RPar token.");
                res.Add((Node)tmp_token);
            }
            // ToArray copies res, so the node's children stay in the order the tokens and
            // sub-rules were matched.
            return new RuleInstance(NodeType.Rule_FunctionCallArguments, res.ToArray());
        }
        // "rule_functionObject" -> "rule_qName rule_functionObjectParameters"
        private RuleInstance matchFunctionObject()
        {
            // A function object is a qualified name directly followed by its angle-bracketed
            // parameter list. No alternative is tried, so the result always has exactly these two
            // children.
            List<Node> res = new List<Node>();
            // rule_qName
            res.Add((Node)matchQName());
        
            // rule_functionObjectParameters
            res.Add((Node)matchFunctionObjectParameters());
            return new RuleInstance(NodeType.Rule_FunctionObject, res.ToArray());
        }
        
        // "rule_functionObjectParameters" -> "\"<\" ( rule_functionObjectParameter ( \",\" rule_functionObjectParameter )* )? \">\""
        private RuleInstance matchFunctionObjectParameters()
        {
            // Children are the Less token, the parameters with Comma tokens between them, and the
            // Greater token. An empty list such as <> yields only the two bracket tokens.
            List<Node> res = new List<Node>();
            {
                // "<"
                Token tmp_token;
                if ((tmp_token = fetchToken()).Type != NodeType.Tok_Less)
                    throw new ParserException("Line " + tmp_token.Line + ", char " +
                        tmp_token.CharInLine + ": Expected Less token.");
                res.Add((Node)tmp_token);
                
                // ( rule_functionObjectParameter ( "," rule_functionObjectParameter )* )?
                tmp_token = peekToken(laOffset);
                // These 12 token types are the first tokens with which lookaheadType can succeed:
                // six base-type keywords, KeyString, KeyTuple, LPar, KeyFunction, Scope and Name.
                // The same set opens the list in lookaheadFunctionDeclarationParameters. Any other
                // token skips the list, and the next check then requires Greater.
                if (tmp_token.Type == NodeType.Tok_KeyChar ||
                    tmp_token.Type == NodeType.Tok_KeyDouble ||
                    tmp_token.Type == NodeType.Tok_KeyFloat ||
                    tmp_token.Type == NodeType.Tok_KeyFunction ||
                    tmp_token.Type == NodeType.Tok_KeyInt ||
                    tmp_token.Type == NodeType.Tok_KeyLong ||
                    tmp_token.Type == NodeType.Tok_KeyString ||
                    tmp_token.Type == NodeType.Tok_KeyTuple ||
                    tmp_token.Type == NodeType.Tok_KeyVec3 ||
                    tmp_token.Type == NodeType.Tok_LPar ||
                    tmp_token.Type == NodeType.Tok_Name ||
                    tmp_token.Type == NodeType.Tok_Scope)
                {
                    // rule_functionObjectParameter
                    res.Add((Node)matchFunctionObjectParameter());
    
                    // The loop runs while a Comma is next. Each comma is added before the
                    // following parameter, so the children alternate parameter, Comma, parameter.
                    while (peekToken(laOffset).Type == NodeType.Tok_Comma)
                    {
                        // ","
                        if ((tmp_token = fetchToken()).Type != NodeType.Tok_Comma)
                            throw new ParserException("Line " + tmp_token.Line + ", char " +
                                tmp_token.CharInLine + ": Expected Comma token.");
                        res.Add((Node)tmp_token);
                        
                        // rule_functionObjectParameter
                        res.Add((Node)matchFunctionObjectParameter());
                    }
                }
                
                // ">"
                if ((tmp_token = fetchToken()).Type != NodeType.Tok_Greater)
                    throw new ParserException("Line " + tmp_token.Line + ", char " +
                        tmp_token.CharInLine + ": Expected Greater token.");
                res.Add((Node)tmp_token);
            }
                
            return new RuleInstance(NodeType.Rule_FunctionObjectParameters, res.ToArray());
        }

        // "rule_functionObjectParameter" -> "rule_type Token_Name?" 
        private RuleInstance matchFunctionObjectParameter()
        {
            // A parameter is a type with an optional Name after it. The name is taken only when
            // the token at laOffset is Tok_Name, so the node has one child (type only) or two
            // (type and name).
            List<Node> res = new List<Node>();
            // rule_type
            res.Add((Node)matchType());
            
            // Token_Name?
            if (peekToken(laOffset).Type == NodeType.Tok_Name)
            {
                res.Add((Node)fetchToken());
            }
            return new RuleInstance(NodeType.Rule_FunctionObjectParameter, res.ToArray());
        }
        // "lookahead_type" -> "lookahead_baseType / lookahead_tupleType / token_KeyString / lookahead_functionType / ( lookahead_qName #29 )"
        private void lookaheadType()
        {
            // The token at laOffset is read without being consumed and picks exactly one
            // alternative. Nothing is retried, so a wrong pick shows up as false on laSuccess
            // rather than through backtracking. laSuccess is not checked on entry, so callers test
            // it first. It must hold at least one entry, because its top is read and replaced.
            Token token = peekToken(laOffset);
            switch (token.Type)
            {
                // lookahead_baseType / lookahead_tupleType / token_KeyString / lookahead_functionType / ( lookahead_qName #29 )
                case NodeType.Tok_KeyChar: // lookahead_baseType
                case NodeType.Tok_KeyDouble: // lookahead_baseType
                case NodeType.Tok_KeyFloat: // lookahead_baseType
                case NodeType.Tok_KeyInt: // lookahead_baseType
                case NodeType.Tok_KeyLong: // lookahead_baseType
                case NodeType.Tok_KeyVec3: // lookahead_baseType
                {
                    // For these six keywords lookaheadBaseType steps over exactly one token and
                    // does not fail, since its checks cover the same six tokens.
                    lookaheadBaseType();
                    break;
                }

                // String is a keyword type of its own outside lookaheadBaseType, so it is stepped
                // over here directly.
                case NodeType.Tok_KeyString: // token_KeyString
                {
                    // token_KeyString:
                    ++laOffset;

                    break;
                }
                case NodeType.Tok_KeyTuple: // lookahead_tupleType
                case NodeType.Tok_LPar: // lookahead_tupleType
                {
                    // Both the tuple keyword and a bare LPar reach lookaheadTupleType, which tells
                    // the two forms apart by that same token.
                    lookaheadTupleType();
                    break;
                }

                default:
                {
                    // Every other token is either a function type or a qualified name. A token
                    // that starts neither, such as an operator, reaches lookaheadQName and fails
                    // on its Name check.
                    if (peekToken(laOffset).Type == NodeType.Tok_KeyFunction)
                    {
                        // lookahead_functionType
                        lookaheadFunctionType();
                    }
                    else
                    {
                        // ( lookahead_qName #29 ) 
                        lookaheadQName();
                    }
                    break;
                }
            }

            // Possible array modifier.
            // Start unrolled loop:
            // lookahead_typeArrayModifier
            if (laSuccess.Peek())
            {
                // Zero or more array modifiers may follow the type. Each round first tries
                // lookaheadTypeArrayModifier on a fresh laSuccess entry from a saved offset, then
                // restores laOffset, and runs it again for real only if the trial succeeded. For
                // int [ ] [ ] followed by a Name, the real runs move laOffset from 1 to 3 to 5,
                // counted from the type's start. The third trial fails, which ends the loop with
                // success still true.
                do
                {
                    laOffsets.Push(laOffset);
                    laSuccess.Push(true);
                    lookaheadTypeArrayModifier();
                    laOffset = laOffsets.Pop();
                    // Popping the trial's own result means a failed trial does not mark the
                    // caller's entry false. That is why a type with no brackets still succeeds,
                    // and why an And used as a reference marker rather than as And [ ] is not
                    // consumed.
                    if (!laSuccess.Pop())
                        break;
                    // The real run repeats the same checks from the restored offset on the
                    // caller's laSuccess entry, advancing laOffset past the optional And and both
                    // brackets.
                    lookaheadTypeArrayModifier();
                } while (laSuccess.Peek());
            }
        }

        // "lookahead_typeArrayModifier" -> "Token_And? Token_LBracket Token_RBracket"
        private void lookaheadTypeArrayModifier()
        {
            // Token_And?
            if (peekToken(laOffset).Type != NodeType.Tok_And)
            {
                ;
            }
            else
            {
                // The And is stepped over before the brackets are looked at. If no LBracket
                // follows, the whole modifier fails, and only the caller's offset restore takes
                // that And back.
                laOffset++;
            }

            // Token_LBracket:
            if (laSuccess.Peek())
            {
                if (peekToken(laOffset).Type != NodeType.Tok_LBracket)
                {
                    // Failure is recorded by replacing the top entry rather than pushing. The
                    // stack depth therefore stays what the caller pushed, and the caller's later
                    // Pop removes exactly its own entry.
                    laSuccess.Pop(); laSuccess.Push(false);
                }
                else
                {
                    laOffset++;
                }
            }

            // Token_RBracket
            if (laSuccess.Peek())
            {
                // This check runs only while the scan is still successful. After a failed
                // LBracket, laOffset stays at the failing token and nothing more is examined.
                if (peekToken(laOffset).Type != NodeType.Tok_RBracket)
                {
                    laSuccess.Pop(); laSuccess.Push(false);
                }
                else
                {
                    ++laOffset;
                }
            }
        }

        // "lookahead_baseType" -> "Token_KeyChar / Token_KeyInt / Token_KeyLong / Token_KeyFloat / Token_KeyDouble / Token_KeyVec3"
        private void lookaheadBaseType()
        {
            // Token_KeyChar
            if (peekToken(laOffset).Type != NodeType.Tok_KeyChar)
            {
                ;
            }
            else
            {
                // The six keywords are tried in a fixed order, and the first match steps over one
                // token and returns. They are distinct token types, so the order does not change
                // the outcome.
                laOffset++;
                return;
            }

            // Token_KeyInt
            if (peekToken(laOffset).Type != NodeType.Tok_KeyInt)
            {
                ;
            }
            else
            {
                laOffset++;
                return;
            }

            // Token_KeyLong
            if (peekToken(laOffset).Type != NodeType.Tok_KeyLong)
            {
                ;
            }
            else
            {
                laOffset++;
                return;
            }

            // Token_KeyFloat
            if (peekToken(laOffset).Type != NodeType.Tok_KeyFloat)
            {
                ;
            }
            else
            {
                laOffset++;
                return;
            }

            // Token_KeyDouble
            if (peekToken(laOffset).Type != NodeType.Tok_KeyDouble)
            {
                ;
            }
            else
            {
                laOffset++;
                return;
            }

            // Token_KeyVec3
            if (peekToken(laOffset).Type != NodeType.Tok_KeyVec3)
            {
                // Reaching this branch means none of the six keywords matched. laOffset is left at
                // the unmatched token and the caller sees false on laSuccess.
                laSuccess.Pop(); laSuccess.Push(false);
            }
            else
            {
                ++laOffset;
            }
        }
        
        // "lookahead_tupleType" -> "( Token_KeyTuple Token_LPar lookahead_type Token_And? Token_Name? ( Token_Comma lookahead_type Token_And? Token_Name? )* Token_RPar ) / ( Token_LPar lookahead_type Token_And? Token_Name? ( Token_Comma lookahead_type Token_And? Token_Name? )+ Token_RPar )"
        private void lookaheadTupleType()
        {
            // The form is chosen by the token at laOffset. The tuple keyword leads to the form
            // that allows a single element. Any other token is handled as the bare parenthesised
            // form, which needs at least two elements.
            switch (peekToken(laOffset).Type)
            {
                // (
                // 	Token_KeyTuple
                // 	Token_LPar
                // 	lookahead_type
                // 	Token_And?
                // 	Token_Name?
                // 	( 
                // 		Token_Comma lookahead_type
                // 		Token_And?
                // 		Token_Name?
                // 	)*
                // 	Token_RPar
                // )
                // /
                // (
                // 	Token_LPar lookahead_type Token_And? Token_Name?
                // 	( 
                // 		Token_Comma lookahead_type
                // 		Token_And?
                // 		Token_Name?
                // 	)+
                // 	Token_RPar
                // )
                case NodeType.Tok_KeyTuple:
                {
                    // Token_KeyTuple
                    ++laOffset;
    
                    // Token_LPar
                    if (laSuccess.Peek())
                    {
                        // The keyword was stepped over without a check because the switch already
                        // saw it. The LPar after it is required.
                        if (peekToken(laOffset).Type != NodeType.Tok_LPar)
                        {
                            laSuccess.Pop(); laSuccess.Push(false);
                        }
                        else
                        {
                            ++laOffset;
                        }
                    }
                
                    // lookahead_type
                    if (laSuccess.Peek())
                        lookaheadType();
                
                    // Token_And?
                    if (laSuccess.Peek() && peekToken(laOffset).Type != NodeType.Tok_And)
                    {
                        ;
                    }
                    else if (laSuccess.Peek())
                    {
                        // The empty branch above is taken when the scan is successful and the
                        // token is something else. This branch advances only when the scan is
                        // still successful and the token is And, so a failed element type leaves
                        // laOffset untouched by the optional steps.
                        laOffset++;
                    }
                
                    // Token_Name?
                    if (laSuccess.Peek() && peekToken(laOffset).Type != NodeType.Tok_Name)
                    {
                        ;
                    }
                    else if (laSuccess.Peek())
                    {
                        laOffset++;
                    }

                    // Start unrolled loop:
                    // Token_Comma lookahead_type Token_And? Token_Name?
                    if (laSuccess.Peek())
                    {
                        // Zero or more further elements follow, each a Comma and then a type, an
                        // optional And and an optional Name. For tuple ( int ) the first round
                        // sees RPar and breaks at once, so a single-element tuple is accepted in
                        // this form.
                        do
                        {
                            // ,
                            if (peekToken(laOffset).Type != NodeType.Tok_Comma)
                            {
                                // Leaving here keeps laSuccess true. A round fails only when
                                // something after its comma fails.
                                break;
                            }
                            else if (peekToken(laOffset).Type != NodeType.Tok_Comma)
                            {
                                laSuccess.Pop(); laSuccess.Push(false);
                            }
                            else
                            {
                                laOffset++;
                            }
                            
                            
                            // lookahed_type
                            if (laSuccess.Peek())
                                lookaheadType();
                            
                            // Token_And?
                            if (laSuccess.Peek() && peekToken(laOffset).Type != NodeType.Tok_And)
                            {
                                ;
                            }
                            else if (laSuccess.Peek())
                            {
                                laOffset++;
                            }
                            
                            // Token_Name?
                            if (laSuccess.Peek() && peekToken(laOffset).Type != NodeType.Tok_Name)
                            {
                                ;
                            }
                            else if (laSuccess.Peek())
                            {
                                laOffset++;
                            }
                            
                        } while (laSuccess.Peek());
                    }

                    // Token_RPar
                    if (laSuccess.Peek())
                    {
                        // The closing RPar is required. For tuple ( int , ) the comma is taken,
                        // lookaheadType then reaches lookaheadQName on the RPar and fails, so the
                        // scan ends as a failure before this check.
                        if (peekToken(laOffset).Type != NodeType.Tok_RPar)
                        {
                            laSuccess.Pop(); laSuccess.Push(false);
                        }
                        else
                        {
                            ++laOffset;
                        }
                    }
                    break;
                }
                default:
                {
                    // Token_LPar
                    if (peekToken(laOffset).Type != NodeType.Tok_LPar)
                    {
                        // The bare form must start with LPar. Any other token fails here, and each
                        // later step is skipped because every one of them tests laSuccess first.
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    else
                    {
                        ++laOffset;
                    }
                    
                    // lookahead_type
                    if (laSuccess.Peek())
                        lookaheadType();
                
                    // Token_And?
                    if (laSuccess.Peek() && peekToken(laOffset).Type != NodeType.Tok_And)
                    {
                        ;
                    }
                    else if (laSuccess.Peek())
                    {
                        laOffset++;
                    }
                
                    // Token_Name?
                    if (laSuccess.Peek() && peekToken(laOffset).Type != NodeType.Tok_Name)
                    {
                        ;
                    }
                    else if (laSuccess.Peek())
                    {
                        laOffset++;
                    }

                    // Start unrolled loop:
                    // Token_Comma lookahead_type Token_And? Token_Name?
                    if (laSuccess.Peek())
                    {
                        // onceOrMoreB holds one flag per active one-or-more loop, and false means
                        // no round has completed yet. While the flag is false, a missing Comma is
                        // a failure rather than a normal end. So ( int ) fails at its RPar, while
                        // ( int , float ) completes one round, breaks in the second on RPar, and
                        // passes.
                        onceOrMoreB.Push(false);
                        while (true)
                        {
                            // ,
                            if (onceOrMoreB.Peek() && peekToken(laOffset).Type != NodeType.Tok_Comma)
                            {
                                break;
                            }
                            else if (peekToken(laOffset).Type != NodeType.Tok_Comma)
                            {
                                // On the first round a non-Comma token makes the whole bare tuple
                                // a failure. This is what demands at least two elements.
                                laSuccess.Pop(); laSuccess.Push(false);
                            }
                            else
                            {
                                laOffset++;
                            }
                            
                            
                            // lookahed_type
                            if (laSuccess.Peek())
                                lookaheadType();
                            
                            // Token_And?
                            if (laSuccess.Peek() && peekToken(laOffset).Type != NodeType.Tok_And)
                            {
                                ;
                            }
                            else if (laSuccess.Peek())
                            {
                                laOffset++;
                            }
                            
                            // Token_Name?
                            if (laSuccess.Peek() && peekToken(laOffset).Type != NodeType.Tok_Name)
                            {
                                ;
                            }
                            else if (laSuccess.Peek())
                            {
                                laOffset++;
                            }

                            // A failed round ends the loop with laSuccess false and the flag
                            // unchanged. Only a complete round reaches the next step, which sets
                            // the flag.
                            if (!laSuccess.Peek())
                                break;
                            // Once a round has completed, the next token that is not a Comma
                            // becomes a normal exit instead of a failure.
                            onceOrMoreB.Pop(); onceOrMoreB.Push(true);
                            
                        }
                        // The flag is popped on both exits from the loop. Nested bare tuples,
                        // which reach this code again through lookaheadType, therefore each read
                        // their own entry.
                        onceOrMoreB.Pop();
                    }

                    // Token_RPar
                    if (laSuccess.Peek())
                    {
                        if (peekToken(laOffset).Type != NodeType.Tok_RPar)
                        {
                            laSuccess.Pop(); laSuccess.Push(false);
                        }
                        else
                        {
                            ++laOffset;
                        }
                    }
                    break;
                }

            }

        }
        
        // "lookahead_functionType" -> "token_KeyFunction token_Less lookahead_fullFunctionTypeSignature token_Greater"
        private void lookaheadFunctionType()
        {
            // token_KeyFunction
            if (peekToken(laOffset).Type != NodeType.Tok_KeyFunction)
            {
                // The scan covers KeyFunction, Less, a full signature and Greater. For KeyFunction
                // Less KeyInt LPar KeyFloat Comma KeyString RPar Greater, laOffset advances by
                // nine, one step per token, and laSuccess stays true. The keyword is checked here
                // too, so a caller that has not tested it still gets a failure on another token.
                laSuccess.Pop(); laSuccess.Push(false);
            }
            else
                ++laOffset;

            // token_Less
            if (laSuccess.Peek())
            {
                if (peekToken(laOffset).Type != NodeType.Tok_Less)
                {
                    laSuccess.Pop(); laSuccess.Push(false);
                }
                else
                    ++laOffset;
            }

            // lookahead_fullFunctionTypeSignature
            if (laSuccess.Peek())
                lookaheadFullFunctionTypeSignature();

            // token_Greater
            if (laSuccess.Peek())
            {
                // The closing Greater is looked for as a single token right after the parameter
                // list's RPar.
                if (peekToken(laOffset).Type != NodeType.Tok_Greater)
                {
                    laSuccess.Pop(); laSuccess.Push(false);
                }
                else
                    ++laOffset;
            }
        }

        // "lookahead_fullFunctionTypeSignature" -> "lookahead_functionReturnType lookahead_functionDeclarationParameters"
        private void lookaheadFullFunctionTypeSignature()
        {
            // lookahead_functionReturnType
            lookaheadFunctionReturnType();

            // lookahead_functionDeclarationParameters
            if (laSuccess.Peek())
                lookaheadFunctionDeclarationParameters();
        }

        
        // "lookahead_functionReturnType" -> "Token_KeyVoid / ( lookahead_type Token_And? )"
        private void lookaheadFunctionReturnType()
        {
            // Token_KeyVoid
            if (peekToken(laOffset).Type != NodeType.Tok_KeyVoid)
            {
                ;
            }
            else
            {
                // Void is taken alone and returns at once, so no And may follow it. Any other
                // token goes through lookaheadType, which can itself fail.
                laOffset++;
                return;
            }

            // lookahead_type
            lookaheadType();

            // Token_And?
            if (laSuccess.Peek() && peekToken(laOffset).Type != NodeType.Tok_And)
            {
                ;
            }
            else if (laSuccess.Peek())
            {
                // After a non-void return type one And is allowed. It is stepped over only while
                // the scan is still successful.
                laOffset++;
            }
        }

        // "lookahead_functionDeclaration" -> "lookahead_functionReturnType Token_Name lookahead_functionDeclarationParameters Token_Semicolon"
        private void lookaheadFunctionDeclaration()
        {
            // lookahead_functionReturnType
            lookaheadFunctionReturnType();
            
            // Token_Name
            if (laSuccess.Peek())
            {
                // A declaration here is a return type, a Name, a parameter list and a Semicolon.
                // Each part is checked only if everything before it succeeded, so the first
                // mismatch decides the result and laOffset stays where that mismatch was found.
                if (peekToken(laOffset).Type != NodeType.Tok_Name)
                {
                    laSuccess.Pop(); laSuccess.Push(false);
                }
                else
                    ++laOffset;
            }

            // lookahead_functionDeclarationParameters
            if (laSuccess.Peek())
                lookaheadFunctionDeclarationParameters();

            // Token_Semicolon
            if (laSuccess.Peek())
            {
                // The Semicolon is required, so a parameter list followed by any other token fails
                // here.
                if (peekToken(laOffset).Type != NodeType.Tok_Semicolon)
                {
                    laSuccess.Pop(); laSuccess.Push(false);
                }
                else
                    ++laOffset;
            }
        }

        // "lookahead_functionDeclarationParameters" -> "Token_LPar ( lookahead_functionDeclarationParameter ( Token_Comma lookahead_functionDeclarationParameter )* )? Token_RPar"
        private void lookaheadFunctionDeclarationParameters()
        {
            // Token_LPar
            if (peekToken(laOffset).Type != NodeType.Tok_LPar)
            {
                // The list must open with LPar. For LPar RPar the switch below finds no parameter
                // start, the list is skipped, and the RPar check passes, advancing laOffset by
                // two.
                laSuccess.Pop(); laSuccess.Push(false);
            }
            else
                ++laOffset;
            
            // ( lookahead_functionDeclarationParameter ( Token_Comma lookahead_functionDeclarationParameter )* )?
            // Start unrolled loop:
            // lookahead_functionDeclarationParameter (  Token_Comma lookahead_functionDeclarationParameter )*
            if (laSuccess.Peek())
            {
                // The switch has no default. Any token outside these 12 type starts leaves
                // laSuccess alone, and the RPar check below decides the result.
                Token token = peekToken(laOffset);
                switch (token.Type)
                {
                    // lookahead_functionDeclarationParameter (  Token_Comma lookahead_functionDeclarationParameter )*
                    case NodeType.Tok_KeyChar:
                    case NodeType.Tok_KeyDouble:
                    case NodeType.Tok_KeyFloat:
                    case NodeType.Tok_KeyFunction:
                    case NodeType.Tok_KeyInt:
                    case NodeType.Tok_KeyLong:
                    case NodeType.Tok_KeyString:
                    case NodeType.Tok_KeyTuple:
                    case NodeType.Tok_KeyVec3:
                    case NodeType.Tok_LPar:
                    case NodeType.Tok_Name:
                    case NodeType.Tok_Scope:
                    {
                        // lookahead_functionDeclarationParameter
                        lookaheadFunctionDeclarationParameter();

                        // ( Token_Comma lookahead_functionDeclarationParameter )*:
                        // Start unrolled loop:
                        // Token_Comma lookahead_functionDeclarationParameter
                        if (laSuccess.Peek())
                        {
                            // After the first parameter, each Comma commits to another parameter.
                            // The loop stops with success intact when the next token is not a
                            // Comma, and with failure when a parameter after a comma fails, as
                            // with a comma right before RPar.
                            do
                            {
                                // Token_Comma
                                if (peekToken(laOffset).Type != NodeType.Tok_Comma)
                                {
                                    break;
                                }
                                else if (peekToken(laOffset).Type != NodeType.Tok_Comma)
                                {
                                    laSuccess.Pop(); laSuccess.Push(false);
                                }
                                else
                                {
                                    ++laOffset;
                                }

                                // lookahead_functionDeclarationParameter
                                if (laSuccess.Peek())
                                    lookaheadFunctionDeclarationParameter();
                            }
                            while (laSuccess.Peek());
                        }
                        break;
                    }
                }
            }
            
            // Token_RPar
            if (laSuccess.Peek())
            {
                // The list closes with RPar. For LPar KeyInt Name Name RPar, the second Name is
                // not a Comma, so the loop ends and this check fails on it.
                if (peekToken(laOffset).Type != NodeType.Tok_RPar)
                {
                    laSuccess.Pop(); laSuccess.Push(false);
                }
                else
                    ++laOffset;
            }
        }
        
        // "lookahead_functionDeclarationParameter" -> "lookahead_type Token_And? Token_Name?"
        private void lookaheadFunctionDeclarationParameter()
        {
            // lookahead_type
            lookaheadType();

            // Token_And?
            if (laSuccess.Peek() && peekToken(laOffset).Type != NodeType.Tok_And)
            {
                ;
            }
            else if (laSuccess.Peek())
            {
                // A parameter is a type, then an optional And, then an optional Name, in that
                // order. In KeyInt Name And the And is not checked again after the Name, so it is
                // left for the caller, which fails unless it expects it.
                laOffset++;
            }
            
            // Token_Name?
            if (laSuccess.Peek() && peekToken(laOffset).Type != NodeType.Tok_Name)
            {
                ;
            }
            else if (laSuccess.Peek())
            {
                laOffset++;
            }
        }
        
        // "lookahead_qName" -> "Token_Scope? Token_Name ( Token_Scope Token_Name )*"
        private void lookaheadQName()
        {
            // Token_Scope?
            if (peekToken(laOffset).Type != NodeType.Tok_Scope)
            {
                ;
            }
            else
            {
                // The leading Scope is optional and is stepped over without testing laSuccess. For
                // Scope Name Scope Name, laOffset advances by four.
                laOffset++;
            }
            
            // Token_Name
            if (laSuccess.Peek())
            {
                if (peekToken(laOffset).Type != NodeType.Tok_Name)
                {
                    // A Name is required after the optional Scope, so a lone Scope or any other
                    // token fails here.
                    laSuccess.Pop(); laSuccess.Push(false);
                }
                else
                    ++laOffset;
            }

            // Start unrolled loop:
            // Token_Scope Token_Name
            if (laSuccess.Peek())
            {
                // Each further Scope commits to a Name after it. Name Scope followed by a literal
                // fails rather than ending the name before the Scope, because the Scope is already
                // stepped over when the Name check runs.
                do
                {
                    // ::
                    if (peekToken(laOffset).Type != NodeType.Tok_Scope)
                    {
                        break;
                    }
                    else if (peekToken(laOffset).Type != NodeType.Tok_Scope)
                    {
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    else
                    {
                        ++laOffset;
                    }

                    // Token_Name
                    if (laSuccess.Peek())
                    {
                        if (peekToken(laOffset).Type != NodeType.Tok_Name)
                        {
                            laSuccess.Pop(); laSuccess.Push(false);
                        }
                        else
                            ++laOffset;
                    }
                } while (laSuccess.Peek());
            }
        }
        
        // "lookahead_qNameDef" -> "Token_Name ( Token_Scope Token_Name )*"
        private void lookaheadQNameDef()
        {
            // Token_Name
            if (peekToken(laOffset).Type != NodeType.Tok_Name)
            {
                // Unlike lookaheadQName, this form accepts no leading Scope. The name must begin
                // with a Name token, so a leading Scope fails at once.
                laSuccess.Pop(); laSuccess.Push(false);
            }
            else
                ++laOffset;

            // Start unrolled loop:
            // Token_Scope Token_Name
            if (laSuccess.Peek())
            {
                // The same committed Scope and Name pairs as in lookaheadQName. The loop ends
                // normally when the next token is not Scope.
                do
                {
                    // ::
                    if (peekToken(laOffset).Type != NodeType.Tok_Scope)
                    {
                        break;
                    }
                    else if (peekToken(laOffset).Type != NodeType.Tok_Scope)
                    {
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    else
                    {
                        ++laOffset;
                    }

                    // Token_Name
                    if (laSuccess.Peek())
                    {
                        if (peekToken(laOffset).Type != NodeType.Tok_Name)
                        {
                            laSuccess.Pop(); laSuccess.Push(false);
                        }
                        else
                            ++laOffset;
                    }
                } while (laSuccess.Peek());
            }
        }

        // "lookahead_assignmentExpression" -> "lookahead_conditionalExpression (   ( token_Assign / token_AssignAdd / token_AssignAt / token_AssignDiv / token_AssignIntAnd / token_AssignIntOr / token_AssignIntXOR / token_AssignMod / token_AssignMul / token_AssignPower / token_AssignShiftL / token_AssignShiftR / token_AssignSub )   lookahead_assignmentExpression )?"
        private void lookaheadAssignmentExpression()
        {
            // lookahead_conditionalExpression
            lookaheadConditionalExpression();
            
            // ( ^^Assignment Operator^ lookahead_assignmentExpression )?
            if (laSuccess.Peek())
            {
                // The conditional expression is scanned first. Only if one of these 13 assignment
                // operators follows does the scan go on, by calling this method again, so a = b +=
                // c nests to the right. Any other token ends the expression with laSuccess
                // unchanged.
                Token token = peekToken(laOffset);
                switch (token.Type)
                {
                    // ( ^^Assignment Operator^ lookahead_assignmentExpression )?
                    case NodeType.Tok_Assign: // token_Assign
                    case NodeType.Tok_AssignAdd: // token_AssignAdd
                    case NodeType.Tok_AssignAt: // token_AssignAt
                    case NodeType.Tok_AssignDiv: // token_AssignDiv
                    case NodeType.Tok_AssignIntAnd: // token_AssignIntAnd
                    case NodeType.Tok_AssignIntOr: // token_AssignIntOr
                    case NodeType.Tok_AssignIntXOR: // token_AssignIntXOR
                    case NodeType.Tok_AssignMod: // token_AssignMod
                    case NodeType.Tok_AssignMul: // token_AssignMul
                    case NodeType.Tok_AssignPower: // token_AssignPower
                    case NodeType.Tok_AssignShiftL: // token_AssignShiftL
                    case NodeType.Tok_AssignShiftR: // token_AssignShiftR
                    case NodeType.Tok_AssignSub: // token_AssignSub
                    {
                        // ^^Assignment Operator^
                        if (peekToken(laOffset).Type == NodeType.Tok_Assign)
                        {
                            laOffset++;
                        }
                        else if (peekToken(laOffset).Type == NodeType.Tok_AssignPower)
                        {
                            laOffset++;
                        }
                        else if (peekToken(laOffset).Type == NodeType.Tok_AssignShiftL)
                        {
                            laOffset++;
                        }
                        else if (peekToken(laOffset).Type == NodeType.Tok_AssignShiftR)
                        {
                            laOffset++;
                        }
                        else if (peekToken(laOffset).Type == NodeType.Tok_AssignAt)
                        {
                            laOffset++;
                        }
                        else if (peekToken(laOffset).Type == NodeType.Tok_AssignAdd)
                        {
                            laOffset++;
                        }
                        else if (peekToken(laOffset).Type == NodeType.Tok_AssignDiv)
                        {
                            laOffset++;
                        }
                        else if (peekToken(laOffset).Type == NodeType.Tok_AssignIntAnd)
                        {
                            laOffset++;
                        }
                        else if (peekToken(laOffset).Type == NodeType.Tok_AssignIntOr)
                        {
                            laOffset++;
                        }
                        else if (peekToken(laOffset).Type == NodeType.Tok_AssignIntXOR)
                        {
                            laOffset++;
                        }
                        else if (peekToken(laOffset).Type == NodeType.Tok_AssignMod)
                        {
                            laOffset++;
                        }
                        else if (peekToken(laOffset).Type == NodeType.Tok_AssignMul)
                        {
                            laOffset++;
                        }
                        else if (peekToken(laOffset).Type == NodeType.Tok_AssignSub)
                        {
                            laOffset++;
                        }
                        else
                        {
                            laSuccess.Pop(); laSuccess.Push(false);
                        }
                        
                        // lookahead_assignmentExpression
                        if (laSuccess.Peek())
                            lookaheadAssignmentExpression();
                        break;
                    }
                }
            }
        }
        // "lookahead_conditionalExpression" -> "lookahead_boolOrExpression ( Token_QuestionMark lookahead_assignmentExpression Token_Colon lookahead_assignmentExpression )?"
        private void lookaheadConditionalExpression()
        {
            // lookahead_boolOrExpression
            lookaheadBoolOrExpression();
            
            // ( Token_QuestionMark lookahead_assignmentExpression Token_Colon lookahead_assignmentExpression )?
            if (laSuccess.Peek() && peekToken(laOffset).Type == NodeType.Tok_QuestionMark)
            {
                // Token_QuestionMark
                ++laOffset;
            
                // lookahead_assignmentExpression
                if (laSuccess.Peek())
                    lookaheadAssignmentExpression();
                
                // Token_Colon
                if (laSuccess.Peek())
                {
                    // Once a QuestionMark has been stepped over, the Colon and the second branch
                    // are required, so a QuestionMark with no Colon after its first branch fails
                    // the scan. Both branches are full assignment expressions.
                    if (peekToken(laOffset).Type != NodeType.Tok_Colon)
                    {
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    else
                        ++laOffset;
                }

                // lookahead_assignmentExpression
                if (laSuccess.Peek())
                    lookaheadAssignmentExpression();
            }
        }
        
        // "lookahead_boolOrExpression" -> "lookahead_boolXORExpression ( Token_DoublePipe lookahead_boolXORExpression )*"  
        private void lookaheadBoolOrExpression()
        {
            // lookahead_boolXORExpression
            lookaheadBoolXORExpression();
            
            // ( Token_DoublePipe lookahead_boolXORExpression )*
            if (laSuccess.Peek())
            {
                // The binary levels form a chain from boolOr down to multiplicative. Each level
                // scans one operand of the next tighter level, then loops over its own operators,
                // so a || b || c takes two rounds. The loop ends with success intact when the next
                // token is not the operator, and with failure when the operand after an operator
                // fails.
                do
                {
                    // Token_DoublePipe
                    if (peekToken(laOffset).Type != NodeType.Tok_DoublePipe)
                    {
                        break;
                    }
                    else if (peekToken(laOffset).Type != NodeType.Tok_DoublePipe)
                    {
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    else
                    {
                        ++laOffset;
                    }
                    
                    // lookahead_boolXORExpression
                    if (laSuccess.Peek())
                        lookaheadBoolXORExpression();
                }
                while (laSuccess.Peek());
            }
        }

        // "lookahead_boolXORExpression" -> "lookahead_boolAndExpression ( Token_DoubleCaret lookahead_boolAndExpression )*"
        private void lookaheadBoolXORExpression()
        {
            // lookahead_boolAndExpression
            lookaheadBoolAndExpression();
            
            // ( Token_DoubleCaret lookahead_boolAndExpression )*
            if (laSuccess.Peek())
            {
                // The same loop shape over DoubleCaret, one level below DoublePipe and one above
                // DoubleAnd.
                do
                {
                    // Token_DoubleCaret
                    if (peekToken(laOffset).Type != NodeType.Tok_DoubleCaret)
                    {
                        break;
                    }
                    else if (peekToken(laOffset).Type != NodeType.Tok_DoubleCaret)
                    {
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    else
                    {
                        ++laOffset;
                    }
                    
                    // lookahead_boolAndExpression
                    if (laSuccess.Peek())
                        lookaheadBoolAndExpression();
                }
                while (laSuccess.Peek());
            }
        }

        // "lookahead_boolAndExpression" -> "lookahead_orExpression ( Token_DoubleAnd lookahead_orExpression )*"
        private void lookaheadBoolAndExpression()
        {
            // lookahead_orExpression
            lookaheadOrExpression();
            
            // ( Token_DoubleAnd lookahead_orExpression )*
            if (laSuccess.Peek())
            {
                // The same loop shape over DoubleAnd. Its operands come from the single-symbol
                // Pipe level.
                do
                {
                    // Token_DoubleAnd
                    if (peekToken(laOffset).Type != NodeType.Tok_DoubleAnd)
                    {
                        break;
                    }
                    else if (peekToken(laOffset).Type != NodeType.Tok_DoubleAnd)
                    {
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    else
                    {
                        ++laOffset;
                    }
                    
                    // lookahead_orExpression
                    if (laSuccess.Peek())
                        lookaheadOrExpression();
                }
                while (laSuccess.Peek());
            }
        }
        // "lookahead_orExpression" -> "lookahead_XORExpression ( Token_Pipe lookahead_XORExpression )*"  
        private void lookaheadOrExpression()
        {
            // lookahead_XORExpression
            lookaheadXORExpression();
            
            // ( Token_Pipe lookahead_XORExpression )*
            if (laSuccess.Peek())
            {
                // Pipe is scanned here, below the double-symbol operators, with XOR-level
                // operands.
                do
                {
                    // Token_Pipe
                    if (peekToken(laOffset).Type != NodeType.Tok_Pipe)
                    {
                        break;
                    }
                    else if (peekToken(laOffset).Type != NodeType.Tok_Pipe)
                    {
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    else
                    {
                        ++laOffset;
                    }
                    
                    // lookahead_XORExpression
                    if (laSuccess.Peek())
                        lookaheadXORExpression();
                }
                while (laSuccess.Peek());
            }
        }
        // "lookahead_XORExpression" -> "lookahead_andExpression ( Token_Caret lookahead_andExpression )*"
        private void lookaheadXORExpression()
        {
            // lookahead_andExpression
            lookaheadAndExpression();
            
            // ( Token_Caret lookahead_andExpression )*
            if (laSuccess.Peek())
            {
                // Caret repeats over And-level operands in the same way.
                do
                {
                    // Token_Caret
                    if (peekToken(laOffset).Type != NodeType.Tok_Caret)
                    {
                        break;
                    }
                    else if (peekToken(laOffset).Type != NodeType.Tok_Caret)
                    {
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    else
                    {
                        ++laOffset;
                    }
                    
                    // lookahead_andExpression
                    if (laSuccess.Peek())
                        lookaheadAndExpression();
                }
                while (laSuccess.Peek());
            }
        }
        // "lookahead_andExpression" -> "lookahead_equalityExpression ( Token_And lookahead_equalityExpression )*"
        private void lookaheadAndExpression()
        {
            // lookahead_equalityExpression
            lookaheadEqualityExpression();
            
            // ( Token_And lookahead_equalityExpression )*
            if (laSuccess.Peek())
            {
                // The single And token is a binary operator at this level. In types and parameters
                // the same token is an optional marker, and the type scanners in this file do not
                // call into these expression scanners.
                do
                {
                    // Token_And
                    if (peekToken(laOffset).Type != NodeType.Tok_And)
                    {
                        break;
                    }
                    else if (peekToken(laOffset).Type != NodeType.Tok_And)
                    {
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    else
                    {
                        ++laOffset;
                    }

                    // lookahead_equalityExpression
                    if (laSuccess.Peek())
                        lookaheadEqualityExpression();
                }
                while (laSuccess.Peek());
            }
        }
        // "lookahead_equalityExpression" -> "lookahead_relationalExpression ( ( Token_NotEquals / Token_Equals ) lookahead_relationalExpression )*"
        private void lookaheadEqualityExpression()
        {
            // lookahead_relationalExpression
            lookaheadRelationalExpression();
            
            // ( ( Token_NotEquals / Token_Equals ) lookahead_relationalExpression )*
            if (laSuccess.Peek())
            {
                // Equals and NotEquals may repeat, so a == b != c takes two rounds.
                do
                {
                    // Token_NotEquals / Token_Equals
                    Token token = peekToken(laOffset);
                    switch (token.Type)
                    {
                        // ( Token_NotEquals / Token_Equals )
                        case NodeType.Tok_Equals:
                        case NodeType.Tok_NotEquals:
                        {
                            if (peekToken(laOffset).Type == NodeType.Tok_Equals)
                            {
                                laOffset++;
                            }
                            else if (peekToken(laOffset).Type == NodeType.Tok_NotEquals)
                            {
                                laOffset++;
                            }
                            else
                            {
                                laSuccess.Pop(); laSuccess.Push(false);
                            }
                            
                            // lookahead_relationalExpression
                            if (laSuccess.Peek())
                                lookaheadRelationalExpression();
                            break;
                        }
                        default:
                            // This return leaves the whole method, not just the switch, ending the
                            // loop with laSuccess unchanged. The other levels with a switch end
                            // the same way.
                            return;
                    }
                }
                while (laSuccess.Peek());
            }
        }

        // "lookahead_relationalExpression" -> "lookahead_shiftExpression ( ( Token_Less / Token_Greater / Token_LessOrEqual / Token_GreaterOrEqual ) lookahead_shiftExpression )*"
        private void lookaheadRelationalExpression()
        {
            // lookahead_shiftExpression
            lookaheadShiftExpression();

            // ( ( Token_Less / Token_Greater / Token_LessOrEqual / Token_GreaterOrEqual ) lookahead_shiftExpression )*
            if (laSuccess.Peek())
            {
                // Less and Greater are taken here as relational operators, so in an expression a <
                // b > c is scanned as two rounds of this loop.
                do
                {
                    Token token = peekToken(laOffset);
                    switch (token.Type)
                    {
                        // Token_Less / Token_Greater / Token_LessOrEqual / Token_GreaterOrEqual
                        case NodeType.Tok_Greater:
                        case NodeType.Tok_GreaterOrEqual:
                        case NodeType.Tok_Less:
                        case NodeType.Tok_LessOrEqual:
                        {
                            if (peekToken(laOffset).Type == NodeType.Tok_Less)
                            {
                                laOffset++;
                            }
                            else if (peekToken(laOffset).Type == NodeType.Tok_Greater)
                            {
                                laOffset++;
                            }
                            else if (peekToken(laOffset).Type == NodeType.Tok_LessOrEqual)
                            {
                                laOffset++;
                            }
                            else if (peekToken(laOffset).Type == NodeType.Tok_GreaterOrEqual)
                            {
                                laOffset++;
                            }
                            else
                            {
                                laSuccess.Pop(); laSuccess.Push(false);
                            }
                            // lookahead_shiftExpression
                            if (laSuccess.Peek())
                                lookaheadShiftExpression();
                            break;
                        }
                        default:
                            return;
                    }
                }
                while (laSuccess.Peek());
            }
        }
        // "lookahead_shiftExpression" -> ( lookahead_additiveExpression ( ( Token_ShiftL / Token_ShiftR ) lookahead_additiveExpression )* )
        private void lookaheadShiftExpression()
        {
            // lookahead_additiveExpression
            lookaheadAdditiveExpression();
            
            // ( ( Token_ShiftL / Token_ShiftR ) lookahead_additiveExpression )*
            if (laSuccess.Peek())
            {
                // ShiftL and ShiftR repeat left to right over additive operands and end like the
                // levels above when any other token follows.
                do
                {
                    Token token = peekToken(laOffset);
                    switch (token.Type)
                    {
                        // ( Token_ShiftL / Token_ShiftR )
                        case NodeType.Tok_ShiftL:
                        case NodeType.Tok_ShiftR:
                        {
                            if (peekToken(laOffset).Type == NodeType.Tok_ShiftL)
                            {
                                laOffset++;
                            }
                            else if (peekToken(laOffset).Type == NodeType.Tok_ShiftR)
                            {
                                laOffset++;
                            }
                            else
                            {
                                laSuccess.Pop(); laSuccess.Push(false);
                            }
                            
                            // lookahead_additiveExpression
                            if (laSuccess.Peek())
                                lookaheadAdditiveExpression();
                            break;
                        }
                        default:
                            return;
                    }
                }
                while (laSuccess.Peek());
            }
        }
        // "lookahead_additiveExpression" -> ( lookahead_multiplicativeExpression ( ( Token_Plus / Token_Minus ) lookahead_multiplicativeExpression )* )
        private void lookaheadAdditiveExpression()
        {
            // lookahead_multiplicativeExpression
            lookaheadMultiplicativeExpression();

            // ( ( Token_Plus / Token_Minus ) lookahead_multiplicativeExpression )*
            if (laSuccess.Peek())
            {
                // Plus and Minus here sit between two operands. A Plus or Minus at the start of an
                // operand is handled by lookaheadUnaryExpression instead.
                do
                {
                    Token token = peekToken(laOffset);
                    switch (token.Type)
                    {
                        // Token_Plus / Token_Minus
                        case NodeType.Tok_Minus:
                        case NodeType.Tok_Plus:
                        {
                            if (peekToken(laOffset).Type == NodeType.Tok_Plus)
                            {
                                laOffset++;
                            }
                            else if (peekToken(laOffset).Type == NodeType.Tok_Minus)
                            {
                                laOffset++;
                            }
                            else
                            {
                                laSuccess.Pop(); laSuccess.Push(false);
                            }
                            

                            // lookahead_multiplicativeExpression
                            if (laSuccess.Peek())
                                lookaheadMultiplicativeExpression();
                            break;
                        }
                        default:
                            return;
                    }
                }
                while (laSuccess.Peek());
            }
        }
        // "lookahead_multiplicativeExpression" -> ( lookahead_unaryExpression ( ( Token_Asterisk / Token_Slash / Token_Percent ) lookahead_unaryExpression )* )
        private void lookaheadMultiplicativeExpression()
        {
            // lookahead_unaryExpression
            lookaheadUnaryExpression();
            
            // ( ( Token_Asterisk / Token_Slash / Token_Percent ) lookahead_unaryExpression )*
            if (laSuccess.Peek())
            {
                // Asterisk, Slash and Percent form the tightest binary level, over unary operands.
                do
                {
                    Token token = peekToken(laOffset);
                    switch (token.Type)
                    {
                        // Token_Asterisk / Token_Slash / Token_Percent
                        case NodeType.Tok_Asterisk:
                        case NodeType.Tok_Percent:
                        case NodeType.Tok_Slash:
                        {
                            if (peekToken(laOffset).Type == NodeType.Tok_Asterisk)
                            {
                                laOffset++;
                            }
                            else if (peekToken(laOffset).Type == NodeType.Tok_Slash)
                            {
                                laOffset++;
                            }
                            else if (peekToken(laOffset).Type == NodeType.Tok_Percent)
                            {
                                laOffset++;
                            }
                            else
                            {
                                laSuccess.Pop(); laSuccess.Push(false);
                            }

                            // lookahead_unaryExpression
                            if (laSuccess.Peek())
                                lookaheadUnaryExpression();
                            break;
                        }
                        default:
                            return;
                    }
                }
                while (laSuccess.Peek());
            }
        }
        // "lookahead_unaryExpression" -> "( ( Token_Exclamation / Token_Tilde / Token_Plus ) lookahead_unaryExpression ) / ( Token_Minus ( Token_IntLiteral / lookahead_unaryExpression ) ) / lookahead_powerExpression"
        private void lookaheadUnaryExpression()
        {
            // The token at laOffset picks the alternative. Exclamation, Tilde and Plus prefix
            // another unary expression, Minus has its own case, and anything else is a power
            // expression. Prefixes may stack, so in Exclamation Tilde Name both prefixes are
            // stepped over by recursion.
            Token token = peekToken(laOffset);
            switch (token.Type)
            {
                // Token_Exclamation / Token_Tilde / Token_Plus
                case NodeType.Tok_Exclamation:
                case NodeType.Tok_Plus:
                case NodeType.Tok_Tilde:
                {
                    if (peekToken(laOffset).Type == NodeType.Tok_Exclamation)
                    {
                        ++laOffset;
                    }
                    else if (peekToken(laOffset).Type == NodeType.Tok_Tilde)
                    {
                        ++laOffset;
                    }
                    else if (peekToken(laOffset).Type == NodeType.Tok_Plus)
                    {
                        ++laOffset;
                    }
                    else
                    {
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    
                    // lookahead_unaryExpression
                    if (laSuccess.Peek())
                        lookaheadUnaryExpression();
                    break;
                }
                case NodeType.Tok_Minus: // Token_Minus (Token_IntLiteral / lookahead_unaryExpression))
                {
                    // Token_Minus
                    ++laOffset;
    
                    if (laSuccess.Peek())
                    {
                        // Right after a Minus, an IntLiteral is taken as one unit and nothing more
                        // is scanned in this method. So Minus IntLiteral stops here, while Minus
                        // Name goes on through the power and incDec levels.
                        if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                        {
                            ++laOffset;
                        }
                        else
                            // lookahead_unaryExpression
                            lookaheadUnaryExpression();
                    }
                    break;
                }
                // lookaheadPowerExpression scans an incDec operand and, when Tok_Power follows,
                // calls itself for the right side, so a chain of powers nests to the right.
                default:
                    // lookahead_powerExpression
                    lookaheadPowerExpression();
                    break;
            }
        }
        
        // "lookahead_powerExpression" -> "lookahead_incDecExpression ( Token_Power lookahead_powerExpression )?"
        private void lookaheadPowerExpression()
        {
            // lookahead_incDecExpression
            lookaheadIncDecExpression();
            
            // ( Token_Power lookahead_powerExpression )?
            if (laSuccess.Peek() && peekToken(laOffset).Type == NodeType.Tok_Power)
            {
                // Token_Power
                ++laOffset;

                // lookahead_powerExpression
                if (laSuccess.Peek())
                    lookaheadPowerExpression();
            }
        }
        // "lookahead_incDecExpression" -> "lookahead_preIncDecExpression / ( lookahead_postIncDecExpression )"
        private void lookaheadIncDecExpression()
        {
            // lookahead_preIncDecExpression:
            // Token_DoublePlus / Token_DoubleMinus
            laOffsets.Push(laOffset);
            // First trial: a fresh laSuccess entry and the saved laOffset test only whether the
            // next token is DoublePlus or DoubleMinus. The trial just decides the branch; its
            // offset change is undone and its entry popped below.
            laSuccess.Push(true);
            if (peekToken(laOffset).Type != NodeType.Tok_DoublePlus)
            {
                if (peekToken(laOffset).Type != NodeType.Tok_DoubleMinus)
                {
                    laSuccess.Pop(); laSuccess.Push(false);
                }
                else
                {
                    ++laOffset;
                }
            }
            else
            {
                if (peekToken(laOffset).Type != NodeType.Tok_DoublePlus)
                {
                    laSuccess.Pop(); laSuccess.Push(false);
                }
                else
                {
                    ++laOffset;
                }
            }
            laOffset = laOffsets.Pop();
            // With a prefix operator present, the real scan runs from the restored offset in
            // lookaheadPreIncDecExpression and the method ends without trying the other
            // alternatives.
            if (laSuccess.Pop())
            {
                // lookahead_preIncDecExpression
                lookaheadPreIncDecExpression();
                return;
            }
            // (lookahead_postIncDecExpression)
            // lookahead_postIncDecExpression:
            // lookahead_baseExpression
            laOffsets.Push(laOffset);
            // Second trial: scan a base expression and require DoublePlus or DoubleMinus right
            // after it. A base expression followed by any other token makes this trial fail.
            laSuccess.Push(true);
            lookaheadBaseExpression();

            // Token_DoublePlus / Token_DoubleMinus
            if (laSuccess.Peek())
            {
                if (peekToken(laOffset).Type != NodeType.Tok_DoublePlus)
                {
                    if (peekToken(laOffset).Type != NodeType.Tok_DoubleMinus)
                    {
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    else
                    {
                        ++laOffset;
                    }
                }
                else
                {
                    if (peekToken(laOffset).Type != NodeType.Tok_DoublePlus)
                    {
                        laSuccess.Pop(); laSuccess.Push(false);
                    }
                    else
                    {
                        ++laOffset;
                    }
                }
            }
            laOffset = laOffsets.Pop();
            // laOffset is back at the operand's start in both cases, so the chosen scan below runs
            // over the same tokens again. A plain operand is therefore scanned twice by
            // lookaheadBaseExpression, once in the trial and once at the end.
            if (laSuccess.Pop())
            {
                // lookahead_postIncDecExpression
                lookaheadPostIncDecExpression();
                return;
            }
            
            // lookahead_baseExpression
            lookaheadBaseExpression();
        }

        // "lookahead_preIncDecExpression" -> "( Token_DoublePlus / Token_DoubleMinus ) lookahead_baseExpression"
        private void lookaheadPreIncDecExpression()
        {
            // Token_DoublePlus / Token_DoubleMinus
            if (peekToken(laOffset).Type != NodeType.Tok_DoublePlus)
            {
                // DoubleMinus is checked when the token is not DoublePlus. Either one is stepped
                // over; anything else fails and skips the base expression. When called from
                // lookaheadIncDecExpression, its trial has already found one of the two, so that
                // failure branch is not reached there.
                if (peekToken(laOffset).Type != NodeType.Tok_DoubleMinus)
                {
                    laSuccess.Pop(); laSuccess.Push(false);
                }
                else
                {
                    ++laOffset;
                }
            }
            else
            {
                ++laOffset;
            }
            
            // lookahead_baseExpression
            if (laSuccess.Peek())
                lookaheadBaseExpression();
        }
    }
}
