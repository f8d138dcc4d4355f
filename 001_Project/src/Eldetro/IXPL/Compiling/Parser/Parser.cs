
/*
 * Splits source text into tokens one call at a time, and serves a stored peeked token first when
 * asked. Otherwise fetchToken lets matchFillerTokens consume filler and attaches that filler to
 * the token it builds. It then tries token kinds in a fixed order: include directive, name, float,
 * double, long and int literals, char and string literals, then symbols from three characters down
 * to one. The cursor fields index, currLine and currChar advance as characters match, and the
 * shared stacks indices, currLines and currChars save them so a failed alternative can rewind. The
 * first kind that matches is returned; if none matches, a ParserException reports the position.
 */
namespace Eldetro.IXPL.Compiling.Parser
{
    public partial class Parser
    {
        /// <summary>
        /// Returns the next token and moves the cursor past it. It throws a ParserException when
        /// end of source is requested a second time or when no token shape fits. Each region below
        /// saves the cursor, tries to consume characters, and then either keeps the new position or
        /// restores the saved one before the next region runs. A region that fails therefore leaves
        /// index, currLine and currChar as they were at startPos, and the next region starts from
        /// the same character.
        /// </summary>
        private Token fetchToken(bool usePeeked)
        {
            // Peeked tokens are served oldest first, because element 0 is removed each time. On
            // this path no filler is matched and the source cursor does not move, so the token
            // keeps the filler and position it was built with. With usePeeked false the list is
            // ignored and the next token is read from the source, even when the list is not empty.
            if (usePeeked && peekedTokens.Count > 0)
            {
                Token toRet = peekedTokens[0];
                peekedTokens.RemoveAt(0);
                return toRet;
            }
            // Filler is matched before the end-of-source test, so whatever is consumed here ends
            // up on the returned token, including the EOF token. Every token's start position is
            // taken after the filler, not before it.
            Token[] fillerToMove = matchFillerTokens();

            // index equal to length means the cursor sits just past the last character. The first
            // time this happens, a single EOF token with empty text is produced. After that,
            // eofReached turns any later call that reaches this point into an error instead of a
            // second EOF token.
            if (index == length)
            {
                if (eofReached)
                {
                    // The reported position is the current cursor, which at end of source lies
                    // after the last character and after any trailing filler.
                    throw new ParserException("Line " + currLine + ", char " + currChar + ": EOF already reached.");
                }
                else
                {
                    // The flag is set before returning, and that is what makes the next
                    // end-of-source request take the error branch above.
                    eofReached = true;
                    return new Token(fillerToMove, NodeType.Tok_EOF, "", currLine, currChar);
                }
            }


            // indices, currLines and currChars are backtracking stacks. Each attempt below pushes
            // the cursor before consuming, then pops it to discard it on a match or to restore it
            // on a miss. Clearing them here means every Pop in this call reads a value pushed in
            // this call. onceOrMoreB is not cleared; each of its pushes is paired with a pop
            // around the same loop, which keeps it balanced.
            indices.Clear();
            currLines.Clear();
            currChars.Clear();

            // Every returned token takes its text as source.Substring(startPos, index - startPos)
            // and reports startLine and startChar. On a match, index must therefore point just
            // past the token's last character.
            int startPos = index;
            int startLine = currLine;
            int startChar = currChar;
            // matched holds the outcome of the latest step, and each sequence continues only while
            // it is true. Setting it back to true right after a loop is how an optional or
            // zero-or-more part is made to succeed even when nothing was consumed. doNotUse holds
            // the character just examined; d is used only by the custom-delimiter string form.
            bool matched = true;
            char doNotUse, d;

            #region Match Tok_Include
            // Besides the char and string literals, this is the only region that also saves
            // currLine. The quoted path may contain line breaks, so a failed attempt must roll the
            // line counter back as well.
            indices.Push(index);
            currLines.Push(currLine);
            currChars.Push(currChar);

            // A directive must start with '#'. Without it, matched stays false and every later
            // step is skipped down to the restore.
            if (index != length && source[index] == '#')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                // Zero or more spaces or tabs may sit between '#' and the keyword. The loop stops
                // at the first other character with matched false, and the reset to true after it
                // accepts an empty run, so '#include' and '#   include' both get through.
                do
                {
                    if (index != length && ((doNotUse = source[index]) == ' ' || doNotUse == '\t'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                }
                while (matched);
                matched = true;
                if (matched)
                {
                    // (index + 6) < length guarantees that seven characters, the length of
                    // 'include', remain before the comparison reads them. The cursor jumps by 7
                    // only when the compare result is exactly 0.
                    if ((index + 6) < length &&
                        string.Compare(source, index, "include", 0, 7) == 0)
                    {
                        index += 7;
                        currChar += 7;
                    }
                    else
                    {
                        matched = false;
                    }

                    if (matched)
                    {
                        // The same optional run of blanks is allowed between the keyword and the
                        // opening quote of the path.
                        do
                        {
                            if (index != length && ((doNotUse = source[index]) == ' ' || doNotUse == '\t'))
                            {
                                index++;
                                currChar++;
                            }
                            else
                            {
                                matched = false;
                            }
                        }
                        while (matched);
                        matched = true;
                        if (matched)
                        {
                            // The path must be quoted; a directive with no opening quote after the
                            // keyword is rejected and rewound to the '#'.
                            if (index != length && source[index] == '"')
                            {
                                index++;
                                currChar++;
                            }
                            else
                            {
                                matched = false;
                            }

                            if (matched)
                            {
                                // onceOrMoreB implements one-or-more. False is pushed before the
                                // loop, replaced by true after each character consumed, and popped
                                // afterwards to tell whether at least one character matched. For
                                // '#include ""' nothing is consumed, the popped value is false and
                                // the directive is rejected.
                                onceOrMoreB.Push(false);
                                while (true)
                                {
                                    // Any character other than a double quote belongs to the path,
                                    // line breaks included. The path cannot contain a quote,
                                    // because the first quote ends it.
                                    if (index != length &&
                                        ((doNotUse = source[index]) != '"'))
                                    {
                                        index++;
                                        // This is the column bookkeeping used throughout the
                                        // method. A carriage return moves index but changes
                                        // neither line nor column; a line feed starts a new line
                                        // and resets the column to 1; any other character advances
                                        // the column. A CR LF pair therefore counts as one line
                                        // break.
                                        if (doNotUse == '\r')
                                        {
                                            // Do nothing.
                                        }
                                        else if (doNotUse == '\n')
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
                                    {
                                        matched = false;

                                    }
                                    if(!matched)
                                    {
                                        break;
                                    }
                                    onceOrMoreB.Pop();
                                    onceOrMoreB.Push(true);

                                }
                                // The popped flag replaces matched. This turns the loop's final
                                // failed test into success whenever at least one path character
                                // was consumed.
                                matched = onceOrMoreB.Pop();
                                if (matched)
                                {
                                    // A closing quote must follow the path. If the end of source
                                    // comes first, matched stays false and the whole directive is
                                    // rewound, line counter included.
                                    if (index != length && source[index] == '"')
                                    {
                                        index++;
                                        currChar++;
                                    }
                                    else
                                    {
                                        matched = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // On success the saved cursor is discarded; on failure index, currLine and currChar go
            // back to their values before '#'. For example, '#define' consumes '#' but fails the
            // keyword compare, so the cursor returns to the '#' and later regions see it
            // unchanged.
            if (matched)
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

            if (matched)
            {
                // The token text is the whole directive as written, from '#' through the closing
                // quote with blanks kept, for example '#  include "a.x"'.
                return new Token(fillerToMove, NodeType.Tok_Include, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            #endregion

            #region Match Tok_Name
            // The name region saves only index and currChar. None of the characters it accepts is
            // a line feed, so currLine cannot change inside it.
            matched = true;
            indices.Push(index);
            currChars.Push(currChar);

            // A leading '@' is consumed if present.
            if (index != length && source[index] == '@')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }
            // Forcing matched back to true makes the '@' optional, so both '@foo' and 'foo' go on
            // to the first-character test. If '@' was consumed but no name character follows, as
            // in '@=', the restore below rewinds past the '@'. The symbol region then matches '@='
            // as one token.
            matched = true;
            if (matched)
            {
                // The first character must be an ASCII capital letter, then, through the
                // fallbacks, a lower-case letter, '_' or '$'. Digits are excluded here, so text
                // starting with a digit is left to the numeric regions.
                if (index != length && ((doNotUse = source[index]) >= 'A' && doNotUse <= 'Z'))
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
            }
            // Alternatives are chained by testing !matched. Each fallback resets matched to true
            // and tries its own character class, and matched stays false only if every class
            // fails.
            if (!matched)
            {
                matched = true;
                if (index != length && ((doNotUse = source[index]) >= 'a' && doNotUse <= 'z'))
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
            }
            if (!matched)
            {
                matched = true;
                if (index != length && (source[index] == '_' || source[index] == '$'))
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
            }
            if (matched)
            {
                // After the first character, any run of ASCII letters, '_', '$' and digits extends
                // the name. The loop ends at the first other character, and the reset after it
                // accepts an empty run. For '$a1_b+' the name is '$a1_b' and the '+' is left for
                // the next call.
                do
                {
                    if (index != length && ((doNotUse = source[index]) >= 'A' && doNotUse <= 'Z'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                    if (!matched)
                    {
                        matched = true;
                        if (index != length && ((doNotUse = source[index]) >= 'a' && doNotUse <= 'z'))
                        {
                            index++;
                            currChar++;
                        }
                        else
                        {
                            matched = false;
                        }
                    }
                    if (!matched)
                    {
                        matched = true;
                        if (index != length && (source[index] == '_' || source[index] == '$'))
                        {
                            index++;
                            currChar++;
                        }
                        else
                        {
                            matched = false;
                        }
                    }
                    if (!matched)
                    {
                        matched = true;
                        if (index != length && ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                        {
                            index++;
                            currChar++;
                        }
                        else
                        {
                            matched = false;
                        }
                    }
                }
                while (matched);
                matched = true;
            }
            // This is reached with matched true whenever a valid first character was found, since
            // the tail loop cannot fail. The restore branch therefore covers only a missing first
            // character, with or without a consumed '@'.
            if (matched)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }

            if (matched)
            {
                // Any identifier-shaped text becomes Tok_Name, with no keyword check in this
                // method. The text includes the '@' when one was present.
                return new Token(fillerToMove, NodeType.Tok_Name, source.Substring(startPos, index - startPos), startLine, startChar);
            }

            #endregion

            #region Match Tok_FloatLiteral
            // Three cursor copies are saved. The outermost covers the whole float including its
            // suffix; the middle one covers the choice between the decimal forms and the
            // integer-with-exponent form; the innermost covers only the first decimal form. Each
            // is popped exactly once on every path, so the stacks return to their starting depth
            // whether or not a float is found.
            matched = true;
            indices.Push(index);
            currChars.Push(currChar);
            indices.Push(index);
            currChars.Push(currChar);
            indices.Push(index);
            currChars.Push(currChar);
            // First decimal form: one or more digits, a '.', then zero or more digits. It accepts
            // shapes such as '12.' and '12.50'.
            onceOrMoreB.Push(false);
            while (true)
            {
                if (index != length &&
                    ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if(!matched)
                {
                    break;
                }
                onceOrMoreB.Pop();
                onceOrMoreB.Push(true);
            }
            matched = onceOrMoreB.Pop();
            if (matched)
            {
                // Without the '.', a run of digits is not a decimal, so '12' fails this form and
                // is rewound for the integer form further down.
                if (index != length && source[index] == '.')
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (matched)
                {
                    // The fraction digits are optional: the loop stops at the first non-digit and
                    // matched is forced back to true.
                    do
                    {
                        if (index != length &&
                            ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                        {
                            index++;
                            currChar++;
                        }
                        else
                        {
                            matched = false;
                        }
                    }
                    while (matched);
                    matched = true;
                }
            }
            // If the digits-and-dot form failed, the innermost save rewinds to the float's start
            // before the next form is tried. For '.5' the digit loop consumed nothing, so nothing
            // is lost.
            if (matched)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }
            // Second decimal form: a '.' followed by at least one digit, as in '.5'. A '.' with no
            // digit after it fails the one-or-more test and is rewound.
            if (!matched)
            {
                matched = true;
                indices.Push(index);
                currChars.Push(currChar);
                if (index != length && source[index] == '.')
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (matched)
                {
                    onceOrMoreB.Push(false);
                    while (true)
                    {
                        if (index != length &&
                            ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                        {
                            index++;
                            currChar++;
                        }
                        else
                        {
                            matched = false;
                        }
                        if(!matched)
                        {
                            break;
                        }
                        onceOrMoreB.Pop();
                        onceOrMoreB.Push(true);
                    }
                    matched = onceOrMoreB.Pop();
                }
                if (matched)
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
            // Once either decimal form has matched, an exponent may follow: 'E' or 'e', an
            // optional sign, then one or more digits. Its own save lets a partial exponent be
            // undone without losing the decimal part. For '1.5e' or '1.5e+' the digits are
            // missing, so the cursor returns to the 'e'.
            if (matched)
            {
                indices.Push(index);
                currChars.Push(currChar);
                if (index != length && ((doNotUse = source[index]) == 'E' || doNotUse == 'e'))
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (matched)
                {
                    // The sign is optional: whatever this test finds, matched is set back to true
                    // before the exponent digits are required.
                    if (index != length && ((doNotUse = source[index]) == '+' || doNotUse == '-'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                    matched = true;
                    if (matched)
                    {
                        // At least one exponent digit is required, and onceOrMoreB reports whether
                        // any was consumed.
                        onceOrMoreB.Push(false);
                        while (true)
                        {
                            if (index != length &&
                                ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                            {
                                index++;
                                currChar++;
                            }
                            else
                            {
                                matched = false;
                            }
                            if(!matched)
                            {
                                break;
                            }
                            onceOrMoreB.Pop();
                            onceOrMoreB.Push(true);
                        }
                        matched = onceOrMoreB.Pop();
                    }
                }
                if (matched)
                {
                    indices.Pop();
                    currChars.Pop();
                }
                else
                {
                    index = indices.Pop();
                    currChar = currChars.Pop();
                }
                // Resetting matched after the restore makes the whole exponent optional for the
                // decimal forms, so '1.5' stays matched when no exponent follows.
                matched = true;
            }
            // This closes the choice between decimal and integer forms. After a decimal success
            // the save is dropped; after a decimal failure index and currChar go back to startPos,
            // so the integer form starts from the beginning.
            if (matched)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }
            // Integer form: '0', or a non-zero digit followed by digits, then an exponent that is
            // required here. An integer without an exponent is never a float, so '2e0f' qualifies
            // but '2f' does not.
            if (!matched)
            {
                matched = true;
                indices.Push(index);
                currChars.Push(currChar);
                // A leading '0' stands alone, and only when the first character is not '0' is a
                // non-zero digit with further digits tried. '012e1f' therefore takes only the '0'
                // and then fails at '1', where an exponent was required.
                if (index != length && source[index] == '0')
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                // This inner save lets a failed non-zero start be undone. Since the first test
                // found no '0', nothing before it has to be restored.
                if (!matched)
                {
                    matched = true;
                    indices.Push(index);
                    currChars.Push(currChar);
                    if (index != length &&
                        ((doNotUse = source[index]) >= '1' && doNotUse <= '9'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                    if (matched)
                    {
                        do
                        {
                            if (index != length &&
                                ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                            {
                                index++;
                                currChar++;
                            }
                            else
                            {
                                matched = false;
                            }
                        }
                        while (matched);
                        matched = true;
                    }
                    if (matched)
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
                // Unlike the decimal case, matched is not forced back to true after this exponent
                // is restored. A missing or incomplete exponent fails the integer form, and its
                // save rewinds to startPos.
                if (matched)
                {
                    indices.Push(index);
                    currChars.Push(currChar);
                    if (index != length && ((doNotUse = source[index]) == 'E' || doNotUse == 'e'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                    if (matched)
                    {
                        if (index != length && ((doNotUse = source[index]) == '+' || doNotUse == '-'))
                        {
                            index++;
                            currChar++;
                        }
                        else
                        {
                            matched = false;
                        }
                        matched = true;
                        if (matched)
                        {
                            onceOrMoreB.Push(false);
                            while (true)
                            {
                                if (index != length &&
                                    ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                                {
                                    index++;
                                    currChar++;
                                }
                                else
                                {
                                    matched = false;
                                }
                                if(!matched)
                                {
                                    break;
                                }
                                onceOrMoreB.Pop();
                                onceOrMoreB.Push(true);
                            }
                            matched = onceOrMoreB.Pop();
                        }
                    }
                    if (matched)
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
                // This closes the integer form. A success such as '3e10' keeps the cursor after
                // the exponent, ready for the suffix test.
                if (matched)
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
            // A float needs an 'F' or 'f' suffix after any of the forms above. If the suffix is
            // absent, the outermost save rewinds to startPos and the same text is tried again as a
            // double, a long and an int.
            if (matched)
            {
                if (index != length && ((doNotUse = source[index]) == 'F'))
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (!matched)
                {
                    matched = true;
                    if (index != length && ((doNotUse = source[index]) == 'f'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                }
            }
            // The outermost save is restored on any failure, including a number that matched its
            // digits but lacked the suffix. This full rewind is what lets the double region reread
            // the same characters.
            if (matched)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }

            if (matched)
            {
                // The text spans the number with its exponent and suffix, for example '1.5e-3f',
                // '.25F' or '3e10f'.
                return new Token(fillerToMove, NodeType.Tok_FloatLiteral, source.Substring(startPos, index - startPos), startLine, startChar);
            }

            #endregion

            #region Match Tok_DoubleLiteral
            // The double region repeats the float region step for step, with its own three saves,
            // the same decimal forms and the same integer-with-exponent form. It differs only in
            // requiring a 'D' or 'd' suffix. Because the float region rewound fully, this one
            // starts again at startPos, so '2.5d' is read here after the float attempt stopped at
            // the 'd'.
            matched = true;
            indices.Push(index);
            currChars.Push(currChar);
            indices.Push(index);
            currChars.Push(currChar);
            indices.Push(index);
            currChars.Push(currChar);
            onceOrMoreB.Push(false);
            while (true)
            {
                if (index != length &&
                    ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if(!matched)
                {
                    break;
                }
                onceOrMoreB.Pop();
                onceOrMoreB.Push(true);
            }
            matched = onceOrMoreB.Pop();
            // As in the float region, the digits-and-dot form needs the '.', and the fraction
            // digits after it may be absent, as in '7.d'.
            if (matched)
            {
                if (index != length && source[index] == '.')
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (matched)
                {
                    do
                    {
                        if (index != length &&
                            ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                        {
                            index++;
                            currChar++;
                        }
                        else
                        {
                            matched = false;
                        }
                    }
                    while (matched);
                    matched = true;
                }
            }
            if (matched)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }
            // The '.5' form with at least one digit after the dot, as in '.75D'.
            if (!matched)
            {
                matched = true;
                indices.Push(index);
                currChars.Push(currChar);
                if (index != length && source[index] == '.')
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (matched)
                {
                    onceOrMoreB.Push(false);
                    while (true)
                    {
                        if (index != length &&
                            ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                        {
                            index++;
                            currChar++;
                        }
                        else
                        {
                            matched = false;
                        }
                        if(!matched)
                        {
                            break;
                        }
                        onceOrMoreB.Pop();
                        onceOrMoreB.Push(true);
                    }
                    matched = onceOrMoreB.Pop();
                }
                if (matched)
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
            // The exponent is optional after a decimal form. A trailing 'e' without digits is
            // rewound so that the suffix test sees the 'e', and the number is then rejected
            // because 'e' is not 'D' or 'd'.
            if (matched)
            {
                indices.Push(index);
                currChars.Push(currChar);
                if (index != length && ((doNotUse = source[index]) == 'E' || doNotUse == 'e'))
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (matched)
                {
                    if (index != length && ((doNotUse = source[index]) == '+' || doNotUse == '-'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                    matched = true;
                    if (matched)
                    {
                        onceOrMoreB.Push(false);
                        while (true)
                        {
                            if (index != length &&
                                ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                            {
                                index++;
                                currChar++;
                            }
                            else
                            {
                                matched = false;
                            }
                            if(!matched)
                            {
                                break;
                            }
                            onceOrMoreB.Pop();
                            onceOrMoreB.Push(true);
                        }
                        matched = onceOrMoreB.Pop();
                    }
                }
                if (matched)
                {
                    indices.Pop();
                    currChars.Pop();
                }
                else
                {
                    index = indices.Pop();
                    currChar = currChars.Pop();
                }
                matched = true;
            }
            if (matched)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }
            // Integer form with a required exponent, such as '6e2D'. A plain integer followed by
            // 'd', such as '6d', fails here because the exponent test finds the 'd'.
            if (!matched)
            {
                matched = true;
                indices.Push(index);
                currChars.Push(currChar);
                if (index != length && source[index] == '0')
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (!matched)
                {
                    matched = true;
                    indices.Push(index);
                    currChars.Push(currChar);
                    if (index != length &&
                        ((doNotUse = source[index]) >= '1' && doNotUse <= '9'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                    if (matched)
                    {
                        do
                        {
                            if (index != length &&
                                ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                            {
                                index++;
                                currChar++;
                            }
                            else
                            {
                                matched = false;
                            }
                        }
                        while (matched);
                        matched = true;
                    }
                    if (matched)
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
                // Here too the exponent is mandatory, because matched is not forced back to true
                // after its save is popped or restored.
                if (matched)
                {
                    indices.Push(index);
                    currChars.Push(currChar);
                    if (index != length && ((doNotUse = source[index]) == 'E' || doNotUse == 'e'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                    if (matched)
                    {
                        if (index != length && ((doNotUse = source[index]) == '+' || doNotUse == '-'))
                        {
                            index++;
                            currChar++;
                        }
                        else
                        {
                            matched = false;
                        }
                        matched = true;
                        if (matched)
                        {
                            onceOrMoreB.Push(false);
                            while (true)
                            {
                                if (index != length &&
                                    ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                                {
                                    index++;
                                    currChar++;
                                }
                                else
                                {
                                    matched = false;
                                }
                                if(!matched)
                                {
                                    break;
                                }
                                onceOrMoreB.Pop();
                                onceOrMoreB.Push(true);
                            }
                            matched = onceOrMoreB.Pop();
                        }
                    }
                    if (matched)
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
                if (matched)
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
            // The required 'D' or 'd' suffix. A number with neither an F nor a D suffix gets no
            // token from the float and double regions and is left to the long and int regions.
            if (matched)
            {
                if (index != length && ((doNotUse = source[index]) == 'D'))
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (!matched)
                {
                    matched = true;
                    if (index != length && ((doNotUse = source[index]) == 'd'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                }
            }
            if (matched)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }
            if (matched)
            {
                // Example texts are '3.0d', '6e2D' and '.5d', each reported at the position of its
                // first character.
                return new Token(fillerToMove, NodeType.Tok_DoubleLiteral, source.Substring(startPos, index - startPos), startLine, startChar);
            }

            #endregion

            #region Match Tok_LongLiteral
            // Two saves: the outer one spans the whole long literal with its suffix, and the inner
            // one spans only the hexadecimal attempt.
            matched = true;
            indices.Push(index);
            currChars.Push(currChar);
            indices.Push(index);
            currChars.Push(currChar);
            // Hexadecimal form: '0', then 'x' or 'X', then at least one hex digit.
            if (index != length && source[index] == '0')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }
            if (matched)
            {
                if (index != length && ((doNotUse = source[index]) == 'X' || doNotUse == 'x'))
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (matched)
                {
                    // Each iteration tries a decimal digit, then 'A' to 'F', then 'a' to 'f'. The
                    // loop breaks on the first character that is none of these, and onceOrMoreB
                    // records whether any hex digit was seen, so '0x' alone fails this form.
                    onceOrMoreB.Push(false);
                    while (true)
                    {
                        if (index != length &&
                            ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                        {
                            index++;
                            currChar++;
                        }
                        else
                        {
                            matched = false;
                        }
                        if (!matched)
                        {
                            matched = true;
                            if (index != length &&
                                ((doNotUse = source[index]) >= 'A' && doNotUse <= 'F'))
                            {
                                index++;
                                currChar++;
                            }
                            else
                            {
                                matched = false;
                            }
                            if (!matched)
                            {
                                matched = true;
                                if (index != length &&
                                    ((doNotUse = source[index]) >= 'a' && doNotUse <= 'f'))
                                {
                                    index++;
                                    currChar++;
                                }
                                else
                                {
                                    matched = false;
                                }
                            }
                        }
                        if(!matched)
                        {
                            break;
                        }
                        onceOrMoreB.Pop();
                        onceOrMoreB.Push(true);
                    }
                    matched = onceOrMoreB.Pop();
                }
            }
            // A failed hex attempt rewinds to before the '0', so '0L' can still be read by the
            // decimal form that follows.
            if (matched)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }
            // Decimal form, tried only after the hex attempt was rewound: '0' alone, or a non-zero
            // digit followed by any digits.
            if (!matched)
            {
                matched = true;
                // This '0' test has no save of its own. If it fails, nothing was consumed; if it
                // succeeds, the outer save is still there to undo it should the suffix be missing.
                if (index != length && source[index] == '0')
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (!matched)
                {
                    matched = true;
                    indices.Push(index);
                    currChars.Push(currChar);
                    if (index != length &&
                        ((doNotUse = source[index]) >= '1' && doNotUse <= '9'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                    if (matched)
                    {
                        do
                        {
                            if (index != length &&
                                ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                            {
                                index++;
                                currChar++;
                            }
                            else
                            {
                                matched = false;
                            }
                        }
                        while (matched);
                        // Further digits after the first non-zero digit are optional, so '9L' and
                        // '9000L' both pass this step.
                        matched = true;
                    }
                    if (matched)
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
            // A long requires an 'L' or 'l' suffix. '0x1FL' and '42l' are longs, while '42' is
            // rewound here and matched by the int region. In '0x1FL' the hex loop stops at 'L',
            // because 'L' is not a hex digit.
            if (matched)
            {
                if (index != length && ((doNotUse = source[index]) == 'L'))
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (!matched)
                {
                    matched = true;
                    if (index != length && ((doNotUse = source[index]) == 'l'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                }
            }
            if (matched)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }

            if (matched)
            {
                // The text keeps the prefix and suffix, for example '0xFFl' or '0L'.
                return new Token(fillerToMove, NodeType.Tok_LongLiteral, source.Substring(startPos, index - startPos), startLine, startChar);
            }

            #endregion

            #region Match Tok_IntLiteral
            // Int literals have the same hex and decimal shapes as longs but no suffix. This
            // region therefore accepts digit runs that the earlier numeric regions rejected. It
            // has a single save, which covers only the hex attempt.
            matched = true;
            indices.Push(index);
            currChars.Push(currChar);
            if (index != length && source[index] == '0')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }
            if (matched)
            {
                if (index != length && ((doNotUse = source[index]) == 'X' || doNotUse == 'x'))
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (matched)
                {
                    onceOrMoreB.Push(false);
                    while (true)
                    {
                        if (index != length &&
                            ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                        {
                            index++;
                            currChar++;
                        }
                        else
                        {
                            matched = false;
                        }
                        if (!matched)
                        {
                            matched = true;
                            if (index != length &&
                                ((doNotUse = source[index]) >= 'A' && doNotUse <= 'F'))
                            {
                                index++;
                                currChar++;
                            }
                            else
                            {
                                matched = false;
                            }
                            if (!matched)
                            {
                                matched = true;
                                if (index != length &&
                                    ((doNotUse = source[index]) >= 'a' && doNotUse <= 'f'))
                                {
                                    index++;
                                    currChar++;
                                }
                                else
                                {
                                    matched = false;
                                }
                            }
                        }
                        if(!matched)
                        {
                            break;
                        }
                        onceOrMoreB.Pop();
                        onceOrMoreB.Push(true);
                    }
                    // If no hex digit follows '0x', the save rewinds to before the '0' and the
                    // decimal form then takes just the '0'. For '0xg' this yields an int token '0'
                    // and leaves 'xg' for a name on the next call.
                    matched = onceOrMoreB.Pop();
                }
            }
            if (matched)
            {
                indices.Pop();
                currChars.Pop();
            }
            else
            {
                index = indices.Pop();
                currChar = currChars.Pop();
            }
            // The decimal fallback. A leading '0' consumes no further digits, and a non-zero start
            // takes every digit after it.
            if (!matched)
            {
                matched = true;
                if (index != length && source[index] == '0')
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (!matched)
                {
                    matched = true;
                    indices.Push(index);
                    currChars.Push(currChar);
                    if (index != length &&
                        ((doNotUse = source[index]) >= '1' && doNotUse <= '9'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                    if (matched)
                    {
                        do
                        {
                            if (index != length &&
                                ((doNotUse = source[index]) >= '0' && doNotUse <= '9'))
                            {
                                index++;
                                currChar++;
                            }
                            else
                            {
                                matched = false;
                            }
                        }
                        while (matched);
                        matched = true;
                    }
                    if (matched)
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
            // No suffix is consumed, so '7u' gives '7' here and 'u' becomes a name on the next
            // call. A leading zero is taken alone, so '007' comes back as the tokens '0', '0' and
            // '7' over successive calls.
            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_IntLiteral, source.Substring(startPos, index - startPos), startLine, startChar);
            }

            #endregion

            #region Match Tok_CharLiteral
            // Char literal: an opening apostrophe, then exactly one escape sequence or one plain
            // character, then a closing apostrophe. currLine is saved too, because the plain
            // character may be a line feed.
            matched = true;
            indices.Push(index);
            currLines.Push(currLine);
            currChars.Push(currChar);
            if (index != length && source[index] == '\'')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }
            if (matched)
            {
                // The escape attempt has its own save, so a backslash followed by an unknown
                // letter, as in '\q', can be undone. The plain-character test then rejects the
                // backslash as well, and the literal is not a char token.
                indices.Push(index);
                currChars.Push(currChar);
                if (index != length && source[index] == '\\')
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (matched)
                {
                    // Only six escapes are recognised: \r, \n, \t, \', \" and \\, each being a
                    // backslash followed by that one character.
                    if (index != length &&
                        ((doNotUse = source[index]) == 'r' || doNotUse == 'n' ||
                         doNotUse == 't' || doNotUse == '\'' || doNotUse == '"' ||
                         doNotUse == '\\'))
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                }
                if (matched)
                {
                    indices.Pop();
                    currChars.Pop();
                }
                else
                {
                    index = indices.Pop();
                    currChar = currChars.Pop();
                }
                // A plain character is anything except an apostrophe, a double quote or a
                // backslash. Those three must be written as escapes, so a double quote needs the
                // form '\"'.
                if (!matched)
                {
                    matched = true;
                    if (index != length &&
                        ((doNotUse = source[index]) != '\'' && doNotUse != '"' && doNotUse != '\\'))
                    {
                        index++;
                        // A raw line break is accepted as the character and advances currLine,
                        // which is why this region saves and restores the line counter.
                        if (doNotUse == '\r')
                        {
                            // Do nothing.
                        }
                        else if (doNotUse == '\n')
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
                    {
                        matched = false;
                    }
                }
                if (matched)
                {
                    // Exactly one character or escape is allowed, so 'ab' fails at the 'b' and the
                    // whole literal is rewound to the opening apostrophe.
                    if (index != length && source[index] == '\'')
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                }
            }
            // The restore covers currLine as well, so a rejected literal that consumed a line feed
            // does not leave the line count advanced.
            if (matched)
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

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_CharLiteral, source.Substring(startPos, index - startPos), startLine, startChar);
            }

            #endregion

            #region Match Tok_StringLiteral
            // First string form, a double-quoted string with escapes. Its body is zero or more
            // items; each item is one of the same six escapes as in char literals or a character
            // other than an apostrophe, a double quote or a backslash. An apostrophe inside it
            // must therefore be written as \'.
            matched = true;
            indices.Push(index);
            currLines.Push(currLine);
            currChars.Push(currChar);
            if (index != length && source[index] == '"')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }
            if (matched)
            {
                do
                {
                    // Each item saves index and currChar, but not the line, since an escape never
                    // contains a line break. A backslash that starts no valid escape is undone,
                    // and the plain-character test that follows rejects it, which ends the body.
                    indices.Push(index);
                    currChars.Push(currChar);
                    if (index != length && source[index] == '\\')
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                    if (matched)
                    {
                        if (index != length && ((doNotUse = source[index]) == 'r' || doNotUse == 'n' || doNotUse == 't' || doNotUse == '\'' || doNotUse == '"' || doNotUse == '\\'))
                        {
                            index++;
                            currChar++;
                        }
                        else
                        {
                            matched = false;
                        }
                    }
                    if (matched)
                    {
                        indices.Pop();
                        currChars.Pop();
                    }
                    else
                    {
                        index = indices.Pop();
                        currChar = currChars.Pop();
                    }
                    // Raw line feeds are allowed in the body and advance currLine, so this form of
                    // string can span lines.
                    if (!matched)
                    {
                        matched = true;
                        if (index != length &&
                            ((doNotUse = source[index]) != '\'' && doNotUse != '"' && doNotUse != '\\'))
                        {
                            index++;
                            if (doNotUse == '\r')
                            {
                                // Do nothing.
                            }
                            else if (doNotUse == '\n')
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
                        {
                            matched = false;
                        }
                    }
                }
                while (matched);
                // The body loop always ends with matched false, and resetting it accepts any
                // number of items, including none, so '""' is a valid string.
                matched = true;
                if (matched)
                {
                    // A closing double quote must follow the body. If the body stopped at an
                    // apostrophe or a bad escape, this test fails and the whole form is rewound,
                    // line counter included, before the raw forms are tried.
                    if (index != length && source[index] == '"')
                    {
                        index++;
                        currChar++;
                    }
                    else
                    {
                        matched = false;
                    }
                }
            }
            if (matched)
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
            // The raw forms all begin with a backslash and a double quote. The first four pair an
            // opening bracket, brace, angle bracket or parenthesis with its closing character, and
            // the fifth uses any single character as its own delimiter. They are tried in that
            // order, each with its own save, and each runs only if the one before it failed.
            if (!matched)
            {
                matched = true;
                indices.Push(index);
                currLines.Push(currLine);
                currChars.Push(currChar);
                // All raw forms share this backslash, so its save is restored only after every one
                // of them has failed.
                if (index != length && source[index] == '\\')
                {
                    index++;
                    currChar++;
                }
                else
                {
                    matched = false;
                }
                if (matched)
                {
                    indices.Push(index);
                    currLines.Push(currLine);
                    currChars.Push(currChar);
                    // (index + 1) < length guarantees that both characters of the two-character
                    // opener, a double quote and '[', exist before the comparison reads them.
                    if ((index + 1) < length && string.Compare(source, index, "\"[", 0, 2) == 0)
                    {
                        index += 2;
                        currChar += 2;
                    }
                    else
                    {
                        matched = false;
                    }
                    if (matched)
                    {
                        // Bracket body, part one: any characters up to the first ']', line breaks
                        // included. The loop leaves the cursor on that ']' or at the end of
                        // source.
                        do
                        {
                            if (index != length &&
                                ((doNotUse = source[index]) != ']'))
                            {
                                index++;
                                if (doNotUse == '\r')
                                {
                                    // continue in a do-while jumps to the loop test, where matched
                                    // is still true. The carriage return and line feed cases
                                    // therefore skip only the column increment, and scanning goes
                                    // on.
                                    continue;
                                }
                                else if (doNotUse == '\n')
                                {
                                    currLine++;
                                    currChar = 1;
                                    continue;

                                }
                                else
                                {
                                    currChar++;

                                }
                            }
                            else
                            {
                                matched = false;
                            }
                        }
                        while (matched);
                        matched = true;
                        if (matched)
                        {
                            // One or more ']' must follow. If the end of source came first,
                            // nothing matches and the whole bracket form is rewound.
                            onceOrMoreB.Push(false);
                            while (true)
                            {
                                if (index != length && source[index] == ']')
                                {
                                    index++;
                                    currChar++;
                                }
                                else
                                {
                                    matched = false;
                                }
                                if(!matched)
                                {
                                    break;
                                }
                                onceOrMoreB.Pop();
                                onceOrMoreB.Push(true);
                            }
                            matched = onceOrMoreB.Pop();
                            if (matched)
                            {
                                // A run of ']' ends the string only when a double quote comes
                                // right after it. Otherwise each repetition consumes one character
                                // that is neither ']' nor a quote, any text up to the next ']',
                                // and again one or more ']'. A repetition that cannot complete is
                                // rewound to its own save and ends the loop, leaving the cursor
                                // after the last full run of ']'.
                                do
                                {
                                    indices.Push(index);
                                    currLines.Push(currLine);
                                    currChars.Push(currChar);
                                    // The previous run already took every consecutive ']', so this
                                    // test fails only on a double quote, which marks that run as
                                    // the terminator, or at the end of source.
                                    if (index != length &&
                                        ((doNotUse = source[index]) != ']' && doNotUse != '"'))
                                    {
                                        index++;
                                        if (doNotUse == '\r')
                                        {
                                            // Do nothing.
                                        }
                                        else if (doNotUse == '\n')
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
                                    {
                                        matched = false;
                                    }
                                    if (matched)
                                    {
                                        do
                                        {
                                            if (index != length &&
                                                ((doNotUse = source[index]) != ']'))
                                            {
                                                index++;
                                                if (doNotUse == '\r')
                                                {
                                                    continue;
                                                }
                                                else if (doNotUse == '\n')
                                                {
                                                    currLine++;
                                                    currChar = 1;
                                                    continue;

                                                }
                                                else
                                                {
                                                    currChar++;

                                                }
                                            }
                                            else
                                            {
                                                matched = false;
                                            }
                                        }
                                        while (matched);
                                        matched = true;
                                        if (matched)
                                        {
                                            onceOrMoreB.Push(false);
                                            while (true)
                                            {
                                                if (index != length && source[index] == ']')
                                                {
                                                    index++;
                                                    currChar++;
                                                }
                                                else
                                                {
                                                    matched = false;
                                                }
                                                if(!matched)
                                                {
                                                    break;
                                                }
                                                onceOrMoreB.Pop();
                                                onceOrMoreB.Push(true);
                                            }
                                            matched = onceOrMoreB.Pop();
                                        }
                                    }
                                    if (matched)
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
                                    if(!matched)
                                    {
                                        break;
                                    }
                                }
                                while (matched);
                                // Resetting matched lets zero repetitions be enough, as in \"[a]"
                                // where a single run of ']' is directly followed by the quote.
                                matched = true;
                                if (matched)
                                {
                                    // Worked example for \"[a]b]": part one takes 'a' and the
                                    // first run takes ']'. One repetition takes 'b' and the second
                                    // ']', and the next repetition fails at the quote and is
                                    // rewound. This test then consumes the quote, and the whole
                                    // text becomes one token.
                                    if (index != length && source[index] == '"')
                                    {
                                        index++;
                                        currChar++;
                                    }
                                    else
                                    {
                                        matched = false;
                                    }
                                }
                            }
                        }
                    }
                    // If the bracket form failed, its save rewinds to just after the backslash, so
                    // the brace form starts from the same place.
                    if (matched)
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
                    // Brace form, identical to the bracket form with '{' and '}'. The body ends at
                    // the first run of '}' directly followed by a double quote, as in \"{x}".
                    if (!matched)
                    {
                        matched = true;
                        indices.Push(index);
                        currLines.Push(currLine);
                        currChars.Push(currChar);
                        if ((index + 1) < length && string.Compare(source, index, "\"{", 0, 2) == 0)
                        {
                            index += 2;
                            currChar += 2;
                        }
                        else
                        {
                            matched = false;
                        }
                        if (matched)
                        {
                            do
                            {
                                if (index != length &&
                                    ((doNotUse = source[index]) != '}'))
                                {
                                    index++;
                                    if (doNotUse == '\r')
                                    {
                                        continue;
                                    }
                                    else if (doNotUse == '\n')
                                    {
                                        currLine++;
                                        currChar = 1;
                                        continue;

                                    }
                                    else
                                    {
                                        currChar++;

                                    }
                                }
                                else
                                {
                                    matched = false;
                                }
                            }
                            while (matched);
                            matched = true;
                            if (matched)
                            {
                                onceOrMoreB.Push(false);
                                while (true)
                                {
                                    if (index != length && source[index] == '}')
                                    {
                                        index++;
                                        currChar++;
                                    }
                                    else
                                    {
                                        matched = false;
                                    }
                                    if(!matched)
                                    {
                                        break;
                                    }
                                    onceOrMoreB.Pop();
                                    onceOrMoreB.Push(true);
                                }
                                matched = onceOrMoreB.Pop();
                                if (matched)
                                {
                                    do
                                    {
                                        indices.Push(index);
                                        currLines.Push(currLine);
                                        currChars.Push(currChar);
                                        // As with brackets, a run of '}' followed by anything
                                        // other than a quote stays in the body, so \"{a}b}" keeps
                                        // 'a}b' inside.
                                        if (index != length &&
                                            ((doNotUse = source[index]) != '}' && doNotUse != '"'))
                                        {
                                            index++;
                                            if (doNotUse == '\r')
                                            {
                                                // Do nothing.
                                            }
                                            else if (doNotUse == '\n')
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
                                        {
                                            matched = false;
                                        }
                                        if (matched)
                                        {
                                            do
                                            {
                                                if (index != length &&
                                                    ((doNotUse = source[index]) != '}'))
                                                {
                                                    index++;
                                                    if (doNotUse == '\r')
                                                    {
                                                        continue;
                                                    }
                                                    else if (doNotUse == '\n')
                                                    {
                                                        currLine++;
                                                        currChar = 1;
                                                        continue;

                                                    }
                                                    else
                                                    {
                                                        currChar++;

                                                    }
                                                }
                                                else
                                                {
                                                    matched = false;
                                                }
                                            }
                                            while (matched);
                                            matched = true;
                                            if (matched)
                                            {
                                                onceOrMoreB.Push(false);
                                                while (true)
                                                {
                                                    if (index != length && source[index] == '}')
                                                    {
                                                        index++;
                                                        currChar++;
                                                    }
                                                    else
                                                    {
                                                        matched = false;
                                                    }
                                                    if(!matched)
                                                    {
                                                        break;
                                                    }
                                                    onceOrMoreB.Pop();
                                                    onceOrMoreB.Push(true);
                                                }
                                                matched = onceOrMoreB.Pop();
                                            }
                                        }
                                        if (matched)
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
                                        if(!matched)
                                        {
                                            break;
                                        }
                                    }
                                    while (matched);
                                    matched = true;
                                    if (matched)
                                    {
                                        if (index != length && source[index] == '"')
                                        {
                                            index++;
                                            currChar++;
                                        }
                                        else
                                        {
                                            matched = false;
                                        }
                                    }
                                }
                            }
                        }
                        if (matched)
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
                        // Angle form, the same steps again with '<' and '>'.
                        if (!matched)
                        {
                            matched = true;
                            indices.Push(index);
                            currLines.Push(currLine);
                            currChars.Push(currChar);
                            if ((index + 1) < length && string.Compare(source, index, "\"<", 0, 2) == 0)
                            {
                                index += 2;
                                currChar += 2;
                            }
                            else
                            {
                                matched = false;
                            }
                            if (matched)
                            {
                                do
                                {
                                    if (index != length &&
                                        ((doNotUse = source[index]) != '>'))
                                    {
                                        index++;
                                        if (doNotUse == '\r')
                                        {
                                            continue;
                                        }
                                        else if (doNotUse == '\n')
                                        {
                                            currLine++;
                                            currChar = 1;
                                            continue;

                                        }
                                        else
                                        {
                                            currChar++;

                                        }
                                    }
                                    else
                                    {
                                        matched = false;
                                    }
                                }
                                while (matched);
                                matched = true;
                                if (matched)
                                {
                                    onceOrMoreB.Push(false);
                                    while (true)
                                    {
                                        if (index != length && source[index] == '>')
                                        {
                                            index++;
                                            currChar++;
                                        }
                                        else
                                        {
                                            matched = false;
                                        }
                                        if(!matched)
                                        {
                                            break;
                                        }
                                        onceOrMoreB.Pop();
                                        onceOrMoreB.Push(true);
                                    }
                                    matched = onceOrMoreB.Pop();
                                    if (matched)
                                    {
                                        do
                                        {
                                            indices.Push(index);
                                            currLines.Push(currLine);
                                            currChars.Push(currChar);
                                            // The body ends only at a run of '>' directly followed
                                            // by a quote, so text such as 'a > b' can sit inside
                                            // \"<a > b>" while the final '>' and quote close it.
                                            if (index != length &&
                                                ((doNotUse = source[index]) != '>' && doNotUse != '"'))
                                            {
                                                index++;
                                                if (doNotUse == '\r')
                                                {
                                                    // Do nothing.
                                                }
                                                else if (doNotUse == '\n')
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
                                            {
                                                matched = false;
                                            }
                                            if (matched)
                                            {
                                                do
                                                {
                                                    if (index != length &&
                                                        ((doNotUse = source[index]) != '>'))
                                                    {
                                                        index++;
                                                        if (doNotUse == '\r')
                                                        {
                                                            continue;
                                                        }
                                                        else if (doNotUse == '\n')
                                                        {
                                                            currLine++;
                                                            currChar = 1;
                                                            continue;

                                                        }
                                                        else
                                                        {
                                                            currChar++;

                                                        }
                                                    }
                                                    else
                                                    {
                                                        matched = false;
                                                    }
                                                }
                                                while (matched);
                                                matched = true;
                                                if (matched)
                                                {
                                                    onceOrMoreB.Push(false);
                                                    while (true)
                                                    {
                                                        if (index != length && source[index] == '>')
                                                        {
                                                            index++;
                                                            currChar++;
                                                        }
                                                        else
                                                        {
                                                            matched = false;
                                                        }
                                                        if(!matched)
                                                        {
                                                            break;
                                                        }
                                                        onceOrMoreB.Pop();
                                                        onceOrMoreB.Push(true);
                                                    }
                                                    matched = onceOrMoreB.Pop();
                                                }
                                            }
                                            if (matched)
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
                                            if(!matched)
                                            {
                                                break;
                                            }
                                        }
                                        while (matched);
                                        matched = true;
                                        if (matched)
                                        {
                                            if (index != length && source[index] == '"')
                                            {
                                                index++;
                                                currChar++;
                                            }
                                            else
                                            {
                                                matched = false;
                                            }
                                        }
                                    }
                                }
                            }
                            if (matched)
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
                            // Parenthesis form, the same steps with '(' and ')'.
                            if (!matched)
                            {
                                matched = true;
                                indices.Push(index);
                                currLines.Push(currLine);
                                currChars.Push(currChar);
                                if ((index + 1) < length && string.Compare(source, index, "\"(", 0, 2) == 0)
                                {
                                    index += 2;
                                    currChar += 2;
                                }
                                else
                                {
                                    matched = false;
                                }
                                if (matched)
                                {
                                    do
                                    {
                                        if (index != length &&
                                            ((doNotUse = source[index]) != ')'))
                                        {
                                            index++;
                                            if (doNotUse == '\r')
                                            {
                                                continue;
                                            }
                                            else if (doNotUse == '\n')
                                            {
                                                currLine++;
                                                currChar = 1;
                                                continue;

                                            }
                                            else
                                            {
                                                currChar++;

                                            }
                                        }
                                        else
                                        {
                                            matched = false;
                                        }
                                    }
                                    while (matched);
                                    matched = true;
                                    if (matched)
                                    {
                                        onceOrMoreB.Push(false);
                                        while (true)
                                        {
                                            if (index != length && source[index] == ')')
                                            {
                                                index++;
                                                currChar++;
                                            }
                                            else
                                            {
                                                matched = false;
                                            }
                                            if(!matched)
                                            {
                                                break;
                                            }
                                            onceOrMoreB.Pop();
                                            onceOrMoreB.Push(true);
                                        }
                                        matched = onceOrMoreB.Pop();
                                        if (matched)
                                        {
                                            do
                                            {
                                                indices.Push(index);
                                                currLines.Push(currLine);
                                                currChars.Push(currChar);
                                                // Same closing rule with runs of ')': in \"(f(x))"
                                                // part one stops at the first ')', the run takes
                                                // both parentheses, and the quote then ends the
                                                // string.
                                                if (index != length &&
                                                    ((doNotUse = source[index]) != ')' && doNotUse != '"'))
                                                {
                                                    index++;
                                                    if (doNotUse == '\r')
                                                    {
                                                        // Do nothing.
                                                    }
                                                    else if (doNotUse == '\n')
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
                                                {
                                                    matched = false;
                                                }
                                                if (matched)
                                                {
                                                    do
                                                    {
                                                        if (index != length &&
                                                            ((doNotUse = source[index]) != ')'))
                                                        {
                                                            index++;
                                                            if (doNotUse == '\r')
                                                            {
                                                                continue;
                                                            }
                                                            else if (doNotUse == '\n')
                                                            {
                                                                currLine++;
                                                                currChar = 1;
                                                                continue;

                                                            }
                                                            else
                                                            {
                                                                currChar++;

                                                            }
                                                        }
                                                        else
                                                        {
                                                            matched = false;
                                                        }
                                                    }
                                                    while (matched);
                                                    matched = true;
                                                    if (matched)
                                                    {
                                                        onceOrMoreB.Push(false);
                                                        while (true)
                                                        {
                                                            if (index != length && source[index] == ')')
                                                            {
                                                                index++;
                                                                currChar++;
                                                            }
                                                            else
                                                            {
                                                                matched = false;
                                                            }
                                                            if(!matched)
                                                            {
                                                                break;
                                                            }
                                                            onceOrMoreB.Pop();
                                                            onceOrMoreB.Push(true);
                                                        }
                                                        matched = onceOrMoreB.Pop();
                                                    }
                                                }
                                                if (matched)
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
                                                if(!matched)
                                                {
                                                    break;
                                                }
                                            }
                                            while (matched);
                                            matched = true;
                                            if (matched)
                                            {
                                                if (index != length && source[index] == '"')
                                                {
                                                    index++;
                                                    currChar++;
                                                }
                                                else
                                                {
                                                    matched = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                if (matched)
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
                                // Custom delimiter form. After the backslash and double quote, the
                                // next character becomes the delimiter, and the string ends at the
                                // first place where that character is directly followed by a
                                // double quote. In \"|a"b|" the delimiter is '|' and the inner
                                // quote stays in the body. If a bracket form failed, its opener is
                                // retried here as an ordinary delimiter.
                                if (!matched)
                                {
                                    matched = true;
                                    indices.Push(index);
                                    currLines.Push(currLine);
                                    currChars.Push(currChar);
                                    if (index != length && source[index] == '"')
                                    {
                                        index++;
                                        currChar++;
                                    }
                                    else
                                    {
                                        matched = false;
                                    }
                                    if (matched)
                                    {
                                        // (index + 2) < length requires at least three characters
                                        // after the opening quote: the delimiter, a closing
                                        // delimiter and the closing quote. The shortest accepted
                                        // text is therefore \"||" with an empty body, and fewer
                                        // characters fail the form at once.
                                        if ((index + 2) < length)
                                        {
                                            indices.Push(index);
                                            currLines.Push(currLine);
                                            currChars.Push(currChar);
                                            // The delimiter may be any character, line breaks
                                            // included, so it is consumed with the same line and
                                            // column bookkeeping as body characters.
                                            doNotUse = source[index];
                                            index++;
                                            if (doNotUse == '\r')
                                            {

                                            }
                                            else if (doNotUse == '\n')
                                            {
                                                currLine++;
                                                currChar = 1;

                                            }
                                            else
                                            {
                                                currChar++;

                                            }
                                            // The scan looks one character ahead. It stops when
                                            // the current character equals the delimiter and the
                                            // next one is a double quote, and otherwise consumes
                                            // the current character. The loop runs at least once,
                                            // so d always holds the last character examined.
                                            do
                                            {
                                                if ((d = source[index]) == doNotUse && source[index + 1] == '"')
                                                {
                                                    break;
                                                }
                                                index++;
                                                if (d == '\r')
                                                {

                                                }
                                                else if (d == '\n')
                                                {
                                                    currLine++;
                                                    currChar = 1;

                                                }
                                                else
                                                {
                                                    currChar++;

                                                }
                                                // Stopping when index + 1 reaches length keeps
                                                // source[index + 1] inside the string on the next
                                                // pass. In that case the source ended without a
                                                // closing pair, and the check after the loop fails.
                                                if( !(index + 1 != length) )
                                                {
                                                    break;
                                                }
                                            }
                                            while (true);
                                            // index + 1 != length tells the two exits of the loop
                                            // apart: only a stop at a delimiter followed by a
                                            // quote passes all three conditions.
                                            if (index + 1 != length && d == doNotUse && source[index + 1] == '"')
                                            {
                                                // Both closing characters are consumed, the
                                                // delimiter with line and column bookkeeping and
                                                // then the quote with a plain column step. The inner
                                                // save is dropped because the form succeeded.
                                                index++;
                                                if (doNotUse == '\r')
                                                {

                                                }
                                                else if (doNotUse == '\n')
                                                {
                                                    currLine++;
                                                    currChar = 1;

                                                }
                                                else
                                                {
                                                    currChar++;

                                                }
                                                index++;
                                                currChar++;
                                                indices.Pop();
                                                currLines.Pop();
                                                currChars.Pop();
                                            }
                                            else
                                            {
                                                // For an unterminated body the inner save rewinds to
                                                // the delimiter. The enclosing save then rewinds to
                                                // the opening quote and the backslash save after it,
                                                // so the cursor ends back at startPos.
                                                matched = false;
                                                index = indices.Pop();
                                                currLine = currLines.Pop();
                                                currChar = currChars.Pop();
                                            }
                                        }
                                        else
                                        {
                                            // Too few characters are left, and no inner save was
                                            // pushed, so clearing matched is all that is needed
                                            // here.
                                            matched = false;
                                        }
                                    }
                                    if (matched)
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
                                }
                            }
                        }
                    }
                }
                // This is the outermost raw-form save. It is discarded on any success; otherwise
                // it is restored, and index, currLine and currChar return to the backslash at
                // startPos.
                if (matched)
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
            }
            // All six string forms yield Tok_StringLiteral with their quotes, backslash and
            // delimiters kept in the text. The token type does not say which form matched; the
            // first characters of the text do.
            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_StringLiteral, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            #endregion

            #region Symbols
            // Symbols are tried longest first, three characters, then two, then one, and the first
            // hit returns. This order makes '**=' one token rather than '**' and '=', and '<<='
            // one token rather than '<<' and '='. None of these tests moves the cursor unless it
            // matches.
            matched = true;
            // (index + 2) < length ensures that three characters are present before comparing,
            // just as (index + 1) < length does for the two-character symbols below.
            if ((index + 2) < length && string.Compare(source, index, "**=", 0, 3) == 0)
            {
                index += 3;
                currChar += 3;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_AssignPower, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 2) < length && string.Compare(source, index, "<<=", 0, 3) == 0)
            {
                index += 3;
                currChar += 3;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_AssignShiftL, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 2) < length && string.Compare(source, index, ">>=", 0, 3) == 0)
            {
                index += 3;
                currChar += 3;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_AssignShiftR, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "+=", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_AssignAdd, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            // '@=' is reachable only because the name region rewinds a lone '@' when no name
            // character follows it. A bare '@' matches no symbol at all.
            if ((index + 1) < length && string.Compare(source, index, "@=", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_AssignAt, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "/=", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_AssignDiv, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "&=", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_AssignIntAnd, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "|=", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_AssignIntOr, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "^=", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_AssignIntXOR, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "%=", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_AssignMod, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "*=", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_AssignMul, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "-=", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_AssignSub, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            // '&&' is tried after '&=' and before the single '&', so '&&=' reads as '&&' followed
            // by '='.
            if ((index + 1) < length && string.Compare(source, index, "&&", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_DoubleAnd, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "^^", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_DoubleCaret, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            // '--' comes after '-=', so '--=' splits into '--' and '='.
            if ((index + 1) < length && string.Compare(source, index, "--", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_DoubleMinus, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "||", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_DoublePipe, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "++", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_DoublePlus, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "==", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Equals, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, ">=", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_GreaterOrEqual, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "<=", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_LessOrEqual, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "!=", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_NotEquals, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            // '**' is checked after '**=' and '*=', so '**' followed by anything other than '='
            // gives Tok_Power, and '***' gives '**' and then '*'.
            if ((index + 1) < length && string.Compare(source, index, "**", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Power, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, "::", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Scope, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            // '<<' and '>>' come after '<<=', '>>=', '<=' and '>=', which share their first
            // character. '<<<' gives '<<' and then '<'.
            if ((index + 1) < length && string.Compare(source, index, "<<", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_ShiftL, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if ((index + 1) < length && string.Compare(source, index, ">>", 0, 2) == 0)
            {
                index += 2;
                currChar += 2;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_ShiftR, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            // Single-character symbols start here. Every longer symbol with the same first
            // character has already failed, so an '=' reaching its test below means the next
            // character is not '='.
            if (index != length && source[index] == '&')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_And, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '=')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Assign, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '*')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Asterisk, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '^')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Caret, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == ':')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Colon, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == ',')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Comma, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '!')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Exclamation, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '>')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Greater, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '{')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_LBrace, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '[')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_LBracket, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '<')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Less, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '(')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_LPar, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '-')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Minus, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '%')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Percent, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            // A '.' reaches this test whenever the float and double regions rejected it. That
            // includes '.5' without an F or D suffix, whose digits then come back as an int token
            // on the next call.
            if (index != length && source[index] == '.')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Period, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '|')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Pipe, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '+')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Plus, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '?')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_QuestionMark, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '}')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_RBrace, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == ']')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_RBracket, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == ')')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_RPar, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == ';')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Semicolon, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '/')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Slash, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            matched = true;
            if (index != length && source[index] == '~')
            {
                index++;
                currChar++;
            }
            else
            {
                matched = false;
            }

            if (matched)
            {
                return new Token(fillerToMove, NodeType.Tok_Tilde, source.Substring(startPos, index - startPos), startLine, startChar);
            }
            #endregion

            // This is reached only when every region failed and rewound, so the reported line and
            // column equal startLine and startChar, those of the first unrecognised character
            // after filler. A lone '#' or a backtick ends up here.
            throw new ParserException("Line " + currLine + ", char " + currChar + ": No token match.");
        }
    }
}
