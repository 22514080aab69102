// Stand-in for the Unity engine: the frame loop, scene loading, time, input, saved preferences,
// resources, random numbers and the log, as the game's scripts call them. Not the engine's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        static int pending = -1;

        public static int loadedLevel;

        // For the host: the builder of each scene, by its index.
        public static Action[] scenes;

        // Takes effect at the end of the frame.
        public static void LoadLevel(int index)
        {
            pending = index;
        }

        // For the host: one frame of 0.02 seconds; true when it ended by loading a scene.
        public static bool Frame()
        {
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.now += 0.02 * Time.timeScale;
            MonoBehaviour[] behaviours = GameObject.scene.SelectMany(g => g.Behaviours()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.gameObject.live)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.gameObject.live)
                {
                    behaviour.Call("Update");
                }
            }
            // With timeScale 0 no coroutine or repeat steps.
            if (Time.deltaTime > 0)
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (behaviour.gameObject.live)
                    {
                        behaviour.Tick();
                    }
                }
            }
            Input.released = null;
            foreach (GameObject gameObject in GameObject.destroying)
            {
                gameObject.Remove();
            }
            GameObject.destroying.Clear();
            if (pending < 0)
            {
                return false;
            }
            foreach (GameObject gameObject in GameObject.scene.ToArray())
            {
                if (!gameObject.kept)
                {
                    gameObject.Remove();
                }
            }
            loadedLevel = pending;
            pending = -1;
            scenes[loadedLevel]();
            return true;
        }
    }

    public static class Time
    {
        internal static double now;

        public static float timeScale = 1;
        public static float deltaTime;

        public static float time
        {
            get { return (float)now; }
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        internal static KeyCode? released;

        public static bool GetKeyUp(KeyCode key)
        {
            return released == key;
        }

        // For the host: the key is up in the next frame.
        public static void Release(KeyCode key)
        {
            released = key;
        }
    }

    // Kept in memory for the run; a missing key reads 0.
    public static class PlayerPrefs
    {
        static Dictionary<string, float> values = new Dictionary<string, float>();

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return (int)GetFloat(key);
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key)
        {
            float value;
            values.TryGetValue(key, out value);
            return value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            Object prefab;
            prefabs.TryGetValue(path, out prefab);
            return prefab as T;
        }

        // For the host: keeps a prefab under its name, outside the scene.
        public static void Register(GameObject prefab)
        {
            GameObject.scene.Remove(prefab);
            prefabs[prefab.name] = prefab;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // The upper bound is excluded.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Mathf
    {
        // Halves go to the even number.
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        public static int Clamp(int value, int min, int max)
        {
            return Math.Min(Math.Max(value, min), max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }
    }
}
