/*
 * Token kinds, comments and whitespace included, come before grammar-rule kinds, all numbered
 * implicitly from zero in declaration order.
 */
namespace Eldetro.Daldarix.Q3MAPParser {
    public enum NodeType {
        Tok_EOF,
        Tok_FloatLiteral,
        Tok_IntLiteral,
        Tok_Name,
        Tok_KeyPatchDef2,
        Tok_LBrace,
        Tok_LBracket,
        Tok_LPar,
        Tok_RBrace,
        Tok_RBracket,
        Tok_RPar,
        Tok_StringLiteral,
        Tok_SingleLineComment,
        Tok_Whitespace,
        /// <summary>
        /// Rule_Start is 14 because fourteen token kinds precede it.
        /// </summary>
        Rule_Start,
        Rule_Entity,
        Rule_Solid,
        Rule_PatchDef,
        Rule_PatchDefColumn,
        Rule_PatchDefAnchor,
        Rule_Side,
        Rule_KeyValuePair,
        Rule_TextureName
    }
}
