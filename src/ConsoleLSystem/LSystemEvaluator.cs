/*
 * Performs one parallel rewriting step over a branching L-system string. Every node of the old
 * tree is replaced by the result of the first rule, in list order, that applies to it, or else by
 * a plain node with the same literal. Rules always inspect the old tree, so context checks see the
 * previous generation, while the replacement tree is built separately and swapped in at the end of
 * rewrite. A replacement may be a chain. Its deepest main-chain node becomes the building point,
 * where the old node's branches and its main successor are attached.
 */
using System.Collections.Generic;

namespace ConsoleLSystem
{
    public class LSystemEvaluator
    {
        public LSystemNode lSystemString { get; set; }
        public List<LSystemRule> lSystemRules { get; set; }

        /// <summary>
        /// Literal names that rules skip over when they look for context. It is empty when the
        /// two-argument constructor is used.
        /// </summary>
        public string[] ignored { get; set; }

        public LSystemEvaluator(LSystemNode startingString, List<LSystemRule> rules)
        {
            this.lSystemString = startingString;
            this.lSystemRules = rules;
            this.ignored = new string[] { };
        }

        public LSystemEvaluator(LSystemNode startingString, List<LSystemRule> rules, string[] ignored)
        {
            this.lSystemString = startingString;
            this.lSystemRules = rules;
            this.ignored = ignored;
        }

        /// <summary>
        /// Rule order gives priority: the first rule whose is_aplicable returns true produces the
        /// replacement. The fallback node shares the old node's literal object.
        /// </summary>
        private LSystemNode _rewrite(LSystemNode node)
        {
            foreach (LSystemRule rule in lSystemRules)
            {
                if (rule.is_aplicable(node, this.ignored))
                {
                    return rule.rewrite(node, this.ignored);
                }
            }
            return new LSystemNode(node.literal);
        }

        /// <summary>
        /// Rewrites the branch rooted at node and attaches it as a new branch of parent, with the
        /// parent link set both ways. The main chain is walked with a loop, so recursion depth
        /// grows only with branch nesting, not with chain length.
        /// </summary>
        private void _rewrite_recursive(LSystemNode node, LSystemNode parent)
        {
            LSystemNode child = this._rewrite(node);
            parent.children.Add(child);
            child.parent = parent;

            LSystemNode buildingPoint = child.newParent();

            foreach (LSystemNode childChild in node.children)
            {
                this._rewrite_recursive(childChild, buildingPoint);
            }
            while (node.mainChild != null)
            {
                child = this._rewrite(node.mainChild);
                child.parent = buildingPoint;
                buildingPoint.mainChild = child;
                buildingPoint = child.newParent();
                foreach (LSystemNode childChild in node.mainChild.children)
                {
                    this._rewrite_recursive(childChild, buildingPoint);
                }
                node = node.mainChild;
            }
        }

        public void rewrite()
        {
            LSystemNode newLSystemString = this._rewrite(this.lSystemString);
            LSystemNode buildingPoint = newLSystemString.newParent();

            foreach (LSystemNode child in this.lSystemString.children)
            {
                this._rewrite_recursive(child, buildingPoint);
            }
            // The root's main successors are handled as in _rewrite_recursive. The new root itself
            // is attached to nothing, so its parent getter yields the placeholder.
            LSystemNode oldNode = this.lSystemString;
            while (oldNode.mainChild != null)
            {
                LSystemNode newNode = this._rewrite(oldNode.mainChild);
                newNode.parent = buildingPoint;
                buildingPoint.mainChild = newNode;
                buildingPoint = newNode.newParent();
                foreach (LSystemNode child in oldNode.mainChild.children)
                {
                    this._rewrite_recursive(child, buildingPoint);
                }
                oldNode = oldNode.mainChild;
            }
            this.lSystemString = newLSystemString;
        }
    }
}
