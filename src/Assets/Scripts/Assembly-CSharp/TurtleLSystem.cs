/*
 * Unity component that loads an L-system file, rewrites it a set number of steps, and turns the
 * resulting node tree into GameObjects by walking it like a turtle. loadFile must run first: it
 * parses LSystemPath into evaluator and has the subclass fill turtleInterpretation, which maps
 * each symbol to a function that returns an object to spawn (or null) and a step matrix. evaluate
 * rewrites the word. present clears the earlier spawned objects by tag and rebuilds them from
 * evaluator's current word.
 */
using ConsoleLSystem;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEditor;
using UnityEngine;

public abstract class TurtleLSystem : MonoBehaviour{

    public String LSystemPath;  //path to file for parsing
    public uint steps;   //how much steps L-system should proceed
    public Dictionary<String, Func<float[], Tuple<GameObject, Matrix4x4>>> turtleInterpretation = new Dictionary<String, Func<float[], Tuple<GameObject, Matrix4x4>>>();
    ConsoleLSystem.LSystemEvaluator evaluator;

    abstract protected void initLiteralInterpretation();

    List<GameObject> gameObjects = new List<GameObject>();

    /// <summary>
    /// Builds an open tube with no caps: quality vertices on a ring at y=0 and quality at y=length.
    /// Each side quad is two triangles, and the modulo wraps the last quad back to vertex 0. With
    /// quality 4, quad 3 uses 0,3,7 and 7,4,0. The normals point radially with length width.
    /// </summary>
    private Mesh getCylinder(int quality, float width, float length) 
    {
        var mesh = new Mesh();

        var vertesies = new List<Vector3>();
        var normales = new List<Vector3>();
        var faces = new List<int>();

        for (float i = 0; i < quality; i++) {
            vertesies.Add(new Vector3(Mathf.Cos(i / quality * 2 * Mathf.PI) * width, 0f, Mathf.Sin(i / quality * 2 * Mathf.PI) * width));
        }
        for (float i = 0; i < quality; i++)
        {
            vertesies.Add(new Vector3(Mathf.Cos(i / quality * 2 * Mathf.PI) * width, length, Mathf.Sin(i / quality * 2 * Mathf.PI) * width));
        }

        for (float i = 0; i < quality; i++)
        {
            normales.Add(new Vector3(Mathf.Cos(i / quality * 2 * Mathf.PI) * width, 0f, Mathf.Sin(i / quality * 2 * Mathf.PI) * width));
        }

        for (float i = 0; i < quality; i++)
        {
            normales.Add(new Vector3(Mathf.Cos(i / quality * 2 * Mathf.PI) * width, 0, Mathf.Sin(i / quality * 2 * Mathf.PI) * width));
        }

        for (int i = 0; i < quality; i++)
        {

            faces.Add((i + 1) % quality);
            faces.Add(i);
            faces.Add(i+quality);

            faces.Add(i + quality);
            faces.Add((i+1)%quality+quality);
            faces.Add((i + 1) % quality);
        }

        mesh.vertices = vertesies.ToArray();
        mesh.triangles = faces.ToArray();
        mesh.normals = normales.ToArray();

        return mesh;
    }

    void parseRules(StreamReader sr)
    {
    }


    /* evaluation methods*/


    public void evaluate()
    {
        // Each call adds steps more rewrites to the current word. Calling evaluate twice without
        // loadFile compounds the growth.
        for (int i = 0; i < steps; i++)
            evaluator.rewrite();
        Debug.Log(evaluator.lSystemString.ToString());
    }

    GameObject prepeareGameObject(String name, GameObject gameObject, Matrix4x4 transformation)
    {
        GameObject objectToAdd;
        if (PrefabUtility.GetPrefabAssetType (gameObject) != PrefabAssetType.NotAPrefab) {
            objectToAdd = (GameObject)Instantiate(gameObject);
        }else{
            objectToAdd = (GameObject)Instantiate(gameObject);
        }
		
        // The tag lets clearObjects find every spawned instance. The tag must exist in Unity's tag
        // list for this assignment to succeed.
        objectToAdd.name = String.Format("LSystem Literal {0}", name);
        objectToAdd.tag = "LSystemLiteral";
        
        objectToAdd.transform.parent = this.gameObject.transform; 
        // Sets world-space values, so the tree is built around the world origin rather than this
        // component's position. The prefab's own position, rotation and scale are combined with
        // the turtle matrix.
        objectToAdd.transform.position = transformation.MultiplyPoint(objectToAdd.transform.position);
        objectToAdd.transform.rotation = objectToAdd.transform.rotation * (transformation.ExtractRotation());
        objectToAdd.transform.localScale = Vector3.Scale(transformation.ExtractScale(), objectToAdd.transform.localScale);
        return objectToAdd;
    }

	void createModelsRecursive(ConsoleLSystem.LSystemNode node, Matrix4x4 transformation)
	{
		// Walks the mainChild chain in a loop and recurses only into branches, so stack depth
		// grows with branch nesting, not with word length. A null node fails the type test and
		// ends the loop.
		while (node is LSystemNode)
		{
			Matrix4x4 tmp_transformation = transformation;
			Func<float[], Tuple<GameObject, Matrix4x4>> function;
			String name = node.literal.name;
			// An exact symbol match is tried first, then the "*.*" fallback. A symbol with neither
			// entry leaves the transform unchanged.
			if (turtleInterpretation.TryGetValue(name, out function) ||
				turtleInterpretation.TryGetValue("*.*", out function))
			{
				//create  game object;
				Tuple<GameObject, Matrix4x4> interpreated = function(node.literal.values);

                // Post-multiplying applies the step in the turtle's local frame.
                tmp_transformation *= interpreated.Item2;  //transformation
                if (interpreated.Item1 != null)
                {
                    prepeareGameObject(name, interpreated.Item1, tmp_transformation);
                }
                // Cancels the step's scale but keeps its rotation and translation. For Turtle3D's
                // segment, Translate·Scale·Scale⁻¹ leaves only Translate(0, 0.1, 0).
                tmp_transformation *= (Matrix4x4.Scale(interpreated.Item2.ExtractScale()).inverse); //inverse of scale

			}

			// Matrix4x4 is a struct, so each branch starts from its own copy of the transform
			// after this node and cannot move the main line.
			foreach (var child in node.children)
				createModelsRecursive(child, tmp_transformation);
            transformation = tmp_transformation;
            node = node.mainChild;
		}
	}

	void clearObjects()
    {
        // Destroys every object in the scene with the tag, including objects spawned by other
        // TurtleLSystem components.
        foreach (var obj in GameObject.FindGameObjectsWithTag("LSystemLiteral"))
        {
            DestroyImmediate(obj);
        }

        gameObjects = new List<GameObject>();
        

    }

    public void present()
    {
        clearObjects();
        // Starts from the identity matrix, so the first symbol sits at the world origin.
        createModelsRecursive(evaluator.lSystemString, Matrix4x4.identity);
    }

    public void loadFile()
    {
        /*
        parsing of input file*/

        clearObjects();

        StreamReader sr = new StreamReader(LSystemPath);
        evaluator = LSystemFileParser.parseLSystem(sr);
        // On success the reader is closed here. On a rule error parseLSystemRules has already
        // closed it before throwing.
        sr.Close();

        // Clears the mappings from a previous load before the subclass adds its own, so repeated
        // loads do not hit duplicate keys in Add.
        turtleInterpretation = new Dictionary<String, Func<float[], Tuple<GameObject, Matrix4x4>>>();
        initLiteralInterpretation();
    }

    public void evaluateAndPresent()
    {
        evaluate();
        present();
        Debug.Log(evaluator.lSystemString.ToString().Length);
    }

    // Use this for initialization
    void Start(){
  
    }
	
	// Update is called once per frame
	void Update () {
	}
}
