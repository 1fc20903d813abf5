/*
 * Concrete turtle that maps L-system symbols to a spawn object and a step matrix. '+' and '-'
 * rotate about Z, '/' and '\\' about Y, and '&' and '^' about X, each by angle degrees, and spawn
 * nothing. 'F' and 'L' spawn the flower and leaf objects with a zero rotation. The "*.*" entry is
 * the fallback that TurtleLSystem uses for any other symbol: it spawns obj as a segment. Symbol
 * arguments are ignored. The lambdas read angle when they run, so changing it after loading
 * affects the next present.
 */
using ConsoleLSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Turtle3D : TurtleLSystem
{
    public GameObject obj;
    public GameObject flower;
    public GameObject leaf;
    public float angle;

    protected override void initLiteralInterpretation()
    {
        turtleInterpretation = new Dictionary<string, Func<float[], Tuple<GameObject, Matrix4x4>>>();
        // Scales the segment to 0.05×0.1×0.05 and moves it 0.1 up local Y. Because
        // createModelsRecursive cancels the scale afterward, only the 0.1 move carries on to the
        // following symbols.
        Matrix4x4 transformation = Matrix4x4.Translate(new Vector3(0, 0.1f, 0)) * Matrix4x4.Scale(new Vector3(0.05f, 0.1f, 0.05f));

        turtleInterpretation.Add("+", (args) => new Tuple<GameObject, Matrix4x4>(null,
            Matrix4x4.Rotate(Quaternion.Euler(0, 0, -angle)) ));

        turtleInterpretation.Add("-", (args) => new Tuple<GameObject, Matrix4x4>(null,
            Matrix4x4.Rotate(Quaternion.Euler(0, 0, angle))));

        turtleInterpretation.Add("/", (args) => new Tuple<GameObject, Matrix4x4>(null,
            Matrix4x4.Rotate(Quaternion.Euler(0, angle, 0))));

        turtleInterpretation.Add("\\", (args) => new Tuple<GameObject, Matrix4x4>(null,
            Matrix4x4.Rotate(Quaternion.Euler(0, -angle, 0))));

        turtleInterpretation.Add("&", (args) => new Tuple<GameObject, Matrix4x4>(null,
            Matrix4x4.Rotate(Quaternion.Euler(angle, 0, 0))));

        turtleInterpretation.Add("^", (args) => new Tuple<GameObject, Matrix4x4>(null,
            Matrix4x4.Rotate(Quaternion.Euler(-angle, 0, 0))));

        turtleInterpretation.Add("F", (args) => new Tuple<GameObject, Matrix4x4>(flower,
            Matrix4x4.Rotate(Quaternion.Euler(0, 0, 0))));

        turtleInterpretation.Add("L", (args) => new Tuple<GameObject, Matrix4x4>(leaf,
            Matrix4x4.Rotate(Quaternion.Euler(0, 0, 0))));

		turtleInterpretation.Add("*.*", (args) => new Tuple<GameObject, Matrix4x4>(obj,
			transformation));
	}
}
