/*
 * A parametric, stochastic rule that also requires a context match. is_aplicable checks the name
 * and parameter count against the predecessor, then asks the LSystemContext for the variables,
 * then evaluates every condition with them. rewrite picks one consequent by a random roll and
 * evaluates it with the same variables. Both methods recompute the context match, so rewrite
 * depends only on the node and not on anything left behind by is_aplicable.
 */
namespace ConsoleLSystem
{
    public class LSystemRuleParametricStochasticContext : LSystemRuleParametricStochastic
    {
        private LSystemContext context;
        public LSystemRuleParametricStochasticContext(LSystemNodeLiteralVariable predecesor, MathExpressionComparison[] conditions, LSystemNodeGenerator[] consequents, float[] probabilities, LSystemContext context) 
            : base(predecesor, conditions, consequents, probabilities)
        {
            this.context = context;
        }
        public LSystemRuleParametricStochasticContext(LSystemNodeLiteralVariable predecesor, MathExpressionComparison[] conditions, LSystemNodeGenerator consequent, LSystemContext context)
            : base(predecesor, conditions, consequent)
        {
            this.context = context;
        }


        /// <summary>
        /// When the context is not met, the conditions are never evaluated, since they need the
        /// context's variables.
        /// </summary>
        public override bool is_aplicable(LSystemNode processed_node, string[] ignored)
        {
            if (processed_node.literal.name != this.predecesor.name || processed_node.literal.values_number != this.predecesor.values_number)
            {
                return false;
            }
            
            float[] variables = new float[0];
            if (!context.isAplicable(processed_node, ignored, out variables))
            {
                return false;
            }

            foreach (MathExpressionComparison comparison in this.conditions)
            {
                if (!comparison.eval(variables))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs the same checks as the public overload, but also hands the variables back for
        /// rewrite.
        /// </summary>
        private bool is_aplicable(LSystemNode processed_node, string[] ignored, out float[] variables)
        {
            variables = new float[0];

            if (processed_node.literal.name != this.predecesor.name || processed_node.literal.values_number != this.predecesor.values_number)
            {
                return false;
            }
           
            if (!context.isAplicable(processed_node, ignored, out variables))
            {
                return false;
            }

            foreach (MathExpressionComparison comparison in this.conditions)
            {
                if (!comparison.eval(variables))
                {
                    return false;
                }
            }

            return true;
        }

        public override LSystemNode rewrite(LSystemNode processed_node, string[] ignored)
        {
            // Probabilities are compared in order as thresholds. With [0.3, 1.0], a roll of 0.5
            // fails 0.3, passes 1.0, and picks consequent 1. If no threshold exceeds the roll,
            // consequent 0 is used.
            double roll = random.NextDouble();
            int i = 0;
            for (int j = 0; j < this.probabilities.Length; j++)
            {
                if (roll < this.probabilities[j])
                {
                    i = j;
                    break;
                }
            }
            // If the node fails the checks here, a new node with the same literal is returned
            // instead of a consequent.
            if (is_aplicable(processed_node, ignored, out float[] variables))
            {
                return this.consequents[i].eval(variables);
            }
            return new LSystemNode(processed_node.literal);
        }

    }
}
