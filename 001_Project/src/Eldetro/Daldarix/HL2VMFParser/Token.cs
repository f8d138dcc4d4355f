using System.Collections.Generic;

namespace Eldetro.Daldarix.HL2VMFParser {
	public class Token : Node {

		public readonly Token[] PrecedingFillerTokens;
		public readonly string Image;
		public readonly int LineNr;
		public readonly int CharNr;

		/// <summary>
		/// The block names that the grammar branches on get their keyword types; every other name
		/// stays Tok_Name. The match is case-sensitive, as the lexer takes lower-case names only.
		/// </summary>
		private static Dictionary<string, NodeType> specForTok_Name =
				new Dictionary<string, NodeType>();
		static Token() {
			specForTok_Name.Add("world", NodeType.Tok_KeyWorld);
			specForTok_Name.Add("solid", NodeType.Tok_KeySolid);
			specForTok_Name.Add("side", NodeType.Tok_KeySide);
			specForTok_Name.Add("entity", NodeType.Tok_KeyEntity);
			specForTok_Name.Add("hidden", NodeType.Tok_KeyHidden);
		}
		private static NodeType specializeType(NodeType type, string image) {
			NodeType specialized;
			if (type == NodeType.Tok_Name && specForTok_Name.TryGetValue(image, out specialized)) {
				return specialized;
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
