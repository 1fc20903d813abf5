/*
 * Parametric rule. A node matches when its literal has the predecessor's name and value count and
 * its values pass every condition. An empty conditions array means name and count alone decide. On
 * a match, the consequent template is evaluated with the node's values, and the conditions and
 * expressions read those values by the indices fixed in the predecessor's variableIndex. A node
 * that does not match is rebuilt from its own literal.
 */
using System;

namespace ConsoleLSystem
{
    public class LSystemRuleParametric : LSystemRule
    {
        LSystemNodeLiteralVariable predecesor;
        LSystemNodeGenerator consequent;
        MathExpressionComparison[] conditions;
        public LSystemRuleParametric(LSystemNodeLiteralVariable predecesor, MathExpressionComparison[] conditions, LSystemNodeGenerator consequent)
        {
            this.predecesor = predecesor;
            this.consequent = consequent;
            this.conditions = conditions;
        }

        public override bool is_aplicable(LSystemNode processed_node, String[] ignored)
        {
            if (processed_node.literal.name != predecesor.name || processed_node.literal.values_number != predecesor.values_number)
                return false;

            foreach (MathExpressionComparison condition in conditions)
                if (!condition.eval(processed_node.literal.values))
                    return false;
            return true;
        }

        public override LSystemNode rewrite(LSystemNode processed_node, String[] ignored)
        {
            if (is_aplicable(processed_node, ignored))
                return consequent.eval(processed_node.literal.values);
            return new LSystemNode(processed_node.literal);
        }
    }
}
