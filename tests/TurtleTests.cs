using System;
using System.IO;
using System.Linq;
using ConsoleLSystem;
using UnityEditor;
using UnityEngine;
using Xunit;

// the scene of the Unity stand-in is shared, so these run one after another, in one class
public class TurtleTests
{
    Turtle3D turtle;
    Editor editor;

    public TurtleTests()
    {
        turtle = new GameObject("Tree").AddComponent<Turtle3D>();
        turtle.steps = 1;
        // steps = 1 means one rewrite per Evaluate, and 90 degrees makes turns land on
        // axis-aligned positions.
        turtle.angle = 90;
        turtle.obj = PrefabUtility.SaveAsPrefabAsset(new GameObject("Segment"), "Segment.prefab");
        turtle.flower = PrefabUtility.SaveAsPrefabAsset(new GameObject("Flower"), "Flower.prefab");
        turtle.leaf = PrefabUtility.SaveAsPrefabAsset(new GameObject("Leaf"), "Leaf.prefab");
        editor = Editor.CreateEditor(turtle, typeof(TurtleEditor));
    }

    void click(string button)
    {
        GUILayout.clicked = button;
        editor.OnInspectorGUI();
    }

    static string[] literals()
    {
        // Each entry pairs a name with a position, so one assertion checks both which literals
        // were created and where they were placed.
        return GameObject.FindGameObjectsWithTag("LSystemLiteral").Select(obj => obj.name + " " + obj.transform.position).ToArray();
    }

    [Fact]
    public void loadFileClearsEarlierObjectsAndSetsUpTheTurtle()
    {
        // This leftover tagged object must be removed by Load file.
        new GameObject("old") { tag = "LSystemLiteral" };
        turtle.LSystemPath = LSystemTests.writeFile("#axiom\nA\n#rules\n#rules end\n");
        click("Load file");
        Assert.Empty(literals());
        // Loading also fills turtleInterpretation with exactly these keys in this order.
        Assert.Equal(new string[] { "+", "-", "/", "\\", "&", "^", "F", "L", "*.*" }, turtle.turtleInterpretation.Keys);
    }

    [Fact]
    public void loadFileOfAMissingPathFails()
    {
        turtle.LSystemPath = "missing.txt";
        Assert.Throws<FileNotFoundException>(() => click("Load file"));
    }

    [Fact]
    public void evaluateLogsTheWordAndWalksItWithTheTurtle()
    {
        turtle.LSystemPath = LSystemTests.writeFile("#axiom\nA\n#rules\nA -> S+S-[F]L\n#rules end\n");
        click("Load file");
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is captured only around Evaluate and restored before asserting.
        Console.SetOut(log);
        click("Evaluate");
        Console.SetOut(console);
        // Carriage returns are stripped so that the expected text matches on any platform's line
        // endings.
        Assert.Equal("S+S-[F]L\n8\n", log.ToString().Replace("\r", ""));
        // Each S moves the turtle 0.1. The + turn of 90 degrees sends the second S along x, while
        // +, -, [ and ] create no tagged objects.
        Assert.Equal(new string[] { "LSystem Literal S (0.00, 0.10, 0.00)", "LSystem Literal S (0.10, 0.10, 0.00)",
            "LSystem Literal F (0.10, 0.10, 0.00)", "LSystem Literal L (0.10, 0.10, 0.00)" }, literals());
        GameObject segment = GameObject.FindGameObjectsWithTag("LSystemLiteral")[1];
        // The quaternion (0, 0, -sin 45°, cos 45°) is a -90 degree turn about z.
        Assert.Equal("(0.00000, 0.00000, -0.70711, 0.70711)", segment.transform.rotation.ToString());
        Assert.Equal("(0.05, 0.10, 0.05)", segment.transform.localScale.ToString());
    }

    [Fact]
    public void aSecondEvaluateRewritesFurtherAndLeavesOnlyTheNewObjects()
    {
        turtle.LSystemPath = LSystemTests.writeFile("#axiom\nA\n#rules\nA -> SA\n#rules end\n");
        click("Load file");
        click("Evaluate");
        click("Evaluate");
        // The second Evaluate rewrites SA into SSA, and only that word's three objects remain.
        Assert.Equal(new string[] { "LSystem Literal S (0.00, 0.10, 0.00)", "LSystem Literal S (0.00, 0.20, 0.00)", "LSystem Literal A (0.00, 0.30, 0.00)" }, literals());
    }

    [Fact]
    public void aSceneObjectIsCopiedForEachLiteralAndKept()
    {
        GameObject segment = new GameObject("Segment");
        turtle.obj = segment;
        turtle.LSystemPath = LSystemTests.writeFile("#axiom\nSS\n#rules\n#rules end\n");
        click("Load file");
        click("Evaluate");
        Assert.Equal(new string[] { "LSystem Literal S (0.00, 0.10, 0.00)", "LSystem Literal S (0.00, 0.20, 0.00)" }, literals());
        // Because obj is a scene object, the literals are copies, and the original keeps its own
        // name.
        Assert.Equal("Segment", segment.name);
    }
}
