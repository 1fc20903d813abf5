/*
 * Parametric rule with several weighted successors. Matching works as in LSystemRuleParametric. On
 * each rewrite a uniform random number selects a successor through cumulative probability
 * brackets. Each rule instance owns its own Random, seeded when it is constructed.
 */
using System;

namespace ConsoleLSystem
{
    public class LSystemRuleParametricStochastic : LSystemRule
    {
        protected LSystemNodeLiteralVariable predecesor;
        protected LSystemNodeGenerator[] consequents;
        protected float[] probabilities;
        protected MathExpressionComparison[] conditions;
        protected Random random;

        public LSystemRuleParametricStochastic(LSystemNodeLiteralVariable predecesor, MathExpressionComparison[] conditions,
                                       LSystemNodeGenerator[] consequents, float[] probabilities)
        {
            this.predecesor = predecesor;
            this.consequents = consequents;
            this.conditions = conditions;

            // Weights are normalized by their sum, so they need not add up to 1. For weights 1 and
            // 3 the sum is 4, and the stored cumulative values are 0.25 and 1.0.
            float sum = 0;
            foreach (var x in probabilities) sum += x;

            float sum2 = 0;
            // The array has one entry per consequent, so probabilities must hold at least
            // consequents.Length values.
            this.probabilities = new float[consequents.Length];
            for (int i = 0; i < consequents.Length; i++)
            {
                float prob = probabilities[i] / sum;
                this.probabilities[i] = prob + sum2;
                sum2 += prob;
            }

            random = new Random();
        }

        /// <summary>
        /// A single successor with cumulative probability 1, so the draw below always selects index
        /// 0.
        /// </summary>
        public LSystemRuleParametricStochastic(LSystemNodeLiteralVariable predecesor, MathExpressionComparison[] conditions, LSystemNodeGenerator consequent)
        {
            this.predecesor = predecesor;
            this.consequents = new LSystemNodeGenerator[] { consequent };
            this.conditions = conditions;
            this.probabilities = new float[] { 1 };
            random = new Random();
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
            // NextDouble gives a value in [0,1), and the first bracket above it wins. With 0.6 and
            // the brackets [0.25, 1.0], index 1 is chosen.
            double prob = random.NextDouble();
            int index = 0;
            for (int i = 0; i < probabilities.Length; i++)
                if (prob < probabilities[i])
                {
                    index = i;
                    break;
                }

            // The number is drawn before the applicability test, so the random sequence also
            // advances for nodes that do not match.
            if (is_aplicable(processed_node, ignored))
                return consequents[index].eval(processed_node.literal.values);
            return new LSystemNode(processed_node.literal);
        }
    }
}
