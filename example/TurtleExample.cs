// Does Unity's part of the inspector jobs: puts a Turtle3D on a game object, fills its inspector fields,
// opens TurtleEditor on it, clicks "Load file" and "Evaluate", then prints the objects that were made.
// usage: TurtleExample <L-system file> <steps> <angle>
using System;
using System.Globalization;
using UnityEditor;
using UnityEngine;

class TurtleExample
{
    static GameObject prefab(string name)
    {
        return PrefabUtility.SaveAsPrefabAsset(new GameObject(name), name + ".prefab");
    }

    static void Main(string[] args)
    {
        Turtle3D turtle = new GameObject("Tree").AddComponent<Turtle3D>();
        turtle.LSystemPath = args[0];
        turtle.steps = uint.Parse(args[1]);
        turtle.angle = float.Parse(args[2], CultureInfo.InvariantCulture);
        turtle.obj = prefab("Segment");
        turtle.flower = prefab("Flower");
        turtle.leaf = prefab("Leaf");

        Editor editor = Editor.CreateEditor(turtle, typeof(TurtleEditor));
        foreach (string button in new string[] { "Load file", "Evaluate" })
        {
            GUILayout.clicked = button;
            editor.OnInspectorGUI();
        }

        foreach (GameObject literal in GameObject.FindGameObjectsWithTag("LSystemLiteral"))
        {
            Console.WriteLine("{0} position {1} rotation {2} scale {3}", literal.name, literal.transform.position, literal.transform.rotation, literal.transform.localScale);
        }
    }
}
