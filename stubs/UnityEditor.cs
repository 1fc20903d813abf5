// A stand-in for Unity's UnityEditor, so that the editor script builds and runs outside Unity.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace UnityEditor
{
    public enum PrefabAssetType
    {
        NotAPrefab,
        Regular
    }

    public static class PrefabUtility
    {
        public static PrefabAssetType GetPrefabAssetType(UnityEngine.Object componentOrGameObject)
        {
            return ((GameObject)componentOrGameObject).isPrefabAsset ? PrefabAssetType.Regular : PrefabAssetType.NotAPrefab;
        }

        // the asset is a copy that is not in the scene, named after its file
        public static GameObject SaveAsPrefabAsset(GameObject instanceRoot, string assetPath)
        {
            // No file is written at assetPath, unlike Unity, which saves the prefab there.
            GameObject asset = (GameObject)UnityEngine.Object.Instantiate(instanceRoot);
            UnityEngine.Object.DestroyImmediate(asset);
            asset.name = Path.GetFileNameWithoutExtension(assetPath);
            asset.isPrefabAsset = true;
            return asset;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CustomEditor : Attribute
    {
        public CustomEditor(Type inspectedType, bool editorForChildClasses)
        {
        }
    }

    public static class Tools
    {
        public static bool hidden { get; set; }
    }

    public class Editor : UnityEngine.Object
    {
        public UnityEngine.Object target { get; private set; }

        // as Unity opens an inspector: the target is set, then OnEnable is sent
        public static Editor CreateEditor(UnityEngine.Object targetObject, Type editorType)
        {
            Editor editor = (Editor)Activator.CreateInstance(editorType);
            editor.target = targetObject;
            editorType.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(editor, null);
            return editor;
        }

        public virtual void OnInspectorGUI()
        {
        }

        public bool DrawDefaultInspector()
        {
            return false;
        }
    }
}
