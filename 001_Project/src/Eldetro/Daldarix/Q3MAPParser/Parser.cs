/*
 * Turns the text of a brace-structured map source into a tree of RuleInstance and Token nodes. It
 * pairs a hand-expanded character lexer with a recursive-descent parser that looks one token
 * ahead. Parse resets the cursor fields and calls matchStart, and each match method then peeks at
 * the next token to choose an alternative and consumes tokens with fetchToken. fetchToken hands
 * out buffered lookahead first and otherwise lexes a new token from source. Comments and
 * whitespace are collected before each token and stored inside it, so the tree keeps every
 * character of the input. Cursor, line and column live in shared instance fields, so one instance
 * parses one source at a time, and any malformed input ends in a ParserException naming a line and
 * column.
 */
using System;
using System.Collections.Generic;


// ReSharper disable InconsistentNaming
namespace Eldetro.Daldarix.Q3MAPParser
{
   /// <summary>
   /// Every grammar rule has a match method of the same name, and every lexical rule is an inline
   /// region of fetchToken or matchFillerTokens; all of them read and move the same cursor fields
   /// below.
   /// </summary>
   public class Parser
   {
      /// <summary>
      /// Text being scanned; Parse sets it and sets it back to null when parsing returns or throws.
      /// </summary>
      private string source;
      /// <summary>
      /// Index of the next unread character; every lexing branch advances it, and a failed
      /// alternative restores it from the indices stack.
      /// </summary>
      private int index;
      /// <summary>
      /// Cached source length; the test index != length guards every character read, and index ==
      /// length means end of input.
      /// </summary>
      private int length;
      /// <summary>
      /// One-based line of the cursor; only '\n' increments it, so "\r\n" and "\n" each count as
      /// one line break and a lone '\r' counts as none.
      /// </summary>
      private int currLine;
      /// <summary>
      /// One-based column of the cursor; reset to 1 after '\n', unchanged by '\r', and advanced by
      /// one for every other character, tab included.
      /// </summary>
      private int currChar;
      /// <summary>
      /// Offset passed to every peekToken call in the rule methods; Parse sets it to 0 and nothing
      /// in this class changes it, so each parsing decision looks at the next unconsumed token.
      /// </summary>
      private int laOffset;
      /// <summary>
      /// Set when the EOF token is produced, so reaching the end a second time throws instead of
      /// yielding another EOF.
      /// </summary>
      private bool eofReached;
      /// <summary>
      /// Tokens lexed ahead by peekToken, kept in source order; fetchToken(true) takes from the
      /// front of this list before lexing anything new.
      /// </summary>
      private readonly List<Token> peekedTokens;
      private readonly Stack<bool> laSuccess;
      private readonly Stack<int> laOffsets;
      /// <summary>
      /// One flag per "one or more" loop in progress: pushed as false on entry, replaced by true
      /// after each successful pass, popped on exit. Nested rule calls push their own entries, so
      /// the loop in matchPatchDef and the one in matchPatchDefColumn do not disturb each other.
      /// </summary>
      private readonly Stack<bool> onceOrMoreB;
      /// <summary>
      /// Scratch list that matchFillerTokens fills; it is cleared on each call and copied out with
      /// ToArray.
      /// </summary>
      private readonly List<Token> tokens;
      /// <summary>
      /// Backtracking stack of saved indexes. Each optional or alternative part of a lexical rule
      /// pushes index before it tries to match and pops it afterwards, writing it back into index
      /// on failure.
      /// </summary>
      private readonly Stack<int> indices;
      /// <summary>
      /// Saved line numbers, pushed only by rules that can cross a line break (comments and string
      /// literals); numbers and names never contain a newline, so they save only index and column.
      /// </summary>
      private readonly Stack<int> currLines;
      /// <summary>
      /// Saved columns, pushed and popped in step with indices.
      /// </summary>
      private readonly Stack<int> currChars;

      /// <summary>
      /// The collections are created once and reused; the per-parse values are set by Parse.
      /// </summary>
      public Parser()
      {
         peekedTokens = new List<Token>();
         laSuccess = new Stack<bool>();
         laOffsets = new Stack<int>();
         onceOrMoreB = new Stack<bool>();
         tokens = new List<Token>();
         indices = new Stack<int>();
         currLines = new Stack<int>();
         currChars = new Stack<int>();
      }

      /// <summary>
      /// Parses the whole source and returns the Rule_Start node. For an empty string, the first
      /// lookahead lexes straight to EOF, the Entity loop stops at once, and the result has the EOF
      /// token as its only child. A null source throws on source.Length.
      /// </summary>
      public RuleInstance Parse(string source)
      {
         this.source = source;
         // Resets the cursor and the EOF flag so that the same instance can parse again; lines and
         // columns count from 1.
         index = 0;
         length = source.Length;
         eofReached = false;
         laOffset = 0;
         currLine = 1;
         currChar = 1;

         // The finally clears the lookahead buffer and the loop flags even when a ParserException
         // escapes, so no stale peeked token leaks into the next Parse. The filler list and the
         // backtracking stacks are cleared at the start of each lexing call instead.
         try
         {
            return matchStart();
         }
         finally
         {
            this.source = null;
            peekedTokens.Clear();
            laSuccess.Clear();
            laOffsets.Clear();
            onceOrMoreB.Clear();
         }
      }

      /// <summary>
      /// The form the rule methods use: it consumes the oldest buffered lookahead token if there is
      /// one, otherwise it lexes a new token.
      /// </summary>
      private Token fetchToken()
      {
         return fetchToken(true);
      }
      /// <summary>
      /// Returns the token offset places ahead without consuming it. It lexes with
      /// fetchToken(false) so that filling the buffer never reads from it, and appends each token.
      /// When EOF is lexed first, offset is pulled back to the EOF slot, so looking past the end
      /// yields EOF. The break also stops further lexing, which would throw once eofReached is set.
      /// </summary>
      private Token peekToken(int offset)
      {
         while(peekedTokens.Count <= offset)
         {
            var token = fetchToken(false);
            peekedTokens.Add(token);

            if (token.Type == NodeType.Tok_EOF)
            {
               offset = peekedTokens.Count - 1;
               break;
            }
         }
         return peekedTokens[offset];
      }
      /// <summary>
      /// Consumes a run of line comments and whitespace starting at index and returns them in
      /// source order, one token per comment and one per unbroken whitespace run. Each pass tries a
      /// comment first, then whitespace, and the loop ends only when neither matches a single
      /// character. For "  // a\n\tx" it returns Whitespace "  ", SingleLineComment "// a\n" and
      /// Whitespace "\t", leaving index on 'x'.
      /// </summary>
      private Token[] matchFillerTokens()
      {
         // The scratch collections are reset on entry; the returned array is a copy, so the next
         // call's Clear does not touch tokens that were already handed out.
         tokens.Clear();
         indices.Clear();
         currLines.Clear();
         currChars.Clear();
         while (true)
         {
            char tmpChar;
            bool success;
            // Start of the filler token being tried; used for its Substring and for its line and
            // column.
            var tokenStart = index;
            var tokenLine = currLine;
            var tokenChar = currChar;


            #region Comment | Whitespace
            // (Comment | Whitespace)
            {
               success = true;
               // A comment can end with a line break, so the line is saved along with index and
               // column, allowing the cursor to be rewound completely.
               indices.Push(index);
               currLines.Push(currLine);
               currChars.Push(currChar);
               #region Comment
               // Comment
               {
                  // A comment begins with two slashes, and index + 1 < length makes sure both
                  // characters exist before comparing. Filler runs before any token rule, so "//"
                  // at a token boundary always starts a comment, even though '/' is also a name
                  // character.
                  if (index + 1 < length && string.Compare(source, index, "//", 0, 2) == 0)
                  {
                     index += 2;
                     currChar += 2;
                  }
                  else
                     success = false;


                  if (success)
                  {
                     #region  SingleLineCharInput*
                     // SingleLineCharInput*
                     while(true)
                     {
                        // Takes the rest of the line, stopping before '\r' or '\n' or at the end
                        // of input.
                        if (index != length && ((tmpChar = source[index]) != '\r' && tmpChar != '\n'))
                        {
                           index++;
                           currChar++;
                        }
                        else
                           break;
                     }
                     // Zero or more characters always succeeds, including an empty comment body.
                     success = true;
                     #endregion
                  }

                  if (success)
                  {
                     #region LineTerminatorOrEOF
                     // LineTerminatorOrEOF
                     {
                        // "\r\n" is tried first as one terminator so that it advances the line
                        // once; otherwise a single '\r' or '\n' is taken.
                        if (index + 1 < length && string.Compare(source, index, "\r\n", 0, 2) == 0)
                        {
                           index += 2;
                           currLine++;
                           currChar = 1;
                        }
                        else
                           success = false;


                        if (!success)
                        {
                           success = true;
                           if (index != length && ((tmpChar = source[index]) == '\r' || tmpChar == '\n'))
                           {
                              index++;
                              // A lone '\r' is consumed without changing the line or the column.
                              if (tmpChar == '\r')
                              {
                              }
                              else if (tmpChar == '\n')
                              {
                                 currLine++;
                                 currChar = 1;
                              }
                           }
                           else
                              success = false;
                        }
                        // The terminator is optional: a comment on the last line with no newline
                        // ends at the end of input and still succeeds. When a terminator is
                        // present, it becomes part of the comment token's text.
                        success = true;
                     }
                     #endregion
                  }

               }
               #endregion


               // Once "//" has matched, success is true here; only a missing "//" rewinds, and
               // then the cursor returns to tokenStart.
               if (success)
               {
                  indices.Pop();
                  currLines.Pop();
                  currChars.Pop();
               }
               else
               {
                  index = indices.Pop();
                  currLine = currLines.Pop();
                  currChar = currChars.Pop();
               }

               if (success)
               {
                  // Filler tokens are given null for their own filler list.
                  tokens.Add(new Token(null, NodeType.Tok_SingleLineComment, source.Substring(tokenStart, index - tokenStart), tokenLine, tokenChar));
               }
               else
               {
                  #region Whitespace
                  // Whitespace
                  {
                     #region  (Tab | Space | LineTerminator)+
                     // (Tab | Space | LineTerminator)+
                     success = true;
                     // Whitespace is one or more tabs, spaces, '\r' or '\n'. The flag on top of
                     // the stack turns true after the first character, so the final Pop reports
                     // whether anything was consumed.
                     onceOrMoreB.Push(false);
                     while(true)
                     {
                        #region Tab | Space | LineTerminator
                        // Tab | Space | LineTerminator
                        {
                           if (index != length && ((tmpChar = source[index]) == '\t' || tmpChar == ' ' || tmpChar == '\r' || tmpChar == '\n'))
                           {
                              index++;
                              // Line and column follow the same rules as elsewhere: '\r' changes
                              // neither, '\n' moves to the next line at column 1, and tab and
                              // space add one column.
                              if (tmpChar == '\r')
                              {
                              }
                              else if (tmpChar == '\n')
                              {
                                 currLine++;
                                 currChar = 1;
                              }
                              else
                              {
                                 currChar++;
                              }
                           }
                           else
                              success = false;
                        }
                        #endregion


                        if (!success)
                           break;
                        else
                        {
                           onceOrMoreB.Pop();
                           onceOrMoreB.Push(true);
                        }
                     }
                     // False here means the character at index is neither comment nor whitespace.
                     success = onceOrMoreB.Pop();
                     #endregion
                  }
                  #endregion

                  // Neither a comment nor whitespace starts at index, so the filler run is over;
                  // this break is the loop's only exit.
                  if (!success)
                     break;
                  else
                     tokens.Add(new Token(null, NodeType.Tok_Whitespace, source.Substring(tokenStart, index - tokenStart), tokenLine, tokenChar));
               }
            }
            #endregion
         }

         return tokens.ToArray();
      }
      /// <summary>
      /// Returns the next token. With usePeeked, it serves the oldest buffered token. Otherwise it
      /// lexes: filler first, then the first rule that matches at index, in this order: Float,
      /// Integer, Name, the six bracket tokens, StringLiteral. The order settles overlaps, since
      /// "1.5" must be tried as Float before Integer could take "1". Each failed rule rewinds so
      /// that the next one starts at the same place.
      /// </summary>
      private Token fetchToken(bool usePeeked)
      {
         Token token;
         if (usePeeked && peekedTokens.Count != 0)
         {
            // The front of the buffer is the oldest lookahead, so tokens come out in source order.
            token = peekedTokens[0];
            peekedTokens.RemoveAt(0);
            return token;
         }

         // Filler is consumed before the end-of-input check, so trailing comments and whitespace
         // are attached to the EOF token.
         var fillerTokens = matchFillerTokens();

         char tmpChar;
         bool success;

         if (index == length)
         {
            // Only one EOF token is produced per parse; asking the lexer for another token after
            // it throws here.
            if (eofReached)
               throw new ParserException("Line " + currLine + ", char " + currChar + ": EOF already reached.");

            eofReached = true;
            return new Token(fillerTokens, NodeType.Tok_EOF, "", currLine, currChar);
         }

         // Each token attempt starts with empty backtracking stacks, and each push below has a
         // matching pop on both the success path and the failure path.
         indices.Clear();
         currLines.Clear();
         currChars.Clear();
         // The token's text and position start here, after the filler, so filler text never
         // appears in a token's own text.
         var tokenStart = index;
         var tokenLine = currLine;
         var tokenChar = currChar;

         #region Float
         // Float
         {
            // Float is an optional sign followed by either (FloatDec1 or FloatDec2) with an
            // optional exponent, or FloatDec3. "-0.5" matches FloatDec1. ".5" matches FloatDec2.
            // "1e5" has no '.', so it rewinds and FloatDec3 takes "1" plus "e5". "12" fails every
            // branch and is rewound to before any sign, leaving it for Integer.
            success = true;
            indices.Push(index);
            currChars.Push(currChar);
            #region PlusOrMinus?
            // PlusOrMinus?
            {
               if (index != length && ((tmpChar = source[index]) == '+' || tmpChar == '-'))
               {
                  index++;
                  currChar++;
               }
               else
                  success = false;


               // The sign is optional, so success is set back to true whether or not a sign was
               // consumed.
               success = true;
            }
            #endregion

            if (success)
            {
               #region  (FloatDec1 | FloatDec2 | FloatDec3)
               // (FloatDec1 | FloatDec2 | FloatDec3)
               {
                  success = true;
                  #region (FloatDec1 | FloatDec2) ExponentialConstant?
                  // (FloatDec1 | FloatDec2) ExponentialConstant?
                  {
                     // Frame for the whole (FloatDec1 | FloatDec2) exponent? group, so the group
                     // as a unit can rewind to just after the sign before FloatDec3 is tried.
                     indices.Push(index);
                     currChars.Push(currChar);
                     #region FloatDec1
                     // FloatDec1
                     {
                        // FloatDec1 is one or more digits, a '.', then any number of digits, so
                        // "3." is a float with an empty fraction.
                        indices.Push(index);
                        currChars.Push(currChar);
                         #region  {digit}+
                         // {digit}+
                         success = true;
                         onceOrMoreB.Push(false);
                         while(true)
                         {
                           if (index != length && ((tmpChar = source[index]) >= '0' && tmpChar <= '9'))
                           {
                              index++;
                              currChar++;
                           }
                           else
                              success = false;


                            if (!success)
                            break;
                            else
                            {
                               onceOrMoreB.Pop();
                               onceOrMoreB.Push(true);
                            }
                         }
                         // True only if at least one digit was taken.
                         success = onceOrMoreB.Pop();
                         #endregion
                        if (success)
                        {
                           #region FractionalConstant
                           // FractionalConstant
                           {
                              // The '.' is mandatory after the digits; without it FloatDec1 fails
                              // and rewinds, e.g. for "12" or "1e5".
                              if (index != length && source[index] == '.')
                              {
                                 index++;
                                 currChar++;
                              }
                              else
                                 success = false;


                              if (success)
                              {
                                 #region  {digit}*
                                 // {digit}*
                                 while(true)
                                 {
                                    if (index != length && ((tmpChar = source[index]) >= '0' && tmpChar <= '9'))
                                    {
                                       index++;
                                       currChar++;
                                    }
                                    else
                                       break;
                                 }
                                 success = true;
                                 #endregion
                              }
                           }
                           #endregion
                        }

                        if (success)
                        {
                           indices.Pop();
                           currChars.Pop();
                        }
                        else
                        {
                           // Rewinds to just after the sign so that FloatDec2 starts at the same
                           // place.
                           index = indices.Pop();
                           currChar = currChars.Pop();
                        }
                     }
                     #endregion

                     if (!success)
                     {
                        #region FloatDec2
                        // FloatDec2
                        {
                           // FloatDec2 is a '.' followed by one or more digits, so a bare "."
                           // fails here.
                           success = true;
                           indices.Push(index);
                           currChars.Push(currChar);
                           #region FractionalConstant
                           // FractionalConstant
                           {
                              if (index != length && source[index] == '.')
                              {
                                 index++;
                                 currChar++;
                              }
                              else
                                 success = false;


                              if (success)
                              {
                                 #region  {NICDigit}+
                                 // {NICDigit}+
                                 success = true;
                                 onceOrMoreB.Push(false);
                                 while(true)
                                 {
                                    if (index != length && ((tmpChar = source[index]) >= '0' && tmpChar <= '9'))
                                    {
                                       index++;
                                       currChar++;
                                    }
                                    else
                                       success = false;


                                    if (!success)
                                       break;
                                    else
                                    {
                                       onceOrMoreB.Pop();
                                       onceOrMoreB.Push(true);
                                    }
                                 }
                                 success = onceOrMoreB.Pop();
                                 #endregion
                              }
                           }
                           #endregion

                           if (success)
                           {
                              indices.Pop();
                              currChars.Pop();
                           }
                           else
                           {
                              index = indices.Pop();
                              currChar = currChars.Pop();
                           }
                        }
                        #endregion
                     }

                     if (success)
                     {
                        #region ExponentialConstant?
                        // ExponentialConstant?
                        {
                           // The exponent is optional here. Its frame rewinds a partial "e" or
                           // "e+" that has no digits, and success is forced back to true
                           // afterwards. So "2.5e" yields "2.5" and leaves the 'e' for the next
                           // token.
                           indices.Push(index);
                           currChars.Push(currChar);
                           #region UpperE | LowerE
                           // UpperE | LowerE
                           if (index != length && ((tmpChar = source[index]) == 'E' || tmpChar == 'e'))
                           {
                              index++;
                              currChar++;
                           }
                           else
                              success = false;
                           #endregion

                           if (success)
                           {
                              #region PlusOrMinus?
                              // PlusOrMinus?
                              {
                                 if (index != length && ((tmpChar = source[index]) == '+' || tmpChar == '-'))
                                 {
                                    index++;
                                    currChar++;
                                 }
                                 else
                                    success = false;


                                 // The exponent's sign is optional, so success is restored to
                                 // true.
                                 success = true;
                              }
                              #endregion
                           }

                           if (success)
                           {
                              #region  {NICDigit}+
                              // {NICDigit}+
                              success = true;
                              onceOrMoreB.Push(false);
                              while(true)
                              {
                                 if (index != length && ((tmpChar = source[index]) >= '0' && tmpChar <= '9'))
                                 {
                                    index++;
                                    currChar++;
                                 }
                                 else
                                    success = false;


                                 if (!success)
                                    break;
                                 else
                                 {
                                    onceOrMoreB.Pop();
                                    onceOrMoreB.Push(true);
                                 }
                              }
                              success = onceOrMoreB.Pop();
                              #endregion
                           }

                           if (success)
                           {
                              indices.Pop();
                              currChars.Pop();
                           }
                           else
                           {
                              index = indices.Pop();
                              currChar = currChars.Pop();
                           }
                           success = true;
                        }
                        #endregion
                     }

                     // If neither FloatDec1 nor FloatDec2 matched, the group frame rewinds to just
                     // after the sign for FloatDec3.
                     if (success)
                     {
                        indices.Pop();
                        currChars.Pop();
                     }
                     else
                     {
                        index = indices.Pop();
                        currChar = currChars.Pop();
                     }
                  }
                  #endregion


                  if (!success)
                  {
                     // FloatDec3 is either a single '0' or a non-zero digit followed by digits,
                     // and the exponent after it is mandatory.
                     success = true;
                     #region FloatDec3
                     // FloatDec3
                     {
                        indices.Push(index);
                        currChars.Push(currChar);
                        #region Zero
                        // Zero
                        if (index != length && source[index] == '0')
                        {
                           index++;
                           currChar++;
                        }
                        else
                           success = false;
                        #endregion

                        // The single '0' did not match, so NonZeroDigit digit* is tried with its
                        // own frame. Because the zero branch takes only one '0', "05e3" fails
                        // FloatDec3: after the '0', an exponent is expected, not '5'.
                        if (!success)
                        {
                           success = true;
                           indices.Push(index);
                           currChars.Push(currChar);
                           #region NonZeroDigit
                           // NonZeroDigit
                           if (index != length && ((tmpChar = source[index]) >= '1' && tmpChar <= '9'))
                           {
                              index++;
                              currChar++;
                           }
                           else
                              success = false;
                           #endregion
                           if (success)
                           {
                              #region  {NICDigit}*
                              // {NICDigit}*
                              while(true)
                              {
                                 if (index != length && ((tmpChar = source[index]) >= '0' && tmpChar <= '9'))
                                 {
                                    index++;
                                    currChar++;
                                 }
                                 else
                                    break;
                              }
                              success = true;
                              #endregion
                           }

                           if (success)
                           {
                              indices.Pop();
                              currChars.Pop();
                           }
                           else
                           {
                              index = indices.Pop();
                              currChar = currChars.Pop();
                           }
                        }

                        // The exponent is required in this branch, which is why a plain integer
                        // such as "12" is not lexed as a Float.
                        if (success)
                        {
                           #region ExponentialConstant
                           // ExponentialConstant
                           {
                              indices.Push(index);
                              currChars.Push(currChar);
                              #region UpperE | LowerE
                              // UpperE | LowerE
                              if (index != length && ((tmpChar = source[index]) == 'E' || tmpChar == 'e'))
                              {
                                 index++;
                                 currChar++;
                              }
                              else
                                 success = false;
                              #endregion

                              if (success)
                              {
                                 #region PlusOrMinus?
                                 // PlusOrMinus?
                                 {
                                    if (index != length && ((tmpChar = source[index]) == '+' || tmpChar == '-'))
                                    {
                                       index++;
                                       currChar++;
                                    }
                                    else
                                       success = false;


                                    // An optional sign after 'E' or 'e', as in "1e-3".
                                    success = true;
                                 }
                                 #endregion
                              }

                              if (success)
                              {
                                 #region  {NICDigit}+
                                 // {NICDigit}+
                                 success = true;
                                 onceOrMoreB.Push(false);
                                 while(true)
                                 {
                                    if (index != length && ((tmpChar = source[index]) >= '0' && tmpChar <= '9'))
                                    {
                                       index++;
                                       currChar++;
                                    }
                                    else
                                       success = false;


                                    if (!success)
                                       break;
                                    else
                                    {
                                       onceOrMoreB.Pop();
                                       onceOrMoreB.Push(true);
                                    }
                                 }
                                 success = onceOrMoreB.Pop();
                                 #endregion
                              }

                              if (success)
                              {
                                 indices.Pop();
                                 currChars.Pop();
                              }
                              else
                              {
                                 index = indices.Pop();
                                 currChar = currChars.Pop();
                              }
                           }
                           #endregion
                        }

                        if (success)
                        {
                           indices.Pop();
                           currChars.Pop();
                        }
                        else
                        {
                           // A failed FloatDec3 rewinds to just after the sign, so the outer frame
                           // below can rewind past the sign too.
                           index = indices.Pop();
                           currChar = currChars.Pop();
                        }
                     }
                     #endregion
                  }
               }
               #endregion
            }

            // Any failure rewinds past the sign as well, so Integer and Name see the '+' or '-'
            // again.
            if (success)
            {
               indices.Pop();
               currChars.Pop();
            }
            else
            {
               index = indices.Pop();
               currChar = currChars.Pop();
            }

            // The token text includes the sign and exponent exactly as written, e.g. "-1.5E+3".
            if (success)
               return new Token(fillerTokens, NodeType.Tok_FloatLiteral, source.Substring(tokenStart, index - tokenStart), tokenLine, tokenChar);
         }
         #endregion

         #region Integer
         // Integer
         {
            // Integer is an optional sign followed by either a non-zero digit and further digits,
            // or a single '0'. A leading zero can only stand alone, so "007" lexes as three
            // IntLiteral tokens: "0", "0" and "7".
            success = true;
            indices.Push(index);
            currChars.Push(currChar);
            #region PlusOrMinus?
            // PlusOrMinus?
            {
               if (index != length && ((tmpChar = source[index]) == '+' || tmpChar == '-'))
               {
                  index++;
                  currChar++;
               }
               else
                  success = false;


               // The sign is optional, so success is restored to true.
               success = true;
            }
            #endregion

            if (success)
            {
               #region  (IntDec | Zero)
               // (IntDec | Zero)
               {
                  success = true;
                  #region IntDec
                  // IntDec
                  {
                     indices.Push(index);
                     currChars.Push(currChar);
                     #region NonZeroDigit
                     // NonZeroDigit
                     if (index != length && ((tmpChar = source[index]) >= '1' && tmpChar <= '9'))
                     {
                        index++;
                        currChar++;
                     }
                     else
                        success = false;
                     #endregion
                     if (success)
                     {
                        #region  {NICDigit}*
                        // {NICDigit}*
                        while(true)
                        {
                           if (index != length && ((tmpChar = source[index]) >= '0' && tmpChar <= '9'))
                           {
                              index++;
                              currChar++;
                           }
                           else
                              break;
                        }
                        success = true;
                        #endregion
                     }

                     if (success)
                     {
                        indices.Pop();
                        currChars.Pop();
                     }
                     else
                     {
                        // IntDec failed, for example on a leading '0', so the cursor rewinds for
                        // the Zero alternative.
                        index = indices.Pop();
                        currChar = currChars.Pop();
                     }
                  }
                  #endregion


                  if (!success)
                  {
                     success = true;
                     #region Zero
                     // Zero
                     if (index != length && source[index] == '0')
                     {
                        index++;
                        currChar++;
                     }
                     else
                        success = false;
                     #endregion
                  }
               }
               #endregion
            }

            if (success)
            {
               indices.Pop();
               currChars.Pop();
            }
            else
            {
               // Failure rewinds past any sign, so a lone "-" moves on to the Name rule.
               index = indices.Pop();
               currChar = currChars.Pop();
            }

            if (success)
               return new Token(fillerTokens, NodeType.Tok_IntLiteral, source.Substring(tokenStart, index - tokenStart), tokenLine, tokenChar);
         }
         #endregion

         #region Name
         // Name
         {
            // Name has two forms. The long form is a start character (letter, one of !#_/~, or one
            // of +-{) followed by one or more continue characters. The short form is a single
            // letter or one of !#_/~. So a lone '+', '-' or '{' is never a Name. A name cannot
            // start with a digit: "1abc" lexes as Integer "1" then Name "abc".
            success = true;
            indices.Push(index);
            currChars.Push(currChar);
            #region UpperCaseCharInput
            // UpperCaseCharInput
            if (index != length && ((tmpChar = source[index]) >= 'A' && tmpChar <= 'Z'))
            {
               index++;
               currChar++;
            }
            else
               success = false;
            #endregion
            // Uppercase did not match, so lowercase is tried next, then the non-identifier
            // characters.
            if (!success)
            {
               success = true;
               #region LowerCaseCharInput
               // LowerCaseCharInput
               if (index != length && ((tmpChar = source[index]) >= 'a' && tmpChar <= 'z'))
               {
                  index++;
                  currChar++;
               }
               else
                  success = false;
               #endregion
               if (!success)
               {
                  // The non-identifier characters are '!', '#', '_', '/' and '~', so text like
                  // "a/b_c" lexes as one Name.
                  success = true;
                  #region NonidentifierChar
                  // NonidentifierChar
                  if (index != length && ((tmpChar = source[index]) == '!' || tmpChar == '#' || tmpChar == '_' || tmpChar == '/' || tmpChar == '~'))
                  {
                     index++;
                     currChar++;
                  }
                  else
                     success = false;
                  #endregion
               }
            }

            // '+', '-' and '{' can start the long form. "-x" becomes a Name, and a '{' directly
            // followed by a name character joins that name. A '{' followed by whitespace fails
            // here for lack of a continue character and later becomes LBrace.
            if (!success)
            {
               success = true;
               #region NameControlChar
               // NameControlChar
               if (index != length && ((tmpChar = source[index]) == '+' || tmpChar == '-' || tmpChar == '{'))
               {
                  index++;
                  currChar++;
               }
               else
                  success = false;
               #endregion
            }

            // Continue characters are all the start characters plus digits; the flag records
            // whether at least one was taken.
            if (success)
            {
               #region  NameContinueChar+
               // NameContinueChar+
               onceOrMoreB.Push(false);
               while(true)
               {
                  #region UpperCaseCharInput
                  // UpperCaseCharInput
                  if (index != length && ((tmpChar = source[index]) >= 'A' && tmpChar <= 'Z'))
                  {
                     index++;
                     currChar++;
                  }
                  else
                     success = false;
                  #endregion
                  if (!success)
                  {
                     success = true;
                     #region LowerCaseCharInput
                     // LowerCaseCharInput
                     if (index != length && ((tmpChar = source[index]) >= 'a' && tmpChar <= 'z'))
                     {
                        index++;
                        currChar++;
                     }
                     else
                        success = false;
                     #endregion
                     if (!success)
                     {
                        success = true;
                        #region NonidentifierChar
                        // NonidentifierChar
                        if (index != length && ((tmpChar = source[index]) == '!' || tmpChar == '#' || tmpChar == '_' || tmpChar == '/' || tmpChar == '~'))
                        {
                           index++;
                           currChar++;
                        }
                        else
                           success = false;
                        #endregion
                     }
                  }
                  if (!success)
                  {
                     success = true;
                     #region NameControlChar
                     // NameControlChar
                     if (index != length && ((tmpChar = source[index]) == '+' || tmpChar == '-' || tmpChar == '{'))
                     {
                        index++;
                        currChar++;
                     }
                     else
                        success = false;
                     #endregion
                  }
                  if (!success)
                  {
                     success = true;
                     #region NameNumberChar
                     // NameNumberChar
                     if (index != length && ((tmpChar = source[index]) >= '0' && tmpChar <= '9'))
                     {
                        index++;
                        currChar++;
                     }
                     else
                        success = false;
                     #endregion
                  }
                  // The name ends at the first character outside the set, such as whitespace, a
                  // double quote, '(', ')' or '}'.
                  if (!success)
                     break;
                  else
                  {
                     onceOrMoreB.Pop();
                     onceOrMoreB.Push(true);
                  }
               }
               success = onceOrMoreB.Pop();
               #endregion
            }

            if (success)
            {
               indices.Pop();
               currChars.Pop();
            }
            else
            {
               // When the long form fails, the cursor rewinds to tokenStart so that the
               // single-character form can be tried.
               index = indices.Pop();
               currChar = currChars.Pop();
            }

            // Single-character Name, e.g. "x" followed by a space; this form excludes '+', '-',
            // '{' and digits.
            if (!success)
            {
               #region NameIdentifierChar
               // NameIdentifierChar
               {
                  success = true;
                  #region UpperCaseCharInput
                  // UpperCaseCharInput
                  if (index != length && ((tmpChar = source[index]) >= 'A' && tmpChar <= 'Z'))
                  {
                     index++;
                     currChar++;
                  }
                  else
                     success = false;
                  #endregion
                  if (!success)
                  {
                     success = true;
                     #region LowerCaseCharInput
                     // LowerCaseCharInput
                     if (index != length && ((tmpChar = source[index]) >= 'a' && tmpChar <= 'z'))
                     {
                        index++;
                        currChar++;
                     }
                     else
                        success = false;
                     #endregion
                     if (!success)
                     {
                        success = true;
                        #region NonidentifierChar
                        // NonidentifierChar
                        if (index != length && ((tmpChar = source[index]) == '!' || tmpChar == '#' || tmpChar == '_' || tmpChar == '/' || tmpChar == '~'))
                        {
                           index++;
                           currChar++;
                        }
                        else
                           success = false;
                        #endregion
                     }
                  }
               }
               #endregion
            }

            if (success)
               return new Token(fillerTokens, NodeType.Tok_Name, source.Substring(tokenStart, index - tokenStart), tokenLine, tokenChar);
         }
         #endregion

         #region LBrace
         // LBrace
         {
            // Brackets, braces and parentheses are single-character tokens, reached only after
            // Float, Integer and Name have all failed; nothing is consumed when they fail, so they
            // need no frame.
            success = true;
            if (index != length && source[index] == '{')
            {
               index++;
               currChar++;
            }
            else
               success = false;

            if (success)
               return new Token(fillerTokens, NodeType.Tok_LBrace, source.Substring(tokenStart, index - tokenStart), tokenLine, tokenChar);
         }
         #endregion

         #region LBracket
         // LBracket
         {
            success = true;
            if (index != length && source[index] == '[')
            {
               index++;
               currChar++;
            }
            else
               success = false;

            if (success)
               return new Token(fillerTokens, NodeType.Tok_LBracket, source.Substring(tokenStart, index - tokenStart), tokenLine, tokenChar);
         }
         #endregion

         #region LPar
         // LPar
         {
            success = true;
            if (index != length && source[index] == '(')
            {
               index++;
               currChar++;
            }
            else
               success = false;

            if (success)
               return new Token(fillerTokens, NodeType.Tok_LPar, source.Substring(tokenStart, index - tokenStart), tokenLine, tokenChar);
         }
         #endregion

         #region RBrace
         // RBrace
         {
            success = true;
            if (index != length && source[index] == '}')
            {
               index++;
               currChar++;
            }
            else
               success = false;

            if (success)
               return new Token(fillerTokens, NodeType.Tok_RBrace, source.Substring(tokenStart, index - tokenStart), tokenLine, tokenChar);
         }
         #endregion

         #region RBracket
         // RBracket
         {
            success = true;
            if (index != length && source[index] == ']')
            {
               index++;
               currChar++;
            }
            else
               success = false;

            if (success)
               return new Token(fillerTokens, NodeType.Tok_RBracket, source.Substring(tokenStart, index - tokenStart), tokenLine, tokenChar);
         }
         #endregion

         #region RPar
         // RPar
         {
            success = true;
            if (index != length && source[index] == ')')
            {
               index++;
               currChar++;
            }
            else
               success = false;

            if (success)
               return new Token(fillerTokens, NodeType.Tok_RPar, source.Substring(tokenStart, index - tokenStart), tokenLine, tokenChar);
         }
         #endregion

         #region StringLiteral
         // StringLiteral
         {
            // A StringLiteral is a double quote, any characters except '"', then a closing '"'.
            // There is no escape, so the next '"' always closes the string. Newlines inside are
            // allowed and counted, and the token text keeps both quotes. An unterminated string
            // rewinds index, line and column, and ends in the "No token match" error at the
            // opening quote.
            success = true;
            indices.Push(index);
            currLines.Push(currLine);
            currChars.Push(currChar);
            #region DoubleQuote
            // DoubleQuote
            if (index != length && source[index] == '"')
            {
               index++;
               currChar++;
            }
            else
               success = false;
            #endregion
            if (success)
            {
               #region  StringElement*
               // StringElement*
               while(true)
               {
                  // Consumes everything up to the next quote, with the same line and column rules
                  // as whitespace.
                  if (index != length && (tmpChar = source[index]) != '"')
                  {
                     index++;
                     if (tmpChar == '\r')
                     {
                     }
                     else if (tmpChar == '\n')
                     {
                        currLine++;
                        currChar = 1;
                     }
                     else
                     {
                        currChar++;
                     }
                  }
                  else
                     break;
               }
               success = true;
               #endregion
               if (success)
               {
                  #region DoubleQuote
                  // DoubleQuote
                  if (index != length && source[index] == '"')
                  {
                     index++;
                     currChar++;
                  }
                  else
                     success = false;
                  #endregion
               }
            }

            if (success)
            {
               indices.Pop();
               currLines.Pop();
               currChars.Pop();
            }
            else
            {
               index = indices.Pop();
               currLine = currLines.Pop();
               currChar = currChars.Pop();
            }

            if (success)
               return new Token(fillerTokens, NodeType.Tok_StringLiteral, source.Substring(tokenStart, index - tokenStart), tokenLine, tokenChar);
         }
         #endregion

         // The position reported is where the failed token would have begun, after any filler.
         throw new ParserException("Line " + currLine + ", char " + currChar + ": No token match.");
      }

      /// <summary>
      /// Start is any number of Entity followed by EOF. Each '{' seen in lookahead begins another
      /// entity. Any other token must be EOF, so stray text after the last entity is reported as
      /// "Expected EOF token" at that token. The EOF token, with its trailing filler, becomes the
      /// last child.
      /// </summary>
      private RuleInstance matchStart()
      {
         var children = new List<Node>();
         // Entity*
         while(true)
         {
            if (peekToken(laOffset).Type == NodeType.Tok_LBrace)
            {
               children.Add(matchEntity());
            }
            else
               break;
         }

         Token errorToken;
         // EOF
         errorToken = fetchToken();
         // The loop's last peek already buffered this token, so fetchToken returns it without
         // lexing again.
         if (errorToken.Type != NodeType.Tok_EOF)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected EOF token.");
         children.Add(errorToken);

         return new RuleInstance(NodeType.Rule_Start, children.ToArray());
      }
      /// <summary>
      /// Entity is '{', one or more KeyValuePair, any number of Solid, then '}'. A string in
      /// lookahead continues the pairs and a '{' starts a solid. An entity with no pair is
      /// rejected: "{ }" throws "Expected StringLiteral token" at the '}'.
      /// </summary>
      private RuleInstance matchEntity()
      {
         var children = new List<Node>();
         Token errorToken;
         // LBrace
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_LBrace)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected LBrace token.");
         children.Add(errorToken);
         // KeyValuePair+
         onceOrMoreB.Push(false);
         // The first pass runs without checking the lookahead, which enforces at least one pair;
         // later passes stop at the first token that is not a StringLiteral.
         while(true)
         {
            if (onceOrMoreB.Peek() && peekToken(laOffset).Type != NodeType.Tok_StringLiteral)
               break;
            else
            {
               children.Add(matchKeyValuePair());
               onceOrMoreB.Pop();
               onceOrMoreB.Push(true);
            }
         }
         onceOrMoreB.Pop();
         // Solid*
         while(true)
         {
            // Solids must follow all key/value pairs; a string after a solid reaches the RBrace
            // check and throws "Expected RBrace token".
            if (peekToken(laOffset).Type == NodeType.Tok_LBrace)
            {
               children.Add(matchSolid());
            }
            else
               break;
         }

         // RBrace
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_RBrace)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected RBrace token.");
         children.Add(errorToken);

         return new RuleInstance(NodeType.Rule_Entity, children.ToArray());
      }
      /// <summary>
      /// Solid is '{', then either one PatchDef or any number of Side, then '}'. The token after
      /// '{' decides: Tok_KeyPatchDef2 selects a patch, anything else reads sides. A solid with no
      /// sides, "{ }", is accepted.
      /// </summary>
      private RuleInstance matchSolid()
      {
         var children = new List<Node>();
         Token errorToken;
         // LBrace
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_LBrace)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected LBrace token.");
         children.Add(errorToken);
         // PatchDef | Side*
         if (peekToken(laOffset).Type == NodeType.Tok_KeyPatchDef2)
         {
            children.Add(matchPatchDef());
         }
         else
         {
            // Each Side begins with '(' and has no closing token of its own, so the next '('
            // begins another Side and anything else ends the list.
            while(true)
            {
               if (peekToken(laOffset).Type == NodeType.Tok_LPar)
               {
                  children.Add(matchSide());
               }
               else
                  break;
            }
         }

         // RBrace
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_RBrace)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected RBrace token.");
         children.Add(errorToken);

         return new RuleInstance(NodeType.Rule_Solid, children.ToArray());
      }
      /// <summary>
      /// PatchDef is KeyPatchDef2, '{', TextureName, '(', one or more numbers, ')', '(', one or
      /// more PatchDefColumn, ')', then '}'. A number here is an IntLiteral or a FloatLiteral, and
      /// the header list accepts any count of at least one.
      /// </summary>
      private RuleInstance matchPatchDef()
      {
         var children = new List<Node>();
         Token errorToken;
         // KeyPatchDef2
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_KeyPatchDef2)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected KeyPatchDef2 token.");
         children.Add(errorToken);
         // LBrace
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_LBrace)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected LBrace token.");
         children.Add(errorToken);
         // TextureName
         children.Add(matchTextureName());
         // LPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_LPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected LPar token.");
         children.Add(errorToken);
         // (FloatLiteral | IntLiteral)+
         onceOrMoreB.Push(false);
         // After the first pass, the loop stops at the first token that is neither float nor int.
         // The first pass always runs, so an empty "()" throws "Expected FloatLiteral token" at
         // the ')'.
         while(true)
         {
            if (onceOrMoreB.Peek() && peekToken(laOffset).Type != NodeType.Tok_FloatLiteral && peekToken(laOffset).Type != NodeType.Tok_IntLiteral)
               break;
            else
            {
               #region FloatLiteral | IntLiteral
               // FloatLiteral | IntLiteral
               if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
               {
                  // An IntLiteral is taken without further checks; any other token must be a
                  // FloatLiteral, so an unexpected token is reported as "Expected FloatLiteral
                  // token", whatever it is.
                  children.Add(fetchToken());
               }
               else
               {
                  errorToken = fetchToken();
                  if (errorToken.Type != NodeType.Tok_FloatLiteral)
                     throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
                  children.Add(errorToken);
               }
               #endregion
               onceOrMoreB.Pop();
               onceOrMoreB.Push(true);
            }
         }
         onceOrMoreB.Pop();
         // RPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_RPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected RPar token.");
         children.Add(errorToken);
         // LPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_LPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected LPar token.");
         children.Add(errorToken);
         // PatchDefColumn+
         onceOrMoreB.Push(false);
         // Each column starts with '(', so a '(' in lookahead continues the list and the closing
         // ')' ends it.
         while(true)
         {
            if (onceOrMoreB.Peek() && peekToken(laOffset).Type != NodeType.Tok_LPar)
               break;
            else
            {
               children.Add(matchPatchDefColumn());
               onceOrMoreB.Pop();
               onceOrMoreB.Push(true);
            }
         }
         onceOrMoreB.Pop();
         // RPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_RPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected RPar token.");
         children.Add(errorToken);
         // RBrace
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_RBrace)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected RBrace token.");
         children.Add(errorToken);

         return new RuleInstance(NodeType.Rule_PatchDef, children.ToArray());
      }
      /// <summary>
      /// PatchDefColumn is '(', one or more PatchDefAnchor, then ')'. Each anchor also begins with
      /// '(', so the single lookahead token tells another anchor from the column's closing ')'.
      /// </summary>
      private RuleInstance matchPatchDefColumn()
      {
         var children = new List<Node>();
         Token errorToken;
         // LPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_LPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected LPar token.");
         children.Add(errorToken);
         // PatchDefAnchor+
         onceOrMoreB.Push(false);
         while(true)
         {
            if (onceOrMoreB.Peek() && peekToken(laOffset).Type != NodeType.Tok_LPar)
               break;
            else
            {
               children.Add(matchPatchDefAnchor());
               onceOrMoreB.Pop();
               onceOrMoreB.Push(true);
            }
         }
         onceOrMoreB.Pop();
         // RPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_RPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected RPar token.");
         children.Add(errorToken);

         return new RuleInstance(NodeType.Rule_PatchDefColumn, children.ToArray());
      }
      /// <summary>
      /// PatchDefAnchor is '(' followed by exactly five numbers, each an int or a float, then ')'.
      /// A sixth number makes the RPar check fail: "( 1 2 3 4 5 6 )" throws "Expected RPar token"
      /// at "6".
      /// </summary>
      private RuleInstance matchPatchDefAnchor()
      {
         var children = new List<Node>();
         Token errorToken;
         // LPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_LPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected LPar token.");
         children.Add(errorToken);
         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // RPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_RPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected RPar token.");
         children.Add(errorToken);

         return new RuleInstance(NodeType.Rule_PatchDefAnchor, children.ToArray());
      }
      /// <summary>
      /// Side is three groups of '(' and three numbers and ')', then TextureName, then eight
      /// numbers. Every field has a fixed position, so a successful Side always has 24 children: 15
      /// from the groups, 1 texture and 8 numbers. Example: "( 0 0 0 ) ( 1 0 0 ) ( 0 1 0 ) wall 0 0
      /// 0 0.5 0.5 0 0 0".
      /// </summary>
      private RuleInstance matchSide()
      {
         var children = new List<Node>();
         Token errorToken;
         // LPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_LPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected LPar token.");
         // Each coordinate below uses the same test: an IntLiteral is taken as is, and anything
         // else must be a FloatLiteral.
         children.Add(errorToken);
         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // RPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_RPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected RPar token.");
         children.Add(errorToken);
         // LPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_LPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected LPar token.");
         children.Add(errorToken);
         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // RPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_RPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected RPar token.");
         children.Add(errorToken);
         // LPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_LPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected LPar token.");
         children.Add(errorToken);
         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // RPar
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_RPar)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected RPar token.");
         children.Add(errorToken);
         // TextureName
         children.Add(matchTextureName());
         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            // The eight trailing numbers are read one at a time. A side that ends early, for
            // example with '}' after seven numbers, fails on that token with "Expected
            // FloatLiteral token".
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // FloatLiteral | IntLiteral
         if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_FloatLiteral)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected FloatLiteral token.");
            children.Add(errorToken);
         }

         // The Side node carries its tokens flat, without subgroups, so consumers find the texture
         // at child 15 and the trailing numbers at children 16 to 23.
         return new RuleInstance(NodeType.Rule_Side, children.ToArray());
      }
      /// <summary>
      /// KeyValuePair is two StringLiteral tokens in a row, both keeping their quotes. A key with
      /// no value fails on whatever token follows, for example the '}' of the entity.
      /// </summary>
      private RuleInstance matchKeyValuePair()
      {
         var children = new List<Node>();
         Token errorToken;
         // StringLiteral
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_StringLiteral)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected StringLiteral token.");
         children.Add(errorToken);
         // StringLiteral
         errorToken = fetchToken();
         if (errorToken.Type != NodeType.Tok_StringLiteral)
            throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected StringLiteral token.");
         children.Add(errorToken);

         return new RuleInstance(NodeType.Rule_KeyValuePair, children.ToArray());
      }
      /// <summary>
      /// TextureName is either a Name or a KeyPatchDef2 token. A Name in lookahead is taken
      /// directly; any other token must be KeyPatchDef2, so a number in the texture position throws
      /// "Expected KeyPatchDef2 token".
      /// </summary>
      private RuleInstance matchTextureName()
      {
         var children = new List<Node>();
         Token errorToken;
         // Name | KeyPatchDef2
         if (peekToken(laOffset).Type == NodeType.Tok_Name)
         {
            children.Add(fetchToken());
         }
         else
         {
            errorToken = fetchToken();
            if (errorToken.Type != NodeType.Tok_KeyPatchDef2)
               throw new ParserException("Line " + errorToken.LineNr + ", char " + errorToken.CharNr + ": Expected KeyPatchDef2 token.");
            children.Add(errorToken);
         }

         return new RuleInstance(NodeType.Rule_TextureName, children.ToArray());
      }
   }
}
// ReSharper restore InconsistentNaming
