/*
 * Defines the tree a parser builds: a RuleInstance holds child nodes, and a Token holds matched
 * text, its line and character position, and the filler tokens before it. Every node has a
 * NodeType fixed at construction, but a Token created as Tok_Name whose text is a listed keyword
 * gets that keyword's type instead.
 */
using System;
using System.Collections.Generic;

namespace Eldetro.Daldarix.Mb3TXTParser
{
    public abstract class Node
    {

        public readonly NodeType Type;
        /// <summary>
        /// Drops everything up to and including the first underscore of the enum name, so
        /// Tok_KeyBrush gives "KeyBrush"; a name with no underscore comes back whole, since IndexOf
        /// returns -1 and the start index becomes 0.
        /// </summary>
        public static string TypeName(NodeType type) { var n = type.ToString(); return n.Substring(n.IndexOf('_') + 1); }

        public Node(NodeType type)
        {
            this.Type = type;
        }
    }
    public class RuleInstance : Node
    {
        public readonly Node[] Children;

        public RuleInstance(NodeType type, Node[] children) : base(type)
        {
            Children = children;
        }
    }
    public class Token : Node
    {
        public readonly Token[] PrecedingFillerTokens;
        public readonly string Image;
        public readonly int LineNr, CharNr;

        /// <summary>
        /// Matches text exactly and case-sensitively; Add throws if the static constructor lists a
        /// keyword twice.
        /// </summary>
        static Dictionary<String, NodeType> specForTok_Name = new Dictionary<string, NodeType>();
        static Token()
        {
            specForTok_Name.Add("anchors", NodeType.Tok_KeyAnchors);
            specForTok_Name.Add("brush", NodeType.Tok_KeyBrush);
            specForTok_Name.Add("computedFeatures", NodeType.Tok_KeyComputedFeatures);
            specForTok_Name.Add("false", NodeType.Tok_KeyFalse);
            specForTok_Name.Add("normals", NodeType.Tok_KeyNormals);
            specForTok_Name.Add("patch9", NodeType.Tok_KeyPatch9);
            specForTok_Name.Add("plane", NodeType.Tok_KeyPlane);
            specForTok_Name.Add("points", NodeType.Tok_KeyPoints);
            specForTok_Name.Add("polygon", NodeType.Tok_KeyPolygon);
            specForTok_Name.Add("true", NodeType.Tok_KeyTrue);
            specForTok_Name.Add("world", NodeType.Tok_KeyWorld);
        }
        static NodeType specializeType(NodeType type, String image)
        {
            NodeType specialized;
            switch (type)
            {
                // "brush" becomes Tok_KeyBrush, while "Brush" or any unlisted text stays Tok_Name.
                case NodeType.Tok_Name: return specForTok_Name.TryGetValue(image, out specialized) ? specialized : type;
                default: return type;
            }
        }

        /// <summary>
        /// The type is specialized in the base call, so Type is final as soon as the token exists.
        /// </summary>
        public Token(Token[] precedingFillerTokens, NodeType type, string image, int lineNr, int charNr) : base(specializeType(type, image))
        {
            PrecedingFillerTokens = precedingFillerTokens;
            Image = image;
            LineNr = lineNr;
            CharNr = charNr;
        }
    }
}
