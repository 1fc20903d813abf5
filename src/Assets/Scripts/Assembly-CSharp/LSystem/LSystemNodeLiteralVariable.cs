/*
 * Predecessor literal that also maps each variable name to the index its value has in the arrays
 * passed to conditions and expressions.
 */
using System.Collections.Generic;

namespace ConsoleLSystem
{
    public class LSystemNodeLiteralVariable : LSystemNodeLiteral
    {
        public Dictionary<string, int> variableIndex { get; }

        public LSystemNodeLiteralVariable(string name, int values_number, Dictionary<string, int> variableIndex) : base(name, values_number)
        {
            this.variableIndex = variableIndex;
        }
    }
}
