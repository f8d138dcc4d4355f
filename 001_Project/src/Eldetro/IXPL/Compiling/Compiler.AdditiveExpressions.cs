/*
 * Builds a typed additive-expression node from a parse rule whose children alternate operand,
 * operator token, operand, widening numeric types as it goes. Each operand comes from
 * processMultiplicativeExpression, and the running result type in expressionType decides whether
 * the next operand or the left side built so far gets wrapped in a cast. When the left side must
 * widen after more than one operand, the operands gathered so far are folded into one
 * AdditiveExpression, cast, and used as the first item of fresh lists. Plus also accepts an array
 * left side, other operators accept only base-type pairs, and anything else is reported as a
 * compilation error at the operator token.
 */
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling {
	public partial class Compiler {
		private IAdditiveExpression processAdditiveExpression(Parser.RuleInstance rule, bool refLeft = false) {
			var children = rule.Children;
			// With one child there is no operator, so the single operand is returned directly;
			// this is the only path that forwards refLeft.
			if(children.Length == 1) return processMultiplicativeExpression((Parser.RuleInstance)children[0], refLeft);

			// items and ops stay parallel: items always holds one more entry than ops, and ops[k]
			// joins items[k] to items[k+1].
			var items = new List<IMultiplicativeExpression>();
			var ops = new List<Parser.NodeType>();

			var left = processMultiplicativeExpression((Parser.RuleInstance)children[0]);
			items.Add(left);

			// The result type starts as the first operand's type and only ever changes through a
			// cast of the left side.
			var expressionType = left.Type;

			// Operator tokens sit at odd positions with their right operand at i + 1; the != test
			// relies on an odd child count, e.g. 5 children give i = 1 and i = 3.
			for(int i = 1; i != children.Length; i += 2) {
				var right = processMultiplicativeExpression((Parser.RuleInstance)children[i + 1]);

				bool success = false;

				if(children[i].Type == Parser.NodeType.Tok_Plus) {
					if(expressionType is BaseType) {
						if(expressionType.IsAssignableFrom(right.Type, false)) {
							// Left int: a long, float or double right operand widens the left side
							// to that type, and the right operand itself is never cast here.
							switch(expressionType.Type) {
								case EType.Int:
									switch(right.Type.Type) {
										case EType.Long:
											// On the first operator only items[0] exists, so it is
											// cast in place; later the whole sum so far is wrapped
											// so the cast covers every earlier operand. Example:
											// int a + long b - double c casts a to long at i = 1,
											// then at i = 3 folds a + b into one long
											// AdditiveExpression, casts it to double and restarts
											// the lists with it before c is added.
											if(i == 1) {
												expressionType = (items[0] = new CastToLong(items[0])).Type;
											} else {
												expressionType = (left = new CastToLong(new AdditiveExpression(items, ops, expressionType))).Type;
												items = new List<IMultiplicativeExpression>();
												ops = new List<Parser.NodeType>();
												items.Add(left);
											}
											break;
										case EType.Float:
											if(i == 1) {
												expressionType = (items[0] = new CastToFloat(items[0])).Type;
											} else {
												expressionType = (left = new CastToFloat(new AdditiveExpression(items, ops, expressionType))).Type;
												items = new List<IMultiplicativeExpression>();
												ops = new List<Parser.NodeType>();
												items.Add(left);
											}
											break;
										case EType.Double:
											if(i == 1) {
												expressionType = (items[0] = new CastToDouble(items[0])).Type;
											} else {
												expressionType = (left = new CastToDouble(new AdditiveExpression(items, ops, expressionType))).Type;
												items = new List<IMultiplicativeExpression>();
												ops = new List<Parser.NodeType>();
												items.Add(left);
											}
											break;
									}
									break;
								case EType.Long:
									switch(right.Type.Type) {
										case EType.Int:
											// Long with int keeps the left type and widens only
											// the right operand.
											right = new CastToLong(right);
											break;
										// Long with float widens both sides to double rather than
										// float: the left side is converted first, then the right
										// operand.
										case EType.Float:
											if(i == 1) {
												expressionType = (items[0] = new CastToDouble(items[0])).Type;
											} else {
												expressionType = (left = new CastToDouble(new AdditiveExpression(items, ops, expressionType))).Type;
												items = new List<IMultiplicativeExpression>();
												ops = new List<Parser.NodeType>();
												items.Add(left);
											}

											right = new CastToDouble(right);
											break;
										case EType.Double:
											if(i == 1) {
												expressionType = (items[0] = new CastToDouble(items[0])).Type;
											} else {
												expressionType = (left = new CastToDouble(new AdditiveExpression(items, ops, expressionType))).Type;
												items = new List<IMultiplicativeExpression>();
												ops = new List<Parser.NodeType>();
												items.Add(left);
											}
											break;
									}
									break;
								case EType.Float:
									switch(right.Type.Type) {
										// Float with int keeps the left type and widens only the
										// right operand.
										case EType.Int:
											right = new CastToFloat(right);
											break;
										case EType.Long:
											// Float with long, like long with float, promotes both
											// sides to double.
											if(i == 1) {
												expressionType = (items[0] = new CastToDouble(items[0])).Type;
											} else {
												expressionType = (left = new CastToDouble(new AdditiveExpression(items, ops, expressionType))).Type;
												items = new List<IMultiplicativeExpression>();
												ops = new List<Parser.NodeType>();
												items.Add(left);
											}

											right = new CastToDouble(right);
											break;
										case EType.Double:
											if(i == 1) {
												expressionType = (items[0] = new CastToDouble(items[0])).Type;
											} else {
												expressionType = (left = new CastToDouble(new AdditiveExpression(items, ops, expressionType))).Type;
												items = new List<IMultiplicativeExpression>();
												ops = new List<Parser.NodeType>();
												items.Add(left);
											}
											break;
									}
									break;
								case EType.Double:
									// A double left side absorbs any assignable right operand by
									// casting it to double.
									if(right.Type.Type != EType.Double) right = new CastToDouble(right);
									break;
							}
							// Success is set for every assignable base-type pair, including
							// same-type pairs that no case handles; those pass through with no
							// cast.
							success = true;
						}
					} else if(expressionType.Type == EType.Array && (expressionType.IsAssignableFrom(right.Type, true) || ((ArrayType)expressionType).ElementType.IsAssignableFrom(right.Type, false))) {
						// An array left side on plus accepts either a compatible array or a value
						// assignable to its element type; scalar right operands are cast to the
						// element type, and the result type stays the array type.
						if(right.Type is BaseType) {
							switch(((ArrayType)expressionType).ElementType.Type) {
								case EType.Int:
									if(right.Type.Type != EType.Int) right = new CastToInt(right);
									break;
								case EType.Long:
									if(right.Type.Type != EType.Long) right = new CastToLong(right);
									break;
								case EType.Float:
									if(right.Type.Type != EType.Float) right = new CastToFloat(right);
									break;
								case EType.Double:
									if(right.Type.Type != EType.Double) right = new CastToDouble(right);
									break;
							}
						}

						success = true;
					}
				} else if(expressionType is BaseType && expressionType.IsAssignableFrom(right.Type, false)) {
					// Operators other than plus get the same numeric widening as the plus branch,
					// but no array handling.
					switch(expressionType.Type) {
						case EType.Int:
							switch(right.Type.Type) {
								case EType.Long:
									if(i == 1) {
										expressionType = (items[0] = new CastToLong(items[0])).Type;
									} else {
										expressionType = (left = new CastToLong(new AdditiveExpression(items, ops, expressionType))).Type;
										items = new List<IMultiplicativeExpression>();
										ops = new List<Parser.NodeType>();
										items.Add(left);
									}
									break;
								case EType.Float:
									if(i == 1) {
										expressionType = (items[0] = new CastToFloat(items[0])).Type;
									} else {
										expressionType = (left = new CastToFloat(new AdditiveExpression(items, ops, expressionType))).Type;
										items = new List<IMultiplicativeExpression>();
										ops = new List<Parser.NodeType>();
										items.Add(left);
									}
									break;
								case EType.Double:
									if(i == 1) {
										expressionType = (items[0] = new CastToDouble(items[0])).Type;
									} else {
										expressionType = (left = new CastToDouble(new AdditiveExpression(items, ops, expressionType))).Type;
										items = new List<IMultiplicativeExpression>();
										ops = new List<Parser.NodeType>();
										items.Add(left);
									}
									break;
							}
							break;
						case EType.Long:
							switch(right.Type.Type) {
								case EType.Int:
									right = new CastToLong(right);
									break;
								case EType.Float:
									if(i == 1) {
										expressionType = (items[0] = new CastToDouble(items[0])).Type;
									} else {
										expressionType = (left = new CastToDouble(new AdditiveExpression(items, ops, expressionType))).Type;
										items = new List<IMultiplicativeExpression>();
										ops = new List<Parser.NodeType>();
										items.Add(left);
									}

									right = new CastToDouble(right);
									break;
								case EType.Double:
									if(i == 1) {
										expressionType = (items[0] = new CastToDouble(items[0])).Type;
									} else {
										expressionType = (left = new CastToDouble(new AdditiveExpression(items, ops, expressionType))).Type;
										items = new List<IMultiplicativeExpression>();
										ops = new List<Parser.NodeType>();
										items.Add(left);
									}
									break;
							}
							break;
						case EType.Float:
							switch(right.Type.Type) {
								case EType.Int:
									right = new CastToFloat(right);
									break;
								case EType.Long:
									if(i == 1) {
										expressionType = (items[0] = new CastToDouble(items[0])).Type;
									} else {
										expressionType = (left = new CastToDouble(new AdditiveExpression(items, ops, expressionType))).Type;
										items = new List<IMultiplicativeExpression>();
										ops = new List<Parser.NodeType>();
										items.Add(left);
									}

									right = new CastToDouble(right);
									break;
								case EType.Double:
									if(i == 1) {
										expressionType = (items[0] = new CastToDouble(items[0])).Type;
									} else {
										expressionType = (left = new CastToDouble(new AdditiveExpression(items, ops, expressionType))).Type;
										items = new List<IMultiplicativeExpression>();
										ops = new List<Parser.NodeType>();
										items.Add(left);
									}
									break;
							}
							break;
						case EType.Double:
							if(right.Type.Type != EType.Double) right = new CastToDouble(right);
							break;
					}

					success = true;
				}

				// Any pairing not matched by the branches above is reported at the operator token.
				if(!success) CompilationError("Invalid operand type combination.", (Parser.Token)children[i]);

				// The right operand and its operator are appended after any cast, so ops[k] always
				// sits between the possibly converted items[k] and items[k+1].
				items.Add(right);
				ops.Add(children[i].Type);
			}

			// The node carries the widest type reached; if nothing widened, that is the first
			// operand's type.
			return new AdditiveExpression(items, ops, expressionType);
		}
	}
}
