/*
 * Turns one parsed base-expression rule into a typed expression tree. It also type-checks the
 * expression and reports errors at the token where each problem was found. processBaseExpression
 * first builds a primary operand from the leading child, which may be a literal, conversion,
 * tuple, array, reinterpretation, call, function object or variable. It records how many children
 * that operand used, then folds every remaining postfix operation (member, tuple index, call
 * arguments, array index) onto the result from left to right. The helper methods below each handle
 * one primary form, and processAssignmentExpression handles nested subexpressions. Implicit
 * numeric casts are inserted wherever a target type is fixed, so later stages see matching operand
 * types.
 */
using System;
using System.Collections.Generic;
using Eldetro.IXPL.Compiling.Parser;

namespace Eldetro.IXPL.Compiling
{
    public partial class Compiler
    {
        /// <summary>
        /// refLeft asks for reference access, but it is passed on only to the access that ends the
        /// chain, so in a.b[i] only the array element access gets it.
        /// </summary>
        private IBaseExpression processBaseExpression(RuleInstance rule, bool refLeft = false)
        {
            Node[] children = rule.Children;

            // childIndex counts how many children the primary form used. The postfix loop below
            // starts from there and must end exactly at children.Length.
            int childIndex;
            IBaseExpression result;
            switch (children[0].Type)
            {
                case NodeType.Rule_Array:
                    result = processArray((RuleInstance) children[0]);
                    childIndex = 1;
                    break;
                case NodeType.Rule_Tuple:
                    result = processTuple((RuleInstance) children[0]);
                    childIndex = 1;
                    break;
                // A parenthesised expression uses three children: the parenthesis, the expression
                // and the closing token. The inner value is wrapped rather than returned bare.
                case NodeType.Tok_LPar:
                    IAssignmentExpression expr = processAssignmentExpression((RuleInstance) children[1]);
                    if (expr.Type.Type == EType.Void)
                        CompilationError(
                            "The expression in parenthesis must be of non-void type.", (Token) children[0]);
                    result = new EnclosedExpression(expr);
                    childIndex = 3;
                    break;
                // Booleans have no type of their own here, so false becomes int 0 and true becomes
                // int 1.
                case NodeType.Tok_KeyFalse:
                    result = new IntLiteral(0);
                    childIndex = 1;
                    break;
                case NodeType.Tok_KeyTrue:
                    result = new IntLiteral(1);
                    childIndex = 1;
                    break;
                case NodeType.Tok_IntLiteral:
                    result = new IntLiteral(processIntLiteral((Token) children[0]));
                    childIndex = 1;
                    break;
                case NodeType.Tok_LongLiteral:
                    result = new LongLiteral(processLongLiteral((Token) children[0]));
                    childIndex = 1;
                    break;
                case NodeType.Tok_FloatLiteral:
                    string floatString = ((Token) children[0]).Image;
                    // The last character of the image is cut off before parsing, and the invariant
                    // culture makes the decimal separator the same on every machine.
                    result = new FloatLiteral(float.Parse(floatString.Substring(0, floatString.Length - 1), InvariantCulture));
                    childIndex = 1;
                    break;
                case NodeType.Tok_DoubleLiteral:
                    string doubleString = ((Token) children[0]).Image;
                    result = new DoubleLiteral(double.Parse(doubleString.Substring(0, doubleString.Length - 1), InvariantCulture));
                    childIndex = 1;
                    break;
                case NodeType.Tok_CharLiteral:
                    string charString = ((Token) children[0]).Image;
                    // The first and last characters are removed and escapes are resolved. The
                    // literal's value is the numeric code of the first remaining character.
                    charString = TextUtils.Unescaped(charString.Substring(1, charString.Length - 2));
                    result = new IntLiteral(charString[0]);
                    childIndex = 1;
                    break;
                case NodeType.Tok_StringLiteral:
                    string stringString = ((Token) children[0]).Image;
                    // Two literal forms exist. If the image starts with a double quote, one
                    // delimiter is stripped from each end and escapes are resolved. Otherwise
                    // three leading and two trailing characters are stripped and the text is kept
                    // verbatim, so a 10-character image keeps its characters 3 through 7.
                    if (stringString[0] == '"')
                        stringString = TextUtils.Unescaped(stringString.Substring(1, stringString.Length - 2));
                    else
                        stringString = stringString.Substring(3, stringString.Length - 5);
                    List<IAssignmentExpression> charExpressions = new List<IAssignmentExpression>(stringString.Length);
                    for (int i = 0; i != stringString.Length; ++i)
                        charExpressions.Add(new IntLiteral(stringString[i]));
                    // A string compiles to an int array with one IntLiteral per character. An
                    // empty string gives an empty array.
                    result = new Array(new ArrayType(new BaseType(EType.Int), false), charExpressions);
                    childIndex = 1;
                    break;
                // The char keyword shares the int conversion, so both produce int. The argument
                // sits at child 2, child 1 is the token used for error positions, and four
                // children are used in all.
                case NodeType.Tok_KeyChar:
                case NodeType.Tok_KeyInt:
                    IAssignmentExpression intExpr = processAssignmentExpression((RuleInstance) children[2]);
                    // Any base type except vec3 is accepted. A cast is added only when the type
                    // differs, and an argument that is already int is just enclosed.
                    if (!(intExpr.Type is BaseType) || intExpr.Type.Type == EType.Vec3)
                        CompilationError(
                            "Int conversion argument must be of int, long, float or double type.", (Token) children[1]);
                    if (intExpr.Type.Type != EType.Int)
                        result = new CastToInt(intExpr);
                    else
                        result = new EnclosedExpression(intExpr);
                    childIndex = 4;
                    break;
                case NodeType.Tok_KeyLong:
                    IAssignmentExpression longExpr = processAssignmentExpression((RuleInstance) children[2]);
                    if (!(longExpr.Type is BaseType) || longExpr.Type.Type == EType.Vec3)
                        CompilationError(
                            "Long conversion argument must be of int, long, float or double type.", (Token) children[1]);
                    if (longExpr.Type.Type != EType.Long)
                        result = new CastToLong(longExpr);
                    else
                        result = new EnclosedExpression(longExpr);
                    childIndex = 4;
                    break;
                case NodeType.Tok_KeyFloat:
                    IAssignmentExpression floatExpr = processAssignmentExpression((RuleInstance) children[2]);
                    if (!(floatExpr.Type is BaseType) || floatExpr.Type.Type == EType.Vec3)
                        CompilationError(
                            "Float conversion argument must be of int, long, float or double type.", (Token) children[1]);
                    if (floatExpr.Type.Type != EType.Float)
                        result = new CastToFloat(floatExpr);
                    else
                        result = new EnclosedExpression(floatExpr);
                    childIndex = 4;
                    break;
                case NodeType.Tok_KeyDouble:
                    IAssignmentExpression doubleExpr = processAssignmentExpression((RuleInstance) children[2]);
                    if (!(doubleExpr.Type is BaseType) || doubleExpr.Type.Type == EType.Vec3)
                        CompilationError(
                            "Double conversion argument must be of int, long, float or double type.",
                            (Token) children[1]);
                    if (doubleExpr.Type.Type != EType.Double)
                        result = new CastToDouble(doubleExpr);
                    else
                        result = new EnclosedExpression(doubleExpr);
                    childIndex = 4;
                    break;
                // A vec3 construction uses eight children: the keyword, an opening token, three
                // arguments at children 2, 4 and 6 with separators at 3 and 5, and a closing
                // token. Each argument is checked on its own and cast to float if needed, so
                // MakeVec3 always receives three float operands.
                case NodeType.Tok_KeyVec3:
                    IAssignmentExpression expr1 = processAssignmentExpression((RuleInstance) children[2]);
                    if (!(expr1.Type is BaseType) || expr1.Type.Type == EType.Vec3)
                        CompilationError(
                            "vec3 conversion arguments must be of int, long, float or double type.", (Token) children[1]);
                    if (expr1.Type.Type != EType.Float)
                        expr1 = new CastToFloat(expr1);
                    IAssignmentExpression expr2 = processAssignmentExpression((RuleInstance) children[4]);
                    if (!(expr2.Type is BaseType) || expr2.Type.Type == EType.Vec3)
                        CompilationError(
                            "vec3 conversion arguments must be of int, long, float or double type.", (Token) children[3]);
                    if (expr2.Type.Type != EType.Float)
                        expr2 = new CastToFloat(expr2);
                    IAssignmentExpression expr3 = processAssignmentExpression((RuleInstance) children[6]);
                    if (!(expr3.Type is BaseType) || expr3.Type.Type == EType.Vec3)
                        CompilationError(
                            "vec3 conversion arguments must be of int, long, float or double type.", (Token) children[5]);
                    if (expr3.Type.Type != EType.Float)
                        expr3 = new CastToFloat(expr3);
                    result = new MakeVec3(expr1, expr2, expr3);
                    childIndex = 8;
                    break;
                case NodeType.Rule_Reinterpretation:
                    result = processReinterpretation((RuleInstance) children[0]);
                    childIndex = 1;
                    break;
                case NodeType.Rule_FunctionCall:
                    result = processFunctionCall((RuleInstance) children[0]);
                    childIndex = 1;
                    break;
                case NodeType.Rule_FunctionObject:
                    // The first time a function is used as an object, the last child of the inner
                    // definition rule is recorded as its first-usage token. Later uses keep the
                    // token that was recorded first.
                    FunctionDef def = processFunctionObject((RuleInstance) children[0]);
                    if (def.FirstUsageToken == null)
                    {
                        Node[] defChildren = ((RuleInstance) ((RuleInstance) children[0]).Children[0]).Children;
                        def.SetFirstUsageToken((Token) defChildren[defChildren.Length - 1]);
                    }
                    result = new FunctionObject(def);
                    childIndex = 1;
                    break;
                default:
                    // Any other leading child is treated as a name rule. Its last child is the
                    // name token used in the error message.
                    RuleInstance nameRule = (RuleInstance) children[0];
                    Symbol symbol = currentScope.LookupSymbol(nameRule, this);
                    if (!(symbol is Variable))
                    {
                        Token _nameToken = (Token) nameRule.Children[nameRule.Children.Length - 1];
                        CompilationError("Symbol \"" + removeAtPrefix(_nameToken.Image) + "\" must denote a variable in this context.", _nameToken);
                    }
                    // Reference access is requested only when the variable stands alone, with no
                    // postfix operations after it.
                    result = new VariableAccess((Variable) symbol, children.Length == 1 && refLeft);
                    childIndex = 1;
                    break;
            }

            // Each pass consumes exactly one postfix operation and wraps the current result, so
            // a.b[2] becomes an array access on a member access on a variable.
            while (childIndex != children.Length)
            {
                bool processed = false;

                // The operation's first child is remembered before childIndex moves, so the
                // fallback error below points at the right token.
                int opIndex = childIndex;
                switch (children[childIndex].Type)
                {
                    case NodeType.Tok_Period:
                        switch (children[childIndex + 1].Type)
                        {
                            case NodeType.Tok_Name:
                                // The member name is mapped to a name index. For vec3 operands the
                                // indices 59, 60 and 61 select elements 0, 1 and 2, and any other
                                // name is reported.
                                int nameIndex = StringToName(((Token) children[childIndex + 1]).Image);
                                if (result.Type.Type == EType.Vec3)
                                {
                                    switch (nameIndex)
                                    {
                                        case 59:
                                            result = new Vec3ElementAccess(result, (char) 0);
                                            break;
                                        case 60:
                                            result = new Vec3ElementAccess(result, (char) 1);
                                            break;
                                        case 61:
                                            result = new Vec3ElementAccess(result, (char) 2);
                                            break;
                                        default:
                                            CompilationError(
                                                (char) 34 + NamesForDisplay[nameIndex] +
                                                "\" is not a vec3 component name.", (Token) children[childIndex + 1]);
                                            break;
                                    }
                                    processed = true;
                                }
                                else if (result.Type.Type == EType.Tuple)
                                {
                                    // Tuple element names are nullable, because unnamed elements
                                    // have no entry. The search stops at the first element whose
                                    // name index matches.
                                    int?[] elemNames = ((TupleType) result.Type).ElementNames;
                                    bool elemFound = false;
                                    int index;
                                    for (index = 0; index != elemNames.Length; ++index)
                                    {
                                        if (elemNames[index] != null && elemNames[index] == nameIndex)
                                        {
                                            elemFound = true;
                                            break;
                                        }
                                    }
                                    if (!elemFound)
                                        CompilationError(
                                            "Element \"" +
                                            removeAtPrefix(((Token) children[childIndex + 1]).Image) +
                                            "\" not found in tuple.", (Token) children[childIndex + 1]);
                                    // The ref flag is set only if this member access is the last
                                    // operation, meaning the two children it uses reach the end.
                                    result = new TupleElementAccess(
                                        result, index, (TupleType) result.Type,
                                        childIndex + 2 == children.Length && refLeft);
                                    processed = true;
                                }
                                else
                                {
                                    CompilationError(
                                        "Named element access requires a vec3 or tuple operand.",
                                        (Token) children[childIndex + 1]);
                                }
                                break;
                            case NodeType.Rule_ObjectFunctionCall:
                                result = processObjectFunctionCall((RuleInstance) children[childIndex + 1], result);
                                processed = true;
                                break;
                            // Any other token after the period is read as an integer literal that
                            // indexes the tuple by position.
                            default:
                                if (result.Type.Type != EType.Tuple)
                                    CompilationError(
                                        "Indexed tuple element access requires a tuple operand.", (Token) children[childIndex + 1]);
                                int tupleIndex = processIntLiteral((Token) children[childIndex + 1]);
                                // The index must lie in the range 0 up to the element count minus
                                // one. For a 3-element tuple, index 3 is reported with "size: 3,
                                // index: 3".
                                if (tupleIndex < 0 || tupleIndex >= ((TupleType) result.Type).ElementTypes.Length)
                                    CompilationError(
                                        "Index out of tuple element bounds. (size: " + ((TupleType) result.Type).ElementTypes.Length + ", index: " + tupleIndex + ")", (Token) children[childIndex + 1]);
                                result = new TupleElementAccess(
                                    result, tupleIndex, (TupleType) result.Type,
                                    childIndex + 2 == children.Length && refLeft);
                                processed = true;
                                break;
                        }
                        childIndex += 2;
                        break;
                    // A call-arguments rule applied to a value calls it as a function object. The
                    // arguments are checked against the parameter types taken from the operand's
                    // function type.
                    case NodeType.Rule_FunctionCallArguments:
                        if (result.Type.Type != EType.Function)
                            CompilationError(
                                "Function call arguments require a function object operand.",
                                (Token) ((RuleInstance) children[childIndex]).Children[0]);
                        IAssignmentExpression[] args = processFunctionCallArguments(
                            (RuleInstance) children[childIndex], ((FunctionType) result.Type).ParameterTypes);
                        result = new FunctionObjectCall(result, (FunctionType) result.Type, args);
                        processed = true;
                        ++childIndex;
                        break;
                    // Any other child starts an array index, which uses three children: an opening
                    // token, the index expression and a closing token. Any non-vec3 base type is
                    // allowed as the index and is cast to int.
                    default:
                        if (result.Type.Type != EType.Array)
                            CompilationError("Array element access requires an array operand.", (Token) children[childIndex]);
                        IAssignmentExpression elemIndex = processAssignmentExpression((RuleInstance) children[childIndex + 1]);
                        if (!(elemIndex.Type is BaseType) || elemIndex.Type.Type == EType.Vec3)
                            CompilationError("Array element index must be of int type.", (Token) children[childIndex]);
                        if (elemIndex.Type.Type != EType.Int)
                            elemIndex = new CastToInt(elemIndex);
                        // childIndex is advanced before the access is built, so the ref flag sees
                        // whether this index is the final operation.
                        childIndex += 3;
                        result = new ArrayElementAccess(result, elemIndex, (ArrayType) result.Type, childIndex == children.Length && refLeft);
                        processed = true;
                        break;
                }

                // processed stays false only for combinations the branches above do not complete.
                // That case gets a generic error at the operation's first token.
                if (!processed)
                    CompilationError("That operation is not available for the given type of expression.", (Token) children[opIndex]);
            }

            return result;
        }

        /// <summary>
        /// Builds a tuple literal. The element count is taken up front as one more than the number
        /// of comma children, so (a, b, c) gives 3.
        /// </summary>
        private Compiling.Tuple processTuple(RuleInstance rule)
        {
            Node[] children = rule.Children;
            int elemCount = 1;
            for (int i = 1; i != children.Length; ++i)
            {
                if (children[i].Type == NodeType.Tok_Comma)
                    ++elemCount;
            }

            IAssignmentExpression[] elements = new IAssignmentExpression[elemCount];
            TypeDefContent[] elementTypes = new TypeDefContent[elemCount];
            bool isRef;

            // The first element's position depends on whether the rule opens with a parenthesis
            // (index 1) or with a two-token prefix (index 2).
            int childIndex = children[0].Type == NodeType.Tok_LPar ? 1 : 2;
            int elemIndex = 0;
            while (childIndex != children.Length)
            {
                // The child before each element, the opening token or a comma, is kept as the
                // error position for that element.
                int exprIndex = childIndex - 1;
                // A Tok_And marks the element as a by-reference element and moves the cursor two
                // children ahead, onto the expression.
                if (children[childIndex].Type == NodeType.Tok_And)
                {
                    isRef = true;
                    childIndex += 2;
                }
                else
                {
                    isRef = false;
                }

                IAssignmentExpression elem = processAssignmentExpression((RuleInstance) children[childIndex]);
                if (elem.Type.Type == EType.Void)
                    CompilationError(
                        "Tuple element expression must be of non-void type.", (Token) children[exprIndex]);
                elements[elemIndex] = elem;

                // The element type takes the ref flag the syntax asked for. When the expression's
                // own ref flag differs, a shallow clone with the requested flag is stored instead.
                if (elem.Type.IsRef == isRef)
                    elementTypes[elemIndex] = elem.Type;
                else
                    elementTypes[elemIndex] = elem.Type.ShallowClone(isRef);

                // After the expression, the cursor skips the following separator, plus one extra
                // child for ref elements. With the layout ( e , e ), it moves from 1 to 3 to 5 and
                // ends at the child count.
                if (isRef)
                    ++childIndex;
                childIndex += 2;
                ++elemIndex;
            }

            // Elements have no names (null), so only positional indices like t.0 reach them later.
            return new Compiling.Tuple(new TupleType(elementTypes, null, false), elements);
        }

        /// <summary>
        /// Builds an array literal from a leading type rule followed by elements at the even child
        /// indices, with single tokens between them.
        /// </summary>
        private Compiling.Array processArray(RuleInstance rule)
        {
            Node[] children = rule.Children;
            TypeDefContent type = processType((RuleInstance) children[0]);
            if (type.Type != EType.Array)
                CompilationError("Array type required.", (Token) children[1]);

            // Capacity is the element count. For type { a , b } there are six children, elements
            // sit at indices 2 and 4, and (6 - 2) / 2 = 2.
            List<IAssignmentExpression> array = new List<IAssignmentExpression>((children.Length - 2)/2);
            // An empty literal has three children. This guard is needed because a loop starting at
            // 2 and stepping by 2 would never equal 3.
            if (children.Length != 3)
            {
                for (int i = 2; i != children.Length; i += 2)
                {
                    IAssignmentExpression element = processAssignmentExpression((RuleInstance) children[i]);
                    // Each element must be assignable to the declared element type. The token
                    // before the element marks where the error is reported.
                    if (!((ArrayType) type).ElementType.IsAssignableFrom(element.Type))
                        CompilationError(
                            "Array element type must be assignable to the specified array type's element type.",
                            (Token) children[i - 1]);
                    // For numeric element types a cast is added whenever the element's type
                    // differs, so every stored element has exactly the declared type. Other
                    // element types are stored as they are.
                    switch (((ArrayType) type).ElementType.Type)
                    {
                        case EType.Int:
                            if (element.Type.Type != EType.Int)
                                element = new CastToInt(element);
                            break;
                        case EType.Long:
                            if (element.Type.Type != EType.Long)
                                element = new CastToLong(element);
                            break;
                        case EType.Float:
                            if (element.Type.Type != EType.Float)
                                element = new CastToFloat(element);
                            break;
                        case EType.Double:
                            if (element.Type.Type != EType.Double)
                                element = new CastToDouble(element);
                            break;
                    }
                    array.Add(element);
                }
            }

            return new Compiling.Array(type, array);
        }

        /// <summary>
        /// Reinterprets the bits of a value of the same width. Int pairs with float and long pairs
        /// with double, in each direction. The keyword is at child 2, the operand at child 5, and
        /// child 4 is the error position.
        /// </summary>
        private IBaseExpression processReinterpretation(RuleInstance rule)
        {
            Node[] children = rule.Children;
            IAssignmentExpression expr = processAssignmentExpression((RuleInstance) children[5]);
            switch (children[2].Type)
            {
                case NodeType.Tok_KeyChar:
                case NodeType.Tok_KeyInt:
                    if (expr.Type.Type != EType.Float)
                        CompilationError(
                            "Expression to be re-interpreted as int must be of float type.", (Token) children[4]);
                    return new InterpretAsInt(expr);
                case NodeType.Tok_KeyFloat:
                    if (expr.Type.Type != EType.Int)
                        CompilationError(
                            "Expression to be re-interpreted as float must be of int type.", (Token) children[4]);
                    return new InterpretAsFloat(expr);
                case NodeType.Tok_KeyLong:
                    if (expr.Type.Type != EType.Double)
                        CompilationError(
                            "Expression to be re-interpreted as long must be of double type.", (Token) children[4]);
                    return new InterpretAsLong(expr);
                // Any keyword not matched above falls through to the double case, which needs a
                // long operand.
                default:
                    if (expr.Type.Type != EType.Long)
                        CompilationError(
                            "Expression to be re-interpreted as double must be of long type.", (Token) children[4]);
                    return new InterpretAsDouble(expr);
            }
        }

        /// <summary>
        /// Resolves a named call. The arguments are processed first without expected types, and
        /// overload resolution uses their types to pick a function definition by name.
        /// </summary>
        private IBaseExpression processFunctionCall(RuleInstance rule)
        {
            Node[] children = rule.Children;
            RuleInstance nameRule = (RuleInstance) children[0];
            IAssignmentExpression[] args = processFunctionCallArguments(
                (RuleInstance) children[1], null);

            FunctionDef funcDef = null;
            try
            {
                funcDef = currentScope.LookupFunctionDef(nameRule, null, args, this);

                // If no overload fits, the name may be a variable that holds a function object. In
                // that case the arguments are processed a second time against its parameter types
                // and called through the object.
                if (funcDef == null)
                {
                    try
                    {
                        Symbol symbol = currentScope.LookupSymbol(nameRule, this);
                        if (symbol is Variable && ((Variable) symbol).DataType.Type == EType.Function)
                        {
                            IBaseExpression fobj = new VariableAccess((Variable) symbol, false);
                            return new FunctionObjectCall(
                                fobj, (FunctionType) fobj.Type,
                                processFunctionCallArguments(
                                    (RuleInstance) children[1],
                                    ((FunctionType) fobj.Type).ParameterTypes));
                        }
                    }
                    catch
                    {
                    }
                    Token nameToken = (Token) nameRule.Children[
                        nameRule.Children.Length - 1];
                    // The error names the function without its at-prefix and points at the last
                    // token of the name rule.
                    CompilationError(
                        "No suitable overload of function \"" +
                        removeAtPrefix(nameToken.Image) +
                        "\" found that can be called with these " +
                        "arguments.", nameToken);
                }
            }
            catch
            {
                try
                {
                    Symbol symbol = currentScope.LookupSymbol(nameRule, this);
                    if (symbol is Variable && ((Variable) symbol).DataType.Type == EType.Function)
                    {
                        IBaseExpression fobj = new VariableAccess((Variable) symbol, false);
                        return new FunctionObjectCall(
                            fobj, (FunctionType) fobj.Type,
                            processFunctionCallArguments(
                                (RuleInstance) children[1],
                                ((FunctionType) fobj.Type).ParameterTypes));
                    }
                }
                catch
                {
                }
                throw;
            }

            // The first resolved call to a function records the last token of its name as the
            // first-usage token. Later calls leave it as it is.
            if (funcDef.FirstUsageToken == null)
            {
                Node[] nameChildren = nameRule.Children;
                funcDef.SetFirstUsageToken((Token) nameChildren[nameChildren.Length - 1]);
            }

            // The two system constant functions are replaced at compile time with float literals,
            // so no call is emitted for them.
            if (funcDef.SystemFunction == SystemFunction.ConstE)
                return new FloatLiteral(2.7182817f);
            if (funcDef.SystemFunction == SystemFunction.ConstPi)
                return new FloatLiteral(3.1415927f);

            return new FunctionCall(funcDef, args);
        }
    }
}
