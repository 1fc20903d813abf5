/*
 * Template node for a rule successor that holds one MathExpression per argument. eval walks the
 * template tree and builds a new LSystemNode tree with the same branch and mainChild shape,
 * computing each argument from the matched node's values. fillArguments must have run for any node
 * with arguments before eval, because eval indexes math_expressions for each value. Children are
 * cast to LSystemNodeGenerator, so the whole tree must come from LSystemWordGeneratorBuilder.
 */
namespace ConsoleLSystem
{
    public class LSystemNodeGenerator : LSystemNode
    {
        private MathExpression[] math_expressions;

        public LSystemNodeGenerator(string name, int arguments) : base(new LSystemNodeLiteral(name, arguments)) { }

        public void fillArguments(MathExpression[] math_expressions)
        {
            this.math_expressions = math_expressions;
        }

        /// <summary>
        /// The same values array goes to every expression in the subtree. Each expression picks its
        /// inputs by the indices in the predecessor's variable map.
        /// </summary>
        public LSystemNode eval(float[] values)
        {
            var eval_literal = new LSystemNodeLiteral(literal.name, literal.values_number);

            for (int i = 0; i < eval_literal.values_number; i++)
                eval_literal.values[i] = math_expressions[i].eval(values);                                     

            var eval_node = new LSystemNode(eval_literal);

            foreach (var child in children)
            {
                var node = ((LSystemNodeGenerator)child).eval(values);
                node.parent = eval_node;
                eval_node.children.Add(node);
            }

            if (mainChild!=null)
            {
                var node = ((LSystemNodeGenerator)mainChild).eval(values);
                node.parent = eval_node;
                eval_node.mainChild = node;
            }
            else
            {
                eval_node.mainChild = null;
            }

            return eval_node;
        }
    }
}
