/*
 * Type-checks the binary-operator layers of parsed expressions, from the conditional form down to
 * shifts, and turns them into expression nodes, adding cast nodes so that operands agree in type.
 * Control descends conditional → bool-or → bool-xor → bool-and → or → xor → and → equality →
 * relational → shift → additive. Every process method takes a parser rule instance. With one child
 * it hands that child to the next tighter level and forwards refLeft. Otherwise it reads the
 * children as operand, operator token, operand and so on, processes each operand with refLeft
 * false, and builds one node over the whole operand list. The equality, relational and shift nodes
 * also keep the list of operator kinds. Type problems are reported through CompilationError at the
 * nearest operator token.
 */
using System;
using System.Collections.Generic;
using NodeType = Eldetro.IXPL.Compiling.Parser.NodeType;

namespace Eldetro.IXPL.Compiling
{
    /// <summary>
    //  IXPL Compiler.
    /// </summary>
    public partial class Compiler
    {
        /// <summary>
        /// Builds the ternary form. With more than one child, the children are read as condition,
        /// token, first alternative, token, second alternative, which is why indices 1 and 3 are
        /// cast to Token for error positions and 0, 2 and 4 to RuleInstance. Only the one-child
        /// path forwards refLeft; the condition is always processed with false.
        /// </summary>
        private IConditionalExpression processConditionalExpression(Eldetro.IXPL.Compiling.Parser.RuleInstance rule,
                                                                    Boolean refLeft = false)
        {
            Eldetro.IXPL.Compiling.Parser.Node[] children = rule.Children;
            if (children.Length == 1)
                return this.processBoolOrExpression((Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], refLeft);
            else
            {
                IBoolOrExpression bool_or_expression = this.processBoolOrExpression(
                                                           (Eldetro.IXPL.Compiling.Parser.RuleInstance)
                                                           children[0], false);
                // Unlike the bool levels below, the condition is not cast to int here; a long,
                // float, double or other non-int condition is reported at the first operator
                // token.
                if (bool_or_expression.Type.Type != EType.Int)
                    this.CompilationError("Conditional expression condition must be of int type.",
                                          (Eldetro.IXPL.Compiling.Parser.Token)children[1]);
                // Both branches are processed as full assignment expressions rather than as
                // bool-or operands, so a branch may itself hold an assignment.
                IAssignmentExpression first_alternative_assignment_expression = this.processAssignmentExpression(
                                                                                    (
                                                                                    Eldetro.IXPL.Compiling.Parser.
                                                                                    RuleInstance)children[2]);
                IAssignmentExpression second_alternative_assignment_expression = this.processAssignmentExpression(
                                                                                     (
                                                                                     Eldetro.IXPL.Compiling.Parser.
                                                                                     RuleInstance)children[4]);
                // The first alternative decides the result type. The pair is rejected when that
                // type's EType value is 0, or when it cannot take the second alternative's type
                // under IsAssignableFrom with the flag set to true. No cast is added to the second
                // branch, so any conversion it needs is left to the ConditionalExpression node.
                if ((first_alternative_assignment_expression.Type.Type == 0) ||
                    !(first_alternative_assignment_expression.Type.IsAssignableFrom(
                          second_alternative_assignment_expression.Type, true)))
                    this.CompilationError("Invalid operand type combination.",
                                          (Eldetro.IXPL.Compiling.Parser.Token)children[3]);
                return new ConditionalExpression(bool_or_expression, first_alternative_assignment_expression,
                                                 second_alternative_assignment_expression);
            }
        }

        /// <summary>
        /// Logical-or level. Unlike the bitwise levels, its operands are not widened against each
        /// other: each operand is checked on its own and reduced to int, so the node is built only
        /// from int-typed operands.
        /// </summary>
        private IBoolOrExpression processBoolOrExpression(Eldetro.IXPL.Compiling.Parser.RuleInstance rule,
                                                          Boolean refLeft = false)
        {
            Eldetro.IXPL.Compiling.Parser.Node[] children = rule.Children;
            if (children.Length == 1)
                return this.processBoolXORExpression((Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], refLeft);
            else
            {
                List<IBoolXORExpression> expressions = new List<IBoolXORExpression>();
                // With n operands there are 2n-1 children, so i visits the even operand indices
                // and stops at Length + 1. For example, with 5 children, i takes the values 0, 2
                // and 4 and stops at 6.
                for (int i = 0; i != children.Length + 1; i += 2)
                {
                    IBoolXORExpression expression = this.processBoolXORExpression(
                        (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[i], false);
                    // Only scalar base types other than Vec3 are accepted. The operand at i is
                    // reported at the operator token before it, at i - 1. The first operand has no
                    // token before it, so the token after it, at index 1, is used.
                    if (!(expression.Type is BaseType) || expression.Type.Type == EType.Vec3)
                        this.CompilationError("Invalid operand type combination.",
                                              (Eldetro.IXPL.Compiling.Parser.Token)children[i != 0 ? i - 1 : 1]);
                    // Long, float and double operands are wrapped in CastToInt one by one, and no
                    // other operand changes. For example, an int operand stays as it is, while a
                    // double operand becomes CastToInt(operand).
                    if (expression.Type.Type != EType.Int)
                        expression = new CastToInt(expression);
                    expressions.Add(expression);
                }
                return new BoolOrExpression(expressions);
            }
        }

        /// <summary>
        /// Bool-xor level. It uses the same scheme as bool-or: every operand must be a non-Vec3
        /// base type, is reduced to int on its own, and is added to a single BoolXORExpression.
        /// </summary>
        private IBoolXORExpression processBoolXORExpression(Eldetro.IXPL.Compiling.Parser.RuleInstance rule,
                                                            Boolean refLeft = false)
        {
            Eldetro.IXPL.Compiling.Parser.Node[] children = rule.Children;
            if (children.Length == 1)
                return this.processBoolAndExpression((Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], refLeft);
            else
            {
                List<IBoolAndExpression> expressions = new List<IBoolAndExpression>();
                // Same even-index walk as bool-or: an n-operand chain has 2n-1 children, and i
                // stops at Length + 1.
                for (int i = 0; i != children.Length + 1; i += 2)
                {
                    IBoolAndExpression expression = this.processBoolAndExpression(
                        (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[i], false);
                    if (!(expression.Type is BaseType) || expression.Type.Type == EType.Vec3)
                        this.CompilationError("Invalid operand type combination.",
                                              (Eldetro.IXPL.Compiling.Parser.Token)children[i != 0 ? i - 1 : 1]);
                    if (expression.Type.Type != EType.Int)
                        expression = new CastToInt(expression);
                    expressions.Add(expression);
                }
                return new BoolXORExpression(expressions);
            }
        }

        /// <summary>
        /// Bool-and level. It repeats the bool-or scheme over or-level operands and builds one
        /// BoolAndExpression.
        /// </summary>
        private IBoolAndExpression processBoolAndExpression(Eldetro.IXPL.Compiling.Parser.RuleInstance rule,
                                                            Boolean refLeft = false)
        {
            Eldetro.IXPL.Compiling.Parser.Node[] children = rule.Children;
            if (children.Length == 1)
                return this.processOrExpression((Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], refLeft);
            else
            {
                List<IOrExpression> expressions = new List<IOrExpression>();
                for (int i = 0; i != children.Length + 1; i += 2)
                {
                    IOrExpression expression = this.processOrExpression(
                        (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[i], false);
                    // Error positions follow the same rule as above: the token before the operand,
                    // or index 1 for the first operand.
                    if (!(expression.Type is BaseType) || expression.Type.Type == EType.Vec3)
                        this.CompilationError("Invalid operand type combination.",
                                              (Eldetro.IXPL.Compiling.Parser.Token)children[i != 0 ? i - 1 : 1]);
                    if (expression.Type.Type != EType.Int)
                        expression = new CastToInt(expression);
                    expressions.Add(expression);
                }
                return new BoolAndExpression(expressions);
            }
        }

        /// <summary>
        /// Bitwise-or level. All operands are brought to one integer width: the whole chain becomes
        /// long as soon as any operand is long or double, and otherwise it stays int, with float
        /// operands cast to int. The running left type is held in type and only changes when the
        /// first operand or the folded prefix is recast.
        /// </summary>
        private IOrExpression processOrExpression(Eldetro.IXPL.Compiling.Parser.RuleInstance rule,
                                                  Boolean refLeft = false)
        {
            Eldetro.IXPL.Compiling.Parser.Node[] children = rule.Children;
            if (children.Length == 1)
                return this.processXORExpression((Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], refLeft);
            else
            {
                List<IXORExpression> expressions = new List<IXORExpression>();
                IXORExpression first_expression = this.processXORExpression(
                    (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], false);
                // The first operand is checked outside the loop because the loop only checks
                // operands from the second one on. The token after the first operand, at index 1,
                // is used as its error position.
                if (!(first_expression.Type is BaseType) || first_expression.Type.Type == EType.Vec3)
                    this.CompilationError("Invalid operand type combination.",
                                          (Eldetro.IXPL.Compiling.Parser.Token)children[1]);
                expressions.Add(first_expression);
                TypeDefContent type = first_expression.Type;
                // i walks the operator tokens at odd indices, and the right operand is read from i
                // + 1. With a chain of 3 operands (5 children), i takes the values 1 and 3.
                for (int i = 1; i != children.Length; i += 2)
                {
                    IXORExpression next_expression = this.processXORExpression(
                        (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[i + 1], false);
                    if (!(next_expression.Type is BaseType) || next_expression.Type.Type == EType.Vec3)
                        this.CompilationError("Invalid operand type combination.",
                                              (Eldetro.IXPL.Compiling.Parser.Token)children[i]);
                    // A long or double on either side switches the chain to long. The left side
                    // only needs recasting when it is not already long.
                    if (type.Type == EType.Long || type.Type == EType.Double || next_expression.Type.Type == EType.Long ||
                        next_expression.Type.Type == EType.Double)
                    {
                        if (type.Type != EType.Long)
                        {
                            // At the first operator only one operand has been collected, so it can
                            // be replaced in place by its long cast.
                            if (i == 1)
                            {
                                expressions[0] = new CastToLong(expressions[0]);
                                type = expressions[0].Type;
                            }
                            else
                            {
                                // Later operands were already combined at the narrower width, so
                                // the prefix is closed into its own OrExpression, cast to long,
                                // and used as the only element of a fresh list. Example: for a | b
                                // | c with int a and b and long c, the result is
                                // OrExpression[CastToLong(OrExpression[a, b]), c].
                                first_expression = new CastToLong(new OrExpression(expressions));
                                type = first_expression.Type;
                                expressions = new List<IXORExpression>();
                                expressions.Add(first_expression);
                            }
                        }
                        // The right operand is widened only if it is not already long. A double
                        // operand therefore becomes CastToLong rather than staying floating point.
                        if (next_expression.Type.Type != EType.Long)
                            next_expression = new CastToLong(next_expression);
                    }
                    else
                    {
                        // Within the int path, type can only be Float at the first operator,
                        // because later updates leave it as the cast's type. So expressions[0]
                        // here is the first operand, and it is recast once.
                        if (type.Type == EType.Float)
                        {
                            expressions[0] = new CastToInt(expressions[0]);
                            type = expressions[0].Type;
                        }
                        // Float right operands are truncated to int through CastToInt. Int right
                        // operands are added unchanged.
                        if (next_expression.Type.Type == EType.Float)
                            next_expression = new CastToInt(next_expression);
                    }
                    expressions.Add(next_expression);
                }
                return new OrExpression(expressions);
            }
        }

        /// <summary>
        /// Bitwise-xor level. It uses the same width unification as the or level: the chain becomes
        /// long if any operand is long or double, and otherwise int, with floats cast to int.
        /// </summary>
        private IXORExpression processXORExpression(Eldetro.IXPL.Compiling.Parser.RuleInstance rule,
                                                    Boolean refLeft = false)
        {
            Eldetro.IXPL.Compiling.Parser.Node[] children = rule.Children;
            if (children.Length == 1)
                return this.processAndExpression((Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], refLeft);
            else
            {
                List<IAndExpression> expressions = new List<IAndExpression>();
                IAndExpression first_expression = this.processAndExpression(
                    (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], false);
                if (!(first_expression.Type is BaseType) || first_expression.Type.Type == EType.Vec3)
                    this.CompilationError("Invalid operand type combination.",
                                          (Eldetro.IXPL.Compiling.Parser.Token)children[1]);
                expressions.Add(first_expression);
                TypeDefContent type = first_expression.Type;
                for (int i = 1; i != children.Length; i += 2)
                {
                    IAndExpression next_expression = this.processAndExpression(
                        (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[i + 1], false);
                    if (!(next_expression.Type is BaseType) || next_expression.Type.Type == EType.Vec3)
                        this.CompilationError("Invalid operand type combination.",
                                              (Eldetro.IXPL.Compiling.Parser.Token)children[i]);
                    // Same switch to long. At the first operator the single left operand is
                    // recast; later, the prefix already built is folded into an XORExpression and
                    // then recast.
                    if (type.Type == EType.Long || type.Type == EType.Double || next_expression.Type.Type == EType.Long ||
                        next_expression.Type.Type == EType.Double)
                    {
                        if (type.Type != EType.Long)
                        {
                            if (i == 1)
                            {
                                expressions[0] = new CastToLong(expressions[0]);
                                type = expressions[0].Type;
                            }
                            else
                            {
                                // The folded XORExpression wraps the operands gathered so far at
                                // the narrower width. The new list then starts with that single
                                // long-cast node, so the following operands are combined at long
                                // width.
                                first_expression = new CastToLong(new XORExpression(expressions));
                                type = first_expression.Type;
                                expressions = new List<IAndExpression>();
                                expressions.Add(first_expression);
                            }
                        }
                        if (next_expression.Type.Type != EType.Long)
                            next_expression = new CastToLong(next_expression);
                    }
                    else
                    {
                        // As at the or level, a Float running type occurs only at the first
                        // operator, so only the first operand is ever cast here.
                        if (type.Type == EType.Float)
                        {
                            expressions[0] = new CastToInt(expressions[0]);
                            type = expressions[0].Type;
                        }
                        if (next_expression.Type.Type == EType.Float)
                            next_expression = new CastToInt(next_expression);
                    }
                    expressions.Add(next_expression);
                }
                return new XORExpression(expressions);
            }
        }

        /// <summary>
        /// Bitwise-and level. It uses the same width unification over equality-level operands: long
        /// if any operand is long or double, and otherwise int with floats cast to int.
        /// </summary>
        private IAndExpression processAndExpression(Eldetro.IXPL.Compiling.Parser.RuleInstance rule,
                                                    Boolean refLeft = false)
        {
            Eldetro.IXPL.Compiling.Parser.Node[] children = rule.Children;
            if (children.Length == 1)
                return
                    this.processEqualityExpression((Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], refLeft);
            else
            {
                List<IEqualityExpression> expressions = new List<IEqualityExpression>();
                IEqualityExpression first_expression = this.processEqualityExpression(
                    (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], false);
                if (!(first_expression.Type is BaseType) || first_expression.Type.Type == EType.Vec3)
                    this.CompilationError("Invalid operand type combination.",
                                          (Eldetro.IXPL.Compiling.Parser.Token)children[1]);
                expressions.Add(first_expression);
                TypeDefContent type = first_expression.Type;
                for (int i = 1; i != children.Length; i += 2)
                {
                    IEqualityExpression next_expression =
                        this.processEqualityExpression((Eldetro.IXPL.Compiling.Parser.RuleInstance)children[i + 1],
                                                       false);
                    if (!(next_expression.Type is BaseType) || next_expression.Type.Type == EType.Vec3)
                        this.CompilationError("Invalid operand type combination.",
                                              (Eldetro.IXPL.Compiling.Parser.Token)children[i]);
                    // Same promotion rule as the or and xor levels: if either side is long or
                    // double, both sides end up long.
                    if (type.Type == EType.Long || type.Type == EType.Double || next_expression.Type.Type == EType.Long ||
                        next_expression.Type.Type == EType.Double)
                    {
                        if (type.Type != EType.Long)
                        {
                            if (i == 1)
                            {
                                expressions[0] = new CastToLong(expressions[0]);
                                type = expressions[0].Type;
                            }
                            else
                            {
                                // A prefix of two or more operands is folded into an AndExpression
                                // before the long cast, and the new list restarts from that node.
                                first_expression = new CastToLong(new AndExpression(expressions));
                                type = first_expression.Type;
                                expressions = new List<IEqualityExpression>();
                                expressions.Add(first_expression);
                            }
                        }
                        if (next_expression.Type.Type != EType.Long)
                            next_expression = new CastToLong(next_expression);
                    }
                    else
                    {
                        // Float can only be the running type at the first operator, so
                        // expressions[0] here is the original first operand.
                        if (type.Type == EType.Float)
                        {
                            expressions[0] = new CastToInt(expressions[0]);
                            type = expressions[0].Type;
                        }
                        if (next_expression.Type.Type == EType.Float)
                            next_expression = new CastToInt(next_expression);
                    }
                    expressions.Add(next_expression);
                }
                return new AndExpression(expressions);
            }
        }

        /// <summary>
        /// Equality chain. Each comparison yields an int, so the running left type is reset to Int
        /// after every operator. The promotion rules below therefore see the real first-operand
        /// type only at the first operator; from then on the left side is treated as an int
        /// comparison result.
        /// </summary>
        private IEqualityExpression processEqualityExpression(Eldetro.IXPL.Compiling.Parser.RuleInstance rule,
                                                              Boolean refLeft = false)
        {
            Eldetro.IXPL.Compiling.Parser.Node[] children = rule.Children;
            if (children.Length == 1)
                return
                    this.processRelationalExpression((Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], refLeft);
            else
            {
                List<IRelationalExpression> expressions = new List<IRelationalExpression>();
                // operators runs parallel to expressions: it always holds one fewer entry than
                // expressions, and entry k sits between operands k and k + 1.
                List<NodeType> operators = new List<NodeType>();
                IRelationalExpression first_expression = this.processRelationalExpression(
                    (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], false);
                expressions.Add(first_expression);
                TypeDefContent type = first_expression.Type;
                for (int i = 1; i != children.Length; i += 2)
                {
                    IRelationalExpression next_expression = this.processRelationalExpression(
                        (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[i + 1], false);
                    // This level has no separate base-type or Vec3 check. Compatibility of the
                    // running left type with the right operand is decided only by IsAssignableFrom
                    // with the flag set to false, reported at the operator token.
                    if (!type.IsAssignableFrom(next_expression.Type, false))
                        this.CompilationError("Invalid operand type combination.",
                                              (Eldetro.IXPL.Compiling.Parser.Token)children[i]);
                    // Because type is set to Int at the end of each pass, the Long, Float and
                    // Double cases are reached only when i is 1. That is why those cases recast
                    // expressions[0] directly and never fold a prefix.
                    switch (type.Type)
                    {
                        // Int left side: the left side is widened to the right operand's type. An
                        // int right operand needs no cast.
                        case EType.Int:
                            switch (next_expression.Type.Type)
                            {
                                case EType.Long:
                                    // At the first operator the single left operand is widened in
                                    // place. At later operators the left side is the whole prefix
                                    // chain, so that chain is folded into its own node and widened
                                    // as a unit.
                                    if (i == 1)
                                        expressions[0] = new CastToLong(expressions[0]);
                                    else
                                    {
                                        // Example: for a == b != c with int a and b and long c,
                                        // the result is
                                        // EqualityExpression[CastToLong(EqualityExpression[a, b |
                                        // ==]), c | !=]. The operator list restarts empty because
                                        // the folded node already holds the first operator.
                                        first_expression = new CastToLong(new EqualityExpression(expressions, operators));
                                        expressions = new List<IRelationalExpression>();
                                        operators = new List<NodeType>();
                                        expressions.Add(first_expression);
                                    }
                                    break;
                                case EType.Float:
                                    if (i == 1)
                                        expressions[0] = new CastToFloat(expressions[0]);
                                    else
                                    {
                                        // Same fold for a float right operand: the int comparison
                                        // result of the prefix is cast to float.
                                        first_expression = new CastToFloat(new EqualityExpression(expressions, operators));
                                        expressions = new List<IRelationalExpression>();
                                        operators = new List<NodeType>();
                                        expressions.Add(first_expression);
                                    }
                                    break;
                                case EType.Double:
                                    if (i == 1)
                                        expressions[0] = new CastToDouble(expressions[0]);
                                    else
                                    {
                                        // Same fold for a double right operand: the prefix result
                                        // is cast to double.
                                        first_expression = new CastToDouble(new EqualityExpression(expressions, operators));
                                        expressions = new List<IRelationalExpression>();
                                        operators = new List<NodeType>();
                                        expressions.Add(first_expression);
                                    }
                                    break;
                            }
                            break;
                        // Long left side. An int right operand is widened to long. A float right
                        // operand sends both sides to double, since neither long nor float can
                        // take the other. A double right operand is kept, and only the left side
                        // is widened.
                        case EType.Long:
                            switch (next_expression.Type.Type)
                            {
                                case EType.Int:
                                    next_expression = new CastToLong(next_expression);
                                    break;
                                case EType.Float:
                                    expressions[0] = new CastToDouble(expressions[0]);
                                    next_expression = new CastToDouble(next_expression);
                                    break;
                                case EType.Double:
                                    expressions[0] = new CastToDouble(expressions[0]);
                                    break;
                            }
                            break;
                        // Float left side. It mirrors the Long case: an int right operand is
                        // widened to float, a long right operand sends both sides to double, and a
                        // double right operand widens only the left side.
                        case EType.Float:
                            switch (next_expression.Type.Type)
                            {
                                case EType.Int:
                                    next_expression = new CastToFloat(next_expression);
                                    break;
                                case EType.Long:
                                    expressions[0] = new CastToDouble(expressions[0]);
                                    next_expression = new CastToDouble(next_expression);
                                    break;
                                case EType.Double:
                                    expressions[0] = new CastToDouble(expressions[0]);
                                    break;
                            }
                            break;
                        // A double left side absorbs any right operand type through CastToDouble.
                        case EType.Double:
                            if (next_expression.Type.Type != EType.Double)
                                next_expression = new CastToDouble(next_expression);
                            break;
                    }
                    // Types not listed in the switch pass through without casts. Whether such a
                    // pair is allowed was already decided by IsAssignableFrom.
                    expressions.Add(next_expression);
                    operators.Add(children[i].Type);
                    // The comparison result is int, so the next operator compares an int with the
                    // following operand, widening it through the Int case if needed.
                    type = new BaseType(EType.Int, false);
                }
                return new EqualityExpression(expressions, operators);
            }
        }

        /// <summary>
        /// Relational chain. It uses the same promotion and folding scheme as the equality chain,
        /// including the reset of the running type to Int after each operator, so a &lt; b &lt; c
        /// compares the int result of a &lt; b with c.
        /// </summary>
        private IRelationalExpression processRelationalExpression(Eldetro.IXPL.Compiling.Parser.RuleInstance rule,
                                                                  Boolean refLeft = false)
        {
            Eldetro.IXPL.Compiling.Parser.Node[] children = rule.Children;
            if (children.Length == 1)
                return
                    this.processShiftExpression((Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], refLeft);
            else
            {
                List<IShiftExpression> expressions = new List<IShiftExpression>();
                List<NodeType> operators = new List<NodeType>();
                IShiftExpression first_expression = this.processShiftExpression(
                    (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], false);
                // Unlike the equality level, the first operand must be a non-Vec3 base type. This
                // check is reported at the first operator token. Later operands are checked only
                // through IsAssignableFrom.
                if (!(first_expression.Type is BaseType) || first_expression.Type.Type == EType.Vec3)
                    this.CompilationError("Invalid operand type combination.",
                                          (Eldetro.IXPL.Compiling.Parser.Token)children[1]);
                expressions.Add(first_expression);
                TypeDefContent type = first_expression.Type;
                for (int i = 1; i != children.Length; i += 2)
                {
                    IShiftExpression next_expression = this.processShiftExpression(
                        (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[i + 1], false);
                    if (!type.IsAssignableFrom(next_expression.Type, false))
                        this.CompilationError("Invalid operand type combination.",
                                              (Eldetro.IXPL.Compiling.Parser.Token)children[i]);
                    // Because of the reset to Int at the end of the loop, the Long, Float and
                    // Double cases apply only at the first operator, where expressions[0] is the
                    // original first operand.
                    switch (type.Type)
                    {
                        case EType.Int:
                            switch (next_expression.Type.Type)
                            {
                                case EType.Long:
                                    // At the first operator the single left operand is widened to
                                    // long. Later, the prefix comparison chain is folded into a
                                    // RelationalExpression and cast as one node, and the operator
                                    // list restarts empty.
                                    if (i == 1)
                                        expressions[0] = new CastToLong(expressions[0]);
                                    else
                                    {
                                        first_expression = new CastToLong(new RelationalExpression(expressions, operators));
                                        expressions = new List<IShiftExpression>();
                                        operators = new List<NodeType>();
                                        expressions.Add(first_expression);
                                    }
                                    break;
                                case EType.Float:
                                    if (i == 1)
                                        expressions[0] = new CastToFloat(expressions[0]);
                                    else
                                    {
                                        // Float right operand after an int left side: the left
                                        // side, or the folded prefix, becomes float.
                                        first_expression = new CastToFloat(new RelationalExpression(expressions, operators));
                                        expressions = new List<IShiftExpression>();
                                        operators = new List<NodeType>();
                                        expressions.Add(first_expression);
                                    }
                                    break;
                                case EType.Double:
                                    if (i == 1)
                                        expressions[0] = new CastToDouble(expressions[0]);
                                    else
                                    {
                                        // Double right operand after an int left side: the left
                                        // side, or the folded prefix, becomes double.
                                        first_expression = new CastToDouble(new RelationalExpression(expressions, operators));
                                        expressions = new List<IShiftExpression>();
                                        operators = new List<NodeType>();
                                        expressions.Add(first_expression);
                                    }
                                    break;
                            }
                            break;
                        // Long left side: an int right operand becomes long, a float right operand
                        // turns both sides double, and a double right operand widens only the left
                        // side.
                        case EType.Long:
                            switch (next_expression.Type.Type)
                            {
                                case EType.Int:
                                    next_expression = new CastToLong(next_expression);
                                    break;
                                case EType.Float:
                                    expressions[0] = new CastToDouble(expressions[0]);
                                    next_expression = new CastToDouble(next_expression);
                                    break;
                                case EType.Double:
                                    expressions[0] = new CastToDouble(expressions[0]);
                                    break;
                            }
                            break;
                        // Float left side: an int right operand becomes float, a long right
                        // operand turns both sides double, and a double right operand widens only
                        // the left side.
                        case EType.Float:
                            switch (next_expression.Type.Type)
                            {
                                case EType.Int:
                                    next_expression = new CastToFloat(next_expression);
                                    break;
                                case EType.Long:
                                    expressions[0] = new CastToDouble(expressions[0]);
                                    next_expression = new CastToDouble(next_expression);
                                    break;
                                case EType.Double:
                                    expressions[0] = new CastToDouble(expressions[0]);
                                    break;
                            }
                            break;
                        case EType.Double:
                            if (next_expression.Type.Type != EType.Double)
                                next_expression = new CastToDouble(next_expression);
                            break;
                    }
                    expressions.Add(next_expression);
                    operators.Add(children[i].Type);
                    // Each relational result is int, which is why later operators take the Int
                    // branch.
                    type = new BaseType(EType.Int, false);
                }
                return new RelationalExpression(expressions, operators);
            }
        }

        /// <summary>
        /// Shift chain. The left operand keeps an integer width, and every shift count is made int.
        /// Unlike the comparison levels, it never folds a prefix, because only the first operand
        /// and the counts are ever recast.
        /// </summary>
        private IShiftExpression processShiftExpression(Eldetro.IXPL.Compiling.Parser.RuleInstance rule,
                                                        Boolean refLeft = false)
        {
            Eldetro.IXPL.Compiling.Parser.Node[] children = rule.Children;
            if (children.Length == 1)
                return
                    this.processAdditiveExpression((Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], refLeft);
            else
            {
                List<IAdditiveExpression> expressions = new List<IAdditiveExpression>();
                List<NodeType> operators = new List<NodeType>();
                IAdditiveExpression first_expression = this.processAdditiveExpression(
                    (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[0], false);
                // The first operand must be a non-Vec3 base type. It is reported at the first
                // operator token.
                if (!(first_expression.Type is BaseType) || first_expression.Type.Type == EType.Vec3)
                    this.CompilationError("Invalid operand type combination.",
                                          (Eldetro.IXPL.Compiling.Parser.Token)children[1]);
                expressions.Add(first_expression);
                TypeDefContent type = first_expression.Type;
                for (int i = 1; i != children.Length; i += 2)
                {
                    IAdditiveExpression next_expression = this.processAdditiveExpression(
                        (Eldetro.IXPL.Compiling.Parser.RuleInstance)children[i + 1], false);
                    // Every count operand must also be a non-Vec3 base type, reported at the
                    // operator token before it.
                    if (!(next_expression.Type is BaseType) || next_expression.Type.Type == EType.Vec3)
                        this.CompilationError("Invalid operand type combination.",
                                              (Eldetro.IXPL.Compiling.Parser.Token)children[i]);
                    // A float left side is truncated to int and a double left side to long, so a
                    // floating-point value is never shifted. After the cast, type is taken from
                    // the cast node, so this recast happens only at the first operator. Int and
                    // long left sides are left as they are.
                    switch (type.Type)
                    {
                        case EType.Float:
                            expressions[0] = new CastToInt(expressions[0]);
                            type = expressions[0].Type;
                            break;
                        case EType.Double:
                            expressions[0] = new CastToLong(expressions[0]);
                            type = expressions[0].Type;
                            break;
                    }
                    // Every count that is not already int is cast to int, including long counts.
                    // Example: for x << y with double x and long y, the operands become
                    // CastToLong(x) and CastToInt(y).
                    if (next_expression.Type.Type != EType.Int)
                        next_expression = new CastToInt(next_expression);
                    expressions.Add(next_expression);
                    // Operator kinds are kept in the order of the tokens, giving one entry between
                    // each pair of operands for the ShiftExpression.
                    operators.Add(children[i].Type);
                }
                return new ShiftExpression(expressions, operators);
            }
        }
    }
}
