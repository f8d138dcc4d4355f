/*
 * An exception that carries only a message, with no inner exception.
 */
using System;

namespace Eldetro.Daldarix.Mb3TXTParser
{
    public class ParserException : Exception
    {
        public ParserException(string message) : base(message)
        {
        }
    }
}
