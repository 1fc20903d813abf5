/*
 * Builds successor templates. Each symbol becomes an LSystemNodeGenerator, and each argument text
 * becomes a MathExpression bound to variableIndex, so variable names resolve to positions in the
 * matched node's values. The map is the predecessor's own dictionary reference, passed in by
 * parseLSystemRules.
 */
using System.Collections.Generic;
using System.Linq;

namespace ConsoleLSystem
{
    public class LSystemWordGeneratorBuilder : LSystemGeneralWordBuilder
    {
        public Dictionary<string, int> variableIndex { get; }

        public LSystemWordGeneratorBuilder(Dictionary<string, int> variable_index)
        {
            variableIndex = variable_index;
        }

        public override LSystemNode createLSystemNode(string name, int values_number)
        {
            return new LSystemNodeGenerator(name, values_number);
        }

        public override void fillArguments(LSystemNode node, string[] arguments_strings)
        {
            MathExpression[] arguments = arguments_strings.Select(argument => new MathExpression(variableIndex, argument)).ToArray();
            ((LSystemNodeGenerator)node).fillArguments(arguments);
        }
    }
}
