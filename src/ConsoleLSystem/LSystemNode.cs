/*
 * Represents a branching L-system string as a tree. Each node holds one literal, a list of side
 * branches that print in brackets, and an optional main child that continues the same chain.
 * Helpers return a node's branches plus its main child, the last node of its main chain, a
 * recursive copy, and the bracketed text form. The text form walks the main chain in a loop and
 * recurses only into branches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ConsoleLSystem
{
    public class LSystemNode
    {
        private LSystemNode _parent;
        public LSystemNodeLiteral literal { get; set; }

        public List<LSystemNode> children { get; set; }

        public LSystemNode mainChild { get; set; }

        /// <summary>
        /// Never returns null. A node without a parent yields a new placeholder node named " _ "
        /// with no values, and every call creates a new placeholder, so two results are never the
        /// same object.
        /// </summary>
        public LSystemNode parent {
            get
            {
                if (this._parent == null)
                {
                    return new LSystemNode(new LSystemNodeLiteral(" _ ", 0));
                }
                return this._parent;
            }
            
            set { _parent = value; }
        }

        public LSystemNode (LSystemNodeLiteral nodeLiteral)
        {
            this.literal = nodeLiteral;
            this.children = new List<LSystemNode>();
            this.mainChild = null;   
        }

        public LSystemNode(LSystemNodeLiteral nodeLiteral, List<LSystemNode> children, LSystemNode mainChild)
        {
            this.literal = nodeLiteral;
            this.children = children;
            this.mainChild = mainChild;
        }

        public LSystemNode(LSystemNodeLiteral nodeLiteral, List<LSystemNode> children)
        {
            this.literal = nodeLiteral;
            this.children = children;
            this.mainChild = null;
        }

        /// <summary>
        /// Returns a new list, branches first and the main child last, so callers may change the
        /// list without affecting this node.
        /// </summary>
        public List<LSystemNode> getAllChildren()
        {
            List<LSystemNode> children = new List<LSystemNode>(this.children);
            if (this.mainChild != null)
            {
                children.Add(this.mainChild);
            }
            return children;
        }

        /// <summary>
        /// Copies the subtree recursively. The copies get no parent links, so their parent getter
        /// yields the placeholder until a parent is assigned.
        /// </summary>
        public LSystemNode deep_copy()
        {
            if (this.children.Count() == 0 && this.mainChild == null)
            { 
                return new LSystemNode(new LSystemNodeLiteral(this.literal));
            } else if (this.mainChild != null)
            {
                
                return new LSystemNode(new LSystemNodeLiteral(this.literal), this.children.Select(child => child.deep_copy()).ToList(), mainChild.deep_copy());
            } else
            {
                List<LSystemNode> deepCopyChildren = new List<LSystemNode>();
                foreach (LSystemNode child in this.children)
                {
                    deepCopyChildren.Add(child.deep_copy());
                }
                return new LSystemNode(this.literal, deepCopyChildren, null);
            } 
        }

        private static LSystemNode deepestNode(LSystemNode node)
        {
            while(node.mainChild != null)
            {
                node = node.mainChild;
            }
            return node;
        }

        /// <summary>
        /// Returns the end of this node's main chain. The evaluator attaches the next branches and
        /// successors there.
        /// </summary>
        public LSystemNode newParent()
        {
            return deepestNode(this);
        }
        /// <summary>
        /// Example: A with branch B and main child C, where C has branch D, prints "A[B]C[D]".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(this.literal.ToString());
            LSystemNode node = this;
            while (true)
            {
                foreach (LSystemNode child in node.children)
                {
                    sb.Append("[");
                    sb.Append(child.ToString());
                    sb.Append("]");
                }
                if (node.mainChild == null)
                {
                    break;
                }
                sb.Append(node.mainChild.literal.ToString());
                node = node.mainChild;
            }
            return sb.ToString();
        }
    }
}
