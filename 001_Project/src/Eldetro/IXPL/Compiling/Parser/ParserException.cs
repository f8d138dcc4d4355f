/*
 * Exception type that carries only a message string.
 */
using System;

namespace Eldetro.IXPL.Compiling.Parser
{
	public class ParserException : Exception
	{
		public ParserException(string message)
			: base(message)
		{
		}
	}
}
