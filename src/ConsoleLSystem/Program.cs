/*
 * Console entry point for running L-systems. Main reads a file path, has LSystemFileParser build
 * an evaluator from that file, and prints the starting string. It then rewrites once and prints
 * the result each time Enter is pressed. Two further routines build small systems in code, one
 * with parametric conditional rules and one with context-sensitive rules, and each prints twenty
 * generations.
 */
using System;
using System.Collections.Generic;

namespace ConsoleLSystem
{

    class A
    {
        public int B { get; set; }
        public A[] AA { get; set; }
    }
    class Program
    {
        

        static void runParametric()
        {
            //environment: valores de a y b
            var variableNames = new Dictionary<string, int>() { { "a",  0}, { "b",  1} };

            // variableNames gives a index 0 and b index 1. Conditions and consequents read the
            // variables array at those positions.
            LSystemNodeLiteralVariable B = LSystemFileParser.parsePredecesor("B(a,b)");
            LSystemNodeLiteralVariable A = LSystemFileParser.parsePredecesor("A(a)");
            
            MathExpressionComparison comparasion1 = MathExpressionComparasionParser.parse(variableNames, "a>b");
            MathExpressionComparison comparasion2 = MathExpressionComparasionParser.parse(variableNames, "a>5");
            
            LSystemWordGeneratorBuilder wordGenBuilder = new LSystemWordGeneratorBuilder(variableNames);
            LSystemNodeGenerator consequent1 = (LSystemNodeGenerator)LSystemFileParser.parseWord("B(0,b)[A(a/2)]A(a/2)", wordGenBuilder);
            LSystemNodeGenerator consequent2 = (LSystemNodeGenerator)LSystemFileParser.parseWord("B(a+3.5,b+1)", wordGenBuilder);
            LSystemNodeGenerator consequent3 = (LSystemNodeGenerator)LSystemFileParser.parseWord("B(0,a)", wordGenBuilder);
            LSystemNodeGenerator consequent4 = (LSystemNodeGenerator)LSystemFileParser.parseWord("A(a+1)", wordGenBuilder);

            // The evaluator tries rules in list order. For B, the conditional rule1 is tried
            // before the unconditional rule2, and for A, rule3 is tried before rule4, so the
            // unconditional rule handles every remaining case.
            LSystemRuleParametric rule1 = new LSystemRuleParametric(B, new MathExpressionComparison[] { comparasion1 }, consequent1);
            LSystemRuleParametric rule2 = new LSystemRuleParametric(B, new MathExpressionComparison[0], consequent2);
            LSystemRuleParametric rule3 = new LSystemRuleParametric(A, new MathExpressionComparison[] { comparasion2 }, consequent3);
            LSystemRuleParametric rule4 = new LSystemRuleParametric(A, new MathExpressionComparison[0], consequent4);

            LSystemNode axiom = LSystemFileParser.parseWord("A(6)", new LSystemWordBuilder());
            List<LSystemRule> rules = new List<LSystemRule>() { rule1, rule2, rule3, rule4};

            LSystemEvaluator evaluator = new LSystemEvaluator(axiom, rules);
            Console.WriteLine(evaluator.lSystemString.ToString());
            for (int i = 0; i < 20; i++)
            {
                evaluator.rewrite();
                Console.WriteLine(evaluator.lSystemString.ToString());
            }
        }

        static void runContext()
        {
            LSystemNode axiom = LSystemFileParser.parseWord("A(1)A(1)A(1)A(1)A(1)A(1)B(2)", new LSystemWordBuilder());
            LSystemNodeLiteralVariable A = LSystemFileParser.parsePredecesor("A(a)");
            LSystemNodeLiteralVariable B = LSystemFileParser.parsePredecesor("B(b)");

            // The first context requires a B after the node, either directly or after ignored
            // nodes. context2 requires an A right before the node. Literals match by name and
            // value count only, so the values of these new literals are never compared.
            LSystemContext context = new LSystemContext();
            context.setOnlySucceeding(new LSystemNodeLiteral("B",1));
            LSystemContext context2 = new LSystemContext();
            context2.setOnlyPreceding(new LSystemNodeLiteral("A", 1));

            var variableNames = new Dictionary<string, int>() { { "a", 0 }, { "b", 1 } };
            LSystemWordGeneratorBuilder wordGenBuilder = new LSystemWordGeneratorBuilder(variableNames);

            LSystemNodeGenerator consequent1 = (LSystemNodeGenerator)LSystemFileParser.parseWord("B(a)", wordGenBuilder);
            LSystemNodeGenerator consequent2 = (LSystemNodeGenerator)LSystemFileParser.parseWord("A(1)", wordGenBuilder);
            LSystemNodeGenerator consequent3 = (LSystemNodeGenerator)LSystemFileParser.parseWord("A(a+1)", wordGenBuilder);

            MathExpressionComparison comparasion1 = MathExpressionComparasionParser.parse(variableNames, "a>b");
            MathExpressionComparison comparasion2 = MathExpressionComparasionParser.parse(variableNames, "a<=b");

            // For an A followed by a B, the variables are [A's value, B's value], so a names the A
            // and b names the B. On the first rewrite, only the A whose next node is B gets [1,
            // 2]. It fails a>b, so rule2 rewrites it, and the A nodes that find no B are copied. B
            // gets [1, 2] from its preceding A, fails rule3, and is copied.
            LSystemRuleParametricStochasticContext rule1 = new LSystemRuleParametricStochasticContext(A, new MathExpressionComparison[] { comparasion1 }, consequent1, context);
            LSystemRuleParametricStochasticContext rule2 = new LSystemRuleParametricStochasticContext(A, new MathExpressionComparison[0], consequent3, context);
            LSystemRuleParametricStochasticContext rule3 = new LSystemRuleParametricStochasticContext(B, new MathExpressionComparison[] { comparasion1 }, consequent2, context2);

            List<LSystemRule> rules = new List<LSystemRule>() { rule1, rule2, rule3 };

            LSystemEvaluator evaluator = new LSystemEvaluator(axiom, rules);
            Console.WriteLine(evaluator.lSystemString.ToString());
            for (int i = 0; i < 20; i++)
            {
                evaluator.rewrite();
                Console.WriteLine(evaluator.lSystemString.ToString());
            }
        }

        static void runFile()
        {
            Console.WriteLine("Enter filepath:");
            // The reader opened from the typed path goes straight to the parser. A missing file
            // throws here, before anything is printed.
            LSystemEvaluator lSystem = LSystemFileParser.parseLSystem(new System.IO.StreamReader(Console.ReadLine()));
            Console.WriteLine(lSystem.lSystemString.ToString());

            // There is no exit condition: each Enter press performs one rewrite, until the process
            // is stopped.
            while (true)
            {
                Console.ReadLine();
                lSystem.rewrite();
                Console.WriteLine(lSystem.lSystemString.ToString());
            }

        }

        static void Main(string[] args)
        {
            runFile();
        }
    }
}
