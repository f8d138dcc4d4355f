/*
 * Tok_ members name token kinds and Rule_ members name grammar-rule kinds, numbered implicitly
 * from zero.
 */
namespace Eldetro.Daldarix.HL1MAPParser {
    public enum NodeType {
        Tok_EOF,
        Tok_FloatLiteral,
        Tok_IntLiteral,
        Tok_TextureName,
        Tok_LBrace,
        Tok_LBracket,
        Tok_LPar,
        Tok_RBrace,
        Tok_RBracket,
        Tok_RPar,
        Tok_StringLiteral,
        Tok_Whitespace,
        /// <summary>
        /// Rule_Start is 12, after twelve token kinds.
        /// </summary>
        Rule_Start,
        Rule_Entity,
        Rule_Solid,
        Rule_Side,
        Rule_KeyValuePair
    }
}
