/*
 * Turns IXPL source files into the compiler's symbol tables and definition lists: it finds each
 * file, parses it, and walks the parse tree's global statements. compile locates the file, changes
 * the working directory to it and hands the parse tree to processStart, which dispatches each
 * include and global statement. Include statements call compile again, so the current-file fields
 * and the working directory must be saved and restored around every nested file. Declarations are
 * recorded through currentScope, currentFunction, currentStaticBlock and the `code` list; function
 * and static-block bodies are collected by swapping their body list into `code` and swapping it
 * back afterwards.
 */
#region Usings

using Eldetro.Common;
using System;
using System.Collections.Generic;
using System.IO;
using Eldetro.IXPL.Compiling.Parser;

#endregion

namespace Eldetro.IXPL.Compiling
{
    public partial class Compiler
    {
        /// <summary>
        /// Always throws, so code after a call never runs; the message is prefixed with the current
        /// file name.
        /// </summary>
        public void CompilationError(string message)
        {
            throw new ApplicationException(currentFileName + ": " + message);
        }

        public void CompilationError(string message, Token tok)
        {
            throw new ApplicationException(currentFileName + " - Line " + tok.Line + ", char " + tok.CharInLine + ": " + message);
        }

        /// <summary>
        /// Needs at least one function, because the group takes its name from the first one. Each
        /// function is registered three times: in allFunctionDefs, in the group, and as a
        /// FunctionDefinition wrapper in icc.FunctionDefs.
        /// </summary>
        void addSystemFunctionGroup(params FunctionDef[] funcs)
        {
            FunctionDefGroup fdg = new FunctionDefGroup(funcs[0].Name, currentScope);
            foreach (FunctionDef fd in funcs)
            {
                allFunctionDefs.Add(fd);
                fdg.Functions.Add(fd);
                icc.FunctionDefs.Add(new FunctionDefinition(fd));
            }
        }

        /// <summary>
        /// Resolves filePath first against the current directory and then against each include
        /// directory in order, parses the text, and processes its statements. A file already in
        /// processedFiles is skipped, so an include reached twice is compiled only once. When
        /// optionalActualSourceOverride is given, it is parsed even if no file is found.
        /// </summary>
        void compile(string filePath, bool isToplevelPath, Token includeToken, string optionalActualSourceOverride)
        {
            filePath = filePath.Replace('/', Path.DirectorySeparatorChar);
            currentFilePath = null;
            string abs = Path.GetFullPath(filePath);
            // The local candidate is used only if it exists with matching case and is not the
            // top-level file itself; otherwise the include directories are searched.
            if (!abs.Equals(toplevelFilePath) && Common.Common.FileAtCasedAbsolutePathExists(abs))
            {
                currentFilePath = abs;
            }
            else
            {
                foreach (string includeDirectory in includeDirectories)
                {
                    try
                    {
                        // Candidates are built as includeDirectory + separator + filePath, and the
                        // first one that exists wins.
                        abs = Path.GetFullPath(includeDirectory + Path.DirectorySeparatorChar + filePath);
                        if (Common.Common.FileAtCasedAbsolutePathExists(abs))
                        {
                            currentFilePath = abs;
                            break;
                        }
                    }
                    catch (NotSupportedException)
                    {
                    }
                }
            }

            // Saved so the finally block can restore it even when parsing or processing throws.
            string cur = Environment.CurrentDirectory;

            // With no file found but an override supplied, none of these errors is raised, and the
            // file is neither registered in processedFiles nor used as the working directory.
            if (currentFilePath == null)
            {
                if (optionalActualSourceOverride == null)
                {
                    if (isToplevelPath)
                    {
                        if (includeToken == null)
                        {
                            this.CompilationError("Can't find file \"" + filePath + "\" in local directory or configured include directories.");
                        }
                        else
                        {
                            this.CompilationError("Can't find file \"" + filePath + "\" in local directory or configured include directories.", includeToken);
                        }
                    }
                    else
                    {
                        if (includeToken == null)
                        {
                            this.CompilationError("Can't find include file \"" + filePath + "\" in local directory or configured include directories.");
                        }
                        else
                        {
                            this.CompilationError("Can't find include file \"" + filePath + "\" in local directory or configured include directories.", includeToken);
                        }
                    }
                }
            }
            else
            {
                // currentFilePath has already been overwritten at this point;
                // processIncludeStatement restores it after the early return.
                if (processedFiles.ContainsKey(currentFilePath))
                {
                    return;
                }
                processedFiles.Add(currentFilePath, null);
                // Relative includes inside this file then resolve against the file's own directory
                // rather than the caller's.
                Environment.CurrentDirectory = Path.GetDirectoryName(currentFilePath);
            }

            string parsingText;

            try
            {
                // The name as written, not the absolute path, is what CompilationError messages
                // show.
                currentFileName = filePath;
                if (isToplevelPath)
                {
                    toplevelFilePath = currentFilePath;
                }

                if (optionalActualSourceOverride != null)
                {
                    parsingText = optionalActualSourceOverride;
                }
                else
                {
                    parsingText = Common.Common.ReadAllText(currentFilePath);
                }
                RuleInstance parsed;
                try
                {
                    parsed = parser.Parse(parsingText, 1, 1);
                }
                catch (Exception e)
                {
                    throw new ApplicationException(
                        "Error parsing " + currentFileName + '.',
                        e);
                }
                processStart(parsed);
            }
            finally
            {
                Environment.CurrentDirectory = cur;
            }
        }

        public int StringToName(string s)
        {
            string str = removeAtPrefix(s);
            int name;
            if (this.names.TryGetValue(str, out name))
            {
                return name;
            }
            this.names.Add(str, this.NamesForDisplay.Count);
            this.NamesForDisplay.Add(str);
            return this.NamesForDisplay.Count - 1;
        }

        /// <summary>
        /// Indexes s[0], so s must be non-empty; only one leading '@' is removed.
        /// </summary>
        static string removeAtPrefix(string s)
        {
            if (s[0] == '@')
            {
                return s.Substring(1);
            }
            return s;
        }
        /// <summary>
        /// An image whose second character is 'x' has its two-character prefix dropped and the rest
        /// converted with base name_erase, then negated if needed. Decimal images get the '-'
        /// prepended before parsing, so "2147483648" with minus parses to int.MinValue instead of
        /// overflowing.
        /// </summary>
        static int processIntLiteral(Token tok, bool minus = false)
        {
            if (tok.Image.Length >= 2 && tok.Image[1] == 'x')
            {
                int value = Convert.ToInt32(tok.Image.Substring(2), name_erase);
                return minus ? -value : value;
            }
            else
            {
                return minus 
                    ? int.Parse('-' + tok.Image, InvariantCulture)
                    : int.Parse(tok.Image, InvariantCulture);
            }
        }
        /// <summary>
        /// Same as processIntLiteral, but the image's last character (the literal suffix) is
        /// dropped. For example, "12L" parses "12", and a five-character prefixed image such as
        /// "0x1FL" converts Substring(2, 2) = "1F".
        /// </summary>
        static long processLongLiteral(Token tok, bool minus = false)
        {
            if (tok.Image.Length >= 2 && tok.Image[1] == 'x')
            {
                long value = Convert.ToInt64(tok.Image.Substring(2, tok.Image.Length - 3), name_erase);
                return minus ? -value : value;
            }
            else
            {
                return minus 
                    ? long.Parse('-' + tok.Image.Substring(0, tok.Image.Length - 1), InvariantCulture)
                    : long.Parse(tok.Image.Substring(0, tok.Image.Length - 1), InvariantCulture);
            }
        }

        /// <summary>
        /// Exchanges the list that statements are appended to. Called once before a body is
        /// processed, so that everything added to `code` lands in that body, and once after, to put
        /// back the previous list.
        /// </summary>
        void swapWithCurrentCode(ref List<IStatement> code2)
        {
            List<IStatement> tmp = code;
            code = code2;
            code2 = tmp;
        }

        /// <summary>
        /// Walks every name segment of a qualified name except the last and returns the namespace
        /// that should hold the last one; currentScope must be a Namespace. Children alternate name
        /// and separator: for a.b.c (5 children) it visits "a" at 0 and "b" at 2, then stops
        /// because 4 + 2 is not less than 5.
        /// </summary>
        Namespace parentNamespaceForDefinition(RuleInstance qNameDef)
        {
            Node[] _ = qNameDef.Children;
            int i = 0;
            Namespace n = (Namespace)currentScope;
            while (i + 2 < _.Length)
            {
                Namespace old = n;
                int childName = StringToName(((Token)_[i]).Image);
                i += 2;
                n = old.GetChild(childName);
                // A segment missing from the namespace is looked for in its used namespaces, in
                // order, and a new Namespace is created under `old` only if none has it.
                if (n == null)
                {
                    foreach (Namespace uN in old.UsedNamespaces)
                    {
                        n = uN.GetChild(childName);
                        if (n != null)
                            break;
                    }
                    if (n == null)
                        n = new Namespace(childName, old, null);
                }
            }
            return n;
        }

        /// <summary>
        /// Children that are neither includes nor global statements are ignored; the rest are
        /// handled in source order, so an include's declarations become visible at the point where
        /// the include appears.
        /// </summary>
        void processStart(RuleInstance rule)
        {
            foreach (Node child in rule.Children)
            {
                if (child.Type == NodeType.Rule_IncludeStatement)
                    processIncludeStatement((RuleInstance)child);
                else if (child.Type == NodeType.Rule_GlobalStatement)
                    processGlobalStatement((RuleInstance)child);
            }
        }

        void processIncludeStatement(RuleInstance rule)
        {
            // For an image such as "abc" in quotes, qIdx is 0 and Substring(1, 3) yields abc:
            // everything after the first quote, minus the final character.
            Token inclPath = (Token)rule.Children[0];
            string inclStr = inclPath.Image;
            int qIdx = inclStr.IndexOf('"');
            inclStr = inclStr.Substring(qIdx + 1, inclStr.Length - qIdx - 2);
            // compile overwrites currentFileName and currentFilePath, so both are restored for the
            // rest of the including file and its error messages.
            string old = currentFileName;
            string oldPath = currentFilePath;
            compile(inclStr, false, inclPath, null);
            currentFileName = old;
            currentFilePath = oldPath;
        }

        /// <summary>
        /// Only function definitions and static blocks produce objects stored in icc here; the
        /// other branches record their results through the scopes. Unknown child types fall through
        /// and do nothing.
        /// </summary>
        void processGlobalStatement(RuleInstance rule)
        {
            Node child = rule.Children[0];
            switch (child.Type)
            {
                case NodeType.Rule_NamespaceDefinition:
                    processNamespaceDefinition((RuleInstance)child);
                    return;
                case NodeType.Rule_NamespaceNameChange:
                    processNamespaceNameChange((RuleInstance)child);
                    return;
                case NodeType.Rule_NamespaceAlias:
                    processNamespaceAlias((RuleInstance)child);
                    return;
                case NodeType.Rule_NamespaceUsage:
                    processNamespaceUsage((RuleInstance)child);
                    return;
                case NodeType.Rule_FunctionDeclaration:
                    processFunctionDeclaration((RuleInstance)child);
                    return;
                case NodeType.Rule_FunctionDefinition:
                    icc.FunctionDefs.Add(processFunctionDefinition((RuleInstance)child));
                    return;
                case NodeType.Rule_StaticBlock:
                    icc.GlobalStatements.Add(processStaticBlock((RuleInstance)child));
                    return;
                case NodeType.Rule_TypeDefinition:
                    processTypeDefinition((RuleInstance)child);
                    return;
                case NodeType.Rule_VariableDefinition:
                    processVariableDefinition((RuleInstance)child);
                    return;
            }
        }

        /// <summary>
        /// Handles groups of four children, with the name at 1, 5, 9, ... and its type two
        /// positions later. The loop stops when i - 1 equals the child count. Redefining any symbol
        /// already in the current scope is an error, and the wording depends on whether that symbol
        /// was a type.
        /// </summary>
        void processTypeDefinition(RuleInstance rule)
        {
            Node[] _ = rule.Children;
            for (int i = 1; i - 1 != _.Length; i += 4)
            {
                int name = StringToName(((Token)_[i]).Image);
                Symbol old = currentScope.GetSymbol(name);

                if (old != null)
                {
                    if (old is TypeDef)
                        CompilationError("Can't redefine type \"" + removeAtPrefix(((Token)_[i]).Image) + "\" in current scope.", (Token)_[i]);
                    else
                        CompilationError("Can't redefine \"" + removeAtPrefix(((Token)_[i]).Image) + "\" as type in current scope.", (Token)_[i]);
                }

                new TypeDef(name, currentScope, processType((RuleInstance)_[i + 2], false));
            }
        }

        /// <summary>
        /// The first child is the element type and each later child is an array suffix; a suffix
        /// with 3 children marks ref. Every layer takes its ref flag from the suffix after it, and
        /// the outermost takes isRef. For example, with [int, S1(2 children), S2(3 children)] and
        /// isRef false, the result is int(non-ref) -&gt; Array(int, ref) -&gt; Array(..., non-ref).
        /// </summary>
        TypeDefContent processType(RuleInstance rule, bool isRef = false)
        {
            Node[] _ = rule.Children;
            Node theType = _[0];
            TypeDefContent re;
            bool nextIsRef = _.Length == 1 ? isRef : ((RuleInstance)_[1]).Children.Length == 3;
            switch (theType.Type)
            {
                case NodeType.Rule_BaseType:
                    re = processBaseType((RuleInstance)theType, nextIsRef);
                    break;
                // The string keyword maps to an array of non-ref Int.
                case NodeType.Tok_KeyString:
                    re = new ArrayType(new BaseType(EType.Int, false), nextIsRef);
                    break;
                case NodeType.Rule_TupleType:
                    re = processTupleType((RuleInstance)theType, nextIsRef);
                    break;
                case NodeType.Rule_FunctionType:
                    re = processFunctionType((RuleInstance)theType, nextIsRef);
                    break;
                default:
                    {
                        RuleInstance qualifier = (RuleInstance)theType; //rule type is /(QName / QNameDef)
                        Symbol sym = currentScope.LookupSymbol(qualifier, this);
                        // The error reports the last token of the qualified name, which is the
                        // referenced name itself.
                        if (!(sym is TypeDef))
                        {
                            Token t = (Token)qualifier.Children[qualifier.Children.Length - 1];
                            CompilationError("Referenced symbol \"" + removeAtPrefix(t.Image) + "\" must be a type.", t);
                        }
                        // A ref use gets a shallow clone flagged ref; only the non-ref case
                        // returns the TypeDef's stored content object itself.
                        if (nextIsRef)
                            re = ((TypeDef)sym).Content.ShallowClone(true);
                        else
                            re = ((TypeDef)sym).Content;
                        break;
                    }
            }

            for (int i = 1; i != _.Length; i++)
            {
                bool isNextRef;
                if (i + 1 == _.Length)
                {
                    isNextRef = isRef;
                }
                else
                {
                    isNextRef = ((RuleInstance)_[i + 1]).Children.Length == 3;
                }
                re = (new ArrayType(re, isNextRef));
            }

            return re;
        }

        //BaseType / "String"
        BaseType processBaseType(RuleInstance rule, bool isRef)
        {
            // Char shares Int's representation, and any child type not listed, including the
            // string token named in the rule comment, becomes Vec3.
            switch (rule.Children[0].Type)
            {
                case NodeType.Tok_KeyChar:
                case NodeType.Tok_KeyInt:
                    return new BaseType(EType.Int, isRef);
                case NodeType.Tok_KeyLong:
                    return new BaseType(EType.Long, isRef);
                case NodeType.Tok_KeyFloat:
                    return new BaseType(EType.Float, isRef);
                case NodeType.Tok_KeyDouble:
                    return new BaseType(EType.Double, isRef);
                default:
                    return new BaseType(EType.Vec3, isRef);
            }
        }

        //"(" (Type "&"? (Name)?  ("," Type "&"? (Name)?)+ )? ")"
        TupleType processTupleType(RuleInstance rule, bool isRef)
        {
            Node[] _ = rule.Children;
            // Counts commas only to pre-size both lists; `names` stays parallel to `types`, with
            // null for unnamed members.
            int count = 1;
            for (int i = 2; i != _.Length; i++)
                if (_[i].Type == NodeType.Tok_Comma)
                    count++;

            List<TypeDefContent> types = new List<TypeDefContent>(count);
            List<int?> names = new List<int?>(count);

            // Starts at 1 when the first child is "(" and at 2 otherwise. Each pass consumes a
            // type, an optional "&", an optional name and the following comma.
            for (int i = _[0].Type == NodeType.Tok_LPar ? 1 : 2; i < _.Length - 1; i += 2)
            {
                bool tupleMemberIsRef = _[i + 1].Type == NodeType.Tok_And;
                types.Add(processType((RuleInstance)_[i], tupleMemberIsRef));
                if (tupleMemberIsRef)
                    i++;

                if (_[i + 1].Type == NodeType.Tok_Name)
                {
                    i++;
                    int elemName = StringToName(((Token)_[i]).Image);
                    // Element names are compared by interned ID, so "x" and "@x" count as
                    // duplicates.
                    if (names.Contains(elemName))
                        CompilationError("Can't use element name \"" + removeAtPrefix(((Token)_[i]).Image) + "\" more than once in the same Tuple.", (Token)_[i]);
                    names.Add(elemName);
                }
                else
                {
                    names.Add(null);
                }
            }

            return new TupleType(types.ToArray(), names.ToArray(), isRef);
        }

        FunctionType processFunctionType(RuleInstance rule, bool isRef)
        {
            // Only the third child, the signature, is used.
            return processFunctionTypeSignature((RuleInstance)rule.Children[2], isRef);
        }

        FunctionType processFunctionTypeSignature(RuleInstance rule, bool isRef)
        {
            Node[] _ = rule.Children;
            TypeDefContent returnType = processFunctionReturnType((RuleInstance)_[0]);
            TypeDefContent[] paramTypes = processFunctionDeclarationParameters((RuleInstance)_[1]);
            return new FunctionType(returnType, paramTypes, isRef);
        }

        /// <summary>
        /// Void yields VoidType; otherwise a second child marks the return type as ref.
        /// </summary>
        TypeDefContent processFunctionReturnType(RuleInstance rule)
        {
            Node theType = rule.Children[0];
            if (theType.Type == NodeType.Tok_KeyVoid)
                return new VoidType();
            else
                return processType((RuleInstance)theType, rule.Children.Length == 2);
        }

        //Type "&"? Name ("," Type "&"? Name)* ( "=" Boolean_And )? (";" | EOL) 
        //Type "&"? Name ("," Type "&"? Name)* ( "=" Boolean_And )? ("," Name ( "=" Boolean_And )? )* (";" | EOL) ;
        void processVariableDefinition(RuleInstance rule)
        {
            // The first pass only notes whether any declared name is ref ("&") or non-ref, so the
            // shared type in _[0] is processed at most once for each variant needed by the second
            // pass.
            Node[] _ = rule.Children;
            bool needsNotRef = false;
            bool needsRef = false;

            int i;
            for (i = 0; i != _.Length; i++)
            {
                if (_[i + 1].Type == NodeType.Tok_And)
                {
                    needsRef = true;
                    i++;
                }
                else
                    needsNotRef = true;
                i++;
                if (i + 1 != _.Length && _[i + 1].Type == NodeType.Tok_Assign)
                    i += 2;
            }

            // A variant nobody uses stays null and is never read.
            TypeDefContent commonTypeNonRef = needsNotRef ? processType((RuleInstance)_[0], false) : null;
            TypeDefContent commonTypeRef = needsRef ? processType((RuleInstance)_[0], true) : null;

            for (i = 0; i != _.Length; i++)
            {
                TypeDefContent type;
                if (_[i + 1].Type == NodeType.Tok_And)
                {
                    type = commonTypeRef;
                    i++;
                }
                else
                    type = commonTypeNonRef;

                i++;
                int name = StringToName(((Token)_[i]).Image);

                Symbol old = currentScope.GetSymbol(name);
                // Only the current scope is checked, so a name from an enclosing scope may be
                // declared again here.
                if (old != null)
                {
                    if (old is Variable)
                        CompilationError("Can't redefine variable \"" + removeAtPrefix(((Token)_[i]).Image) + "\" in current scope.", (Token)_[i]);
                    else
                        CompilationError("Can't redefine \"" + removeAtPrefix(((Token)_[i]).Image) + "\" as variable in current scope.", (Token)_[i]);
                }

                IAssignmentExpression init;
                if (i + 1 != _.Length && _[i + 1].Type == NodeType.Tok_Assign)
                {
                    init = processAssignmentExpression((RuleInstance)_[i + 2]);
                    // The assignability check runs before any conversion; for a numeric target, an
                    // initializer of another numeric type is then wrapped in a cast. For example,
                    // a long declared from an int literal gets a CastToLong around it.
                    if (!type.IsAssignableFrom(init.Type, false))
                    {
                        CompilationError("Can't assign variable from given expression.", (Token)_[i + 1]);
                    }
                    switch (type.Type)
                    {
                        case EType.Int:
                            if (init.Type.Type != EType.Int)
                                init = new CastToInt(init);
                            break;
                        case EType.Long:
                            if (init.Type.Type != EType.Long)
                                init = new CastToLong(init);
                            break;
                        case EType.Float:
                            if (init.Type.Type != EType.Float)
                                init = new CastToFloat(init);
                            break;
                        case EType.Double:
                            if (init.Type.Type != EType.Double)
                                init = new CastToDouble(init);
                            break;
                    }
                    i += 2;
                }
                else
                {
                    init = null;
                }

                // The flags record global (no current function), initialized, and declared inside
                // a loop (loopLevel not 0).
                Variable v = new Variable(currentScope, name, type, currentFunction == null, init != null, loopLevel != 0);
                // Function locals and static-block variables emit their definition into the
                // swapped-in `code` list; outside both, the variable and its definition go to
                // icc's global lists.
                if (currentFunction != null)
                {
                    currentFunction.LocalVars.Add(v);
                    code.Add(new VariableDefinition(v, init));
                }
                else if (currentStaticBlock != null)
                {
                    currentStaticBlock.Variables.Add(v);
                    code.Add(new VariableDefinition(v, init));
                }
                else
                {
                    icc.GlobalVars.Add(v);
                    icc.GlobalStatements.Add(new VariableDefinition(v, init));
                }
            }
        }

        //Type Name "(" ( FunctionDeclarationParameters )? ")" ";"
        void processFunctionDeclaration(RuleInstance rule)
        {
            // A declaration without a body: it creates a FunctionDef and adds it to an existing
            // overload group of the same name, or to a new group. Any other kind of symbol with
            // that name, or a parameter list the group cannot overload, is an error.
            Node[] _ = rule.Children;

            TypeDefContent returnType = processFunctionReturnType((RuleInstance)_[0]);

            int name = StringToName(((Token)_[1]).Image);

            Symbol functionGroup = currentScope.GetSymbol(name);
            if (functionGroup != null && !(functionGroup is FunctionDefGroup))
            {
                CompilationError("Can't redeclare \"" + removeAtPrefix(((Token)_[1]).Image) + "\" as function in current scope.", (Token)_[1]);
            }

            TypeDefContent[] paramTypes = processFunctionDeclarationParameters((RuleInstance)_[2]);
            if (functionGroup != null && !((FunctionDefGroup)functionGroup).CanOverloadParameterList(paramTypes))
            {
                CompilationError("Can't overload function \"" + removeAtPrefix(((Token)_[1]).Image) + "\" with given parameter list in current scope.", (Token)_[1]);
            }
            // The fourth argument is true only for a namespace with no parent, the root scope.
            FunctionDef fd = new FunctionDef(name, returnType, paramTypes, currentScope is Namespace && currentScope.Parent == null, null);
            allFunctionDefs.Add(fd);
            if (functionGroup != null)
            {
                ((FunctionDefGroup)functionGroup).Functions.Add(fd);
            }
            else
            {
                new FunctionDefGroup(name, currentScope).Functions.Add(fd);
            }
        }

        /// <summary>
        /// Parameters sit at the odd child positions 1, 3, 5, ...; with 5 children that is (5 - 1)
        /// / 2 = 2 parameters, at 1 and 3.
        /// </summary>
        TypeDefContent[] processFunctionDeclarationParameters(RuleInstance rule)
        {
            Node[] _ = rule.Children;
            TypeDefContent[] re = new TypeDefContent[(_.Length - 1) / 2];

            for (int i = 0; i != re.Length; i++)
            {
                re[i] = processFunctionDeclarationParameter((RuleInstance)_[1 + 2 * i]);
            }

            return re;
        }

        TypeDefContent processFunctionDeclarationParameter(RuleInstance rule)
        {
            Node[] _ = rule.Children;
            // Ref only when a second child exists and is "&".
            return processType((RuleInstance)_[0], _.Length != 1 && _[1].Type == NodeType.Tok_And);
        }

        /// <summary>
        /// Same layout as processFunctionDeclarationParameters, but every parameter type is
        /// non-ref.
        /// </summary>
        TypeDefContent[] processFunctionObjectParameters(RuleInstance rule)
        {
            Node[] _ = rule.Children;
            TypeDefContent[] re = new TypeDefContent[(_.Length - 1) / 2];

            for (int i = 0; i != re.Length; i++)
            {
                re[i] = processFunctionObjectParameter((RuleInstance)_[2 * i + 1]);
            }

            return re;
        }

        TypeDefContent processFunctionObjectParameter(RuleInstance rule)
        {
            return processType((RuleInstance)rule.Children[0], false);
        }

        //Type Name "(" FunctionDefinitionParameter ("," FunctionDefinitionParameter)* ")" StatementBlock
        FunctionDefinition processFunctionDefinition(RuleInstance rule)
        {
            // A function with a body. If a matching bodiless declaration exists, it is reused
            // after checking the return type; a matching one that already has a body is an error.
            Node[] _ = rule.Children;

            int name = StringToName(((Token)_[1]).Image);
            Symbol functionGroup = currentScope.GetSymbol(name);
            if (functionGroup != null && !(functionGroup is FunctionDefGroup))
            {
                CompilationError("Can't redefine \"" + removeAtPrefix(((Token)_[1]).Image) + "\" as function in current scope.", (Token)_[1]);
            }

            TypeDefContent returnType = processFunctionReturnType((RuleInstance)_[0]);
            // Type, Name and "(" come first, with parameters at 3, 5, ... followed by ")" and the
            // body. For example, 8 children give (8 - 4) / 2 = 2 parameters, and 5 children give 0
            // by integer division.
            TypeDefContent[] paramTypes = new TypeDefContent[(_.Length - 4) / 2];
            List<int> paramNames = new List<int>(paramTypes.Length);
            for (int i = 0; i != paramTypes.Length; i++)
            {
                paramTypes[i] = processFunctionDefinitionParameter((RuleInstance)_[3 + 2 * i], paramNames);
            }

            FunctionDef fd;
            bool oldAlreadyFullyDefined = false;
            if (functionGroup != null)
            {
                fd = ((FunctionDefGroup)functionGroup).GetFunctionDefForParameterList(paramTypes);
                if (fd != null)
                {
                    if (fd.IsDefined)
                    {
                        CompilationError("Can't overload function \"" + removeAtPrefix(((Token)_[1]).Image) + "\" with given parameter list in current scope.", (Token)_[1]);
                    }
                    else
                    {
                        if (!fd.ReturnType.IsAssignableFrom(returnType, true, true))
                        {
                            CompilationError("Can't define function \"" + removeAtPrefix(((Token)_[1]).Image) + "\" with different return type than the declaration in current scope.", (Token)_[1]);
                        }
                        // The reused FunctionDef is already in the group, so this flag stops it
                        // being added a second time below.
                        oldAlreadyFullyDefined = true;
                    }
                }
            }
            else
            {
                fd = null;
            }

            if (fd == null)
            {
                fd = new FunctionDef(name, returnType, paramTypes, currentScope is Namespace && currentScope.Parent == null, null);
                allFunctionDefs.Add(fd);
            }

            // currentFunction stays non-null only while this body is processed;
            // processVariableDefinition relies on it to make variables local.
            currentFunction = new FunctionDefinition(fd);
            if (functionGroup != null)
            {
                if (!oldAlreadyFullyDefined)
                {
                    ((FunctionDefGroup)functionGroup).Functions.Add(fd);
                }
            }
            else
            {
                new FunctionDefGroup(name, currentScope).Functions.Add(fd);
            }

            swapWithCurrentCode(ref currentFunction.Body);

            // Parameters live in a fresh child scope, which is detached after the body so that its
            // names do not leak into the enclosing scope.
            Scope s = new Scope(currentScope);
            currentScope = s;
            fd.SetDefinitionData(returnType, paramNames.ToArray());
            for (int i = 0; i != paramTypes.Length; i++)
            {
                currentFunction.ParameterVars.Add(new Variable(currentScope, paramNames[i], paramTypes[i], false, false, false));
            }

            // The body is either a statement block or a single weaker statement.
            if (_[_.Length - 1].Type == NodeType.Rule_StatementBlock)
            {
                processStatementBlock((RuleInstance)_[_.Length - 1]);
            }
            else
            {
                processWeakerStatement((RuleInstance)_[_.Length - 1]);
            }

            currentScope = currentScope.Parent;
            s.RemoveFromParent();

            // The second swap moves the collected statements into the function body and restores
            // the outer `code` list.
            swapWithCurrentCode(ref currentFunction.Body);
            FunctionDefinition re = currentFunction;
            currentFunction = null;

            return re;
        }

        TypeDefContent processFunctionDefinitionParameter(RuleInstance rule, List<int> parameterNames)
        {
            Node[] _ = rule.Children;
            bool isRef = _.Length >= 1 && _[1].Type == NodeType.Tok_And;
            TypeDefContent type = processType((RuleInstance)_[0], isRef);

            Token paramNameTok = (Token)(isRef ? _[2] : _[1]);
            int paramName = StringToName(paramNameTok.Image);
            if (parameterNames.Contains(paramName))
            {
                CompilationError("Can't use parameter name \"" + removeAtPrefix(paramNameTok.Image) + "\" more than once in the same function definition.", paramNameTok);
            }
            parameterNames.Add(paramName);

            return type;
        }

        /// <summary>
        /// Follows the same swap-and-scope pattern as processFunctionDefinition; currentStaticBlock
        /// is set while the block's statements run so variable definitions attach to it.
        /// </summary>
        StaticBlock processStaticBlock(RuleInstance rule)
        {
            //"static" StatementBlock
            StaticBlock sb = new StaticBlock();
            currentStaticBlock = sb;
            swapWithCurrentCode(ref sb.Body);

            Scope s = new Scope(currentScope);
            currentScope = s;
            processStatementBlock((RuleInstance)rule.Children[1]);
            currentScope = currentScope.Parent;
            s.RemoveFromParent();

            swapWithCurrentCode(ref sb.Body);

            currentStaticBlock = null;

            return sb;
        }

        /// <summary>
        /// Reopens the named child namespace if it already exists directly under the parent, or
        /// creates it. Global statements from index 3 onward run with it as currentScope, and the
        /// old scope is restored afterwards.
        /// </summary>
        void processNamespaceDefinition(RuleInstance rule)
        {
            Node[] _ = rule.Children;
            Scope old = currentScope;
            RuleInstance namespaceQName = (RuleInstance)_[1];
            Namespace defOn = parentNamespaceForDefinition(namespaceQName);

            int childName = StringToName(((Token)namespaceQName.Children[namespaceQName.Children.Length - 1]).Image);

            Namespace n = defOn.GetChild(childName);
            if (n == null)
                n = new Namespace(childName, defOn, null);

            currentScope = n;
            int i = 3;
            // Processing stops at the first child that is not a global statement.
            while (_[i].Type == NodeType.Rule_GlobalStatement)
            {
                processGlobalStatement((RuleInstance)_[i++]);
            }

            currentScope = old;
        }

        /// <summary>
        /// Creates a new namespace under the parent of the alias name, passing the looked-up target
        /// namespace as the third constructor argument. An existing child with that name is an
        /// error, reported at _[2].
        /// </summary>
        void processNamespaceAlias(RuleInstance rule)
        {
            Node[] _ = rule.Children;
            RuleInstance namespaceQNameDef = (RuleInstance)_[1];
            Namespace defOnSpace = this.parentNamespaceForDefinition(namespaceQNameDef);
            string childName = removeAtPrefix(((Token)namespaceQNameDef.Children[namespaceQNameDef.Children.Length - 1]).Image);
            int childNameInt = StringToName(childName);
            if (defOnSpace.GetChild(childNameInt) != null)
            {
                this.CompilationError("Can't redefine already existing child namespace or child namespace of a used namespace, \"" + childName + "\", with an alias, but only re-open it.", (Token)_[2]);
            }
            RuleInstance namespaceQName = (RuleInstance)_[3];
            Namespace real = currentScope.LookupNamespace(namespaceQName, this);
            new Namespace(childNameInt, defOnSpace, real);
        }
    }
}
