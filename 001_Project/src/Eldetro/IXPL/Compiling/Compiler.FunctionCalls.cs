/*
 * Compiles method-style calls made on Vec3 and array values into typed call nodes, and compiles
 * the argument lists of such calls. processObjectFunctionCall maps the call's name token to an
 * integer name with StringToName. It then picks a Vec3FunctionCall or ArrayFunctionCall from the
 * object's type, whether the object is mutable, and the compiled arguments. Each argument list
 * goes through processFunctionCallArguments, which checks the argument count and types against the
 * expected parameters and compiles each argument with processAssignmentExpression.
 * processFunctionObject resolves a function reference to a FunctionDef through the current scope's
 * overload lookup, and every failure is reported through CompilationError at a token of the
 * offending construct.
 */
using System;
using Eldetro.IXPL.Compiling.Parser;
using System.Globalization;

namespace Eldetro.IXPL.Compiling
{
    public partial class Compiler
    {
        /// <summary>
        /// Integer names that the switches below compare with the value StringToName returns for
        /// the call's name token.
        /// </summary>
        private const int name_resize = 5;
        private const int name_cross = 12;
        private const int name_copy = 15;
        private const int name_slice = 32;
        private const int name_rotate_z = 36;
        private const int name_scale_z = 37;
        private const int name_scale_x = 38;
        private const int name_scale = 39;
        private const int name_scale_y = 40;
        private const int name_rotate_x = 41;
        private const int name_rotate_y = 42;

        /// <summary>
        /// Compiles obj.name(args): children[0] is the name token and children[1] is the
        /// argument-list rule handed to processFunctionCallArguments. The result stays null, and an
        /// error is reported, when the object is neither Vec3 nor Array, when the name matches no
        /// case for that type, when a mutating function is called on an immutable object, or when
        /// no indexOf, lastIndexOf or insert overload fits the arguments.
        /// </summary>
        IBaseExpression processObjectFunctionCall(RuleInstance rule, IBaseExpression obj)
        {
            Node[] children = rule.Children;
            // Every case below compares against this integer, not the raw token text.
            int name = StringToName(((Token)children[0]).Image);

            // Check for success
            bool success = false;

            IBaseExpression result = null;
            // Only Vec3 and Array have system functions here; any other object type leaves success
            // false.
            switch (obj.Type.Type)
            {
                case EType.Vec3:
                    {
                        // Functions in this switch are allowed on both mutable and immutable Vec3
                        // objects. Each one fixes its result type and the parameter types its
                        // arguments are checked against.
                        switch (name)
                        {

                            case name_cross:
                                {
                                    // Takes one Vec3 argument and yields a Vec3.
                                    result = new Vec3FunctionCall(obj, Vec3Function.CrossP, new BaseType(EType.Vec3), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Vec3)));
                                    success = true;
                                    break;
                                }
                            case name_angle:
                                {
                                    // Takes a Vec3 and a float and yields a float.
                                    result = new Vec3FunctionCall(obj, Vec3Function.Angle, new BaseType(EType.Float), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Vec3), new BaseType(EType.Float)));
                                    success = true;
                                    break;
                                }

                            case name_length:
                                {
                                    // Passing no parameter types makes funcParams an empty array,
                                    // so the argument list must have one or two children, that is,
                                    // no arguments.
                                    result = new Vec3FunctionCall(obj, Vec3Function.Length, new BaseType(EType.Float), processFunctionCallArguments((RuleInstance)children[1]));
                                    success = true;
                                    break;
                                }
                            case name_squaredLength:
                                {
                                    result = new Vec3FunctionCall(obj, Vec3Function.SquaredLength, new BaseType(EType.Float), processFunctionCallArguments((RuleInstance)children[1]));
                                    success = true;
                                    break;
                                }
                            case name_heading:
                                {
                                    result = new Vec3FunctionCall(obj, Vec3Function.Heading, new BaseType(EType.Float), processFunctionCallArguments((RuleInstance)children[1]));
                                    success = true;
                                    break;
                                }
                            case name_pitch:
                                {
                                    result = new Vec3FunctionCall(obj, Vec3Function.Pitch, new BaseType(EType.Float), processFunctionCallArguments((RuleInstance)children[1]));
                                    success = true;
                                    break;
                                }
                        }

                        // Functions in this switch are only reachable on a mutable object. On an
                        // immutable one the name stays unmatched and the type-mismatch error is
                        // reported. All of them except negate are typed void.
                        if (obj.IsMutable())
                        {
                            switch (name)
                            {
                                case name_negate:
                                    {
                                        // Takes no arguments and, unlike the other mutating calls,
                                        // is typed Vec3.
                                        result = new Vec3FunctionCall(obj, Vec3Function.Negate, new BaseType(EType.Vec3), processFunctionCallArguments((RuleInstance)children[1]));
                                        success = true;
                                        break;
                                    }
                                case name_rotate:
                                    {
                                        // Takes three floats; the single-axis name_rotate_x, _y
                                        // and _z cases below take one float and select RotateH,
                                        // RotateP and RotateB.
                                        result = new Vec3FunctionCall(obj, Vec3Function.Rotate, new VoidType(), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Float), new BaseType(EType.Float), new BaseType(EType.Float)));
                                        success = true;
                                        break;
                                    }
                                case name_rotate_x:
                                    {
                                        result = new Vec3FunctionCall(obj, Vec3Function.RotateH, new VoidType(), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Float)));
                                        success = true;
                                        break;
                                    }
                                case name_rotate_y:
                                    {
                                        result = new Vec3FunctionCall(obj, Vec3Function.RotateP, new VoidType(), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Float)));
                                        success = true;
                                        break;
                                    }
                                case name_rotate_z:
                                    {
                                        result = new Vec3FunctionCall(obj, Vec3Function.RotateB, new VoidType(), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Float)));
                                        success = true;
                                        break;
                                    }
                                case name_scale:
                                    {
                                        // name_scale selects RotateDegOrtho with three floats, and
                                        // name_scale_x, _y and _z select the single-axis Ortho
                                        // variants with one float each.
                                        result = new Vec3FunctionCall(obj, Vec3Function.RotateDegOrtho, new VoidType(), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Float), new BaseType(EType.Float), new BaseType(EType.Float)));
                                        success = true;
                                        break;
                                    }
                                case name_scale_x:
                                    {
                                        result = new Vec3FunctionCall(obj, Vec3Function.RotateDegHOrtho, new VoidType(), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Float)));
                                        success = true;
                                        break;
                                    }
                                case name_scale_y:
                                    {
                                        result = new Vec3FunctionCall(obj, Vec3Function.RotateDegPOrtho, new VoidType(), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Float)));
                                        success = true;
                                        break;
                                    }
                                case name_scale_z:
                                    {
                                        result = new Vec3FunctionCall(obj, Vec3Function.RotateDegBOrtho, new VoidType(), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Float)));
                                        success = true;
                                        break;
                                    }
                            }
                        }

                        break;
                    }
                case EType.Array:
                    {
                        switch (name)
                        {

                            case name_copy:
                                {
                                    // name_copy builds ArrayFunction.Equals typed int. Its four
                                    // arguments are checked as int, the object's own array type,
                                    // int and int, in that order.
                                    result = new ArrayFunctionCall(obj, ArrayFunction.Equals, new BaseType(EType.Int), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Int), obj.Type, new BaseType(EType.Int), new BaseType(EType.Int)));
                                    success = true;
                                    break;
                                }
                            case name_slice:
                                {
                                    // Takes two ints. The result type is a shallow clone of the
                                    // object's array type, so the returned node does not share the
                                    // type instance with obj.
                                    result = new ArrayFunctionCall(obj, ArrayFunction.Range, obj.Type.ShallowClone(), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Int), new BaseType(EType.Int)));
                                    success = true;
                                    break;
                                }
                            case name_indexOf:
                                {
                                    // Passing null turns off the count check and the per-argument
                                    // type check in the helper. The overload is then chosen here
                                    // from the number and types of the compiled arguments.
                                    IAssignmentExpression[] ae = processFunctionCallArguments((RuleInstance)children[1], null);
                                    // With one argument, the element-type test runs first. For
                                    // example, a.indexOf(x) with x of the element type gives
                                    // IndexOf_Element, while an x that fits the whole array type
                                    // gives IndexOf_Range. If neither fits, no node is built.
                                    if (ae.Length == 1)
                                    {
                                        if (((ArrayType)obj.Type).ElementType.IsAssignableFrom(ae[0].Type, false))
                                        {
                                            result = new ArrayFunctionCall(obj, ArrayFunction.IndexOf_Element, new BaseType(EType.Int), ae);
                                            success = true;
                                        }
                                        else if (((ArrayType)obj.Type).IsAssignableFrom(ae[0].Type, true))
                                        {
                                            result = new ArrayFunctionCall(obj, ArrayFunction.IndexOf_Range, new BaseType(EType.Int), ae);
                                            success = true;
                                        }
                                    }
                                    else if (ae.Length == 2 && ae[1].Type.Type == EType.Int)
                                    {
                                        // With two arguments whose second is an int, the same
                                        // element-before-range test selects IndexOf_ElementStart
                                        // or IndexOf_RangeStart. The argument array is passed on
                                        // unchanged.
                                        if (((ArrayType)obj.Type).ElementType.IsAssignableFrom(ae[0].Type, false))
                                        {
                                            result = new ArrayFunctionCall(obj, ArrayFunction.IndexOf_ElementStart, new BaseType(EType.Int), ae);
                                            success = true;
                                        }
                                        else if (((ArrayType)obj.Type).IsAssignableFrom(ae[0].Type, true))
                                        {
                                            result = new ArrayFunctionCall(obj, ArrayFunction.IndexOf_RangeStart, new BaseType(EType.Int), ae);
                                            success = true;
                                        }
                                    }
                                    break;
                                }
                            case name_lastIndexOf:
                                {
                                    // Same dispatch as indexOf, but selecting the LastIndexOf
                                    // variants, and the End variants for the two-argument form.
                                    IAssignmentExpression[] ae = processFunctionCallArguments((RuleInstance)children[1], null);
                                    if (ae.Length == 1)
                                    {
                                        if (((ArrayType)obj.Type).ElementType.IsAssignableFrom(ae[0].Type, false))
                                        {
                                            result = new ArrayFunctionCall(obj, ArrayFunction.LastIndexOf_Element, new BaseType(EType.Int), ae);
                                            success = true;
                                        }
                                        else if (((ArrayType)obj.Type).IsAssignableFrom(ae[0].Type, true))
                                        {
                                            result = new ArrayFunctionCall(obj, ArrayFunction.LastIndexOf_Range, new BaseType(EType.Int), ae);
                                            success = true;
                                        }
                                    }
                                    else if (ae.Length == 2 && ae[1].Type.Type == EType.Int)
                                    {
                                        if (((ArrayType)obj.Type).ElementType.IsAssignableFrom(ae[0].Type, false))
                                        {
                                            result = new ArrayFunctionCall(obj, ArrayFunction.LastIndexOf_ElementEnd, new BaseType(EType.Int), ae);
                                            success = true;
                                        }
                                        else if (((ArrayType)obj.Type).IsAssignableFrom(ae[0].Type, true))
                                        {
                                            result = new ArrayFunctionCall(obj, ArrayFunction.LastIndexOf_RangeEnd, new BaseType(EType.Int), ae);
                                            success = true;
                                        }
                                    }
                                    break;
                                }
                            case name_length:
                                {
                                    // Takes no arguments and yields an int.
                                    result = new ArrayFunctionCall(obj, ArrayFunction.Length, new BaseType(EType.Int), processFunctionCallArguments((RuleInstance)children[1]));
                                    success = true;
                                    break;
                                }
                        }

                        if (obj.IsMutable())
                        {
                            switch (name)
                            {
                                case name_insert:
                                    {
                                        // Insert requires exactly two arguments with an int first.
                                        // The second argument then picks Insert_Element if it fits
                                        // the element type, or Insert_Range if it fits the array
                                        // type.
                                        IAssignmentExpression[] ae = processFunctionCallArguments((RuleInstance)children[1], null);
                                        if (ae.Length == 2 && ae[0].Type.Type == EType.Int)
                                        {
                                            if (((ArrayType)obj.Type).ElementType.IsAssignableFrom(ae[1].Type, false))
                                            {
                                                result = new ArrayFunctionCall(obj, ArrayFunction.Insert_Element, new VoidType(), ae);
                                                success = true;
                                            }
                                            else if (((ArrayType)obj.Type).IsAssignableFrom(ae[1].Type, true))
                                            {
                                                result = new ArrayFunctionCall(obj, ArrayFunction.Insert_Range, new VoidType(), ae);
                                                success = true;
                                            }
                                        }
                                        break;
                                    }

                                case name_resize:
                                    {
                                        // resize takes one int and builds ArrayFunction.Capacity.
                                        result = new ArrayFunctionCall(obj, ArrayFunction.Capacity, new VoidType(), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Int)));
                                        success = true;
                                        break;
                                    }
                                case name_clear:
                                    {
                                        result = new ArrayFunctionCall(obj, ArrayFunction.Clear, new VoidType(), processFunctionCallArguments((RuleInstance)children[1]));
                                        success = true;
                                        break;
                                    }
                                case name_erase:
                                    {
                                        // The helper lays out n arguments as 1 + 2n children, so 3
                                        // children means one int argument, which selects
                                        // Erase_Element. Any other count is checked as two ints
                                        // for Erase_Range, so a wrong count is reported by the
                                        // helper.
                                        if (((RuleInstance)children[1]).Children.Length == 3)
                                        {
                                            result = new ArrayFunctionCall(obj, ArrayFunction.Erase_Element, new VoidType(), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Int)));
                                        }
                                        else
                                        {
                                            result = new ArrayFunctionCall(obj, ArrayFunction.Erase_Range, new VoidType(), processFunctionCallArguments((RuleInstance)children[1], new BaseType(EType.Int), new BaseType(EType.Int)));
                                        }
                                        success = true;
                                        break;
                                    }
                            }
                        }

                        break;
                    }

            }



            if (success == false)
            {
                // The message names the function using its token image after removeAtPrefix, and
                // the error is attached to the name token.
                CompilationError("The type of the object this system function \"" + (removeAtPrefix(((Token)children[0]).Image)) + "\" is called on does not fit, or the function or overload for these arguments was not found.", (Token)children[0]);
            }

            return result;
        }

        /// <summary>
        /// Compiles a call's argument list, whose argument expressions sit at odd child indexes 1,
        /// 3, 5 and so on. A null funcParams skips both the count check and the per-parameter type
        /// check and leaves overload choice to the caller. An empty funcParams means no arguments
        /// are expected.
        /// </summary>
        IAssignmentExpression[] processFunctionCallArguments(RuleInstance rule, params TypeDefContent[] funcParams)
        {
            Node[] children = rule.Children;

            // An empty parameter list together with two children is accepted without the count
            // check. With (2 - 1) / 2 = 0 it still produces no arguments.
            if (funcParams != null && !(funcParams.Length == 0 && children.Length == 2))
            {
                // The expected count is 1 + 2 × parameters; for example, two parameters require
                // five children.
                if (children.Length != 1 + 2 * (funcParams.Length))
                {
                    CompilationError("Count of arguments doesn't match function parameter count.", (Token)children[0]);
                }
            }

            // Integer division gives the argument count. Five children give 2 arguments; one or
            // two children give 0.
            IAssignmentExpression[] args = new IAssignmentExpression[(children.Length - 1) / 2];

            for (int i = 0; i < args.Length; ++i)
            {
                IAssignmentExpression argExpr = processAssignmentExpression((RuleInstance)children[1 + 2 * i]);
                // A void-typed argument is always rejected, even when funcParams is null.
                // Otherwise each argument must be assignable to the parameter in the same
                // position.
                if (argExpr.Type.Type == EType.Void || (funcParams != null && !funcParams[i].IsAssignableFrom(argExpr.Type, true)))
                {
                    // The error is attached to the child just before the failing argument.
                    CompilationError("Function call argument type must be assignable to function parameter type.", (Token)children[2 * i]);
                }
                args[i] = argExpr;
            }

            return args;

        }

        /// <summary>
        /// Resolves a function reference from its name rule and its parameter list, which
        /// processFunctionObjectParameters builds from children[1]. currentScope.LookupFunctionDef
        /// matches these against the defined overloads. On no match an error is reported and the
        /// null lookup result is returned.
        /// </summary>
        FunctionDef processFunctionObject(RuleInstance rule)
        {
            Node[] children = rule.Children;

            RuleInstance nameRule = (RuleInstance)children[0];

            FunctionDef func = currentScope.LookupFunctionDef(nameRule, processFunctionObjectParameters((RuleInstance)children[1]), null, this);
            if (func == null)
            {
                // The last child of the name rule is used both as the error position and as the
                // name shown in the message.
                Token errorToken = (Token)nameRule.Children[nameRule.Children.Length - 1];
                CompilationError("No suitable overload of function \"" + (removeAtPrefix(errorToken.Image)) + "\" with given parameter list found.", errorToken);
            }
            return func;
        }
        /// <summary>
        /// A public static field holding the invariant culture, so any code in the class can read
        /// it without going through CultureInfo.
        /// </summary>
        public static CultureInfo InvariantCulture = CultureInfo.InvariantCulture;
    }

}
