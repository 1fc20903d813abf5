/*
 * Contract for rewrite rules: a test for whether a node matches, and the subtree that replaces it.
 */
using System;

namespace ConsoleLSystem
{
    public abstract class LSystemRule
    {
        public abstract bool is_aplicable(LSystemNode processed_node, String[] ignored);
        public abstract LSystemNode rewrite(LSystemNode processed_node, String[] ignored);
    }
}
