/*
 * Defines the exception and syntax-tree classes of a parser. Node stores a NodeType, RuleInstance
 * adds ordered children, and Token adds its text, line and character numbers, and the filler
 * tokens before it. Token's constructor may re-type a name through a static table.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.Daldarix.Q3MAPParser {
	public class ParserException : Exception {
		public ParserException(string message)
				: base(message) { }
	}

	public abstract class Node {

		public readonly NodeType Type;

		public static string TypeName(NodeType type) {
			string str = type.ToString();
			return str.Substring(str.IndexOf('_') + 1);
		}

		public Node(NodeType type) {
			this.Type = type;
		}

	}

	public class RuleInstance : Node {

		public readonly Node[] Children;

		public RuleInstance(NodeType type, Node[] children)
				: base(type) {
			this.Children = children;
		}

	}

	public class Token : Node {

		public readonly Token[] PrecedingFillerTokens;
		public readonly string Image;
		public readonly int LineNr;
		public readonly int CharNr;

		private static Dictionary<string, NodeType> specForTok_Name =
				new Dictionary<string, NodeType>();
		static Token() {
			specForTok_Name.Add("patchDef2", NodeType.Tok_KeyPatchDef2);
		}
		/// <summary>
		/// Only Tok_Name is remapped, by an exact case-sensitive image match. "patchDef2" becomes
		/// Tok_KeyPatchDef2, while "patchdef2" and every other type come back unchanged.
		/// </summary>
		private static NodeType specializeType(NodeType type, string image) {
			NodeType specialized;
			switch (type) {

			case NodeType.Tok_Name:
				if (specForTok_Name.TryGetValue(image, out specialized)) {
					return specialized;
				}
				break;

			}
			return type;
		}

		public Token(Token[] precedingFillerTokens, NodeType type, string image, int lineNr, int charNr)
				: base(specializeType(type, image)) {
			this.PrecedingFillerTokens = precedingFillerTokens;
			this.Image = image;
			this.LineNr = lineNr;
			this.CharNr = charNr;
		}

	}

}
