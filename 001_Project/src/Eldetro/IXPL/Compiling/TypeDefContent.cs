/*
 * Models the language's types as a small class tree and answers two questions about them: whether
 * one type takes values of another, and how a type is spelt. IsAssignableFrom checks the reference
 * flag first and then asks the subclass's matches. Only BaseType relaxes the check, letting the
 * numeric types mix. Arrays, tuples and functions compare their parts exactly through
 * IsAssignableFrom(…, true, true). ShallowClone builds a copy with a new IsRef that shares the
 * original's parts.
 */
using System;

namespace Eldetro.IXPL.Compiling
{
	/// <summary>
	/// A data type of the language. IsRef marks a reference (written "T&amp;"). ToString gives the
	/// source spelling, which also keys the exported function signatures such as "void main()".
	/// </summary>
	public abstract class TypeDefContent
	{
		public readonly EType Type;
		public readonly bool IsRef;

		protected TypeDefContent(EType type, bool isRef)
		{
			Type = type;
			IsRef = isRef;
		}

		/// <summary>
		/// Without exact, the numeric base types take each other's values (the callers insert the
		/// casts); with exact the types must be the same. With sameRef, IsRef must match too.
		/// </summary>
		public bool IsAssignableFrom(TypeDefContent other, bool exact = false, bool sameRef = false)
		{
			// sameRef is checked before the types, so with sameRef an int& never takes an int,
			// whatever exact says.
			return (!sameRef || IsRef == other.IsRef) && matches(other, exact);
		}

		protected abstract bool matches(TypeDefContent other, bool exact);

		public abstract TypeDefContent ShallowClone(bool isRef);

		public TypeDefContent ShallowClone()
		{
			return ShallowClone(IsRef);
		}

		protected string refSuffix { get { return IsRef ? "&" : ""; } }

		/// <summary>
		/// Compares element by element, exactly and with the same IsRef. (int, float) does not take
		/// (int, int), although float on its own takes int. Different lengths never match.
		/// </summary>
		protected static bool sameTypes(TypeDefContent[] a, TypeDefContent[] b)
		{
			if (a.Length != b.Length) return false;
			for (int i = 0; i != a.Length; i++)
				if (!a[i].IsAssignableFrom(b[i], true, true)) return false;
			return true;
		}
	}

	public class BaseType : TypeDefContent
	{
		public BaseType(EType type, bool isRef = false) : base(type, isRef) { }

		/// <summary>
		/// Only these four mix with each other; any other base type matches only its own EType.
		/// </summary>
		private static bool isNumber(EType t) { return t == EType.Int || t == EType.Long || t == EType.Float || t == EType.Double; }

		protected override bool matches(TypeDefContent other, bool exact)
		{
			return other is BaseType && (other.Type == Type || (!exact && isNumber(Type) && isNumber(other.Type)));
		}

		public override TypeDefContent ShallowClone(bool isRef) { return new BaseType(Type, isRef); }

		/// <summary>
		/// The lower-cased enum name, so EType.Int with IsRef gives "int&amp;".
		/// </summary>
		public override string ToString() { return Type.ToString().ToLowerInvariant() + refSuffix; }
	}

	public class ArrayType : TypeDefContent
	{
		public readonly TypeDefContent ElementType;

		public ArrayType(TypeDefContent elementType, bool isRef) : base(EType.Array, isRef)
		{
			ElementType = elementType;
		}

		protected override bool matches(TypeDefContent other, bool exact)
		{
			// Elements must match exactly, whatever exact says: int[] does not take long[].
			return other is ArrayType && ElementType.IsAssignableFrom(((ArrayType)other).ElementType, true, true);
		}

		public override TypeDefContent ShallowClone(bool isRef) { return new ArrayType(ElementType, isRef); }

		public override string ToString() { return ElementType + "[]" + refSuffix; }
	}

	public class TupleType : TypeDefContent
	{
		public readonly TypeDefContent[] ElementTypes;
		/// <summary>
		/// One name index per element; null for an unnamed element.
		/// </summary>
		public readonly int?[] ElementNames;

		public TupleType(TypeDefContent[] elementTypes, int?[] elementNames, bool isRef) : base(EType.Tuple, isRef)
		{
			ElementTypes = elementTypes;
			// Without names, every element is unnamed.
			ElementNames = elementNames ?? new int?[elementTypes.Length];
		}

		protected override bool matches(TypeDefContent other, bool exact)
		{
			// Only the element types count; the names are ignored.
			return other is TupleType && sameTypes(ElementTypes, ((TupleType)other).ElementTypes);
		}

		/// <summary>
		/// The clone shares the ElementTypes and ElementNames arrays with this one.
		/// </summary>
		public override TypeDefContent ShallowClone(bool isRef) { return new TupleType(ElementTypes, ElementNames, isRef); }

		public override string ToString()
		{
			// A one-element tuple is spelt with the keyword, "tuple(int)", because the bare
			// parenthesis form takes two or more elements.
			return (ElementTypes.Length == 1 ? "tuple(" : "(") + string.Join<TypeDefContent>(", ", ElementTypes) + ")" + refSuffix;
		}
	}

	public class FunctionType : TypeDefContent
	{
		public readonly TypeDefContent ReturnType;
		public readonly TypeDefContent[] ParameterTypes;

		public FunctionType(TypeDefContent returnType, TypeDefContent[] parameterTypes, bool isRef) : base(EType.Function, isRef)
		{
			ReturnType = returnType;
			ParameterTypes = parameterTypes;
		}

		protected override bool matches(TypeDefContent other, bool exact)
		{
			FunctionType f = other as FunctionType;
			return f != null && ReturnType.IsAssignableFrom(f.ReturnType, true, true) && sameTypes(ParameterTypes, f.ParameterTypes);
		}

		public override TypeDefContent ShallowClone(bool isRef) { return new FunctionType(ReturnType, ParameterTypes, isRef); }

		public override string ToString()
		{
			// For example "function<int(float, int&)>".
			return "function<" + ReturnType + "(" + string.Join<TypeDefContent>(", ", ParameterTypes) + ")>" + refSuffix;
		}
	}

	public class VoidType : TypeDefContent
	{
		public VoidType() : base(EType.Void, false) { }

		protected override bool matches(TypeDefContent other, bool exact) { return other is VoidType; }

		/// <summary>
		/// Void is never a reference, so isRef is ignored.
		/// </summary>
		public override TypeDefContent ShallowClone(bool isRef) { return new VoidType(); }

		public override string ToString() { return "void"; }
	}
}
