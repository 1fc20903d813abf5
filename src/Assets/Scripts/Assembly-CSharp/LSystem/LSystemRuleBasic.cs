/*
 * Non-parametric rule. A node whose literal equals input is replaced by a deep copy of output, so
 * rewrites never share nodes. Any other node gets a new node built from its own literal.
 */
using System;


namespace ConsoleLSystem
{
    public class LSystemRuleBasic : LSystemRule
    {
        LSystemNodeLiteral input;
        LSystemNode output;

        public LSystemRuleBasic(LSystemNodeLiteral input, LSystemNode output)
        {
            this.input = input;
            this.output = output;
        }

        public override bool is_aplicable(LSystemNode processed_node, String[] ignored)
        {  
            if (processed_node.literal == input)
                return true;
            return false;
        }

        public override LSystemNode rewrite(LSystemNode processed_node, String[] ignored)
        {
            if (is_aplicable(processed_node, ignored))
                return output.deep_copy();
            return new LSystemNode(processed_node.literal);
        }
    }
}
