/*
 * Token kinds, including the keyword tokens prefixed Tok_Key, come before grammar-rule kinds;
 * values are implicit from zero, so member order fixes each number.
 */
namespace Eldetro.Daldarix.Mb3TXTParser {
    public enum NodeType {
        Tok_EOF,
        Tok_Name,
        Tok_KeyAnchors,
        Tok_KeyBrush,
        Tok_KeyComputedFeatures,
        Tok_KeyFalse,
        Tok_KeyNormals,
        Tok_KeyPatch9,
        Tok_KeyPlane,
        Tok_KeyPoints,
        Tok_KeyPolygon,
        Tok_KeyTrue,
        Tok_KeyWorld,
        Tok_FloatLiteral,
        Tok_IntLiteral,
        Tok_Comma,
        Tok_LBracket,
        Tok_LPar,
        Tok_RBracket,
        Tok_RPar,
        Tok_Whitespace,
        /// <summary>
        /// Rule_Start is 21, one past Tok_Whitespace at 20.
        /// </summary>
        Rule_Start,
        Rule_World,
        Rule_Brush,
        Rule_Plane,
        Rule_Patch9,
        Rule_Vec3List
    }
}
