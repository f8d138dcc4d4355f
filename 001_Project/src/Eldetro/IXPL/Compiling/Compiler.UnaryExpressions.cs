/*
 * Builds typed expression nodes for the multiplicative, unary, power and increment/decrement
 * levels of the grammar, which nest in that order. Each method takes a parse rule, recurses into
 * the next tighter level, and wraps the children it gets back in a node. Numeric operands are
 * promoted with explicit cast nodes so both sides of an operator share a type. Combinations that
 * no branch accepts are reported through CompilationError at the operator token. The refLeft flag
 * is forwarded down only when a level has a single child, so it reaches processBaseExpression only
 * for a lone operand.
 */
using Eldetro.IXPL.Compiling.Parser;
using System;
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling
{
    public partial class Compiler
    {
        /// <summary>
        /// Folds a left-to-right chain such as a * b / c into a single MultiplicativeExpression
        /// whose result type is tracked in currentType. The children alternate operand, operator,
        /// operand, so the count must be odd. expressions collects the operands in order. slashes
        /// collects the operator token type that precedes each operand after the first. When the
        /// left side must be widened after two or more operands, the chain so far is closed into
        /// its own MultiplicativeExpression, cast, and used as the first operand of a new chain.
        /// </summary>
        private IMultiplicativeExpression processMultiplicativeExpression(RuleInstance rule, Boolean refLeft = false)
        {
            Node[] children = rule.Children;
            // A lone operand is not a chain, so it is returned as is and keeps refLeft; operands
            // inside a longer chain always get refLeft false.
            if (children.Length == 1) return processUnaryExpression((RuleInstance)children[0], refLeft);
            List<IUnaryExpression> expressions = new List<IUnaryExpression>();
            List<NodeType> slashes = new List<NodeType>();
            // current holds whichever node heads the chain being built, either the first operand
            // or a cast of a closed sub-chain.
            IUnaryExpression current = processUnaryExpression((RuleInstance)children[0], false);
            expressions.Add(current);
            TypeDefContent currentType = current.Type;
            // i steps through the operator positions 1, 3, 5 and so on, and the operand to its
            // right sits at i + 1. For five children, the pairs visited are (1, 2) and (3, 4), and
            // the loop ends when i reaches 5.
            for (int i = 1; i != children.Length; i += 2)
            {
                IUnaryExpression expression = processUnaryExpression((RuleInstance)children[i + 1], false);
                // invalid is set to true by every branch that accepts the operand pair. If it is
                // still false after the switch, the pair is reported as an error.
                Boolean invalid = false;
                switch (children[i].Type)
                {
                    case NodeType.Tok_Asterisk:
                        if (currentType is BaseType)
                        {
                            // Both sides are in the same type family, so the scalar promotion
                            // table below applies. Pairs of equal type match no inner case and
                            // pass through unchanged.
                            if (currentType.IsAssignableFrom(expression.Type))
                            {
                                switch (currentType.Type)
                                {
                                    // An int left side is widened to the right operand's long,
                                    // float or double, and the right operand is left as it is.
                                    case EType.Int:
                                        switch (expression.Type.Type)
                                        {
                                            case EType.Long:
                                                // With only one operand so far (i == 1), that
                                                // operand is cast in place and currentType takes the
                                                // cast's type.
                                                if (i == 1) currentType = (expressions[0] = new CastToLong(expressions[0])).Type;
                                                else
                                                {
                                                    // Example: for a * b * c with int a and b and a long
                                                    // c, the pair at i == 3 closes [a, b] into an int
                                                    // product. That product is cast to long and becomes
                                                    // the first operand of a fresh chain, so a * b is
                                                    // still evaluated in int before widening.
                                                    current = new CastToLong(new MultiplicativeExpression(expressions, slashes, currentType));
                                                    currentType = current.Type;
                                                    expressions = new List<IUnaryExpression>();
                                                    slashes = new List<NodeType>();
                                                    expressions.Add(current);
                                                }
                                                break;
                                            case EType.Float:
                                                if (i == 1) currentType = (expressions[0] = new CastToFloat(expressions[0])).Type;
                                                else
                                                {
                                                    current = new CastToFloat(new MultiplicativeExpression(expressions, slashes, currentType));
                                                    currentType = current.Type;
                                                    expressions = new List<IUnaryExpression>();
                                                    slashes = new List<NodeType>();
                                                    expressions.Add(current);
                                                }
                                                break;
                                            case EType.Double:
                                                if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                                else
                                                {
                                                    current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                    currentType = current.Type;
                                                    expressions = new List<IUnaryExpression>();
                                                    slashes = new List<NodeType>();
                                                    expressions.Add(current);
                                                }
                                                break;
                                        }
                                        break;
                                    // A long left side absorbs an int by casting the right
                                    // operand. Float or double on the right moves both sides to
                                    // double.
                                    case EType.Long:
                                        switch (expression.Type.Type)
                                        {
                                            case EType.Int:
                                                expression = new CastToLong(expression);
                                                break;
                                            case EType.Float:
                                                // long mixed with float widens both sides to double
                                                // rather than to float. The left chain is cast here
                                                // and the right operand at the end of this case.
                                                if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                                else
                                                {
                                                    current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                    currentType = current.Type;
                                                    expressions = new List<IUnaryExpression>();
                                                    slashes = new List<NodeType>();
                                                    expressions.Add(current);
                                                }
                                                expression = new CastToDouble(expression);
                                                break;
                                            case EType.Double:
                                                if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                                else
                                                {
                                                    current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                    currentType = current.Type;
                                                    expressions = new List<IUnaryExpression>();
                                                    slashes = new List<NodeType>();
                                                    expressions.Add(current);
                                                }
                                                break;
                                        }
                                        break;
                                    // A float left side casts an int right operand to float. Long
                                    // or double on the right moves both sides to double, mirroring
                                    // the long case above.
                                    case EType.Float:
                                        switch (expression.Type.Type)
                                        {
                                            case EType.Int:
                                                expression = new CastToFloat(expression);
                                                break;
                                            case EType.Long:
                                                if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                                else
                                                {
                                                    current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                    currentType = current.Type;
                                                    expressions = new List<IUnaryExpression>();
                                                    slashes = new List<NodeType>();
                                                    expressions.Add(current);
                                                }
                                                expression = new CastToDouble(expression);
                                                break;
                                            case EType.Double:
                                                if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                                else
                                                {
                                                    current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                    currentType = current.Type;
                                                    expressions = new List<IUnaryExpression>();
                                                    slashes = new List<NodeType>();
                                                    expressions.Add(current);
                                                }
                                                break;
                                        }
                                        break;
                                    case EType.Double:
                                        // A double left side never widens; any other scalar on the
                                        // right is cast to double.
                                        if (expression.Type.Type != EType.Double) expression = new CastToDouble(expression);
                                        break;
                                    default: currentType = new BaseType(EType.Float); break;
                                }
                                invalid = true;
                            }
                            else if (expression.Type is BaseType)
                            {
                                // Vec3 times a scalar: the scalar is cast to float and the chain
                                // keeps the Vec3 type.
                                if (currentType.Type == EType.Vec3)
                                {
                                    if (expression.Type.Type != EType.Float) expression = new CastToFloat(expression);
                                }
                                else
                                {
                                    // Scalar times Vec3: the scalar chain so far is cast to float,
                                    // either in place or by closing it, and then the chain takes
                                    // the Vec3 type.
                                    if (currentType.Type != EType.Float)
                                    {
                                        if (i == 1) expressions[0] = new CastToFloat(expressions[0]);
                                        else
                                        {
                                            current = new CastToFloat(new MultiplicativeExpression(expressions, slashes, currentType));
                                            expressions = new List<IUnaryExpression>();
                                            slashes = new List<NodeType>();
                                            expressions.Add(current);
                                        }
                                    }
                                    currentType = expression.Type;
                                }
                                invalid = true;
                            }
                            else if ((currentType.Type != EType.Vec3) && (expression.Type.Type == EType.Array))
                            {
                                if (currentType.Type != EType.Int)
                                {
                                    if (i == 1) expressions[0] = new CastToInt(expressions[0]);
                                    else
                                    {
                                        current = new CastToInt(new MultiplicativeExpression(expressions, slashes, currentType));
                                        expressions = new List<IUnaryExpression>();
                                        slashes = new List<NodeType>();
                                        expressions.Add(current);
                                    }
                                }
                                currentType = expression.Type;
                                invalid = true;
                            }
                        }
                        else if ((currentType.Type == EType.Array) && (expression.Type is BaseType) && (expression.Type.Type != EType.Vec3))
                        {
                            if (expression.Type.Type != EType.Int) expression = new CastToInt(expression);
                            invalid = true;
                        }
                        break;
                    case NodeType.Tok_Slash:
                        // Division accepts only two pairings: two numeric scalars of one family,
                        // promoted by the same table as multiplication, or a Vec3 divided by a
                        // scalar.
                        if (currentType is BaseType)
                        {
                            if (currentType.IsAssignableFrom(expression.Type))
                            {
                                // Vec3 / Vec3 is assignable but skips this block, so invalid stays
                                // false and the pair is reported as an error.
                                if (currentType.Type != EType.Vec3)
                                {
                                    switch (currentType.Type)
                                    {
                                        case EType.Int:
                                            switch (expression.Type.Type)
                                            {
                                                case EType.Long:
                                                    if (i == 1) currentType = (expressions[0] = new CastToLong(expressions[0])).Type;
                                                    else
                                                    {
                                                        current = new CastToLong(new MultiplicativeExpression(expressions, slashes, currentType));
                                                        currentType = current.Type;
                                                        expressions = new List<IUnaryExpression>();
                                                        slashes = new List<NodeType>();
                                                        expressions.Add(current);
                                                    }
                                                    break;
                                                case EType.Float:
                                                    if (i == 1) currentType = (expressions[0] = new CastToFloat(expressions[0])).Type;
                                                    else
                                                    {
                                                        current = new CastToFloat(new MultiplicativeExpression(expressions, slashes, currentType));
                                                        currentType = current.Type;
                                                        expressions = new List<IUnaryExpression>();
                                                        slashes = new List<NodeType>();
                                                        expressions.Add(current);
                                                    }
                                                    break;
                                                case EType.Double:
                                                    if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                                    else
                                                    {
                                                        current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                        currentType = current.Type;
                                                        expressions = new List<IUnaryExpression>();
                                                        slashes = new List<NodeType>();
                                                        expressions.Add(current);
                                                    }
                                                    break;
                                            }
                                            break;
                                        case EType.Long:
                                            switch (expression.Type.Type)
                                            {
                                                case EType.Int:
                                                    expression = new CastToLong(expression);
                                                    break;
                                                case EType.Float:
                                                    if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                                    else
                                                    {
                                                        current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                        currentType = current.Type;
                                                        expressions = new List<IUnaryExpression>();
                                                        slashes = new List<NodeType>();
                                                        expressions.Add(current);
                                                    }
                                                    expression = new CastToDouble(expression);
                                                    break;
                                                case EType.Double:
                                                    if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                                    else
                                                    {
                                                        current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                        currentType = current.Type;
                                                        expressions = new List<IUnaryExpression>();
                                                        slashes = new List<NodeType>();
                                                        expressions.Add(current);
                                                    }
                                                    break;
                                            }
                                            break;
                                        case EType.Float:
                                            switch (expression.Type.Type)
                                            {
                                                case EType.Int:
                                                    expression = new CastToFloat(expression);
                                                    break;
                                                case EType.Long:
                                                    if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                                    else
                                                    {
                                                        current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                        currentType = current.Type;
                                                        expressions = new List<IUnaryExpression>();
                                                        slashes = new List<NodeType>();
                                                        expressions.Add(current);
                                                    }
                                                    expression = new CastToDouble(expression);
                                                    break;
                                                case EType.Double:
                                                    if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                                    else
                                                    {
                                                        current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                        currentType = current.Type;
                                                        expressions = new List<IUnaryExpression>();
                                                        slashes = new List<NodeType>();
                                                        expressions.Add(current);
                                                    }
                                                    break;
                                            }
                                            break;
                                        case EType.Double:
                                            if (expression.Type.Type != EType.Double) expression = new CastToDouble(expression);
                                            break;
                                    }
                                    invalid = true;
                                }
                            }
                            else if (currentType.Type == EType.Vec3)
                            {
                                if (expression.Type.Type != EType.Float) expression = new CastToFloat(expression);
                                invalid = true;
                            }
                        }
                        break;
                    default:
                        // Any other operator token accepts only numeric scalars of one family,
                        // never Vec3 or arrays, and uses the same promotion table as the other
                        // operators.
                        if ((currentType is BaseType) && (currentType.Type != EType.Vec3) && currentType.IsAssignableFrom(expression.Type))
                        {
                            switch (currentType.Type)
                            {
                                case EType.Int:
                                    switch (expression.Type.Type)
                                    {
                                        case EType.Long:
                                            if (i == 1) currentType = (expressions[0] = new CastToLong(expressions[0])).Type;
                                            else
                                            {
                                                current = new CastToLong(new MultiplicativeExpression(expressions, slashes, currentType));
                                                currentType = current.Type;
                                                expressions = new List<IUnaryExpression>();
                                                slashes = new List<NodeType>();
                                                expressions.Add(current);
                                            }
                                            break;
                                        case EType.Float:
                                            if (i == 1) currentType = (expressions[0] = new CastToFloat(expressions[0])).Type;
                                            else
                                            {
                                                current = new CastToFloat(new MultiplicativeExpression(expressions, slashes, currentType));
                                                currentType = current.Type;
                                                expressions = new List<IUnaryExpression>();
                                                slashes = new List<NodeType>();
                                                expressions.Add(current);
                                            }
                                            break;
                                        case EType.Double:
                                            if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                            else
                                            {
                                                current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                currentType = current.Type;
                                                expressions = new List<IUnaryExpression>();
                                                slashes = new List<NodeType>();
                                                expressions.Add(current);
                                            }
                                            break;
                                    }
                                    break;
                                case EType.Long:
                                    switch (expression.Type.Type)
                                    {
                                        case EType.Int:
                                            expression = new CastToLong(expression);
                                            break;
                                        case EType.Float:
                                            if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                            else
                                            {
                                                current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                currentType = current.Type;
                                                expressions = new List<IUnaryExpression>();
                                                slashes = new List<NodeType>();
                                                expressions.Add(current);
                                            }
                                            expression = new CastToDouble(expression);
                                            break;
                                        case EType.Double:
                                            if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                            else
                                            {
                                                current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                currentType = current.Type;
                                                expressions = new List<IUnaryExpression>();
                                                slashes = new List<NodeType>();
                                                expressions.Add(current);
                                            }
                                            break;
                                    }
                                    break;
                                case EType.Float:
                                    switch (expression.Type.Type)
                                    {
                                        case EType.Int:
                                            expression = new CastToFloat(expression);
                                            break;
                                        case EType.Long:
                                            if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                            else
                                            {
                                                current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                currentType = current.Type;
                                                expressions = new List<IUnaryExpression>();
                                                slashes = new List<NodeType>();
                                                expressions.Add(current);
                                            }
                                            expression = new CastToDouble(expression);
                                            break;
                                        case EType.Double:
                                            if (i == 1) currentType = (expressions[0] = new CastToDouble(expressions[0])).Type;
                                            else
                                            {
                                                current = new CastToDouble(new MultiplicativeExpression(expressions, slashes, currentType));
                                                currentType = current.Type;
                                                expressions = new List<IUnaryExpression>();
                                                slashes = new List<NodeType>();
                                                expressions.Add(current);
                                            }
                                            break;
                                    }
                                    break;
                                case EType.Double:
                                    if (expression.Type.Type != EType.Double) expression = new CastToDouble(expression);
                                    break;
                            }
                            invalid = true;
                        }
                        break;
                }
                // The operand and its operator are added even after an error, so the lists stay
                // paired and the loop can go on checking the remaining operands.
                if (!invalid) CompilationError("Invalid operand type combination.", (Token)children[i]);
                expressions.Add(expression);
                slashes.Add(children[i].Type);
            }
            // The result type is the last value of currentType. It reflects every widening or
            // vector and array conversion made along the chain.
            return new MultiplicativeExpression(expressions, slashes, currentType);
        }
        /// <summary>
        /// Handles prefix operators by recursing on the operand to the right of the operator.
        /// Nested prefixes such as - ~ x are therefore built from the inside out.
        /// </summary>
        private IUnaryExpression processUnaryExpression(RuleInstance rule, Boolean refLeft = false)
        {
            Node[] children = rule.Children;
            // No prefix operator is present, so the call drops to the power level and keeps
            // refLeft.
            if (children.Length == 1) return processPowerExpression((RuleInstance)children[0], refLeft);
            else if (children[1].Type == NodeType.Tok_IntLiteral)
            {
                // When the prefix is followed directly by an integer literal token, the whole rule
                // becomes one IntLiteral produced by processIntLiteral with its second argument
                // set to true. No unary node wraps it.
                return new IntLiteral(processIntLiteral((Token)children[1], true));
            }
            IUnaryExpression expression = processUnaryExpression((RuleInstance)children[1], false);
            switch (children[0].Type)
            {
                // Logical not requires a non-Vec3 scalar. Any operand that is not already int,
                // including long, float and double, is cast to int before BoolNotExpression wraps
                // it.
                case NodeType.Tok_Exclamation:
                    if (!(expression.Type is BaseType) || (expression.Type.Type == EType.Vec3)) CompilationError("Invalid operand type combination.", (Token)children[0]);
                    if (expression.Type.Type != EType.Int) expression = new CastToInt(expression);
                    return new BoolNotExpression(expression);
                // Bitwise complement requires a non-Vec3 scalar. Float is cast to int and double
                // to long, so the operand is integral at the same width. Int and long pass through
                // unchanged.
                case NodeType.Tok_Tilde:
                    if (!(expression.Type is BaseType) || (expression.Type.Type == EType.Vec3)) CompilationError("Invalid operand type combination.", (Token)children[0]);
                    switch (expression.Type.Type)
                    {
                        case EType.Float:
                            expression = new CastToInt(expression);
                            break;
                        case EType.Double:
                            expression = new CastToLong(expression);
                            break;
                    }
                    return new IntNotExpression(expression);
                // Unary plus accepts any BaseType, Vec3 included. It only wraps the operand in
                // EnclosedExpression and adds no cast.
                case NodeType.Tok_Plus:
                    if (!(expression.Type is BaseType)) CompilationError("Invalid operand type combination.", (Token)children[0]);
                    return new EnclosedExpression(expression);
                // Every other prefix token takes this branch. The operand must be a BaseType, Vec3
                // included, and is wrapped in NegateExpression with no cast.
                default:
                    if (!(expression.Type is BaseType)) CompilationError("Invalid operand type combination.", (Token)children[0]);
                    return new NegateExpression(expression);
            }
        }
        /// <summary>
        /// Builds an exponentiation node. The right operand is parsed by recursing into this same
        /// method, so a chain groups to the right: a ** b ** c becomes a ** (b ** c).
        /// </summary>
        private IPowerExpression processPowerExpression(RuleInstance rule, Boolean refLeft = false)
        {
            Node[] children = rule.Children;
            // A single child is not an exponentiation, so the call goes straight to the inc/dec
            // level and passes refLeft along.
            if (children.Length == 1) return processIncDecExpression((RuleInstance)children[0], refLeft);
            IIncDecExpression left = processIncDecExpression((RuleInstance)children[0], false);
            IPowerExpression right = processPowerExpression((RuleInstance)children[2], false);
            // Both operands must be non-Vec3 scalars; arrays, other non-BaseType values and
            // vectors are rejected at the operator token.
            if (!(left.Type is BaseType) || (left.Type.Type == EType.Vec3) || !(right.Type is BaseType) || (right.Type.Type == EType.Vec3)) CompilationError("Invalid operand type combination.", (Token)children[1]);
            // The result is never integral. If either side is long or double, both are cast to
            // double; for example int ** long gives double ** double. Otherwise, for two ints, two
            // floats or an int and a float, both are cast to float.
            if (left.Type.Type == EType.Long || left.Type.Type == EType.Double || right.Type.Type == EType.Long || right.Type.Type == EType.Double)
            {
                if (left.Type.Type != EType.Double) left = new CastToDouble(left);
                if (right.Type.Type != EType.Double) right = new CastToDouble(right);
                new BaseType(EType.Double);
            }
            else
            {
                if (left.Type.Type != EType.Float) left = new CastToFloat(left);
                if (right.Type.Type != EType.Float) right = new CastToFloat(right);
                new BaseType(EType.Float);
            }
            return new PowerExpression(left, right);
        }
        /// <summary>
        /// Picks the handler from the kind of the single child rule. Only the plain base expression
        /// receives refLeft, because pre and post forms always parse their operand with refLeft
        /// false.
        /// </summary>
        private IIncDecExpression processIncDecExpression(RuleInstance rule, Boolean refLeft = false)
        {
            RuleInstance child = (RuleInstance)rule.Children[0];
            switch (child.Type)
            {
                case NodeType.Rule_PreIncDecExpression:
                    return processPreIncDecExpression(child);
                case NodeType.Rule_PostIncDecExpression:
                    return processPostIncDecExpression(child);
                default:
                    return processBaseExpression(child, refLeft);
            }
        }
        /// <summary>
        /// Prefix form: the operator token is child 0 and the operand is child 1. The operand must
        /// be an int or long value that IsMutable reports as mutable. The operator token type is
        /// stored so that one node class serves both increment and decrement.
        /// </summary>
        private IIncDecExpression processPreIncDecExpression(RuleInstance rule)
        {
            Node[] children = rule.Children;
            IBaseExpression expression = processBaseExpression((RuleInstance)rule.Children[1], false);
            if ((expression.Type.Type != EType.Int && expression.Type.Type != EType.Long) || !expression.IsMutable()) CompilationError("Pre inc/dec expression must be of mutable int or long type.", (Token)children[0]);
            return new PreIncDecExpression(rule.Children[0].Type, expression);
        }
        /// <summary>
        /// Postfix form mirrors the prefix one with the children swapped: the operand is child 0
        /// and the operator token is child 1. That token is both the error location and the
        /// operator stored in the node.
        /// </summary>
        private IIncDecExpression processPostIncDecExpression(RuleInstance rule)
        {
            Node[] children = rule.Children;
            IBaseExpression expression = processBaseExpression((RuleInstance)rule.Children[0], false);
            if ((expression.Type.Type != EType.Int && expression.Type.Type != EType.Long) || !expression.IsMutable()) CompilationError("Post inc/dec expression must be of mutable int or long type.", (Token)children[1]);
            return new PostIncDecExpression(expression, rule.Children[1].Type);
        }
    }
}
