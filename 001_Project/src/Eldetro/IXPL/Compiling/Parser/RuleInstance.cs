/*
 * Interior parse-tree node: a node type plus the array of its child nodes.
 */
namespace Eldetro.IXPL.Compiling.Parser
{
	public class RuleInstance : Node
	{
		public readonly Node[] Children;

		public RuleInstance(NodeType type, Node[] children)
			: base(type)
		{
			Children = children;
		}
	}
}
