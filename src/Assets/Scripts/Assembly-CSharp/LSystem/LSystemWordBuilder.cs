/*
 * Builds axiom nodes. Each symbol becomes a plain LSystemNode, and its comma-separated arguments
 * are parsed as floats with invariant culture. Text that is not a number throws FormatException.
 */
using System;
using System.Globalization;
using System.Linq;

namespace ConsoleLSystem
{
    public class LSystemWordBuilder : LSystemGeneralWordBuilder
    {
        
        public override LSystemNode createLSystemNode(String name, int values_number)
        {
            LSystemNodeLiteral node_literal = new LSystemNodeLiteral(name, values_number);            
            return new LSystemNode(node_literal);
        }

        public override void fillArguments(LSystemNode node, String[] arguments_strings)
        {
            for (int j = 0; j < arguments_strings.Length; ++j)
                node.literal.values[j] = float.Parse(arguments_strings[j], NumberStyles.Any, CultureInfo.InvariantCulture);
        }
    }
}
