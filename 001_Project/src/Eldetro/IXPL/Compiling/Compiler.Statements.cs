/*
 * Turns statement nodes of the parse tree into statement objects while enforcing the language's
 * semantic rules, reporting each violation through CompilationError at the offending token.
 * processStatement dispatches each statement, and executable ones go through
 * processWeakerStatement, which appends the built statement to the shared code list. Control-flow
 * builders capture their bodies by bracketing them with paired swapWithCurrentCode calls. Nested
 * blocks push a fresh Scope onto currentScope and afterwards pop and detach it, loopLevel counts
 * the loops being compiled so break and continue can be checked, and currentFunction drives the
 * return checks. Namespace statements rewire the namespace tree or a scope's used namespaces and
 * symbols, and each assignment is type-checked per operator, with its right side wrapped in
 * numeric casts.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Eldetro.IXPL.Compiling.Parser;
namespace Eldetro.IXPL.Compiling
{
    public partial class Compiler
    {
        /// <summary>
        /// Moves an existing namespace under the parent chosen by the definition in children[1] and
        /// gives it the last name of that definition. The new name must be free among the new
        /// parent's children. The namespace being moved must not be the current namespace or any
        /// namespace that encloses it, which the walk up from currentScope checks before anything
        /// is changed.
        /// </summary>
        private void processNamespaceNameChange(RuleInstance rule)
        {
            var children = rule.Children;
            var nsDef = (RuleInstance)children[1];
            // parentNamespaceForDefinition takes the same definition node whose final token
            // supplies the new name, and removeAtPrefix is applied to that token's image.
            Namespace parent = parentNamespaceForDefinition(nsDef);
            var nameString = removeAtPrefix(((Token)nsDef.Children[nsDef.Children.Length - 1]).Image);
            var name = StringToName(nameString);
            // Only the new parent's own children are checked for a name clash.
            if (parent.GetChild(name) != null)
            {
                CompilationError("Can't redefine already existing child namespace or child namespace of a used namespace, \"" + nameString + "\", with a name change, but only re-open it.", (Token)children[2]);
            }
            var nameSubject = (RuleInstance)children[3];
            // LookupNamespace resolves the possibly qualified name in children[3], starting from
            // currentScope.
            var ns = currentScope.LookupNamespace(nameSubject, this);
            // The cast means this statement is handled only with a namespace as the current scope.
            // The walk then follows Parent links up to the root, whose Parent is null.
            Namespace scope = (Namespace)currentScope;
            // Each open namespace is compared by reference, from the innermost outwards. For
            // example, this rejects renaming the namespace being compiled, or its parent, from
            // inside a child of it.
            do
            {
                if (ns == scope)
                {
                    CompilationError("Can't rename namespace \"" + removeAtPrefix(((Token)nameSubject.Children[nameSubject.Children.Length - 1]).Image) + "\" because it is a currently open namespace.", (Token)children[2]);
                }
                scope = (Namespace)scope.Parent;
            }
            while (scope != null);
            // The namespace is detached from its old parent before it is attached to the new one,
            // so it appears in exactly one child list, and lookups from inside it go through the
            // new parent. The name is set last.
            ns.Parent.Children.Remove(ns);
            parent.Children.Add(ns);
            ns.Parent = parent;
            ns.Name = name;
        }

        /// <summary>
        /// Handles three forms of usage statement, chosen by the kind of children[1]. A whole
        /// namespace is added to the current scope's used namespaces. A specific function overload
        /// is added to a function group of the current scope. Any other symbol is bound into the
        /// current scope's symbol table under its own name.
        /// </summary>
        private void processNamespaceUsage(RuleInstance rule)
        {
            var children = rule.Children;
            switch (children[1].Type)
            {
                // A namespace usage resolves the name in children[2] and records it at most once
                // per scope.
                case NodeType.Tok_KeyNamespace:
                    var nameSubject = (RuleInstance)children[2];
                    var ns = currentScope.LookupNamespace(nameSubject, this);
                    Scope scope = currentScope;
                    // Unlike the rename check, this walk follows plain Scope links without a cast,
                    // so block scopes are included and a usage may appear in any scope. If any
                    // open scope is the namespace itself, the usage is rejected.
                    do
                    {
                        if (ns == scope)
                        {
                            var n = (Token)nameSubject.Children[nameSubject.Children.Length - 1];
                            CompilationError("Can't use namespace \"" + removeAtPrefix(n.Image) + "\" because it is a currently open namespace.", n);
                        }
                        scope = scope.Parent;
                    }
                    while (scope != null);
                    // Contains looks only at the current scope's list, so the same namespace
                    // already used in an enclosing scope does not count as a duplicate here.
                    if (currentScope.UsedNamespaces.Contains(ns))
                    {
                        var n = (Token)nameSubject.Children[nameSubject.Children.Length - 1];
                        CompilationError("Can't use namespace \"" + removeAtPrefix(n.Image) + "\" because it is already being used in the current namespace.", n);
                    }
                    currentScope.UsedNamespaces.Add(ns);
                    return;
                // processFunctionObject supplies the function definition with its name and
                // parameter types. The first child of children[1] holds the name path, whose last
                // token serves as the error position.
                case NodeType.Rule_FunctionObject:
                    var fNameRule = (RuleInstance)children[1];
                    var funDef = processFunctionObject(fNameRule);
                    // The symbol is fetched by the function's plain name on currentScope. An
                    // existing symbol must be a function group, which is then extended in place.
                    var symbol = currentScope.GetSymbol(funDef.Name);
                    var fNameSubject = (RuleInstance)fNameRule.Children[0];
                    var fNameSubjectChildren = fNameSubject.Children;
                    FunctionDefGroup group = null;
                    if (symbol != null)
                    {
                        if (!(symbol is FunctionDefGroup))
                        {
                            var fNameTok = (Token)fNameSubjectChildren[fNameSubjectChildren.Length - 1];
                            CompilationError("Can't use function symbol \"" + removeAtPrefix(fNameTok.Image) + "\" because there already is a non-function symbol with the same name.", fNameTok);
                        }
                        group = (FunctionDefGroup)symbol;
                    }
                    else
                    {
                        // When no symbol has that name, a new FunctionDefGroup is created for
                        // currentScope, and the function is added to it below.
                        group = new FunctionDefGroup(funDef.Name, currentScope);
                    }
                    // The function is added only if the group accepts its parameter list as an
                    // overload of the functions already in the group.
                    if (!group.CanOverloadParameterList(funDef.ParameterTypes))
                    {
                        var fNameTok = (Token)fNameSubjectChildren[fNameSubjectChildren.Length - 1];
                        CompilationError("Can't use function symbol \"" + removeAtPrefix(fNameTok.Image) + "\" because the functions already in the scope can't be overloaded with it.", fNameTok);
                    }
                    group.Functions.Add(funDef);
                    return;
                // Any other form names a non-function symbol by path. The symbol must resolve,
                // must not be a function group, and its Name must be free in the current scope.
                default:
                    var nameSubject2 = (RuleInstance)children[1];
                    var symbol2 = currentScope.LookupSymbol(nameSubject2, this);
                    if (symbol2 is FunctionDefGroup)
                    {
                        var n = (Token)nameSubject2.Children[nameSubject2.Children.Length - 1];
                        CompilationError("Can't use non-function symbol \"" + removeAtPrefix(n.Image) + "\" without specifying a parameter list.", n);
                    }
                    else if (currentScope.GetSymbol(symbol2.Name) != null)
                    {
                        var n = (Token)nameSubject2.Children[nameSubject2.Children.Length - 1];
                        CompilationError("Can't use non-function symbol \"" + removeAtPrefix(n.Image) + "\" because there already is a non-function symbol with the same name.", n);
                    }
                    // The symbol is bound under its own Name rather than under the path written in
                    // the usage.
                    currentScope.Symbols.Add(symbol2.Name, symbol2);
                    return;
            }
        }

        /// <summary>
        /// Processes each statement between the first and last children of a block, which are not
        /// statements themselves. For example, with four children, indices 1 and 2 are processed.
        /// No scope is added here, so callers that need one push it first.
        /// </summary>
        private void processStatementBlock(RuleInstance rule)
        {
            var children = rule.Children;
            // The != guard assumes at least two children. A block with only its two outer children
            // processes nothing.
            for (int i = 1; i + 1 != children.Length; ++i)
            {
                processStatement((RuleInstance)children[i]);
            }
        }

        /// <summary>
        /// Dispatches one statement by the kind of its first child. Blocks, type definitions,
        /// variable definitions and namespace usages are handled here. Everything else goes to
        /// processWeakerStatement, which appends the built statement to code.
        /// </summary>
        private void processStatement(RuleInstance rule)
        {
            var statement = rule.Children[0];
            switch (statement.Type)
            {
                // A nested block gets a Scope that is a child of currentScope for the duration of
                // the block. currentScope is restored from the block scope's Parent first, and
                // only then is the block scope detached with RemoveFromParent.
                case NodeType.Rule_StatementBlock:
                    var scope = new Scope(currentScope);
                    currentScope = scope;
                    processStatementBlock((RuleInstance)statement);
                    currentScope = currentScope.Parent;
                    scope.RemoveFromParent();
                    return;
                case NodeType.Rule_TypeDefinition:
                    processTypeDefinition((RuleInstance)statement);
                    return;
                case NodeType.Rule_VariableDefinition:
                    processVariableDefinition((RuleInstance)statement);
                    return;
                case NodeType.Rule_NamespaceUsage:
                    processNamespaceUsage((RuleInstance)statement);
                    return;
                // Any other statement kind is an executable statement and is passed on unchanged.
                default:
                    processWeakerStatement((RuleInstance)statement);
                    return;
            }
        }

        /// <summary>
        /// Builds the executable statement in children[0] and appends it to code, whichever list is
        /// currently swapped in. The same call therefore serves top-level statements and the
        /// unbraced bodies of if, while, do-while and for. Declarations and namespace usages are
        /// not handled here, so an unbraced body can only be one of these kinds. A node type
        /// missing from the switch adds nothing.
        /// </summary>
        private void processWeakerStatement(RuleInstance rule)
        {
            var children = rule.Children;
            var callOrStatement = children[0];
            switch (callOrStatement.Type)
            {
                case NodeType.Rule_AssignmentExpression:
                    code.Add(processAssignmentExpression((RuleInstance)callOrStatement));
                    return;
                case NodeType.Rule_IfElseStatement:
                    code.Add(processIfElseStatement((RuleInstance)callOrStatement));
                    return;
                case NodeType.Rule_WhileLoopStatement:
                    code.Add(processWhileLoopStatement((RuleInstance)callOrStatement));
                    return;
                case NodeType.Rule_DoWhileLoopStatement:
                    code.Add(processDoWhileLoopStatement((RuleInstance)callOrStatement));
                    return;
                case NodeType.Rule_ForLoopStatement:
                    code.Add(processForLoopStatement((RuleInstance)callOrStatement));
                    return;
                case NodeType.Rule_ReturnStatement:
                    code.Add(processReturnStatement((RuleInstance)callOrStatement));
                    return;
                case NodeType.Rule_InterruptStatement:
                    code.Add(processInterruptStatement((RuleInstance)callOrStatement));
                    return;
                // continue and break need loopLevel above zero. The loop builders raise loopLevel
                // only while their bodies are being compiled.
                case NodeType.Tok_KeyContinue:
                    if (loopLevel == 0)
                    {
                        CompilationError("There is no enclosing loop to continue at this point.", (Token)callOrStatement);
                    }
                    code.Add(new LoopContinueJump());
                    return;
                case NodeType.Tok_KeyBreak:
                    if (loopLevel == 0)
                    {
                        CompilationError("There is no enclosing loop to break at this point.", (Token)callOrStatement);
                    }
                    code.Add(new LoopBreakJump());
                    return;
            }
        }

        /// <summary>
        /// Builds an if statement whose condition must have int type. The if body is children[4],
        /// and a node with seven children also carries an else body at children[6]. Each body is
        /// compiled into its own list: the branch list is swapped in before the body and out after
        /// it, so statements the body appends to code land in IfBranch or ElseBranch rather than in
        /// the enclosing code.
        /// </summary>
        private IfElseStatement processIfElseStatement(RuleInstance rule)
        {
            var children = rule.Children;
            // The condition is compiled before either branch and before any branch scope exists,
            // so it resolves names in the enclosing scope.
            var condition = processAssignmentExpression((RuleInstance)children[2]);
            if (condition.Type.Type != EType.Int)
            {
                CompilationError("If-else condition must be of int type.", (Token)children[1]);
            }
            var ifElseStatement = new IfElseStatement(condition);
            swapWithCurrentCode(ref ifElseStatement.IfBranch);
            // A braced body gets a fresh scope here because processStatementBlock adds none. An
            // unbraced body is compiled directly in the enclosing scope.
            if (children[4].Type == NodeType.Rule_StatementBlock)
            {
                var scope = new Scope(currentScope);
                currentScope = scope;
                processStatementBlock((RuleInstance)children[4]);
                currentScope = currentScope.Parent;
                scope.RemoveFromParent();
            }
            else
            {
                processWeakerStatement((RuleInstance)children[4]);
            }
            swapWithCurrentCode(ref ifElseStatement.IfBranch);
            // Shorter nodes have no else part, so ElseBranch is left as the constructor set it.
            if (children.Length == 7)
            {
                swapWithCurrentCode(ref ifElseStatement.ElseBranch);
                if ( children[6].Type == NodeType.Rule_StatementBlock)
                {
                    var scope = new Scope(currentScope);
                    currentScope = scope;
                    processStatementBlock((RuleInstance)children[6]);
                    currentScope = currentScope.Parent;
                    scope.RemoveFromParent();
                }
                else
                {
                    processWeakerStatement((RuleInstance)children[6]);
                }
                swapWithCurrentCode(ref ifElseStatement.ElseBranch);
            }
            return ifElseStatement;
        }

        /// <summary>
        /// Builds a while loop with an int condition at children[2] and its body at children[4].
        /// loopLevel is raised only around the body, after the condition has been compiled. break
        /// and continue are therefore accepted inside the body, and the count returns to its
        /// previous value once the body is done.
        /// </summary>
        private WhileLoopStatement processWhileLoopStatement(RuleInstance rule)
        {
            var children = rule.Children;
            var condition = processAssignmentExpression((RuleInstance)children[2]);
            if (condition.Type.Type != EType.Int)
            {
                CompilationError("While-loop condition must be of int type.", (Token)children[1]);
            }
            var whileLoop = new WhileLoopStatement(condition);
            ++loopLevel;
            swapWithCurrentCode(ref whileLoop.Body);
            if (children[4].Type == NodeType.Rule_StatementBlock)
            {
                var scope = new Scope(currentScope);
                currentScope = scope;
                processStatementBlock((RuleInstance)children[4]);
                currentScope = currentScope.Parent;
                scope.RemoveFromParent();
            }
            else
            {
                processWeakerStatement((RuleInstance)children[4]);
            }
            swapWithCurrentCode(ref whileLoop.Body);
            --loopLevel;
            return whileLoop;
        }

        /// <summary>
        /// Builds a do-while loop. The body is children[1] and the condition is children[4], and
        /// children[3] is the error position for a condition of the wrong type.
        /// </summary>
        private DoWhileLoopStatement processDoWhileLoopStatement(RuleInstance rule)
        {
            var children = rule.Children;
            // The condition is compiled before the body, even though it follows the body in the
            // source. The body's block scope does not exist yet at that point, so names declared
            // inside a braced body are not visible to the condition.
            var condition = processAssignmentExpression((RuleInstance)children[4]);
            if (condition.Type.Type != EType.Int)
            {
                CompilationError("Do-while-loop condition must be of int type.", (Token)children[3]);
            }
            var whileLoop = new DoWhileLoopStatement(condition);
            ++loopLevel;
            swapWithCurrentCode(ref whileLoop.Body);
            if (children[1].Type == NodeType.Rule_StatementBlock)
            {
                var scope = new Scope(currentScope);
                currentScope = scope;
                processStatementBlock((RuleInstance)children[1]);
                currentScope = currentScope.Parent;
                scope.RemoveFromParent();
            }
            else
            {
                processWeakerStatement((RuleInstance)children[1]);
            }
            swapWithCurrentCode(ref whileLoop.Body);
            --loopLevel;
            return whileLoop;
        }

        /// <summary>
        /// Builds a for loop from a node whose parts are all optional. A single scope, created
        /// before anything is compiled, holds the initialization, condition, increments and body,
        /// so a variable declared in the initialization is visible in all of them. The index i
        /// walks the children: each present part advances it by two, past the part and the one
        /// child after it, and each absent part advances it by one. With an initialization, a
        /// condition and two increments, the parts sit at 2, 4, 6 and 8 and the body at 10. With
        /// every part empty, the body is at 5.
        /// </summary>
        private ForLoopStatement processForLoopStatement(RuleInstance rule)
        {
            var children = rule.Children;
            ForLoopStatement forLoop;
            var scope = new Scope(currentScope);
            currentScope = scope;
            var i = 2;
            var initializationPart = new List<IStatement>();
            if (children[i].Type == NodeType.Rule_VariableDefinition)
            {
                // A variable definition appends its statements to code instead of returning one,
                // so initializationPart is swapped in to collect them.
                swapWithCurrentCode(ref initializationPart);
                processVariableDefinition((RuleInstance)children[i]);
                swapWithCurrentCode(ref initializationPart);
                i += 2;
            }
            else if (children[i].Type == NodeType.Rule_AssignmentExpression)
            {
                initializationPart.Add(processAssignmentExpression((RuleInstance)children[i]));
                i += 2;
            }
            else
            {
                // An empty initialization has only its single following child to skip.
                ++i;
            }
            IAssignmentExpression condition;
            // A condition, when present, must have int type as in the other loops, and the child
            // before it is used as the error position.
            if (children[i].Type == NodeType.Rule_AssignmentExpression)
            {
                condition = processAssignmentExpression((RuleInstance)children[i]);
                if (condition.Type.Type != EType.Int)
                {
                    CompilationError("For-loop condition must be of int type, if present.", (Token)children[i - 1]);
                }
                i += 2;
            }
            else
            {
                // A missing condition is stored as null in the ForLoopStatement.
                condition = null;
                ++i;
            }
            // The loop object is built only once the condition is known, so the collected
            // initialization is copied into it afterwards.
            forLoop = new ForLoopStatement(condition);
            forLoop.Initialization.AddRange(initializationPart);
            // Increments form a list in which each is followed by one child. The loop stops at the
            // first child that is not an assignment expression, and that child is taken as the
            // body.
            if (children[i].Type == NodeType.Rule_AssignmentExpression)
            {
                do
                {
                    forLoop.Increments.Add(processAssignmentExpression((RuleInstance)children[i]));
                    i += 2;
                }
                while (children[i].Type == NodeType.Rule_AssignmentExpression);
            }
            else
            {
                ++i;
            }
            // loopLevel covers only the body, because the condition and increments are already
            // compiled.
            ++loopLevel;
            swapWithCurrentCode(ref forLoop.Body);
            // A braced body is compiled without a scope of its own, so its declarations share the
            // for scope with the initialization variables.
            if (children[i].Type == NodeType.Rule_StatementBlock)
            {
                processStatementBlock((RuleInstance)children[i]);
            }
            else
            {
                processWeakerStatement((RuleInstance)children[i]);
            }
            swapWithCurrentCode(ref forLoop.Body);
            --loopLevel;
            // The for scope is popped and detached only after the body, mirroring its creation
            // before the initialization.
            currentScope = currentScope.Parent;
            scope.RemoveFromParent();
            return forLoop;
        }

        /// <summary>
        /// Builds a return statement checked against currentFunction, and a null currentFunction is
        /// treated like a void function. A node with two children has no expression and is accepted
        /// only without a current function or with a void return type. A node that carries an
        /// expression needs a non-void current function.
        /// </summary>
        private IStatement processReturnStatement(RuleInstance rule)
        {
            var children = rule.Children;
            if (children.Length == 2)
            {
                if (currentFunction != null && currentFunction.Function.ReturnType.Type != EType.Void)
                {
                    CompilationError("A non-void function must return a value.", (Token)children[0]);
                }
                return new ReturnNothing();
            }
            if (currentFunction == null || currentFunction.Function.ReturnType.Type == EType.Void)
            {
                CompilationError("A void function or static block must not return a value.", (Token)children[0]);
            }
            // The returned expression must be assignable to the declared return type, using the
            // same IsAssignableFrom check, with false as the second argument, that plain
            // assignment uses.
            var expression = processAssignmentExpression((RuleInstance)children[1]);
            if (!currentFunction.Function.ReturnType.IsAssignableFrom(expression.Type, false))
            {
                CompilationError("The type of the expression returned must be assignable to the return type of the signature of the enclosing function.", (Token)children[0]);
            }
            // For a numeric return type, the expression is wrapped in a cast when its type
            // differs. For example, a double function returning an int expression returns
            // CastToDouble of it. Other return types leave the expression unchanged.
            switch (currentFunction.Function.ReturnType.Type)
            {
                case EType.Int:
                    if (expression.Type.Type != EType.Int)
                    {
                        expression = new CastToInt(expression);
                    }
                    break;
                case EType.Long:
                    if (expression.Type.Type != EType.Long)
                    {
                        expression = new CastToLong(expression);
                    }
                    break;
                case EType.Float:
                    if (expression.Type.Type != EType.Float)
                    {
                        expression = new CastToFloat(expression);
                    }
                    break;
                case EType.Double:
                    if (expression.Type.Type != EType.Double)
                    {
                        expression = new CastToDouble(expression);
                    }
                    break;
            }
            // The ref flag of the return type is carried into the statement.
            return new ReturnExpression(currentFunction.Function.ReturnType.IsRef, expression);
        }

        /// <summary>
        /// Builds an interrupt statement from a node whose arguments start at index 2, each
        /// separated from the next by one child, with one final child after the last argument.
        /// </summary>
        private InterruptStatement processInterruptStatement(RuleInstance rule)
        {
            var children = rule.Children;
            // The argument count comes from the node length. Seven children give (7 - 3) / 2 = 2
            // arguments, at indices 2 and 4. Five children give one argument, at index 2, and four
            // give none.
            var possibleArgCount = (children.Length - 3) / 2;
            var arguments = new IAssignmentExpression[possibleArgCount];
            // A node with four children has no arguments, and it is skipped explicitly because the
            // loop guard would otherwise read the child at index 2 as an argument.
            if (children.Length != 4)
            {
                var i = 2;
                var j = 0;
                // The loop stops when i reaches the last child. Each argument must be non-void and
                // fills the next slot, with the child before it used as the error position.
                while (i + 1 != children.Length)
                {
                    var argument = processAssignmentExpression((RuleInstance)children[i]);
                    if (argument.Type.Type == EType.Void)
                    {
                        CompilationError("Interrupt argument expression must be of non-void type.", (Token)children[i - 1]);
                    }
                    arguments[j] = argument;
                    i += 2;
                    ++j;
                }
            }
            return new InterruptStatement(arguments);
        }

        /// <summary>
        /// Compiles an assignment expression, or a plain conditional expression when the node has a
        /// single child. Otherwise children[0] is the target, children[1] the operator token and
        /// children[2] the value. The value is itself an assignment expression, so chains such as a
        /// = b = c nest to the right. After the operator-specific check, the value is wrapped in a
        /// cast to the target's numeric type where the operator calls for it.
        /// </summary>
        private IAssignmentExpression processAssignmentExpression(RuleInstance rule)
        {
            var children = rule.Children;
            if (children.Length == 1)
            {
                return processConditionalExpression((RuleInstance)children[0], false);
            }
            // The second argument to processConditionalExpression is true only for the at-assign
            // operator token. Whatever the operator, the target must report IsMutable.
            var left = processConditionalExpression((RuleInstance)children[0], children[1].Type == NodeType.Tok_AssignAt);
            if (!left.IsMutable())
            {
                CompilationError("Left side of assignment must be mutable.", (Token)children[1]);
            }
            // The value is compiled only after the target has been compiled and checked.
            var right = processAssignmentExpression((RuleInstance)children[2]);
            bool validOperation;
            switch (children[1].Type)
            {
                // Plain assignment needs only assignability. A numeric target then gets the value
                // cast to its own type; for example, a long target with an int value gets
                // CastToLong.
                case NodeType.Tok_Assign:
                    validOperation = left.Type.IsAssignableFrom(right.Type, false);
                    if (validOperation)
                    {
                        switch (left.Type.Type)
                        {
                            case EType.Int:
                                if (right.Type.Type != EType.Int)
                                {
                                    right = new CastToInt(right);
                                }
                                break;
                            case EType.Long:
                                if (right.Type.Type != EType.Long)
                                {
                                    right = new CastToLong(right);
                                }
                                break;
                            case EType.Float:
                                if (right.Type.Type != EType.Float)
                                {
                                    right = new CastToFloat(right);
                                }
                                break;
                            case EType.Double:
                                if (right.Type.Type != EType.Double)
                                {
                                    right = new CastToDouble(right);
                                }
                                break;
                        }
                    }
                    break;
                case NodeType.Tok_AssignIntAnd:
                case NodeType.Tok_AssignIntOr:
                case NodeType.Tok_AssignIntXOR:
                    // Bitwise compound assignment accepts only int or long targets, and the value
                    // is cast to the target's type.
                    validOperation = (left.Type.Type == EType.Int || left.Type.Type == EType.Long) && left.Type.IsAssignableFrom(right.Type, false);
                    if (validOperation)
                    {
                        switch (left.Type.Type)
                        {
                            case EType.Int:
                                if (right.Type.Type != EType.Int)
                                {
                                    right = new CastToInt(right);
                                }
                                break;
                            case EType.Long:
                                if (right.Type.Type != EType.Long)
                                {
                                    right = new CastToLong(right);
                                }
                                break;
                        }
                    }
                    break;
                case NodeType.Tok_AssignShiftL:
                case NodeType.Tok_AssignShiftR:
                    // Shifts also accept only int or long targets, but the shift amount is always
                    // cast to int. A long target shifted by a long value therefore gets CastToInt
                    // on the value, not CastToLong.
                    validOperation = (left.Type.Type == EType.Int || left.Type.Type == EType.Long) && left.Type.IsAssignableFrom(right.Type, false);
                    if (validOperation && right.Type.Type != EType.Int)
                    {
                        right = new CastToInt(right);
                    }
                    break;
                // Compound addition has two routes. When the target type accepts the value, any
                // base-type or array target is allowed, with the usual numeric cast.
                case NodeType.Tok_AssignAdd:
                    if (left.Type.IsAssignableFrom(right.Type, false))
                    {
                        validOperation = left.Type is BaseType || left.Type.Type == EType.Array;
                        if (validOperation)
                        {
                            switch (left.Type.Type)
                            {
                                case EType.Int:
                                    if (right.Type.Type != EType.Int)
                                    {
                                        right = new CastToInt(right);
                                    }
                                    break;
                                case EType.Long:
                                    if (right.Type.Type != EType.Long)
                                    {
                                        right = new CastToLong(right);
                                    }
                                    break;
                                case EType.Float:
                                    if (right.Type.Type != EType.Float)
                                    {
                                        right = new CastToFloat(right);
                                    }
                                    break;
                                case EType.Double:
                                    if (right.Type.Type != EType.Double)
                                    {
                                        right = new CastToDouble(right);
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise, an array target is accepted when its element type accepts the
                        // value, and the cast follows the element type. For example, a double
                        // array with an int value gets CastToDouble.
                        validOperation = left.Type.Type == EType.Array && ((ArrayType)left.Type).ElementType.IsAssignableFrom(right.Type, false);
                        if (validOperation)
                        {
                            switch (((ArrayType)left.Type).ElementType.Type)
                            {
                                case EType.Int:
                                    if (right.Type.Type != EType.Int)
                                    {
                                        right = new CastToInt(right);
                                    }
                                    break;
                                case EType.Long:
                                    if (right.Type.Type != EType.Long)
                                    {
                                        right = new CastToLong(right);
                                    }
                                    break;
                                case EType.Float:
                                    if (right.Type.Type != EType.Float)
                                    {
                                        right = new CastToFloat(right);
                                    }
                                    break;
                                case EType.Double:
                                    if (right.Type.Type != EType.Double)
                                    {
                                        right = new CastToDouble(right);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case NodeType.Tok_AssignSub:
                    // Compound subtraction accepts only base-type targets, with the value
                    // assignable and cast as in plain assignment, so array targets are rejected.
                    validOperation = left.Type is BaseType && left.Type.IsAssignableFrom(right.Type, false);
                    if (validOperation)
                    {
                        switch (left.Type.Type)
                        {
                            case EType.Int:
                                if (right.Type.Type != EType.Int)
                                {
                                    right = new CastToInt(right);
                                }
                                break;
                            case EType.Long:
                                if (right.Type.Type != EType.Long)
                                {
                                    right = new CastToLong(right);
                                }
                                break;
                            case EType.Float:
                                if (right.Type.Type != EType.Float)
                                {
                                    right = new CastToFloat(right);
                                }
                                break;
                            case EType.Double:
                                if (right.Type.Type != EType.Double)
                                {
                                    right = new CastToDouble(right);
                                }
                                break;
                        }
                    }
                    break;
                // For compound multiplication on a base-type target that accepts the value, any
                // type except Vec3 is allowed, so a Vec3 times a Vec3 is rejected. When the target
                // does not accept the value, only a Vec3 target with a non-Vec3 value is allowed,
                // and that value is cast to float.
                case NodeType.Tok_AssignMul:
                    if (left.Type is BaseType)
                    {
                        if (left.Type.IsAssignableFrom(right.Type, false))
                        {
                            validOperation = left.Type.Type != EType.Vec3;
                            if (validOperation)
                            {
                                switch (left.Type.Type)
                                {
                                    case EType.Int:
                                        if (right.Type.Type != EType.Int)
                                        {
                                            right = new CastToInt(right);
                                        }
                                        break;
                                    case EType.Long:
                                        if (right.Type.Type != EType.Long)
                                        {
                                            right = new CastToLong(right);
                                        }
                                        break;
                                    case EType.Float:
                                        if (right.Type.Type != EType.Float)
                                        {
                                            right = new CastToFloat(right);
                                        }
                                        break;
                                    case EType.Double:
                                        if (right.Type.Type != EType.Double)
                                        {
                                            right = new CastToDouble(right);
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            validOperation = left.Type.Type == EType.Vec3 && right.Type.Type != EType.Vec3;
                            if (validOperation && right.Type.Type != EType.Float)
                            {
                                right = new CastToFloat(right);
                            }
                        }
                    }
                    else
                    {
                        // A non-base-type target is accepted only if it is an array and the value
                        // is not Vec3, and the value is then cast to int. For example, an array
                        // target with a long value gets CastToInt.
                        validOperation = left.Type.Type == EType.Array && right.Type.Type != EType.Vec3;
                        if (validOperation && right.Type.Type != EType.Int)
                        {
                            right = new CastToInt(right);
                        }
                    }
                    break;
                // Compound division follows the multiplication rules for base types, including the
                // Vec3 case with its float cast, but rejects every non-base-type target, arrays
                // included.
                case NodeType.Tok_AssignDiv:
                    validOperation = left.Type is BaseType;
                    if (validOperation)
                    {
                        if (left.Type.IsAssignableFrom(right.Type, false))
                        {
                            validOperation = left.Type.Type != EType.Vec3;
                            if (validOperation)
                            {
                                switch (left.Type.Type)
                                {
                                    case EType.Int:
                                        if (right.Type.Type != EType.Int)
                                        {
                                            right = new CastToInt(right);
                                        }
                                        break;
                                    case EType.Long:
                                        if (right.Type.Type != EType.Long)
                                        {
                                            right = new CastToLong(right);
                                        }
                                        break;
                                    case EType.Float:
                                        if (right.Type.Type != EType.Float)
                                        {
                                            right = new CastToFloat(right);
                                        }
                                        break;
                                    case EType.Double:
                                        if (right.Type.Type != EType.Double)
                                        {
                                            right = new CastToDouble(right);
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            validOperation = left.Type.Type == EType.Vec3 && right.Type.Type != EType.Vec3;
                            if (validOperation && right.Type.Type != EType.Float)
                            {
                                right = new CastToFloat(right);
                            }
                        }
                    }
                    break;
                case NodeType.Tok_AssignMod:
                    // Compound modulo needs a base-type target that is not Vec3 and that accepts
                    // the value.
                    validOperation = left.Type is BaseType && left.Type.Type != EType.Vec3 && left.Type.IsAssignableFrom(right.Type, false);
                    if (validOperation)
                    {
                        switch (left.Type.Type)
                        {
                            case EType.Int:
                                if (right.Type.Type != EType.Int)
                                {
                                    right = new CastToInt(right);
                                }
                                break;
                            case EType.Long:
                                if (right.Type.Type != EType.Long)
                                {
                                    right = new CastToLong(right);
                                }
                                break;
                            case EType.Float:
                                if (right.Type.Type != EType.Float)
                                {
                                    right = new CastToFloat(right);
                                }
                                break;
                            case EType.Double:
                                if (right.Type.Type != EType.Double)
                                {
                                    right = new CastToDouble(right);
                                }
                                break;
                        }
                    }
                    break;
                case NodeType.Tok_AssignPower:
                    // Compound power is limited to float and double targets.
                    validOperation = (left.Type.Type == EType.Float || left.Type.Type == EType.Double) && left.Type.IsAssignableFrom(right.Type, false);
                    if (validOperation)
                    {
                        switch (left.Type.Type)
                        {
                            case EType.Float:
                                if (right.Type.Type != EType.Float)
                                {
                                    right = new CastToFloat(right);
                                }
                                break;
                            case EType.Double:
                                if (right.Type.Type != EType.Double)
                                {
                                    right = new CastToDouble(right);
                                }
                                break;
                        }
                    }
                    break;
                // Any operator token not listed above is checked like the at-assign operator,
                // whose target type must have IsRef set.
                case NodeType.Tok_AssignAt:
                default:
                    validOperation = left.Type.IsRef && left.Type.IsAssignableFrom(right.Type, false);
                    if (validOperation)
                    {
                        switch (left.Type.Type)
                        {
                            case EType.Int:
                                if (right.Type.Type != EType.Int)
                                {
                                    right = new CastToInt(right);
                                }
                                break;
                            case EType.Long:
                                if (right.Type.Type != EType.Long)
                                {
                                    right = new CastToLong(right);
                                }
                                break;
                            case EType.Float:
                                if (right.Type.Type != EType.Float)
                                {
                                    right = new CastToFloat(right);
                                }
                                break;
                            case EType.Double:
                                if (right.Type.Type != EType.Double)
                                {
                                    right = new CastToDouble(right);
                                }
                                break;
                        }
                    }
                    break;
            }
            // The branches above only set validOperation, so every rejected combination of
            // operator and types reports this same error at the operator token.
            if (!validOperation)
            {
                CompilationError("Invalid operand type combination.", (Token)children[1]);
            }
            // The operator is stored as its node type, together with the value after any cast.
            return new AssignmentExpression(left, children[1].Type, right);
        }
    }
}
