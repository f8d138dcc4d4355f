/*
 * Keeps the compiler's symbol table: type definitions, variables, overload groups of functions and
 * a tree of scopes and namespaces, all keyed by integer names from compiler.StringToName. The
 * three lookup methods on Scope share one pattern. Each starts at the calling scope and walks
 * outward through Parent. At each level it resolves any namespace qualifiers into a list of search
 * scopes, checks their own symbols first, and then checks their used namespaces. Problems such as
 * a symbol that is not found or an ambiguous match are reported through compiler.CompilationError,
 * and the lookup can then return null.
 */
using Eldetro.IXPL.Compiling.Parser;
using System;
using System.Collections.Generic;
using System.Text;

namespace Eldetro.IXPL.Compiling {

    /// <summary>
    /// A type definition. This might represent a simple (builtin) type or a compound
    /// (user-defined) type.
    /// </summary>
    public class TypeDef : Symbol {
        public readonly TypeDefContent Content;

        public TypeDef(int name, Scope parent, TypeDefContent content) : base(name, parent) {
            this.Content = content;
        }
    }

    /// <summary>
    /// A variable.
    /// </summary>
    public class Variable : Symbol {
        public readonly TypeDefContent DataType;
        /// <summary>
        /// Contains whether or not this is a public field.
        /// </summary>
        public readonly bool Public;
        public readonly bool DeclWAss;
        public readonly bool DeclInLoop;

        /// <summary>
        /// Free to use object member for external program parts.
        /// </summary>
        public object Tag;

        /// <summary>
        /// Starts false and can only be set to true, through MarkUsedAsRR; nothing shown resets it.
        /// </summary>
        private bool usedAsRR;
        public bool UsedAsRR { get { return this.usedAsRR; } }

        public Variable(Scope parent, int name, TypeDefContent dataType, bool @public, bool declWAss, bool declInLoop) : base(name, parent) {
            this.DataType = dataType;
            this.Public = @public;
            this.DeclWAss = declWAss;
            this.DeclInLoop = declInLoop;
            this.Tag = null;
            this.usedAsRR = false;
        }

        public void MarkUsedAsRR() {
            this.usedAsRR = true;
        }
    }

    /// <summary>
    /// A group of function definitions which all are overloads of each other.
    /// </summary>
    public class FunctionDefGroup : Symbol {
        public readonly List<FunctionDef> Functions;

        public FunctionDefGroup(int name, Scope parent)
            : base(name, parent) {
            this.Functions = new List<FunctionDef>();
        }

        /// <summary>
        /// Returns false as soon as any existing overload's parameter types accept the new list,
        /// checked as existing-from-new with IsAssignableFrom(..., true). For example, an existing
        /// (int) overload blocks adding another (int) one.
        /// </summary>
        public bool CanOverloadParameterList(TypeDefContent[] parameterTypes) {
            foreach (FunctionDef f in Functions) {
                if (areAssignCompatible(f.ParameterTypes, parameterTypes)) return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first overload in list order whose parameters accept the given types, so
        /// insertion order decides between candidates; returns null when none fit.
        /// </summary>
        public FunctionDef GetFunctionDefForParameterList(TypeDefContent[] parameters) {
            foreach (FunctionDef f in Functions) {
                if (areAssignCompatible(f.ParameterTypes, parameters)) return f;
            }
            return null;
        }

        /// <summary>
        /// Same first-match rule as the parameter-type version, but it compares against each
        /// argument expression's Type.
        /// </summary>
        public FunctionDef GetFunctionDefForArgumentList(IAssignmentExpression[] arguments) {
            foreach (FunctionDef f in Functions) {
                if (areAssignCompatible(f.ParameterTypes, arguments)) return f;
            }
            return null;
        }

        /// <summary>
        /// A difference in length is rejected before any element is compared, so an arity of 2
        /// never matches an arity of 3. Two empty arrays count as compatible.
        /// </summary>
        private static bool areAssignCompatible(TypeDefContent[] a, TypeDefContent[] b) {
            if (a.Length != b.Length) return false;
            for (int i = 0; i != a.Length; i++) {
                if (!a[i].IsAssignableFrom(b[i], true)) return false;
            }
            return true;
        }

        /// <summary>
        /// Only the direction "parameter a[i] assignable from argument b[i].Type" is tested.
        /// </summary>
        private static bool areAssignCompatible(TypeDefContent[] a, IAssignmentExpression[] b) {
            if (a.Length != b.Length) return false;
            for (int i = 0; i != a.Length; i++) {
                if (!a[i].IsAssignableFrom(b[i].Type, true)) return false;
            }
            return true;
        }
    }

    /// <summary>
    /// A function definition item. This is a single overload of a function.
    /// </summary>
    public class FunctionDef {
        public readonly int Name;
        private TypeDefContent returnType;
        public TypeDefContent ReturnType { get { return this.returnType; } }

        public readonly TypeDefContent[] ParameterTypes;

        private int[] parameterNames;
        public int[] ParameterNames { get { return this.parameterNames; } }

        /// <summary>
        /// Contains whether or not this function is public.
        /// </summary>
        public readonly bool Public;
        public readonly SystemFunction? SystemFunction;

        /// <summary>
        /// This is the first usage of the function, or null if there was none. This is
        /// used to indicate to the user where a specific error with a specific function
        /// call occured.
        /// </summary>
        private Token firstUsageToken;
        public Token FirstUsageToken { get { return this.firstUsageToken; } }

        /// <summary>
        /// Free to use object member for external program parts.
        /// </summary>
        public object Tag;

        /// <summary>
        /// The constructor leaves parameterNames null, so a def stays undefined (declared only)
        /// until SetDefinitionData supplies a non-null name array.
        /// </summary>
        public bool IsDefined { get { return this.parameterNames != null; } }

        public FunctionDef(int name, TypeDefContent returnType, TypeDefContent[] parameterTypes, bool @public, SystemFunction? systemFunction) {
            this.Name = name;
            this.returnType = returnType;
            this.ParameterTypes = parameterTypes;
            this.Public = @public;
            this.SystemFunction = systemFunction;
            this.parameterNames = null;
            this.firstUsageToken = null;
            this.Tag = null;
        }

        /// <summary>
        /// Replaces the return type given to the constructor as well as setting the names, so
        /// ReturnType may change once the definition is seen.
        /// </summary>
        public void SetDefinitionData(TypeDefContent returnType, int[] parameterNames) {
            this.returnType = returnType;
            this.parameterNames = parameterNames;
        }

        /// <summary>
        /// Overwrites unconditionally; keeping only the first usage is up to the caller.
        /// </summary>
        public void SetFirstUsageToken(Token tok) {
            this.firstUsageToken = tok;
        }

        /// <summary>
        /// Builds the return type's ToString, a space, the display name looked up by Name in
        /// c.NamesForDisplay, and the parameter types joined by ", " inside parentheses.
        /// </summary>
        public string MakeDeclarationSignatureString(Compiler c) {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i != this.ParameterTypes.Length; i++) {
                if (i != 0) sb.Append(", ");
                sb.Append(this.ParameterTypes[i]);
            }
            return this.ReturnType.ToString() + ' ' + c.NamesForDisplay[this.Name] + '(' + sb + ')';
        }
    }

    /// <summary>
    /// A scope of symbol places (this might be for example a namespace or a function definition).
    /// </summary>
    public class Scope {
        public readonly List<Scope> Children;
        public readonly Dictionary<int, Symbol> Symbols;

        public readonly List<Namespace> UsedNamespaces;

        protected Scope parent;
        public Scope Parent { get { return parent; } set { parent = value; } }

        /// <summary>
        /// True for every Namespace, not only the root global namespace.
        /// </summary>
        public bool IsGlobal { get { return this is Namespace; } }

        /// <summary>
        /// Registering in the parent's Children is what lets GetNamespace and GetChild find this
        /// scope from above.
        /// </summary>
        public Scope(Scope parent) {
            this.parent = parent;
            if(parent != null) parent.Children.Add(this);
            this.Children = new List<Scope>();
            this.Symbols = new Dictionary<int, Symbol>();
            this.UsedNamespaces = new List<Namespace>();
        }

        /// <summary>
        /// Requires a non-null parent; on a root scope the first line throws a
        /// NullReferenceException.
        /// </summary>
        public void RemoveFromParent() {
            parent.Children.Remove(this);
            parent = null;
        }

        public Symbol GetSymbol(int name) {
            Symbol result;
            // TryGetValue leaves result null when the name is absent, so null means not found.
            Symbols.TryGetValue(name, out result);
            return result;
        }

        public FunctionDefGroup GetFunctionGroup(int name) {
            Symbol result;
            Symbols.TryGetValue(name, out result);
            // A name bound to some other kind of symbol also yields null.
            if (result != null && result is FunctionDefGroup) return (FunctionDefGroup)result;
            return null;
        }

        /// <summary>
        /// Returns the matching child itself, unlike Namespace.GetChild, which returns the child's
        /// Original.
        /// </summary>
        public Namespace GetNamespace(int name) {
            foreach (Scope child in this.Children) {
                if (child is Namespace && ((Namespace)child).Name == name) return (Namespace)child;
            }
            return null;
        }

        public Symbol LookupSymbol(RuleInstance qName, Compiler compiler) {
            Node[] children = qName.Children;
            //access to global namespace is examined later
            Symbol result = null;
            // The last child of the qualified name is the simple name; the earlier children are
            // read as namespace qualifiers.
            Token t = (Token)children[children.Length - 1];
            int name = compiler.StringToName(t.Image);
            int[] namespaceNames = readNamespaceNames(children, compiler);
            Scope cScope = this;

            do {
                // considerGlobal is true only on the first pass. A name with a leading scope token
                // is therefore searched from the global namespace once, and the outer passes get
                // an empty list.
                List<Scope> searchScopes = findParentScopes(cScope, (cScope == this), children, namespaceNames, compiler);
                // A hit in the directly named scopes wins at once, with no ambiguity check.
                foreach (Scope s in searchScopes) {
                    result = s.GetSymbol(name);
                    if (result != null) break;
                }
                if (result != null) break;

                //search in used namespaces
                Symbol tempResult;
                // In used namespaces every further hit raises an ambiguity error, and the last hit
                // found is kept.
                foreach (Scope s in searchScopes) {
                    foreach (Scope us in s.UsedNamespaces) {
                        tempResult = us.GetSymbol(name);
                        if (tempResult != null) {
                            if (result != null) compiler.CompilationError("Found multiple fitting symbols in the used namespaces while searching for " + "symbol \"" + t.Image + "\".", t);
                            result = tempResult;
                        }
                    }
                }
                if (result != null) break;

                // No match at this level, so the search moves to the enclosing scope and ends
                // after the root.
                cScope = cScope.parent;
            } while (cScope != null);

            // The error is reported, yet null is still returned to the caller.
            if (result == null) compiler.CompilationError("Symbol \"" + t.Image + "\" not found.", t);
            return result;
        }

        /// <summary>
        /// A non-null parameters array selects declaration matching by types; otherwise the
        /// arguments are matched by their expression types.
        /// </summary>
        public FunctionDef LookupFunctionDef(RuleInstance qName, TypeDefContent[] parameters, IAssignmentExpression[] arguments, Compiler compiler) {
            Node[] qNameChildren = qName.Children;
            //access to global namespace is examined later
            FunctionDefGroup group = null;
            FunctionDef result = null;
            Token t = (Token)qNameChildren[qNameChildren.Length - 1];
            int name = compiler.StringToName(t.Image);
            int[] namespaceNames = readNamespaceNames(qNameChildren, compiler);
            Scope cScope = this;

            do {
                List<Scope> searchScopes = findParentScopes(cScope, (cScope == this), qName.Children, namespaceNames, compiler);
                FunctionDefGroup tempGroup;
                foreach (Scope s in searchScopes) {
                    tempGroup = s.GetFunctionGroup(name);
                    if (tempGroup != null) {
                        // The group is remembered even when no overload fits. The "not found"
                        // error at the end then fires only when no group of that name exists, and
                        // a group without a fitting overload returns null silently.
                        group = tempGroup;
                        if (parameters != null) {
                            result = tempGroup.GetFunctionDefForParameterList(parameters);
                        } else {
                            result = tempGroup.GetFunctionDefForArgumentList(arguments);
                        }
                        if (result != null) break;
                    }
                }
                if (result != null) break;

                //search in used namespaces
                FunctionDef tempResult;
                foreach (Scope s in searchScopes) {
                    foreach (Scope us in s.UsedNamespaces) {
                        tempGroup = us.GetFunctionGroup(name);
                        if (tempGroup != null) {
                            group = tempGroup;
                            if (parameters != null) {
                                tempResult = group.GetFunctionDefForParameterList(parameters);
                            } else {
                                tempResult = group.GetFunctionDefForArgumentList(arguments);
                            }
                            if (tempResult != null) {
                                // As with symbols, a second fitting overload among used namespaces
                                // is an ambiguity error and the later one is kept.
                                if (result != null) compiler.CompilationError("Found multiple fitting function overloads in the used namespaces while searching for " + "function \"" + t.Image + "\".", t);
                                result = tempResult;
                            }
                        }
                    }
                }
                if (result != null) break;

                cScope = cScope.parent;
            } while (cScope != null);

            // The test is on group, not result; see the note on the first group assignment.
            if (group == null) compiler.CompilationError("Function \"" + t.Image + "\" not found.", t);
            return result;
        }

        public Namespace LookupNamespace(RuleInstance qName, Compiler compiler) {
            Node[] children = qName.Children;
            //access to global namespace is examined later
            Namespace result = null;
            Token t = (Token)children[children.Length - 1];
            int name = compiler.StringToName(t.Image);
            int[] namespaceNames = readNamespaceNames(children, compiler);
            Scope cScope = this;
            do {
                List<Scope> searchScopes = findParentScopes(cScope, (cScope == this), children, namespaceNames, compiler);
                foreach (Scope s in searchScopes) {
                    // Only scopes that are Namespaces are asked for a child namespace here; other
                    // scopes in the list are skipped in this direct check.
                    if (s is Namespace) {
                        result = ((Namespace)s).GetNamespace(name);
                        if (result != null) break;
                    }
                }
                if (result != null) break;

                Namespace tempResult;
                foreach (Scope s in searchScopes) {
                    foreach (Scope us in s.UsedNamespaces) {
                        tempResult = us.GetNamespace(name);
                        if (tempResult != null) {
                            // A second matching child among used namespaces is reported as
                            // ambiguous, and the later one replaces the earlier.
                            if (result != null) compiler.CompilationError("Found multiple fitting child namespaces in the used namespaces while searching for namespace \"" + t.Image + "\".", t);
                            result = tempResult;
                        }
                    }
                }
                if (result != null) break;

                cScope = cScope.parent;
            } while (cScope != null);

            // Reports the missing namespace but still returns null.
            if (result == null) compiler.CompilationError("Namespace \"" + t.Image + "\" not found.", t);
            return result;
        }

        /// <summary>
        /// Reads the tokens at positions index, index+2 and so on, where index skips a leading
        /// scope token. Five children without that token give (5-1)/2 = 2 names at positions 0 and
        /// 2. Four children with it give 1 name at position 1. The final child is never included.
        /// </summary>
        private int[] readNamespaceNames(Node[] qNameChildren, Compiler compiler) {
            int index = (qNameChildren[0].Type == NodeType.Tok_Scope ? 1 : 0);
            int[] namespaceNames = new int[(qNameChildren.Length - 1) / 2];
            for (int i = 0; i != namespaceNames.Length; i++) {
                namespaceNames[i] = compiler.StringToName(((Token)qNameChildren[index + (2 * i)]).Image);
            }
            return namespaceNames;
        }

        /// <summary>
        /// With a leading scope token, resolution starts at compiler.GlobalNamespace, or yields an
        /// empty list when considerGlobal is false. Otherwise it starts at rootScope.
        /// </summary>
        private List<Scope> findParentScopes(Scope rootScope, bool considerGlobal, Node[] qNameChildren, int[] namespaceNames, Compiler compiler) {
            List<Scope> result = new List<Scope>();
            Scope scope;
            if (qNameChildren[0].Type == NodeType.Tok_Scope) {
                if (!considerGlobal) return result;
                scope = compiler.GlobalNamespace;
            } else scope = rootScope;
            findParentScopes(scope, namespaceNames, 0, result);
            return result;
        }

        /// <summary>
        /// Resolves each qualifier by recursion. When every qualifier is consumed, the scope
        /// reached is added to the result, so an unqualified name yields just the starting scope.
        /// </summary>
        private void findParentScopes(Scope scope, int[] namespaceNames, int index, List<Scope> result) {
            if (index == namespaceNames.Length) {
                result.Add(scope);
                return;
            }
            if (scope is Namespace) {
                // A qualifier may match the scope's own child namespace and also children of its
                // used namespaces. Each path is followed, so result can hold several scopes.
                Namespace n1 = ((Namespace)scope).GetChild(namespaceNames[index]);
                if (n1 != null) findParentScopes(n1, namespaceNames, index + 1, result);
            }
            // Runs for every scope, including ones that are not Namespaces, so used namespaces
            // also provide qualifier matches.
            foreach (Namespace n in scope.UsedNamespaces) {
                Namespace n2 = n.GetChild(namespaceNames[index]);
                if (n2 != null) findParentScopes(n2, namespaceNames, index + 1, result);
            }
        }
    }

    /// <summary>
    /// A scope of symbol places in a namespace.
    /// </summary>
    public class Namespace : Scope {
        /// <summary>
        /// Public and writable; GetChild and GetNamespace compare against its current value.
        /// </summary>
        public int Name;
        /// <summary>
        /// The aliased namespace if this is an alias for a namespace (by using the "using" statement),
        /// otherwise this namespace itself.
        /// </summary>
        public readonly Namespace Original;

        /// <summary>
        /// The base constructor has already added this namespace to the parent's Children before
        /// Name is set. A null aliasedNamespace makes Original point back to itself.
        /// </summary>
        public Namespace(int name, Scope parent, Namespace aliasedNamespace) : base(parent) {
            this.Name = name;
            if (aliasedNamespace == null) Original = this;
            else Original = aliasedNamespace;
        }

        public Namespace GetChild(int name) {
            foreach (Scope child in this.Children) {
                // Returning Original makes qualifier resolution go through an alias to the
                // namespace it stands for.
                if (child is Namespace && ((Namespace)child).Name == name) return ((Namespace)child).Original;
            }
            return null;
        }
    }
}
