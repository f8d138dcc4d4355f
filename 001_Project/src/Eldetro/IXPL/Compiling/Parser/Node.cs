/*
 * Base of parse-tree nodes; TypeName drops a node type's name up to and including its first
 * underscore.
 */
using System;

namespace Eldetro.IXPL.Compiling.Parser
{
	public abstract class Node
	{
		public readonly NodeType Type;

		public static string TypeName(NodeType type)
		{
			string fullname = type.ToString();
			return fullname.Substring(fullname.IndexOf('_') + 1);
		}

		public Node(NodeType type)
		{
			Type = type;
		}
	}
}
