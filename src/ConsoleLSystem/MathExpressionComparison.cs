/*
 * Pairs two parsed expressions with a float predicate. eval computes the left side, then the right
 * side, with the same variables array, and returns the predicate applied to those two values, for
 * rules to test their conditions.
 */
using System;

namespace ConsoleLSystem
{
    public class MathExpressionComparison
    {
        private MathExpression leftSide;
        private MathExpression rightSide;
        private Func<float, float, bool> comparisonFunction;

        public MathExpressionComparison(MathExpression leftSide, MathExpression rightSide, Func<float, float, bool> comparisonFunction)
        {
            this.leftSide = leftSide;
            this.rightSide = rightSide;
            this.comparisonFunction = comparisonFunction;
        }

        public bool eval(float[] variables)
        {
            return comparisonFunction(leftSide.eval(variables), rightSide.eval(variables));
        }
    }
}
