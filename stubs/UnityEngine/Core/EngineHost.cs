// The host side of the engine stand-in (what the Unity player does around the scripts): scenes
// registered as code that builds their objects, prefabs, frames, key presses, inspector values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        // build() creates the scene's objects; their Awake runs after it returns, in creation order.
        public static void RegisterScene(string name, Action build)
        {
            Engine.scenes[name] = build;
        }

        // Loads a scene at once (the first scene); Application.LoadLevel waits for the frame's end.
        public static void LoadScene(string name)
        {
            Engine.LoadLevelNow(name);
        }

        // An object outside the scene: no Awake, never updated or found; Instantiate copies it in.
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.isPrefabRoot = true;
            return go;
        }

        public static void Step()
        {
            Engine.Step();
        }

        public static void RunFor(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.FrameStep);
            for (int i = 0; i < frames; i++)
                Engine.Step();
        }

        public static IEnumerable<GameObject> SceneObjects
        {
            get { return Engine.objects.Where(Engine.IsLive).ToList(); }
        }

        // Input.GetKeyDown(key) reads true during the next frame.
        public static void PressKey(string key)
        {
            Input.pending.Add(key.ToLowerInvariant());
        }

        // Forgets every object (they read as destroyed); scenes stay registered; time restarts.
        public static void Reset()
        {
            Engine.Reset();
        }
    }
}
