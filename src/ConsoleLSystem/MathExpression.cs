/*
 * Parses infix arithmetic over named variables into a tree of function nodes, and evaluates that
 * tree against a float array. parse finds the operator with the lowest precedence outside
 * parentheses, splits the string there, and recurses on both sides. A string with no such operator
 * becomes a negation, a RANDOM leaf, a variable lookup or a number. Variable names are turned into
 * array indices at parse time, so eval only indexes the array it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConsoleLSystem
{
    public class MathExpressionNode
    {
        private Func<float[], float[], float> function; // functions have 2 args, first the child nodes second the variables
        private MathExpressionNode[] childNodes; 

        public MathExpressionNode(Func<float[], float[], float> function, MathExpressionNode[] childNodes)
        {
            this.function = function;
            this.childNodes = childNodes;
        }

        /// <summary>
        /// Evaluates the children first, then applies this node's function to their results and the
        /// same variables array. Leaves have no children and return a constant, a random draw, or
        /// one entry of the variables.
        /// </summary>
        public float eval(float[] variables)
        {
            float[] childrenVal = this.childNodes.Select(node => node.eval(variables)).ToArray();
            return this.function(childrenVal, variables);
        }
    }

    public class MathExpression
    {
        /// <summary>
        /// One generator is shared by all RANDOM leaves of all expressions, and each evaluation
        /// draws a new value in [0, 1).
        /// </summary>
        static Random random = new Random();
        private MathExpressionNode rootNode;

        public float eval(float[] variables)
        {
            return rootNode.eval(variables);
        }

        static private float negate(float[] children, float[] variables)
        {
            return -children[0];
        }

        static private float mulitply(float[] children, float[] variables)
        {
            return children[0] * children[1];
        }

        static private float power(float[] children, float[] variables)
        {
            return (float)Math.Pow(children[0], children[1]);
        }

        static private float divide(float[] children, float[] variables)
        {
            return children[0] / children[1];
        }
        static private float add(float[] children, float[] variables)
        {
            return children[0] + children[1];
        }
        static private float subtract(float[] children, float[] variables)
        {
            return children[0] - children[1];
        }

        /// <summary>
        /// Lower numbers bind more loosely, so the string is split at them first: + and - at 1, *
        /// and / at 3, ^ at 4.
        /// </summary>
        static private Dictionary<char, int> expression_hierarchy = new Dictionary<char, int>() { { '^', 4 }, { '*', 3 }, { '/', 3 }, { '+', 1 }, { '-', 1 } };

        
        static private MathExpressionNode parse(Dictionary<string, int> variableNames, string expression_string)
        {
            expression_string = expression_string.Trim();

            int smallest_hierarchy_operator = -1;
            int lowest_hierarchy = 1000;

            //we look for the operator with the lowest number that's not inside parenthesis.
            for (int i = 0; i < expression_string.Length; i++)
            {
                if (expression_string[i] == '(')
                {
                    // Skips over a parenthesised group, so operators inside it are not considered
                    // at this level. When the returned position shows the group spans the whole
                    // string, its inner text is parsed instead.
                    int enclosed_parenthesis_id = LSystemFileParser.countParenthesisEnd(expression_string.Substring(i), '(', ')');
                    if (enclosed_parenthesis_id == expression_string.Length - 2) // the whole expression is encloded by parenthesis; we dont do that
                    {
                        return parse(variableNames, expression_string.Substring(1, enclosed_parenthesis_id));
                    }
                    else
                    {
                        i += enclosed_parenthesis_id+1;
                    }
                }
                else
                {
                    int hierarchy;
                    if (expression_hierarchy.TryGetValue(expression_string[i], out hierarchy) && i > 0) // not i>=0 cause if a minus sign is the first element be interpret as part of a number
                    {
                        // Example: in "a*-2" the '-' follows '*', so the split is at '*' and the
                        // right side "-2" becomes a negation.
                        if (expression_hierarchy.ContainsKey(expression_string[i - 1]) && expression_string[i] == '-') // a minus right after an operator is a sign, not an operation
                        {
                            continue;
                        }
                        // Using <= keeps the rightmost of equally weak operators, which makes
                        // chains left-associative. "8-2-1" splits at the second '-' into (8-2)-1 =
                        // 5, and "2^3^2" becomes (2^3)^2 = 64.
                        if (hierarchy <= lowest_hierarchy)
                        {
                            lowest_hierarchy = hierarchy;
                            smallest_hierarchy_operator = i;
                        }
                    }
                }
            }

            // we split the string accordingly and recursive parse 
            if (smallest_hierarchy_operator > 0)
            {
                MathExpressionNode leftSide = parse(variableNames, expression_string.Substring(0, smallest_hierarchy_operator));
                MathExpressionNode rightSide = parse(variableNames, expression_string.Substring(smallest_hierarchy_operator + 1));
                MathExpressionNode[] childNodes = new MathExpressionNode[2] { leftSide, rightSide };

                switch (expression_string[smallest_hierarchy_operator])
                {
                    case '*':
                        return new MathExpressionNode(mulitply, childNodes);
                    case '/':
                        return new MathExpressionNode(divide, childNodes);
                    case '+':
                        return new MathExpressionNode(add, childNodes);
                    case '-':
                        return new MathExpressionNode(subtract, childNodes);
                    case '^':
                        return new MathExpressionNode(power, childNodes);
                    default: throw new Exception($"unknown operation {expression_string[smallest_hierarchy_operator]} in {expression_string}");
                }
            }
            else
            {
                // Reached only when no operator was chosen. A leading minus then negates the rest,
                // so "-3" parses as negate(3).
                if (expression_string[0] == '-')
                {
                    MathExpressionNode[] childNodes = new MathExpressionNode[1] { parse(variableNames, expression_string.Substring(1)) };
                    return new MathExpressionNode(negate, childNodes);
                }
                if (expression_string == "RANDOM")
                {
                    // Yields a new value on every evaluation, not once at parse time.
                    return new MathExpressionNode((float[] children, float[] arguments) => { return (float)random.NextDouble(); }, new MathExpressionNode[0]);
                }

                int index;
                if (variableNames.TryGetValue(expression_string.Trim(), out index))
                {
                    // The index is captured now, and eval later reads the arguments at that
                    // position. The array passed to eval must therefore be long enough for every
                    // variable the expression uses.
                    return new MathExpressionNode((float[] children, float[] arguments) => { return arguments[index]; }, new MathExpressionNode[0]);
                }
            }
            try
            {
                // Uses the invariant culture, so '.' is the decimal separator. Any parse failure
                // is rethrown as an Exception that names the text.
                float value = float.Parse(expression_string, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
                return new MathExpressionNode((float[] children, float[] arguments) => { return value; }, new MathExpressionNode[0]);
            }
            catch (Exception)
            {
                throw new Exception($"can't parse ``{expression_string}``. It's not a number nor a known variable");
            }
        }

        public MathExpression(Dictionary<string, int> variableNames, string expression_string)
        {
            this.rootNode = parse(variableNames, expression_string);
        }

    }
}
