/*
 * Holds one symbol of an L-system string: a name, a fixed number of float parameters, and their
 * values. Equality, which context matching uses, compares only the name and the parameter count.
 * ToString renders the symbol as the name followed by its values in parentheses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ConsoleLSystem
{
    public class LSystemNodeLiteral
    {
        public string name { get; }
        public int values_number { get; }
        public float[] values { get; set; }

        public LSystemNodeLiteral(string name, int values_number) 
        {
            this.name = name;
            this.values_number = values_number;
            // New literals start with all values at zero.
            this.values = new float[values_number];
        }

        /// <summary>
        /// Copies the values into a new array, so the copy's values can change independently of the
        /// original's.
        /// </summary>
        public LSystemNodeLiteral(LSystemNodeLiteral other)
        {
            this.name = other.name;
            this.values_number = other.values_number;
            this.values = new float[other.values_number];
            other.values.CopyTo(values, 0);
        }

        /// <summary>
        /// Values are ignored: A(1) == A(5) is true, while A(1) == A(1,2) is false. Both operands
        /// must be non-null, because their members are read directly.
        /// </summary>
        public static bool operator ==(LSystemNodeLiteral thisLiteral, LSystemNodeLiteral other)
        {
            return (thisLiteral.name == other.name) && (thisLiteral.values_number == other.values_number);
        }
        public static bool operator !=(LSystemNodeLiteral thisLiteral, LSystemNodeLiteral other)
        {
            return !((thisLiteral.name == other.name) && (thisLiteral.values_number == other.values_number));
        }

        public override string ToString()
        {
            if (this.values_number == 0)
            {
                return this.name;
            }
            // The capacity is only a size hint. Values print with at most two decimals, so name F
            // with values [1.234, 2] gives "F(1.23,2)".
            StringBuilder sb = new StringBuilder(this.name, this.name.Length+this.values_number*7+4);
            sb.Append("(");
            for (int i = 0; i < this.values_number; i++)
            {
                float val = this.values[i];
                sb.AppendFormat("{0:0.##}", val);
                if (i < this.values_number - 1)
                {
                    sb.Append(",");
                }
            }
            sb.Append(")");
            return sb.ToString();
        }
    }
}
