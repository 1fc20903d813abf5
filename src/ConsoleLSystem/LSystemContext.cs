/*
 * Decides whether a node's neighbourhood matches a context-sensitive rule, and gathers the numbers
 * that the rule's conditions and consequent will read. A context holds an expected preceding
 * literal, an expected succeeding literal, or both, and two flags saying which sides are checked.
 * isAplicable climbs past ignored names to find the real predecessor, and searches breadth-first
 * down through ignored children for the successor. Literals match by name and value count only,
 * through the overloaded operators of LSystemNodeLiteral.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConsoleLSystem
{
    public class LSystemContext
    {
        /// <summary>
        /// Flags for which sides isAplicable checks. The parameterless constructor leaves both
        /// false, so a context built that way matches every node until one of the setters runs.
        /// </summary>
        private bool isPreceding;
        private bool isSucceeding;

        public LSystemNodeLiteral parent { get; set; }
        public LSystemNodeLiteral child { get; set; }

        public LSystemNodeLiteral mid { get; set; }

        public LSystemContext(LSystemNodeLiteral parent, LSystemNodeLiteral child)
        {
            this.parent = parent;
            this.child = child;
            this.isPreceding = true;
            this.isSucceeding = true;
        }

        public LSystemContext() 
        {        
        }

        public void setOnlyPreceding(LSystemNodeLiteral parent)
        {
            this.parent = parent;
            this.mid = mid;
            this.isPreceding = true;
            this.isSucceeding = false;
        }
        public void setOnlySucceeding(LSystemNodeLiteral child)
        {
            this.child = child;
            this.isPreceding = false;
            this.isSucceeding = true;
        }

        /// <summary>
        /// Variables come out in this order: preceding values, then the node's own values, then the
        /// successor's values. For example, node A(1) followed by B(2), with only a succeeding B
        /// set, gives [1, 2]. On any failure, variables is an empty array.
        /// </summary>
        public bool isAplicable(LSystemNode node, string[] ignored, out float[] variables)
        {
            List<float> val = new List<float>();

            // Climbs past ignored ancestors. A node with no real parent yields the placeholder
            // named " _ " from the parent getter, which ends the climb.
            LSystemNode correct_parent = node.parent;
            while (ignored.Contains(correct_parent.literal.name))
            {
                correct_parent = correct_parent.parent;
            }

            if (this.isPreceding && (this.parent != correct_parent.literal))
            {
                variables = new float[0]; 
                return false;
            } else if (this.isPreceding) {
                val.AddRange(correct_parent.literal.values);
            }

            val.AddRange(node.literal.values);

            if (this.isSucceeding)
            {
                bool found = false;

                Queue<LSystemNode> queue = new Queue<LSystemNode>();

                // Direct branches and the main child are checked in the order getAllChildren gives
                // them. Ignored ones are queued so that their own children are searched next,
                // level by level, and the first match stops the search.
                foreach (var children_node in node.getAllChildren())
                {
                    if (ignored.Contains(children_node.literal.name))
                    {
                        queue.Enqueue(children_node);
                    }
                    if (children_node.literal == this.child)
                    {
                        found = true;
                        val.AddRange(children_node.literal.values);
                        break;
                    }
                }

                while (queue.Count > 0)
                {
                    if(found) break;
                    foreach (var children_node in queue.Dequeue().getAllChildren())
                    {
                        if (ignored.Contains(children_node.literal.name))
                        {
                            queue.Enqueue(children_node);
                        }
                        if (children_node.literal == this.child)
                        {
                            found = true;
                            val.AddRange(children_node.literal.values);
                            break;
                        }
                    }

                }
                if (!found)
                {
                    variables = new float[0];
                    return false;
                }
            }
            variables = val.ToArray();
            return true;
        }
    }
}
