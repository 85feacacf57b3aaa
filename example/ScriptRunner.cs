using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// Plays the start's script: the player's input, in screen pixels, and time passing.
public class ScriptRunner
{
    const int DragFrames = 12;
    readonly TextWriter output;

    public ScriptRunner(TextWriter output)
    {
        this.output = output;
    }

    public void Run(string[] lines)
    {
        foreach (string raw in lines)
        {
            string[] words = raw.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Do(words[0], words.Skip(1).ToArray());
        }
    }

    void Do(string command, string[] args)
    {
        switch (command)
        {
            case "wait":
                EngineHost.RunFor(Number(args[0]));
                break;
            case "tap":
                Tap(new Vector2(Number(args[0]), Number(args[1])));
                break;
            case "drag":
                Drag(new Vector2(Number(args[0]), Number(args[1])), new Vector2(Number(args[2]), Number(args[3])));
                break;
            case "key":
                EngineHost.PressKey(args[0]);
                EngineHost.Step();
                break;
            case "seed":
                UnityEngine.Random.seed = (int)Number(args[0]);
                break;
            case "dump":
                Dump();
                break;
            default:
                throw new ArgumentException("unknown script command: " + command);
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    void Tap(Vector2 at)
    {
        FingerGestures.RaiseFingerDown(0, at);
        EngineHost.Step();
        FingerGestures.RaiseFingerUp(0, at, 0.1f);
        FingerGestures.RaiseTap(at);
        EngineHost.Step();
    }

    void Drag(Vector2 from, Vector2 to)
    {
        FingerGestures.RaiseFingerDown(0, from);
        // FingerGestures starts a drag once the finger has moved: the first step shows its direction.
        FingerGestures.RaiseDragBegin(0, Vector2.Lerp(from, to, 1f / DragFrames), from);
        EngineHost.Step();
        Vector2 last = from;
        for (int i = 1; i <= DragFrames; i++)
        {
            Vector2 next = Vector2.Lerp(from, to, i / (float)DragFrames);
            FingerGestures.RaiseDragMove(0, next, next - last);
            last = next;
            EngineHost.Step();
        }
        FingerGestures.RaiseDragEnd(0, to);
        FingerGestures.RaiseFingerUp(0, to, DragFrames / 60f);
        EngineHost.Step();
    }

    // The stand-in's screen: each active object that shows a text or a sprite.
    void Dump()
    {
        output.WriteLine("-- " + Application.loadedLevelName + " at " + Time.timeSinceLevelLoad.ToString("0.00", CultureInfo.InvariantCulture) + "s");
        foreach (GameObject sceneObject in EngineHost.SceneObjects)
        {
            var text = sceneObject.GetComponent<tk2dTextMesh>();
            var sprite = sceneObject.GetComponent<tk2dBaseSprite>();
            if (!text && !sprite)
            {
                continue;
            }
            Vector3 at = Camera.main ? Camera.main.WorldToScreenPoint(sceneObject.transform.position) : sceneObject.transform.position;
            string shows = text ? "\"" + text.text + "\"" : sprite.CurrentSprite.name;
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0},{2:0}) {3}", sceneObject.name, at.x, at.y, shows));
        }
    }
}
