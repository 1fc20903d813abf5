/*
 * Draws the normal inspector for TurtleLSystem components, and for subclasses since the attribute
 * passes true, with buttons that call the component's loadFile and evaluateAndPresent.
 */
using UnityEditor;

using UnityEngine;

[CustomEditor(typeof(TurtleLSystem), true)]
public class TurtleEditor : Editor
{

    /// <summary>
    /// Cached in OnEnable so that the button handlers act on the inspected component.
    /// </summary>
    private TurtleLSystem turtleLSystem;

    public override void OnInspectorGUI()
    {

        DrawDefaultInspector();

        if (GUILayout.Button("Load file"))
        {
            turtleLSystem.loadFile();
        }

        if (GUILayout.Button("Evaluate"))
        {
            turtleLSystem.evaluateAndPresent();
        }
            
    }

    private void OnEnable()
    {

        turtleLSystem = (TurtleLSystem)target;

        // Hides Unity's scene-view transform handles while this inspector is active.
        Tools.hidden = true;
    }

    private void OnDisable()
    {

        // Restores the handles hidden in OnEnable.
        Tools.hidden = false;
    }

}
