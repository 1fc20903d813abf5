/*
 * xUnit tests that write L-system source to temporary files, parse it with
 * LSystemFileParser.parseLSystem and compare the words produced by repeated rewrite calls against
 * expected strings. Other tests evaluate MathExpression and comparison parsing directly, with a
 * dictionary that maps the variable name x to index 0 of the float array given to eval. The
 * TurtleTests class also uses writeFile to give its turtle an L-system path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace ConsoleLSystem
{
    public class LSystemTests
    {
        public static string writeFile(string text)
        {
            // GetTempFileName creates a uniquely named empty file, so each call gets its own path
            // to overwrite.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        // the words that runFile prints: the axiom, then one for each rewrite
        static List<string> words(string text, int steps)
        {
            LSystemEvaluator lSystem = LSystemFileParser.parseLSystem(new StreamReader(writeFile(text)));
            // Entry 0 holds the axiom before any rewrite, so the list always has steps + 1 words.
            List<string> printed = new List<string>() { lSystem.lSystemString.ToString() };
            for (int i = 0; i < steps; i++)
            {
                lSystem.rewrite();
                printed.Add(lSystem.lSystemString.ToString());
            }
            return printed;
        }

        [Fact]
        public void runFilePrintsTheAxiomAndEachRewrite()
        {
            string text = "#axiom\nI(1)A(1)\n#rules\n# a comment\nA(x) : x<3 -> I(x)[+A(x+1)]A(x+1)\nI(l) -> I(l*2)\n#rules end\n";
            Assert.Equal(new List<string>() { "I(1)A(1)", "I(2)I(1)[+A(2)]A(2)", "I(4)I(2)[+I(2)[+A(3)]A(3)]I(2)[+A(3)]A(3)", "I(8)I(4)[+I(4)[+A(3)]A(3)]I(4)[+A(3)]A(3)" },
                words(text, 3));
        }

        [Theory]
        [InlineData("x+2*3", 7)]
        [InlineData("(x+2)*3", 9)]
        [InlineData("-x+4", 3)]
        [InlineData("2+3*-x", -1)]
        [InlineData("10-x-2", 7)]
        [InlineData("12/x/4", 3)]
        [InlineData("2^(x+2)", 8)]
        public void expressionsKeepPrecedenceParenthesesAndSigns(string expression, float value)
        {
            // With x = 1, "2+3*-x" gives 2+3*(-1) = -1, "10-x-2" gives 7 (left to right), "12/x/4"
            // gives 3 and "2^(x+2)" gives 8.
            Assert.Equal(value, new MathExpression(new Dictionary<string, int>() { { "x", 0 } }, expression).eval(new float[] { 1 }));
        }

        [Theory]
        [InlineData("x<2", false)]
        [InlineData("x<=2", true)]
        [InlineData("x>1", true)]
        [InlineData("x>2", false)]
        [InlineData("x>=2", true)]
        [InlineData("x>=3", false)]
        [InlineData("x==2", true)]
        public void comparisonsCompareTheirSidesInOrder(string comparison, bool value)
        {
            // With x = 2, "x<2" is false but "x<=2" is true, which checks the strict and
            // non-strict forms separately.
            Assert.Equal(value, MathExpressionComparasionParser.parse(new Dictionary<string, int>() { { "x", 0 } }, comparison).eval(new float[] { 2 }));
        }

        [Fact]
        public void aConditionStopsItsRuleAndTheNextRuleApplies()
        {
            // A(1) meets both x<2 and x>=0 and becomes A(2). A(2) fails x<2, so the second rule
            // turns it into B(2). B has no rule and stays B(2).
            Assert.Equal(new List<string>() { "A(1)", "A(2)", "B(2)", "B(2)" },
                words("#axiom\nA(1)\n#rules\nA(x) : x<2;x>=0 -> A(x+1)\nA(x) -> B(x)\n#rules end\n", 3));
        }

        [Fact]
        public void contextOnTheLeftTheRightAndBothSidesSkipsIgnoredLiterals()
        {
            string text = "#axiom\nB(1)+A(2)[-C(5)]+B(3)\n#ignore + -\n#rules\n"
                + "B(y) < A(x) > B(z) : y<x;z>=1 -> A(y*100+x*10+z)\nA(x) < B(y) -> B(y-x)\nB(y) > A(x) -> B(y-x)\nA(x) > C(c) -> C(x)\n#rules end\n";
            // In step one, A(2) sees B(1) on its left and B(3) on its right, past the ignored
            // signs and the bracketed branch, giving 1*100+2*10+3 = 123. In step three, z = -122
            // fails z>=1, so A's next rule matches C(5) at the start of its branch and gives
            // C(1131).
            Assert.Equal(new List<string>() { "B(1)+A(2)[-C(5)]+B(3)", "B(-1)+A(123)[-C(5)]+B(1)", "B(-124)+A(1131)[-C(5)]+B(-122)", "B(-1255)+C(1131)[-C(5)]+B(-1253)" },
                words(text, 3));
        }

        [Fact]
        public void contextWithoutIgnoreDoesNotSkip()
        {
            // Without #ignore, the + between B and A blocks the left context, so A(2) is not
            // rewritten.
            Assert.Equal(new List<string>() { "B(1)+A(2)", "B(1)+A(2)" }, words("#axiom\nB(1)+A(2)\n#rules\nB(y) < A(x) -> A(0)\n#rules end\n", 1));
        }

        [Fact]
        public void aStochasticChoiceOfNoProbabilityIsNeverTaken()
        {
            string text = "#axiom\nAAAAAAAAAAAAAAAAAAAA\n#rules\nA -> #stochastic\np=0 B\np=0.5 C\n#stochastic end\n#rules end\n";
            // Twenty independent choices make it very unlikely that a wrong pick would go
            // unnoticed. The weights need not sum to one, as both 0.5 and 2 show.
            Assert.Equal("CCCCCCCCCCCCCCCCCCCC", words(text, 1)[1]);
            text = "#axiom\nAAAAAAAAAAAAAAAAAAAA\n#rules\nA -> #stochastic\np=2 C\np=0 B\n#stochastic end\n#rules end\n";
            Assert.Equal("CCCCCCCCCCCCCCCCCCCC", words(text, 1)[1]);
        }

        [Fact]
        public void aStochasticBlockSkipsEmptyLinesAndReadsIndentedSuccessors()
        {
            // The blank line and the leading spaces before p=1 must both be accepted.
            Assert.Equal("B", words("#axiom\nA\n#rules\nA -> #stochastic\n\n  p=1 B\np=0 C\n#stochastic end\n#rules end\n", 1)[1]);
        }

        [Fact]
        public void aBasicRuleCopiesItsSuccessorWithItsBranches()
        {
            LSystemNode word = LSystemFileParser.parseWord("A", new LSystemWordBuilder());
            LSystemRuleBasic rule = new LSystemRuleBasic(word.literal, LSystemFileParser.parseWord("B[C]D", new LSystemWordBuilder()));
            // An empty argument array is passed because A has no parameters.
            Assert.Equal("B[C]D", rule.rewrite(word, new string[0]).ToString());
        }

        [Fact]
        public void anAxiomWithUnmatchedParenthesesIsInvalidSyntax()
        {
            Exception e = Assert.Throws<Exception>(() => words("#axiom\nA(1[B]\n#rules\n#rules end\n", 0));
            Assert.Equal("In line 1 invalid syntax", e.Message);
        }

        [Fact]
        public void aRuleThatCannotBeParsedIsNamed()
        {
            // y is not a parameter of A(x), so the successor cannot be parsed, and the message
            // begins with the rule text.
            Exception e = Assert.Throws<Exception>(() => words("#axiom\nA(1)\n#rules\nA(x) -> B(y)\n#rules end\n", 0));
            Assert.StartsWith("error in A(x) -> B(y) with a message", e.Message);
        }
    }
}
