/*
 * Turns a text description into a syntax tree: a hand-written scanner cuts the string into tokens,
 * and recursive-descent match methods check them against a fixed grammar of a World rule holding
 * Brush and Patch9 entries, Plane rules and bracketed lists of number triples. Parse stores the
 * input and a cursor (index, line, column) in fields that every helper shares. The match methods
 * consume tokens through fetchToken or look one token ahead through peekToken, which buffers
 * scanned tokens in peekedTokens so a later fetch returns them first. Each token carries the
 * whitespace that preceded it. Any mismatch throws ParserException with a line and column; success
 * returns a Rule_Start RuleInstance.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.Daldarix.Mb3TXTParser
{
    /// <summary>
    /// Every helper reads and writes the same fields, so two Parse calls running on one instance at
    /// the same moment would share one cursor; sequential calls are fine because Parse resets the
    /// cursor and clears the lookahead on exit.
    /// </summary>
    public class Parser
    {
        #region Fields

        /// <summary>
        /// Input text of the current Parse call; set at its start and set back to null in its
        /// finally block.
        /// </summary>
        private string source;
        /// <summary>
        /// Scan cursor into source; every character match advances it by one, and backtracking
        /// restores it from indices.
        /// </summary>
        private int index;
        /// <summary>
        /// Cached source.Length; index == length is the end-of-input test used by every character
        /// check.
        /// </summary>
        private int length;
        /// <summary>
        /// 1-based line of the character at index; only the whitespace scan moves it, since '\n' is
        /// the only character that increments it.
        /// </summary>
        private int currLine;
        /// <summary>
        /// 1-based column of index: reset to 1 after each '\n', left unchanged by '\r', and
        /// otherwise advanced once per consumed character, tabs included.
        /// </summary>
        private int currChar;
        /// <summary>
        /// Lookahead offset handed to every peekToken call; Parse sets it to 0 and no method here
        /// assigns it otherwise, so the grammar methods inspect only the next unconsumed token.
        /// </summary>
        private int laOffset;
        /// <summary>
        /// Set when the EOF token is produced; a second scan at end of input then throws instead of
        /// producing another EOF.
        /// </summary>
        private bool eofReached;
        /// <summary>
        /// Tokens scanned ahead by peekToken but not yet consumed, in source order;
        /// fetchToken(true) takes from the front before scanning anything new.
        /// </summary>
        private readonly List<Token> peekedTokens;
        private readonly Stack<bool> laSuccess;
        private readonly Stack<int> laOffsets;
        /// <summary>
        /// Flags for one-or-more loops: each loop pushes false, flips the top to true after its
        /// first successful match, and pops it afterwards to learn whether at least one character
        /// matched.
        /// </summary>
        private readonly Stack<bool> onceOrMoreB;
        /// <summary>
        /// Scratch list reused by matchFillerTokens to gather whitespace tokens before they are
        /// copied to an array.
        /// </summary>
        private readonly List<Token> tokens;
        /// <summary>
        /// Backtracking save points: before an optional or alternative piece of a token pattern the
        /// scanner pushes index and currChar, then pops to discard the save on success or to
        /// restore the cursor on failure. Only index and column are saved, because the token
        /// patterns contain no newline, so currLine cannot change inside one.
        /// </summary>
        private readonly Stack<int> indices, currLines, currChars;

        #endregion

        #region Constructors

        /// <summary>
        /// Allocates the reusable buffers once; the same instance can then run Parse repeatedly.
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

        #endregion

        #region Public Members

        public RuleInstance Parse(string source)
        {
            // All cursor fields are reset because the instance may have run an earlier Parse;
            // eofReached must be false so the new input can produce its own EOF.
            this.source = source;
            index = 0;
            length = source.Length;
            eofReached = false;
            laOffset = 0;
            // Lines and columns are 1-based, which is how every ParserException message reports
            // them.
            currLine = 1;
            currChar = 1;

            // The finally block runs on success and on ParserException alike, so tokens peeked
            // before an error are not carried into the next call.
            try
            {
                return matchStart();
            }
            finally
            {
                // Dropping the string reference releases the input; the cursor fields are
                // overwritten at the next Parse anyway.
                this.source = null;
                peekedTokens.Clear();
                laSuccess.Clear();
                laOffsets.Clear();
                onceOrMoreB.Clear();
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Consuming fetch used by the grammar methods: returns the oldest peeked token if one is
        /// buffered, otherwise scans a new one.
        /// </summary>
        private Token fetchToken()
        {
            return fetchToken(true);
        }

        /// <summary>
        /// Returns the token offset positions ahead without consuming it, scanning and buffering as
        /// many tokens as needed. Example: with an empty buffer, peekToken(0) scans one token,
        /// stores it at peekedTokens[0] and returns it; the next fetchToken() hands back that same
        /// token.
        /// </summary>
        private Token peekToken(int offset)
        {
            while (peekedTokens.Count <= offset)
            {
                var t = fetchToken(false);
                peekedTokens.Add(t);

                // When EOF is scanned the loop stops and offset is clamped to its slot, so a
                // request past the end returns that EOF token instead of scanning again, which
                // would throw 'EOF already reached'.
                if (t.Type == NodeType.Tok_EOF)
                {
                    offset = peekedTokens.Count - 1;
                    break;
                }
            }

            return peekedTokens[offset];
        }

        private Token[] matchFillerTokens()
        {
            tokens.Clear();
            indices.Clear();
            currLines.Clear();
            currChars.Clear();

            do
            {
                // Start of this run, kept so the token records where the whitespace began rather
                // than where it ended.
                int currentIndex = index;
                int currentLine = currLine;
                int currentChar = currChar;

                bool matchResult = true;
                // One-or-more guard: the run counts only if at least one character matched.
                onceOrMoreB.Push(false);
                do
                {
                    char c;

                    // The whitespace set is tab, space, CR and LF only; any other character ends
                    // the run.
                    if (index != length && ((c = source[index]) == '\t' || c == ' ' || c == '\r' || c == '\n'))
                    {
                        ++index;
                        // A carriage return moves neither line nor column, so CRLF and LF line
                        // endings give the same positions.
                        if (c == '\r') { }
                        else if (c == '\n')
                        {
                            ++currLine;
                            currChar = 1;
                        }
                        else
                            ++currChar;
                    }
                    else
                        matchResult = false;

                    if (matchResult)
                    {
                        onceOrMoreB.Pop();
                        onceOrMoreB.Push(true);
                    }
                } while (matchResult);
                // False here means no whitespace remained at the cursor, which ends the outer
                // loop.
                matchResult = onceOrMoreB.Pop();

                if (!matchResult)
                    break;

                // The token text is exactly the consumed run.
                tokens.Add(new Token(null, NodeType.Tok_Whitespace, source.Substring(currentIndex, index - currentIndex), currentLine, currentChar));
            } while (true);

            // Copied to an array because the tokens list is cleared and reused by the next call.
            return tokens.ToArray();
        }

        /// <summary>
        /// Scans one token at the cursor. With usePeeked it first returns the front of
        /// peekedTokens; otherwise it skips whitespace, then tries patterns in a fixed order and
        /// returns the first that matches: Name, FloatLiteral, IntLiteral, then the single
        /// characters , [ ( ] ). Every failed pattern restores index and currChar, so the next
        /// pattern starts at the same place. FloatLiteral is tried before IntLiteral so '1.5' is
        /// one token rather than '1' followed by '.5'.
        /// </summary>
        private Token fetchToken(bool usePeeked)
        {
            Token token;

            // Buffered lookahead is served first and in order, so peeking never changes which
            // tokens the grammar consumes.
            if (usePeeked && peekedTokens.Count > 0)
            {
                token = peekedTokens[0];
                peekedTokens.RemoveAt(0);
                return token;
            }

            // Whitespace is consumed before the end-of-input test, so trailing whitespace becomes
            // the trivia of the EOF token.
            Token[] unparsedData = matchFillerTokens();

            if (index == length)
            {
                // A second scan at end of input throws; peekToken stops scanning after EOF, so
                // lookahead alone does not reach this.
                if (eofReached)
                    throw new ParserException("Line " + currLine + ", char " + currChar + ": EOF already reached.");

                eofReached = true;
                // EOF has empty text and the position just past the last character.
                return new Token(unparsedData, NodeType.Tok_EOF, "", currLine, currChar);
            }

            var result = true;
            indices.Clear();
            currLines.Clear();
            currChars.Clear();
            // Token start, used for the substring and reported position of whichever pattern
            // matches; it stays valid because every failed pattern rewinds the cursor to it.
            int temp_index = index;
            int temp_currLine = currLine;
            int temp_currChar = currChar;
            result = true;
            // Name pattern: a letter, '_' or '$', then any run of letters, digits, '_' or '$'.
            // Only ASCII A-Z and a-z count as letters. Example: '_a1$' is one name, while '1a' is
            // not a name because a digit cannot start one.
            indices.Push(index);
            currChars.Push(currChar);
            {
                char chr;

                if (index != length && ((chr = source[index]) >= 'A' && chr <= 'Z'))
                {
                    ++index;
                    ++currChar;
                }
                else
                    result = false;
            }
            // First character: try upper case, then lower case, then '_' or '$'; result ends false
            // only if all three fail.
            if (!result)
            {
                result = true;
                {
                    char chr;

                    if (index != length && ((chr = source[index]) >= 'a' && chr <= 'z'))
                    {
                        ++index;
                        ++currChar;
                    }
                    else
                        result = false;
                }
                if (!result)
                {
                    result = true;
                    {
                        char chr;

                        if (index != length && ((chr = source[index]) == '_' || chr == '$'))
                        {
                            ++index;
                            ++currChar;
                        }
                        else
                            result = false;
                    }
                }
            }
            // Zero-or-more tail: the loop runs until a character fits none of the classes, then
            // result is forced back to true because an empty tail is allowed.
            if (result)
            {
                do
                {
                    {
                        char chr;

                        if (index != length && ((chr = source[index]) >= 'A' && chr <= 'Z'))
                        {
                            ++index;
                            ++currChar;
                        }
                        else
                            result = false;
                    }
                    if (!result)
                    {
                        result = true;
                        {
                            char chr;

                            if (index != length && ((chr = source[index]) >= 'a' && chr <= 'z'))
                            {
                                ++index;
                                ++currChar;
                            }
                            else
                                result = false;
                        }
                        if (!result)
                        {
                            result = true;
                            {
                                char chr;

                                if (index != length && ((chr = source[index]) == '_' || chr == '$'))
                                {
                                    ++index;
                                    ++currChar;
                                }
                                else
                                    result = false;
                            }
                        }
                    }
                    // Digits are accepted only after the first character.
                    if (!result)
                    {
                        result = true;
                        {
                            char chr;

                            if (index != length && ((chr = source[index]) >= '0' && chr <= '9'))
                            {
                                ++index;
                                ++currChar;
                            }
                            else
                                result = false;
                        }
                    }
                }
                while (result);
                result = true;
            }
            // On success the save point is discarded; on failure the cursor rewinds to the token
            // start for the number patterns.
            if (result)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }
            // A name wins as soon as it matches, so text starting with a letter, '_' or '$' never
            // reaches the number patterns.
            if (result)
                return new Token(unparsedData, NodeType.Tok_Name, source.Substring(temp_index, index - temp_index), temp_currLine, temp_currChar);
            // FloatLiteral pattern, with decimal forms sign? (digits+ '.' digits* | '.' digits+)
            // exponent? and an integer-mantissa form sign? ('0' | [1-9][0-9]*) exponent, where
            // exponent is [Ee] [+-]? digits+. Examples: '1.5', '3.', '.5', '-2.0e+3' and '1e5' are
            // floats; '12' is not, so it falls through to IntLiteral.
            result = true;
            // Save point before the sign, popped at the very end of the float pattern so a failure
            // rewinds to the token start.
            indices.Push(index);
            currChars.Push(currChar);
            {
                char chr;

                // Optional sign: result is set back to true whether or not a sign was consumed.
                if (index != length && ((chr = source[index]) == '+' || chr == '-'))
                {
                    ++index;
                    ++currChar;
                }
                else
                    result = false;
            }
            result = true;
            if (result)
            {
                result = true;
                // Two saves after the sign: the outer one rewinds both decimal forms together, the
                // inner one only the first decimal form.
                indices.Push(index);
                currChars.Push(currChar);
                indices.Push(index);
                currChars.Push(currChar);
                onceOrMoreB.Push(false);
                // First decimal form: one or more digits, then a required '.', then any digits.
                do
                {
                    {
                        char chr;

                        if (index != length && ((chr = source[index]) >= '0' && chr <= '9'))
                        {
                            ++index;
                            ++currChar;
                        }
                        else
                            result = false;
                    }
                    if (result)
                    {
                        onceOrMoreB.Pop();
                        onceOrMoreB.Push(true);
                    }
                } while (result);
                result = onceOrMoreB.Pop();
                // Digits with no following '.' make this form fail, so '12' is rejected here and
                // rewound.
                if (result)
                {
                    {
                        result = true;
                        if (index != length && source[index] == '.')
                        {
                            ++index;
                            ++currChar;
                        }
                        else
                            result = false;

                        if (result)
                        {
                            do
                            {
                                {
                                    char chr;

                                    if (index != length && ((chr = source[index]) >= '0' && chr <= '9'))
                                    {
                                        ++index;
                                        ++currChar;
                                    }
                                    else
                                        result = false;
                                }
                            } while (result);
                            // Fractional digits are optional, so '3.' is accepted.
                            result = true;
                        }
                    }
                }
                // Success drops the inner save; failure rewinds to just after the sign before the
                // second form is tried.
                if (result)
                {
                    indices.Pop();
                    currChars.Pop();
                }
                else
                {
                    index = indices.Pop();
                    currChar = currChars.Pop();
                }
                // Second decimal form: '.' followed by at least one digit, e.g. '.5'; a bare '.'
                // fails and is rewound.
                if (!result)
                {
                    result = true;
                    indices.Push(index);
                    currChars.Push(currChar);
                    {
                        result = true;
                        if (index != length && source[index] == '.')
                        {
                            ++index;
                            ++currChar;
                        }
                        else
                            result = false;

                        if (result)
                        {
                            onceOrMoreB.Push(false);
                            do
                            {
                                {
                                    char chr;

                                    if (index != length && ((chr = source[index]) >= '0' && chr <= '9'))
                                    {
                                        ++index;
                                        ++currChar;
                                    }
                                    else
                                        result = false;
                                }
                                if (result)
                                {
                                    onceOrMoreB.Pop();
                                    onceOrMoreB.Push(true);
                                }
                            } while (result);
                            result = onceOrMoreB.Pop();
                        }
                    }
                    if (result)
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
                // Optional exponent after either decimal form. Example: in '1.5e' the 'e' has no
                // digits, so the exponent attempt is rewound, the float is '1.5', and 'e' is left
                // to scan as a Name.
                if (result)
                {
                    result = true;
                    indices.Push(index);
                    currChars.Push(currChar);
                    {
                        char chr;

                        if (index != length && ((chr = source[index]) == 'E' || chr == 'e'))
                        {
                            ++index;
                            ++currChar;
                        }
                        else
                            result = false;
                    }
                    if (result)
                    {
                        {
                            char chr;

                            if (index != length && ((chr = source[index]) == '+' || chr == '-'))
                            {
                                ++index;
                                ++currChar;
                            }
                            else
                                result = false;
                        }
                        // The exponent sign is optional; the digit run after it is required.
                        result = true;
                        if (result)
                        {
                            onceOrMoreB.Push(false);
                            do
                            {
                                {
                                    char chr;

                                    if (index != length && ((chr = source[index]) >= '0' && chr <= '9'))
                                    {
                                        ++index;
                                        ++currChar;
                                    }
                                    else
                                        result = false;
                                }
                                if (result)
                                {
                                    onceOrMoreB.Pop();
                                    onceOrMoreB.Push(true);
                                }
                            } while (result);
                            result = onceOrMoreB.Pop();
                        }
                    }
                    if (result)
                    {
                        indices.Pop();
                        currChars.Pop();
                    }
                    else
                    {
                        index = indices.Pop();
                        currChar = currChars.Pop();
                    }
                    // An exponent is optional in the decimal forms, so this branch always reports
                    // success.
                    result = true;
                }
                // Closes the decimal forms; on failure the cursor returns to just after the sign.
                if (result)
                {
                    indices.Pop();
                    currChars.Pop();
                }
                else
                {
                    index = indices.Pop();
                    currChar = currChars.Pop();
                }
                // Integer-mantissa form, tried only when both decimal forms failed: '0' or a
                // nonzero digit followed by digits, then a required exponent. Example: '1e5'
                // matches here; '012' fails because '1', not an exponent, follows the '0'.
                if (!result)
                {
                    result = true;
                    indices.Push(index);
                    currChars.Push(currChar);
                    {
                        result = true;
                        // '0' alone is a complete mantissa, so a leading zero is never followed by
                        // more mantissa digits.
                        if (index != length && source[index] == '0')
                        {
                            ++index;
                            ++currChar;
                        }
                        else
                            result = false;
                    }
                    // Without a '0', require a nonzero first digit and then any further digits.
                    if (!result)
                    {
                        result = true;
                        indices.Push(index);
                        currChars.Push(currChar);
                        {
                            char chr;

                            if (index != length && ((chr = source[index]) >= '1' && chr <= '9'))
                            {
                                ++index;
                                ++currChar;
                            }
                            else
                                result = false;
                        }
                        if (result)
                        {
                            do
                            {
                                {
                                    char chr;

                                    if (index != length && ((chr = source[index]) >= '0' && chr <= '9'))
                                    {
                                        ++index;
                                        ++currChar;
                                    }
                                    else
                                        result = false;
                                }
                            } while (result);
                            result = true;
                        }
                        if (result)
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
                    // The exponent is mandatory here: for '1e' it fails, the cursor rewinds, and
                    // the text then scans as IntLiteral '1' followed by Name 'e'.
                    if (result)
                    {
                        result = true;
                        indices.Push(index);
                        currChars.Push(currChar);
                        {
                            char chr;

                            if (index != length && ((chr = source[index]) == 'E' || chr == 'e'))
                            {
                                ++index;
                                ++currChar;
                            }
                            else
                                result = false;
                        }
                        if (result)
                        {
                            {
                                char chr;

                                if (index != length && ((chr = source[index]) == '+' || chr == '-'))
                                {
                                    ++index;
                                    ++currChar;
                                }
                                else
                                    result = false;
                            }
                            result = true;
                            if (result)
                            {
                                onceOrMoreB.Push(false);
                                do
                                {
                                    {
                                        char chr;

                                        if (index != length && ((chr = source[index]) >= '0' && chr <= '9'))
                                        {
                                            ++index;
                                            ++currChar;
                                        }
                                        else
                                            result = false;
                                    }
                                    if (result)
                                    {
                                        onceOrMoreB.Pop();
                                        onceOrMoreB.Push(true);
                                    }
                                } while (result);
                                result = onceOrMoreB.Pop();
                            }
                        }
                        // Failure rewinds to just before the 'E' or 'e'; the outer pops then carry
                        // the rewind back to the token start.
                        if (result)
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
                    if (result)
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
            }
            // Final pop of the save taken before the sign; on failure the cursor is back at the
            // token start.
            if (result)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }
            // The float text includes its sign and exponent, e.g. '-2.0e+3'.
            if (result)
                return new Token(unparsedData, NodeType.Tok_FloatLiteral, source.Substring(temp_index, index - temp_index), temp_currLine, temp_currChar);
            // IntLiteral pattern: optional sign, then '0' or a nonzero digit followed by digits.
            // Example: '-07' scans as IntLiteral '-0' then IntLiteral '7', because a leading zero
            // ends the number.
            result = true;
            indices.Push(index);
            currChars.Push(currChar);
            {
                char chr;

                if (index != length && ((chr = source[index]) == '+' || chr == '-'))
                {
                    ++index;
                    ++currChar;
                }
                else
                    result = false;
            }
            // The sign is optional, so result is forced true before the digits.
            result = true;
            if (result)
            {
                result = true;
                if (index != length && source[index] == '0')
                {
                    ++index;
                    ++currChar;
                }
                else
                    result = false;

                // No '0' at the cursor: require a nonzero first digit; failure rewinds to just
                // after the sign.
                if (!result)
                {
                    result = true;
                    indices.Push(index);
                    currChars.Push(currChar);
                    {
                        char chr;

                        if (index != length && ((chr = source[index]) >= '1' && chr <= '9'))
                        {
                            ++index;
                            ++currChar;
                        }
                        else
                            result = false;
                    }
                    if (result)
                    {
                        do
                        {
                            {
                                char chr;

                                if (index != length && ((chr = source[index]) >= '0' && chr <= '9'))
                                {
                                    ++index;
                                    ++currChar;
                                }
                                else
                                    result = false;
                            }
                        } while (result);
                        result = true;
                    }
                    if (result)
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
            }
            // On failure the whole attempt, sign included, is rewound, so a lone '+' or '-'
            // reaches the punctuation tests and then the 'No token match' error.
            if (result)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }
            if (result)
                return new Token(unparsedData, NodeType.Tok_IntLiteral, source.Substring(temp_index, index - temp_index), temp_currLine, temp_currChar);
            // Single-character tokens; each test reads the character at the cursor, which is still
            // the token start here.
            result = true;
            if (index != length && source[index] == ',')
            {
                ++index;
                ++currChar;
            }
            else
                result = false;
            if (result)
                return new Token(unparsedData, NodeType.Tok_Comma, source.Substring(temp_index, index - temp_index), temp_currLine, temp_currChar);
            result = true;
            if (index != length && source[index] == '[')
            {
                ++index;
                ++currChar;
            }
            else
                result = false;
            if (result)
                return new Token(unparsedData, NodeType.Tok_LBracket, source.Substring(temp_index, index - temp_index), temp_currLine, temp_currChar);
            result = true;
            if (index != length && source[index] == '(')
            {
                ++index;
                ++currChar;
            }
            else
                result = false;
            if (result)
                return new Token(unparsedData, NodeType.Tok_LPar, source.Substring(temp_index, index - temp_index), temp_currLine, temp_currChar);
            result = true;
            if (index != length && source[index] == ']')
            {
                ++index;
                ++currChar;
            }
            else
                result = false;
            if (result)
                return new Token(unparsedData, NodeType.Tok_RBracket, source.Substring(temp_index, index - temp_index), temp_currLine, temp_currChar);
            result = true;
            if (index != length && source[index] == ')')
            {
                ++index;
                ++currChar;
            }
            else
                result = false;
            if (result)
                return new Token(unparsedData, NodeType.Tok_RPar, source.Substring(temp_index, index - temp_index), temp_currLine, temp_currChar);
            // Reached when no pattern fits the character at the cursor, e.g. '{' or a lone '.';
            // the reported position is where that character starts.
            throw new ParserException("Line " + currLine + ", char " + currChar + ": No token match.");
        }

        /// <summary>
        /// Start := World EOF. Requiring EOF after the world makes any text after its closing ')'
        /// an error.
        /// </summary>
        private RuleInstance matchStart()
        {
            var nodes = new List<Node>();

            nodes.Add(matchWorld());
            Token token;

            // Text after the world's closing ')' arrives here as a non-EOF token and is reported
            // at its own position.
            if ((token = fetchToken()).Type != NodeType.Tok_EOF)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected EOF token.");

            nodes.Add(token);
            return new RuleInstance(NodeType.Rule_Start, nodes.ToArray());
        }

        /// <summary>
        /// World := KeyWorld '(' KeyComputedFeatures (KeyFalse | KeyTrue) (Brush | Patch9)* ')'.
        /// Tokens are fetched and type-checked in sequence; the first mismatch throws, naming the
        /// expected type at the offending token's position.
        /// </summary>
        private RuleInstance matchWorld()
        {
            var nodes = new List<Node>();
            Token token;

            if ((token = fetchToken()).Type != NodeType.Tok_KeyWorld)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected KeyWorld token.");

            nodes.Add(token);
            if ((token = fetchToken()).Type != NodeType.Tok_LPar)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected LPar token.");

            nodes.Add(token);
            if ((token = fetchToken()).Type != NodeType.Tok_KeyComputedFeatures)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected KeyComputedFeatures token.");

            nodes.Add(token);
            // One-token lookahead picks the flag: KeyFalse is taken directly, anything else must
            // be KeyTrue, so a wrong token is reported as 'Expected KeyTrue'.
            if (peekToken(laOffset).Type == NodeType.Tok_KeyFalse)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_KeyTrue)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected KeyTrue token.");

                nodes.Add(token);
            }

            // Brush and Patch9 entries may appear in any order and number, including none; the
            // loop ends at the first token that starts neither.
            while ((token = peekToken(laOffset)).Type == NodeType.Tok_KeyBrush || token.Type == NodeType.Tok_KeyPatch9)
            {
                // The peeked keyword stays buffered, so the chosen match method fetches it again
                // as its own first token.
                if (peekToken(laOffset).Type == NodeType.Tok_KeyBrush)
                    nodes.Add(matchBrush());
                else
                    nodes.Add(matchPatch9());
            }

            // Whatever token stopped the loop must be the closing ')'.
            if ((token = fetchToken()).Type != NodeType.Tok_RPar)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected RPar token.");

            nodes.Add(token);
            return new RuleInstance(NodeType.Rule_World, nodes.ToArray());
        }

        /// <summary>
        /// Brush := KeyBrush '(' Plane* ')'; a brush with no planes is accepted.
        /// </summary>
        private RuleInstance matchBrush()
        {
            var nodes = new List<Node>();
            Token token;

            if ((token = fetchToken()).Type != NodeType.Tok_KeyBrush)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected KeyBrush token.");

            nodes.Add(token);
            if ((token = fetchToken()).Type != NodeType.Tok_LPar)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected LPar token.");

            nodes.Add(token);
            // Loops while the next token is KeyPlane; matchPlane consumes that keyword itself.
            while (peekToken(laOffset).Type == NodeType.Tok_KeyPlane)
                nodes.Add(matchPlane());

            if ((token = fetchToken()).Type != NodeType.Tok_RPar)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected RPar token.");

            nodes.Add(token);
            return new RuleInstance(NodeType.Rule_Brush, nodes.ToArray());
        }

        /// <summary>
        /// Plane := KeyPlane '(' twelve numbers in four groups of three separated by commas, an
        /// optional KeyPolygon followed by a Vec3List, then ')'. Each number may be IntLiteral or
        /// FloatLiteral, and no comma follows the last group. Example token shape: KeyPlane ( 1 0 0
        /// , 0 1.5 0 , 0 0 1 , 2 -3 4 ).
        /// </summary>
        private RuleInstance matchPlane()
        {
            var nodes = new List<Node>();
            Token token;

            if ((token = fetchToken()).Type != NodeType.Tok_KeyPlane)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected KeyPlane token.");

            nodes.Add(token);
            if ((token = fetchToken()).Type != NodeType.Tok_LPar)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected LPar token.");

            nodes.Add(token);
            // Each number slot peeks: IntLiteral is taken as is, otherwise the token must be
            // FloatLiteral, so a token that is neither is reported as 'Expected FloatLiteral'.
            if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                nodes.Add(token);
            }
            if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                nodes.Add(token);
            }
            if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                nodes.Add(token);
            }
            // Commas separate the groups; the grammar never sees whitespace, so the numbers inside
            // a group simply follow one another.
            if ((token = fetchToken()).Type != NodeType.Tok_Comma)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected Comma token.");

            nodes.Add(token);
            if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                nodes.Add(token);
            }
            if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                nodes.Add(token);
            }
            if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                nodes.Add(token);
            }
            if ((token = fetchToken()).Type != NodeType.Tok_Comma)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected Comma token.");

            nodes.Add(token);
            if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                nodes.Add(token);
            }
            if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                nodes.Add(token);
            }
            if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                nodes.Add(token);
            }
            if ((token = fetchToken()).Type != NodeType.Tok_Comma)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected Comma token.");

            nodes.Add(token);
            if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                nodes.Add(token);
            }
            if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                nodes.Add(token);
            }
            if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                nodes.Add(fetchToken());
            else
            {
                if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                nodes.Add(token);
            }
            // Optional polygon: if the next token is KeyPolygon, it and a bracketed Vec3List are
            // both added; otherwise ')' must follow the twelfth number directly.
            if (peekToken(laOffset).Type == NodeType.Tok_KeyPolygon)
            {
                nodes.Add(fetchToken());
                nodes.Add(matchVec3List());
            }
            if ((token = fetchToken()).Type != NodeType.Tok_RPar)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected RPar token.");

            nodes.Add(token);
            return new RuleInstance(NodeType.Rule_Plane, nodes.ToArray());
        }

        /// <summary>
        /// Patch9 := KeyPatch9 '(' four IntLiterals KeyAnchors Vec3List (KeyPoints Vec3List
        /// KeyNormals Vec3List)? ')'. Unlike Plane, the four leading numbers must be IntLiteral, so
        /// a float there throws 'Expected IntLiteral'.
        /// </summary>
        private RuleInstance matchPatch9()
        {
            var nodes = new List<Node>();
            Token token;

            if ((token = fetchToken()).Type != NodeType.Tok_KeyPatch9)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected KeyPatch9 token.");

            nodes.Add(token);
            if ((token = fetchToken()).Type != NodeType.Tok_LPar)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected LPar token.");

            nodes.Add(token);
            if ((token = fetchToken()).Type != NodeType.Tok_IntLiteral)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected IntLiteral token.");

            nodes.Add(token);
            if ((token = fetchToken()).Type != NodeType.Tok_IntLiteral)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected IntLiteral token.");

            nodes.Add(token);
            if ((token = fetchToken()).Type != NodeType.Tok_IntLiteral)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected IntLiteral token.");

            nodes.Add(token);
            if ((token = fetchToken()).Type != NodeType.Tok_IntLiteral)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected IntLiteral token.");

            nodes.Add(token);
            // The anchors list is mandatory and comes right after the four integers.
            if ((token = fetchToken()).Type != NodeType.Tok_KeyAnchors)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected KeyAnchors token.");

            nodes.Add(token);
            nodes.Add(matchVec3List());
            // Points and normals come as a pair: once KeyPoints is seen, KeyNormals and its list
            // are required.
            if (peekToken(laOffset).Type == NodeType.Tok_KeyPoints)
            {
                nodes.Add(fetchToken());
                nodes.Add(matchVec3List());
                if ((token = fetchToken()).Type != NodeType.Tok_KeyNormals)
                    throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected KeyNormals token.");

                nodes.Add(token);
                nodes.Add(matchVec3List());
            }
            if ((token = fetchToken()).Type != NodeType.Tok_RPar)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected RPar token.");

            nodes.Add(token);
            return new RuleInstance(NodeType.Rule_Patch9, nodes.ToArray());
        }

        /// <summary>
        /// Vec3List := '[' (num num num (',' num num num)*)? ']', where num is IntLiteral or
        /// FloatLiteral. Examples: '[]' is an empty list and '[1 2 3, 4.5 5 6]' holds two triples,
        /// while '[1 2]' and '[1 2 3,]' both fail at ']' with 'Expected FloatLiteral'.
        /// </summary>
        private RuleInstance matchVec3List()
        {
            var nodes = new List<Node>();
            Token token;

            if ((token = fetchToken()).Type != NodeType.Tok_LBracket)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected LBracket token.");

            nodes.Add(token);
            var tok = peekToken(laOffset);

            // The list is non-empty only if it starts with a number; any other token goes straight
            // to the ']' check.
            if (tok.Type == NodeType.Tok_FloatLiteral || tok.Type == NodeType.Tok_IntLiteral)
            {
                if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                    nodes.Add(fetchToken());
                else
                {
                    if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                        throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                    nodes.Add(token);
                }
                if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                    nodes.Add(fetchToken());
                else
                {
                    if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                        throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                    nodes.Add(token);
                }
                if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                    nodes.Add(fetchToken());
                else
                {
                    if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                        throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                    nodes.Add(token);
                }
                // Each comma commits to another full triple of numbers.
                while (peekToken(laOffset).Type == NodeType.Tok_Comma)
                {
                    // The peek just saw a comma, so this check passes and simply consumes the
                    // buffered token.
                    if ((token = fetchToken()).Type != NodeType.Tok_Comma)
                        throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected Comma token.");

                    nodes.Add(token);
                    if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                        nodes.Add(fetchToken());
                    else
                    {
                        if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                            throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                        nodes.Add(token);
                    }
                    if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                        nodes.Add(fetchToken());
                    else
                    {
                        if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                            throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                        nodes.Add(token);
                    }
                    if (peekToken(laOffset).Type == NodeType.Tok_IntLiteral)
                        nodes.Add(fetchToken());
                    else
                    {
                        if ((token = fetchToken()).Type != NodeType.Tok_FloatLiteral)
                            throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected FloatLiteral token.");

                        nodes.Add(token);
                    }
                }
            }
            // Anything other than ',' or ']' after a triple is reported here, e.g. '[1 2 3 4]'
            // fails at '4' with 'Expected RBracket'.
            if ((token = fetchToken()).Type != NodeType.Tok_RBracket)
                throw new ParserException("Line " + token.LineNr + ", char " + token.CharNr + ": Expected RBracket token.");

            nodes.Add(token);
            return new RuleInstance(NodeType.Rule_Vec3List, nodes.ToArray());
        }

        #endregion
    }
}
