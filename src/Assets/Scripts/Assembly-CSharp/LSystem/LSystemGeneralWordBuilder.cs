/*
 * Factory interface that parseWord uses to create a node for each symbol and then fill its
 * parenthesized arguments.
 */
using System;

namespace ConsoleLSystem
{
    public abstract class LSystemGeneralWordBuilder
    {
        public abstract LSystemNode createLSystemNode(String name, int values_number);

        public abstract void fillArguments(LSystemNode node, String[] arguments_strings);
    };
}
