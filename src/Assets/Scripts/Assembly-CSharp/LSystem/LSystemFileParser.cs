/*
 * Reads a text description of an L-system and turns it into an LSystemEvaluator made of an axiom
 * word, a list of rewrite rules and the symbols to ignore. parseLSystem scans the lines for the
 * "#axiom", "#ignore" and "#rules" directives and shares one StreamReader with parseLSystemRules,
 * which consumes lines up to "#rules end" so the outer loop resumes after that block. parseWord
 * turns a word into a node tree: bracketed groups become ordered branch children, and the rest of
 * the word becomes a chain of mainChild links. The builder chooses the node kind: numeric literals
 * for the axiom, and expression templates bound to the predecessor's variables for rule
 * successors. getPredecesorContext splits a "left < pred > right" predecessor and numbers its
 * variables in the order left, predecessor, right.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;


namespace ConsoleLSystem
{
    public class LSystemFileParser
    {

        /// <summary>
        /// Expects line[0] to be the opening character and scans from index 1, so it returns the
        /// length of the text between the opener and its matching closer. For "(a,b)x" pos reaches
        /// 3 at ')' and 3 is returned. With no matching closer the index runs past the end and
        /// throws.
        /// </summary>
        public static int countParenthesisEnd(String line, char opening_char, char closing_char)
        {
            int nesting = 1;
            int pos = -1;
            while (nesting > 0)
            {
                pos++;
                Char signum = line[1 + pos];
                if (signum == opening_char)
                    nesting++;
                if (signum == closing_char)
                    nesting--;
            }
            return pos;
        }

        /// <summary>
        /// Counts round and square brackets separately, so it checks only that each kind is
        /// balanced and that no prefix closes more than it has opened.
        /// </summary>
        public static bool parenthesisCheck(String line)
        {
            int nesting_round = 0;
            int nesting_square = 0;
            foreach (Char signum in line)
            {
                if (signum == '(')
                    nesting_round++;
                if (signum == ')')
                    nesting_round--;
                if (signum == '[')
                    nesting_square++;
                if (signum == ']')
                    nesting_square--;

                if (nesting_square < 0 || nesting_round < 0)
                    return false;
            }
            return (nesting_round == 0 && nesting_square == 0);
        }


        /* parsing */
        public static LSystemNode parseWord(String line, LSystemGeneralWordBuilder builder)
        {
            int position = 0;
            int old_pos;
            LSystemNode node;

            // there is no literalName - there is only branch speciffication
            if (line[0] == '[')
            {
                // A word that starts with a branch gets a nameless root with no values, and the
                // branches hang from that root.
                node = builder.createLSystemNode("", 0);
            }
            else
            {
                // Every symbol name is exactly one character, so "AB" becomes two nodes, not one.
                String name_value = line.Substring(0, 1);

                if (line.Length > 1 && line[1] == '(')
                {
                    /* we find only one nesting level */
                    int pos = countParenthesisEnd(line.Substring(1), '(', ')');
                    // The start index 2 skips the name and '('. For "A(1,2)[B]C" pos is 3, so the
                    // argument text is "1,2".
                    String[] values_strings = line.Substring(2, pos).Split(',');

                    node = builder.createLSystemNode(name_value, values_strings.Length);
                    builder.fillArguments(node, values_strings);

                    // Moves past the name, both parentheses and pos characters of arguments, so it
                    // lands on '[' at index 6 in the example.
                    position += pos + 3;
                }
                else
                {
                    position++;
                    node = builder.createLSystemNode(line.Substring(0, 1), 0);
                }
            }
            while (line.Length > position && line[position] == '[')
            { // parse branch
                old_pos = countParenthesisEnd(line.Substring(position), '[', ']');
                // Parses only the text inside the brackets. For "[B]C" old_pos is 1 and the child
                // word is "B".
                LSystemNode node_child = parseWord(line.Substring(position + 1, old_pos), builder);

                // Skips both brackets, so in the example position moves to 9, which is 'C'.
                position = position + old_pos + 2;
                node_child.parent = node;
                node.children.Add(node_child);
            }

            // Whatever follows the branches is parsed recursively as the next symbol in the main
            // line, so each remaining symbol adds one mainChild level.
            if (line.Length > position)
            {
                LSystemNode node_child = parseWord(line.Substring(position), builder);
                node_child.parent = node;
                node.mainChild = node_child;
            }

            return node;
        }


        /// <summary>
        /// Takes a one-character name and, if there is more text, assumes the form "A(x,y)" and
        /// maps each variable to its position: x→0, y→1. "A" alone yields an empty map. A repeated
        /// variable name makes Dictionary.Add throw.
        /// </summary>
        public static LSystemNodeLiteralVariable parsePredecesor(String line)
        {
            String name = line.Substring(0, 1);
            Dictionary<String, int> variable_index = new Dictionary<string, int>();
            if (line.Length > 1)
                foreach (var variable in line.Substring(2, line.Length - 3).Split(',').Select((String variable_name, int Index) => new { name = variable_name, Index }))
                {
                    variable_index.Add(variable.name, variable.Index);
                }

            return new LSystemNodeLiteralVariable(name, variable_index.Count, variable_index);
        }


        public static LSystemEvaluator parseLSystem(System.IO.StreamReader sr)
        {
            String line;
            int line_number = 0;
            String[] ignoredStrings = new String[0];
            LSystemNode axiom = null;
            List<LSystemRule> lSystemRules = null;

            while ((line = sr.ReadLine()) != null)
            {
                line_number++;

                if (line.Trim() == "#axiom")
                {
                    // The axiom is taken from the line after "#axiom". Because line is replaced
                    // here, the checks below run on the axiom text, not on the directive.
                    line = sr.ReadLine();
                    if (!LSystemFileParser.parenthesisCheck(line))
                        throw new Exception(String.Format("In line {0} invalid syntax", line_number));

                    axiom = LSystemFileParser.parseWord(line, new LSystemWordBuilder());
                }
                if (line.Trim().Split(' ')[0].Trim() == "#ignore")
                {
                    // Splits on single spaces and drops empty tokens, so "#ignore  + -" yields
                    // ["+", "-"]. A later "#ignore" line replaces the earlier list.
                    ignoredStrings = line.Trim().Split(' ').Where(x => x != "#ignore" && x.Length>0).Select(x => x.Trim()).ToArray();
                }

                if (line.Trim() == "#rules")
                {
                    // After this returns, the reader is positioned past "#rules end", or at the
                    // end of the stream.
                    lSystemRules = parseLSystemRules(sr);
                }
            }

            // axiom or lSystemRules stay null when their section is absent from the file.
            return new LSystemEvaluator(axiom, lSystemRules, ignoredStrings);
        }

        private static List<LSystemRule> parseLSystemRules(System.IO.StreamReader sr)
        {
            List<LSystemRule> lSystemRules = new List<LSystemRule>();
            // Matches the separator between the two sides of a rule, such as "->" or "-0.5>". Only
            // its text is used, as the string to split on.
            Regex strictArrow = new Regex("-(\\d*\\.?\\d*){1}>");
            // Matches a probability such as "p=0.3" at the start of a stochastic successor line.
            Regex strictProbability = new Regex("p=(\\d+\\.?\\d*){1}");

            String strRule;
            while ((strRule = sr.ReadLine())!=null && strRule.Trim() != "#rules end")
            {
                

                    try
                    {
                        // Blank lines and lines starting with '#' are skipped. The continue works
                        // inside the try and reads the next line.
                        if (strRule.Length == 0 || strRule[0] == '#') //comment
                            continue;

                        MathExpressionComparison[] conditions = new MathExpressionComparison[0];
                        var match = strictArrow.Match(strRule);
                        String[] pieces = strRule.Split(new String[] { match.Value }, StringSplitOptions.None);
                        // The left side has the form "predecessor : conditions". A second ':'
                        // would be ignored because only pieces 0 and 1 are read.
                        String[] leftPiece = pieces[0].Split(':');

                        LSystemContext context;
                        LSystemNodeLiteralVariable predecesor;

                        getPredecesorContext(leftPiece[0], out predecesor, out context);

                        if (leftPiece.Length > 1)
                        {
                            /* variables definition */
                            String[] conditions_text = leftPiece[1].Trim().Split(';');
                            // Conditions are separated by ';' and are resolved against the merged
                            // variable map, so they can refer to context variables as well as
                            // predecessor variables.
                            conditions = conditions_text.Select(text => MathExpressionComparasionParser.parse(predecesor.variableIndex, text.Trim())).ToArray();
                        }

                        string pieceAfterArrow = pieces[1];




                        List<float> probabilities = new List<float>();
                        List<LSystemNodeGenerator> consequents = new List<LSystemNodeGenerator>();
                        // A successor of "#stochastic" opens a block in which each line is
                        // "p=<weight> <successor>" until "#stochastic end". These lines are read
                        // here and never reach the outer loop.
                        if (pieceAfterArrow.Trim() == "#stochastic")
                        {
                            strRule = sr.ReadLine();
                            while (strRule != null && strRule.Trim() != "#stochastic end")
                            {
                                if (strRule.Length != 0 && strRule[0] != '#')
                                {
                                    var m = strictProbability.Match(strRule);
                                    // Substring(2) drops "p=". Invariant culture makes '.' the
                                    // decimal separator on any system locale.
                                    float prob = float.Parse(m.Value.Substring(2), NumberStyles.Any, CultureInfo.InvariantCulture);
                                    probabilities.Add(prob);
                                    int len = m.Value.Length;
                                    // The successor text starts right after the matched
                                    // probability token.
                                    consequents.Add((LSystemNodeGenerator)parseWord(strRule.Substring(m.Index + len).Trim(), new LSystemWordGeneratorBuilder(predecesor.variableIndex)));
                                }
                                strRule = sr.ReadLine();
                            }
                        }
                        else
                        {
                            consequents.Add((LSystemNodeGenerator)parseWord(pieceAfterArrow.Trim(), new LSystemWordGeneratorBuilder(predecesor.variableIndex)));
                        }


                        // A block with a single successor falls through to the single-consequent
                        // constructors, which discards its weight. An empty block makes
                        // consequents[0] throw, and the catch below reports that error.
                        if (context != null)
                        {
                            if (consequents.Count > 1)
                                lSystemRules.Add(new LSystemRuleParametricStochasticContext(predecesor, conditions, consequents.ToArray(), probabilities.ToArray(), context));
                            else
                                lSystemRules.Add(new LSystemRuleParametricStochasticContext(predecesor, conditions, consequents[0], context));
                        }
                        else
                        {
                            if (consequents.Count > 1)
                                lSystemRules.Add(new LSystemRuleParametricStochastic(predecesor, conditions, consequents.ToArray(), probabilities.ToArray()));

                            else
                                lSystemRules.Add(new LSystemRuleParametric(predecesor, conditions, consequents[0]));
                        }
                    }

                    catch (Exception e)
                    {
                        // Closes the shared reader before rethrowing. strRule may hold a line from
                        // inside a stochastic block rather than the rule's first line.
                        sr.Close();
                        throw new Exception(String.Format("error in {0} with a message \n {1}", strRule, e.Message));
                    }
                
            }
            return lSystemRules;
        }

        /// <summary>
        /// For "B(a) &lt; A(x) &gt; C(y)" the sides are "B(a)", "A(x)" and "C(y)". Only the first
        /// '&lt;' and the first '&gt;' act as separators.
        /// </summary>
        private static void getPredecesorContext(string predecesor_string, out LSystemNodeLiteralVariable predecesor, out LSystemContext context)
        {
            String left = null;
            String right = null;
            String middle = null;
            int middle_begin = 0;

            for (int index = 0; index < predecesor_string.Length; index++)
            {
                if (predecesor_string[index] == '<' && left == null)
                {
                    left = predecesor_string.Substring(0, index).Trim();
                    middle_begin = index + 1;
                }

                if (predecesor_string[index] == '>' && right == null)
                {
                    right = predecesor_string.Substring(index + 1).Trim();
                    // The middle part runs from just after '<', or from the start if there is no
                    // '<', up to the '>'.
                    middle = predecesor_string.Substring(middle_begin, index - middle_begin).Trim();
                }
            }

            if (middle == null)
                middle = predecesor_string.Substring(middle_begin).Trim();

            LSystemNodeLiteralVariable left_predecesor = null;
            LSystemNodeLiteralVariable right_predecesor = null;

            predecesor = parsePredecesor(middle);

            if (left != null)
            {
                left_predecesor = parsePredecesor(left);

                // Moves the predecessor's own variables after the left context's variables. In the
                // example x moves from 0 to 1, and a is added at 0.
                foreach (var x in new Dictionary<string, int>(predecesor.variableIndex)) //copy of tha values to prevent modifing collection while iterating
                    predecesor.variableIndex[x.Key] = x.Value + left_predecesor.variableIndex.Count;

                foreach (var variable in left_predecesor.variableIndex)
                {
                    predecesor.variableIndex.Add(variable.Key, variable.Value);
                }
            }
            if (right != null)
            {
                int len = predecesor.variableIndex.Count;

                right_predecesor = parsePredecesor(right);
                foreach (var variable in right_predecesor.variableIndex)
                {
                    // Right-context variables go after all the others, so y gets index 2. A name
                    // that appears in two parts makes Add throw.
                    predecesor.variableIndex.Add(variable.Key, variable.Value + len);
                }
            }


            // A context object is built only when at least one side is present. A null context
            // later selects the context-free rule classes.
            if (right != null)
            {
                if (left != null)
                {
                    context = new LSystemContext(left_predecesor, right_predecesor);
                }
                else
                {
                    context = new LSystemContext();
                    context.setOnlySucceeding(right_predecesor);
                }
            }
            else
            {
                if (left != null)
                {
                    context = new LSystemContext();
                    context.setOnlyPreceding(left_predecesor);
                }
                else
                    context = null;

            }
        }
    }
}
