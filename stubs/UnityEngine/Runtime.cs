// A plain stand-in for the Unity engine, not the engine: only the members that the game's scripts,
// the example host and the tests call. This file: time, input, logging, animation, audio, UI,
// attributes and scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>The fixed 1/60 s frame step, scaled.</summary>
        public static float deltaTime => timeScale / 60f;
    }

    /// <summary>
    /// What the host holds this frame, by its words: "left", "right", "jump" (button "Jump"), "fire"
    /// (button "Fire1") and "click" (the left mouse button). A press is the first frame held.
    /// </summary>
    public static class Input
    {
        static ICollection<string> held = new string[0], previous = held;

        internal static void Hold(ICollection<string> keys)
        {
            previous = held;
            held = keys;
        }

        static string Key(string buttonName) => buttonName == "Fire1" ? "fire" : buttonName.ToLowerInvariant();

        public static float GetAxisRaw(string axisName) => (held.Contains("right") ? 1 : 0) - (held.Contains("left") ? 1 : 0);
        public static bool GetButton(string buttonName) => held.Contains(Key(buttonName));
        public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && !previous.Contains(Key(buttonName));
        public static bool GetMouseButtonDown(int button) => held.Contains("click") && !previous.Contains("click");
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.output("log " + message);
        public static void LogError(object message) => Engine.output("error " + message);
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public AnimatorUpdateMode updateMode;

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
            Engine.output("sound " + clip.name);
        }
    }

    /// <summary>There is no art here: a load gives a blank asset carrying the name asked for.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>A load takes effect at the end of the frame; the host registers each scene's builder.</summary>
    public static class SceneManager
    {
        internal static string active;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName)) Engine.sceneToLoad = sceneName;
            else Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
        }
    }
}
