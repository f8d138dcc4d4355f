/*
 * Leaf parse-tree node for one token, holding its text, its source position and the filler tokens
 * before it. When a token is built as a name and its text matches an entry of a static keyword
 * table, it takes that keyword's node type instead. Later stages therefore see keywords as node
 * types distinct from plain names.
 */
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling.Parser
{
	public class Token : Node
	{
		public readonly Token[] PrecedingFillerTokens;
		public readonly string Image;
		public readonly int Line;
		public readonly int CharInLine;

		/// <summary>
		/// Maps exact token text to keyword node types; it is filled once in the static constructor
		/// and only read after that.
		/// </summary>
		private static Dictionary<string, NodeType> specForTok_Name;

		static Token()
		{
			specForTok_Name = new Dictionary<string, NodeType>();

			specForTok_Name.Add("type", NodeType.Tok_KeyType);
			specForTok_Name.Add("namespace", NodeType.Tok_KeyNamespace);
			specForTok_Name.Add("using", NodeType.Tok_KeyUsing);
			specForTok_Name.Add("if", NodeType.Tok_KeyIf);
			specForTok_Name.Add("else", NodeType.Tok_KeyElse);
			specForTok_Name.Add("return", NodeType.Tok_KeyReturn);
			specForTok_Name.Add("while", NodeType.Tok_KeyWhile);
			specForTok_Name.Add("do", NodeType.Tok_KeyDo);
			specForTok_Name.Add("for", NodeType.Tok_KeyFor);
			specForTok_Name.Add("continue", NodeType.Tok_KeyContinue);
			specForTok_Name.Add("break", NodeType.Tok_KeyBreak);
			specForTok_Name.Add("interrupt", NodeType.Tok_KeyInterrupt);
			specForTok_Name.Add("interpret", NodeType.Tok_KeyInterpret);
			specForTok_Name.Add("static", NodeType.Tok_KeyStatic);
			specForTok_Name.Add("void", NodeType.Tok_KeyVoid);
			specForTok_Name.Add("char", NodeType.Tok_KeyChar);
			specForTok_Name.Add("int", NodeType.Tok_KeyInt);
			specForTok_Name.Add("long", NodeType.Tok_KeyLong);
			specForTok_Name.Add("float", NodeType.Tok_KeyFloat);
			specForTok_Name.Add("double", NodeType.Tok_KeyDouble);
			specForTok_Name.Add("vec3", NodeType.Tok_KeyVec3);
			specForTok_Name.Add("function", NodeType.Tok_KeyFunction);
			specForTok_Name.Add("tuple", NodeType.Tok_KeyTuple);
			specForTok_Name.Add("string", NodeType.Tok_KeyString);
			specForTok_Name.Add("false", NodeType.Tok_KeyFalse);
			specForTok_Name.Add("true", NodeType.Tok_KeyTrue);
		}

		private static NodeType specializeType(
			NodeType type,
			string image)
		{
			NodeType forName;

			// Only name tokens are specialised. The lookup is case-sensitive, so "while" becomes
			// Tok_KeyWhile while "While" stays Tok_Name.
			switch (type)
			{
				case NodeType.Tok_Name:
					if (specForTok_Name.TryGetValue(image, out forName))
					{
						return forName;
					}
					break;
			}

			return type;
		}

		/// <summary>
		/// The type is specialised inside the base-constructor call because Node.Type is readonly
		/// and is set only there.
		/// </summary>
		public Token(
			Token[] precedingFillerTokens,
			NodeType type,
			string image,
			int line,
			int charInLine)
			: base(specializeType(type, image))
		{
			PrecedingFillerTokens = precedingFillerTokens;
			Image = image;
			Line = line;
			CharInLine = charInLine;
		}
	}
}
