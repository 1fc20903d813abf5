/*
 * Turns a comparison string such as "a>5" into a MathExpressionComparison, built from two
 * MathExpressions and one of three predicates. Operators are searched for in a fixed order,
 * two-character ones first, so "a<=b" is not split at '<'. For '>' and '>=' the two sides are
 * swapped, so only the le and leq predicates are needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConsoleLSystem
{
    public class MathExpressionComparasionParser
    {
        /// <summary>
        /// Strictly less than. The '&gt;' case uses it with the operands swapped.
        /// </summary>
        static private bool le(float a, float b)
        {
            return a < b;
        }
        static private bool leq(float a, float b)
        {
            return a <= b;
        }
        /// <summary>
        /// Exact float equality, so the results of arithmetic must match to the last bit.
        /// </summary>
        static private bool eq(float a, float b)
        {
            return a == b;
        }

        static public MathExpressionComparison parse(Dictionary<string, int> variableNames, string expression_string)
        {
            if (expression_string.Contains("<="))
            {
                string[] parts = expression_string.Split(new string[] { "<=" }, StringSplitOptions.None).Select(s => s.Trim()).ToArray();
                return new MathExpressionComparison(new MathExpression(variableNames, parts[0]), new MathExpression(variableNames, parts[1]), leq);
            }
            else if (expression_string.Contains(">="))
            {
                string[] parts = expression_string.Split(new string[] { ">=" }, StringSplitOptions.None).Select(s => s.Trim()).ToArray();
                // Example: "a>=3" yields leq(3, a), which is true when a is 3 or more.
                return new MathExpressionComparison(new MathExpression(variableNames, parts[1]), new MathExpression(variableNames, parts[0]), leq);
            }
            else if (expression_string.Contains("=="))
            {
                string[] parts = expression_string.Split(new string[] { "==" }, StringSplitOptions.None).Select(s => s.Trim()).ToArray();
                return new MathExpressionComparison(new MathExpression(variableNames, parts[1]), new MathExpression(variableNames, parts[0]), eq);
            }
            else if (expression_string.Contains("<"))
            {
                string[] parts = expression_string.Split('<').Select(s => s.Trim()).ToArray();
                return new MathExpressionComparison(new MathExpression(variableNames, parts[0]), new MathExpression(variableNames, parts[1]), le);
            }
            else if (expression_string.Contains(">"))
            {
                string[] parts = expression_string.Split('>').Select(s => s.Trim()).ToArray();
                // Example: "a>5" splits into "a" and "5" and yields le(5, a), which is true only
                // when a exceeds 5. If the operator appears more than once, only the first two
                // pieces are used.
                return new MathExpressionComparison(new MathExpression(variableNames, parts[1]), new MathExpression(variableNames, parts[0]), le);
            }
            else
            {
                throw new Exception($"comparison operation not recognized in {expression_string}");
            }           
        }
    }
}
