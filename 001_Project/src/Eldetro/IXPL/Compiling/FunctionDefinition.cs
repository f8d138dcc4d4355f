/*
 * Holds one compiled function: its FunctionDef, its parameter and local variable lists, and its
 * body statements, all lists starting empty.
 */
using System.Collections.Generic;

namespace Eldetro.IXPL.Compiling
{
    public class FunctionDefinition
    {
        public readonly FunctionDef Function;

        public readonly List<Variable> ParameterVars;
        public readonly List<Variable> LocalVars;
        public List<IStatement> Body;

        public FunctionDefinition(FunctionDef function)
        {
            this.Function = function;
            ParameterVars = new List<Variable>();
            LocalVars = new List<Variable>();
            Body = new List<IStatement>();
        }
    }
}
