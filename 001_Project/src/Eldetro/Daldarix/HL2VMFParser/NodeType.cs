/*
 * Token kinds come first, then grammar-rule kinds, with implicit values, so Tok_EOF is 0 and is
 * the enum's default.
 */
namespace Eldetro.Daldarix.HL2VMFParser {
    public enum NodeType {
        Tok_EOF,
        Tok_LBrace,
        Tok_RBrace,
        Tok_Name,
        Tok_KeyEntity,
        Tok_KeyHidden,
        Tok_KeySide,
        Tok_KeySolid,
        Tok_KeyWorld,
        Tok_StringLiteral,
        Tok_Whitespace,
        /// <summary>
        /// Rule_Start is 11, so inserting a token above it shifts every rule value.
        /// </summary>
        Rule_Start,
        Rule_World,
        Rule_Solid,
        Rule_Entity,
        Rule_HiddenSolids,
        Rule_HiddenEntities,
        Rule_Side,
        Rule_OtherStuff,
        Rule_KeyValuePair
    }
}
