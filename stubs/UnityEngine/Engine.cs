/*
 * Stand-in for the Unity engine, not the engine: time, input, logging, prefs held in memory for
 * the run, scene loading through the builders the host registers, and plain components with no
 * renderer, audio or physics engine behind them.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => PlayerLoop.frameCount * 0.02f;
    }

    public static class Input
    {
        // Set by the host.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit() => PlayerLoop.quit = true;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type requiredComponent) => type = requiredComponent;
    }

    public class ExecuteInEditMode : Attribute { }

    public class SerializeField : Attribute { }

    // A sphere of the stand-in's own radius around the object's position.
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class AudioSource : Component
    {
        public bool mute;
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Set by the host: the builder of each scene, by build index.
        public static Action[] scenesInBuild = new Action[0];

        public static int activeSceneIndex => PlayerLoop.activeScene;

        // The scene is loaded at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => PlayerLoop.sceneToLoad = sceneBuildIndex;
    }
}
