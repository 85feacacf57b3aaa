// Stand-in for iTween (Bob Berkebile's tweening library): each tween is a component on the tweened
// GameObject, ticked by the engine's Update, that moves, scales, rotates, punches or runs a value from
// one end to the other over its time (or at its speed), after its delay, with its easing, and calls
// its onstart/onupdate/oncomplete callbacks on their targets through SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeInQuart,
        easeOutQuart,
        easeInOutQuart,
        easeInQuint,
        easeOutQuint,
        easeInOutQuint,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
        easeInCirc,
        easeOutCirc,
        easeInOutCirc,
        linear,
        spring,
        easeInBounce,
        easeOutBounce,
        easeInOutBounce,
        easeInBack,
        easeOutBack,
        easeInOutBack,
        easeInElastic,
        easeOutElastic,
        easeInOutElastic
    }

    // iTween's defaults.
    private const float DefaultTime = 1f;
    private const EaseType DefaultEaseType = EaseType.easeOutExpo;

    private Hashtable tweenArguments;
    private string type;   // move, scale, rotate, punch, value
    private string method; // to, by, scale (punch)
    private float time;
    private float delay;
    private EaseType easeType;
    private bool useRealTime;
    private bool isLocal;

    private bool isRunning;
    private bool started;
    private bool disposed;
    private float delayElapsed;
    private float runningTime;
    private float percentage;
    private float lastRealTime;

    // Vector ends (move, scale, rotate, punch, Vector3/Vector2 values) and the last applied value (by-tweens).
    private Vector3 fromVector, toVector, lastVector;
    private float fromFloat, toFloat;
    private Color fromColor, toColor;

    #region Public API

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashTable = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2)
        {
            hashTable.Add(args[i], args[i + 1]);
        }
        return hashTable;
    }

    // Prepares a GameObject for tweening (iTween does it with an empty MoveBy).
    public static void Init(GameObject target)
    {
        MoveBy(target, Hash("amount", Vector3.zero, "time", 0f));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "move", "to");
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "move", "by");
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale", "to");
    }

    public static void ScaleBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale", "by");
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "rotate", "by");
    }

    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, args, "punch", "scale");
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
        {
            Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
            return;
        }
        Launch(target, args, "value", "to");
    }

    public static float zeaseOutExpo(float start, float end, float value)
    {
        end -= start;
        return end * (-Mathf.Pow(2, -10 * value / 1) + 1) + start;
    }

    #endregion

    #region Launch

    private static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        args = CleanArgs(args);
        iTween tween = target.AddComponent<iTween>();
        tween.tweenArguments = args;
        tween.type = type;
        tween.method = method;
        tween.RetrieveArgs();
    }

    // Keys in any letter case; ints and doubles become floats.
    private static Hashtable CleanArgs(Hashtable args)
    {
        Hashtable cleaned = new Hashtable(args.Count);
        foreach (DictionaryEntry item in args)
        {
            object value = item.Value;
            if (value is int || value is double || value is long || value is decimal)
            {
                value = Convert.ToSingle(value);
            }
            cleaned[item.Key.ToString().ToLowerInvariant()] = value;
        }
        return cleaned;
    }

    private void RetrieveArgs()
    {
        time = tweenArguments.Contains("time") ? (float)tweenArguments["time"] : DefaultTime;
        delay = tweenArguments.Contains("delay") ? (float)tweenArguments["delay"] : 0f;
        easeType = DefaultEaseType;
        if (tweenArguments.Contains("easetype"))
        {
            object ease = tweenArguments["easetype"];
            if (ease is EaseType)
            {
                easeType = (EaseType)ease;
            }
            else
            {
                easeType = (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
            }
        }
        useRealTime = tweenArguments.Contains("ignoretimescale") && (bool)tweenArguments["ignoretimescale"];
        isLocal = tweenArguments.Contains("islocal") && (bool)tweenArguments["islocal"];
        lastRealTime = Time.realtimeSinceStartup;
    }

    #endregion

    #region Running

    void Update()
    {
        if (disposed)
        {
            return;
        }
        float now = Time.realtimeSinceStartup;
        float step = useRealTime ? now - lastRealTime : Time.deltaTime;
        lastRealTime = now;

        if (!started)
        {
            delayElapsed += step;
            if (delayElapsed < delay)
            {
                return;
            }
            TweenStart();
            if (disposed)
            {
                return;
            }
        }
        if (!isRunning)
        {
            return;
        }

        if (percentage < 1f)
        {
            Apply();
            CallBack("onupdate");
            runningTime += step;
            percentage = time > 0f ? runningTime / time : 1f;
        }
        else
        {
            TweenComplete();
        }
    }

    private void TweenStart()
    {
        started = true;
        CallBack("onstart");
        ConflictCheck();
        if (disposed)
        {
            return;
        }
        GenerateTargets();
        isRunning = true;
    }

    private void TweenComplete()
    {
        isRunning = false;
        percentage = 1f;
        Apply();
        if (type == "value")
        {
            CallBack("onupdate");
        }
        Dispose();
        CallBack("oncomplete");
    }

    private void Dispose()
    {
        disposed = true;
        isRunning = false;
        Destroy(this);
    }

    // A new tween of the same kind replaces a running one on the object; an identical one is dropped.
    private void ConflictCheck()
    {
        foreach (iTween item in GetComponents<iTween>())
        {
            if (item == this || item.disposed)
            {
                continue;
            }
            if (item.type == "value")
            {
                return;
            }
            if (item.isRunning && item.type == type)
            {
                if (item.method != method)
                {
                    return;
                }
                if (item.tweenArguments.Count != tweenArguments.Count)
                {
                    item.Dispose();
                    return;
                }
                foreach (DictionaryEntry currentProp in tweenArguments)
                {
                    if (!item.tweenArguments.Contains(currentProp.Key) || !Equals(item.tweenArguments[currentProp.Key], currentProp.Value))
                    {
                        item.Dispose();
                        return;
                    }
                }
                Dispose();
                return;
            }
        }
    }

    private void CallBack(string callbackType)
    {
        if (!tweenArguments.Contains(callbackType))
        {
            return;
        }
        GameObject target = tweenArguments.Contains(callbackType + "target")
            ? (GameObject)tweenArguments[callbackType + "target"]
            : gameObject;
        if (target == null)
        {
            return;
        }
        string function = (string)tweenArguments[callbackType];
        object parameter = tweenArguments[callbackType + "params"];
        if (parameter != null)
        {
            target.SendMessage(function, parameter);
        }
        else
        {
            target.SendMessage(function);
        }
    }

    #endregion

    #region Targets

    private void GenerateTargets()
    {
        switch (type)
        {
            case "move":
                if (method == "to")
                {
                    fromVector = isLocal ? transform.localPosition : transform.position;
                    toVector = ReadVector("position", fromVector);
                }
                else
                {
                    fromVector = lastVector = Vector3.zero;
                    toVector = ReadVector("amount", Vector3.zero);
                }
                break;
            case "scale":
                fromVector = transform.localScale;
                if (method == "to")
                {
                    toVector = ReadVector("scale", fromVector);
                }
                else
                {
                    Vector3 amount = ReadVector("amount", Vector3.one);
                    toVector = new Vector3(fromVector.x * amount.x, fromVector.y * amount.y, fromVector.z * amount.z);
                }
                break;
            case "rotate":
                fromVector = lastVector = Vector3.zero;
                toVector = ReadVector("amount", Vector3.zero) * 360f;
                break;
            case "punch":
                fromVector = transform.localScale;
                toVector = ReadVector("amount", Vector3.zero);
                break;
            case "value":
                GenerateValueTargets();
                break;
        }

        if (tweenArguments.Contains("speed") && type != "value" && type != "punch")
        {
            time = Vector3.Distance(fromVector, toVector) / (float)tweenArguments["speed"];
        }
    }

    // A whole vector under `key` (or a Transform's), else `start` with any "x"/"y"/"z" given replacing its parts.
    private Vector3 ReadVector(string key, Vector3 start)
    {
        if (tweenArguments.Contains(key))
        {
            object value = tweenArguments[key];
            if (value is Transform)
            {
                Transform t = (Transform)value;
                if (key == "position")
                {
                    return isLocal ? t.localPosition : t.position;
                }
                return t.localScale;
            }
            if (value is Vector2)
            {
                Vector2 v = (Vector2)value;
                return new Vector3(v.x, v.y, start.z);
            }
            return (Vector3)value;
        }
        Vector3 result = start;
        if (tweenArguments.Contains("x")) result.x = (float)tweenArguments["x"];
        if (tweenArguments.Contains("y")) result.y = (float)tweenArguments["y"];
        if (tweenArguments.Contains("z")) result.z = (float)tweenArguments["z"];
        return result;
    }

    private void GenerateValueTargets()
    {
        object from = tweenArguments["from"];
        object to = tweenArguments["to"];
        if (from is float)
        {
            fromFloat = (float)from;
            toFloat = Convert.ToSingle(to);
            if (tweenArguments.Contains("speed"))
            {
                time = Math.Abs(toFloat - fromFloat) / (float)tweenArguments["speed"];
            }
        }
        else if (from is Color)
        {
            fromColor = (Color)from;
            toColor = (Color)to;
        }
        else if (from is Vector2)
        {
            Vector2 f = (Vector2)from;
            Vector2 t = (Vector2)to;
            fromVector = new Vector3(f.x, f.y, 0f);
            toVector = new Vector3(t.x, t.y, 0f);
        }
        else
        {
            fromVector = (Vector3)from;
            toVector = (Vector3)to;
        }
        if (!(from is float) && !(from is Color) && tweenArguments.Contains("speed"))
        {
            time = Vector3.Distance(fromVector, toVector) / (float)tweenArguments["speed"];
        }
    }

    #endregion

    #region Apply

    private void Apply()
    {
        switch (type)
        {
            case "move":
                if (method == "to")
                {
                    Vector3 position = EaseVector(fromVector, toVector, percentage);
                    if (isLocal)
                    {
                        transform.localPosition = position;
                    }
                    else
                    {
                        transform.position = position;
                    }
                }
                else
                {
                    Vector3 current = EaseVector(fromVector, toVector, percentage);
                    transform.Translate(current - lastVector);
                    lastVector = current;
                }
                break;
            case "scale":
                transform.localScale = EaseVector(fromVector, toVector, percentage);
                break;
            case "rotate":
            {
                Vector3 current = EaseVector(fromVector, toVector, percentage);
                transform.rotation = transform.rotation * Quaternion.Euler(current - lastVector);
                lastVector = current;
                break;
            }
            case "punch":
                transform.localScale = fromVector + new Vector3(
                    PunchAxis(toVector.x, percentage),
                    PunchAxis(toVector.y, percentage),
                    PunchAxis(toVector.z, percentage));
                break;
            case "value":
                tweenArguments["onupdateparams"] = CurrentValue();
                break;
        }
    }

    private object CurrentValue()
    {
        object from = tweenArguments["from"];
        if (from is float)
        {
            return Ease(easeType, fromFloat, toFloat, percentage);
        }
        if (from is Color)
        {
            return new Color(
                Ease(easeType, fromColor.r, toColor.r, percentage),
                Ease(easeType, fromColor.g, toColor.g, percentage),
                Ease(easeType, fromColor.b, toColor.b, percentage),
                Ease(easeType, fromColor.a, toColor.a, percentage));
        }
        Vector3 value = EaseVector(fromVector, toVector, percentage);
        if (from is Vector2)
        {
            return new Vector2(value.x, value.y);
        }
        return value;
    }

    private Vector3 EaseVector(Vector3 start, Vector3 end, float value)
    {
        return new Vector3(
            Ease(easeType, start.x, end.x, value),
            Ease(easeType, start.y, end.y, value),
            Ease(easeType, start.z, end.z, value));
    }

    // A punch swings out towards the amount and settles back to nothing, by both ends of the time.
    private static float PunchAxis(float amplitude, float value)
    {
        if (amplitude > 0f)
        {
            return Punch(amplitude, value);
        }
        if (amplitude < 0f)
        {
            return -Punch(Mathf.Abs(amplitude), value);
        }
        return 0f;
    }

    private static float Punch(float amplitude, float value)
    {
        if (value <= 0f || value >= 1f)
        {
            return 0f;
        }
        float period = 0.3f;
        return amplitude * Mathf.Pow(2, -10 * value) * Mathf.Sin(value * (2 * Mathf.PI) / period);
    }

    #endregion

    #region Easing curves

    private static float Ease(EaseType ease, float start, float end, float value)
    {
        // iTween lands exactly on the end value when the time is up.
        if (value == 1f)
        {
            return end;
        }
        float change = end - start;
        float d = 1f;
        switch (ease)
        {
            case EaseType.linear:
                return Mathf.Lerp(start, end, value);
            case EaseType.spring:
                value = Mathf.Clamp01(value);
                value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
                return start + change * value;
            case EaseType.easeInQuad:
                return change * value * value + start;
            case EaseType.easeOutQuad:
                return -change * value * (value - 2) + start;
            case EaseType.easeInOutQuad:
                value *= 2;
                if (value < 1) return change / 2 * value * value + start;
                value--;
                return -change / 2 * (value * (value - 2) - 1) + start;
            case EaseType.easeInCubic:
                return change * value * value * value + start;
            case EaseType.easeOutCubic:
                value--;
                return change * (value * value * value + 1) + start;
            case EaseType.easeInOutCubic:
                value *= 2;
                if (value < 1) return change / 2 * value * value * value + start;
                value -= 2;
                return change / 2 * (value * value * value + 2) + start;
            case EaseType.easeInQuart:
                return change * value * value * value * value + start;
            case EaseType.easeOutQuart:
                value--;
                return -change * (value * value * value * value - 1) + start;
            case EaseType.easeInOutQuart:
                value *= 2;
                if (value < 1) return change / 2 * value * value * value * value + start;
                value -= 2;
                return -change / 2 * (value * value * value * value - 2) + start;
            case EaseType.easeInQuint:
                return change * value * value * value * value * value + start;
            case EaseType.easeOutQuint:
                value--;
                return change * (value * value * value * value * value + 1) + start;
            case EaseType.easeInOutQuint:
                value *= 2;
                if (value < 1) return change / 2 * value * value * value * value * value + start;
                value -= 2;
                return change / 2 * (value * value * value * value * value + 2) + start;
            case EaseType.easeInSine:
                return -change * Mathf.Cos(value / 1 * (Mathf.PI / 2)) + change + start;
            case EaseType.easeOutSine:
                return change * Mathf.Sin(value / 1 * (Mathf.PI / 2)) + start;
            case EaseType.easeInOutSine:
                return -change / 2 * (Mathf.Cos(Mathf.PI * value / 1) - 1) + start;
            case EaseType.easeInExpo:
                return change * Mathf.Pow(2, 10 * (value / 1 - 1)) + start;
            case EaseType.easeOutExpo:
                return zeaseOutExpo(start, end, value);
            case EaseType.easeInOutExpo:
                value *= 2;
                if (value < 1) return change / 2 * Mathf.Pow(2, 10 * (value - 1)) + start;
                value--;
                return change / 2 * (-Mathf.Pow(2, -10 * value) + 2) + start;
            case EaseType.easeInCirc:
                return -change * (Mathf.Sqrt(1 - value * value) - 1) + start;
            case EaseType.easeOutCirc:
                value--;
                return change * Mathf.Sqrt(1 - value * value) + start;
            case EaseType.easeInOutCirc:
                value *= 2;
                if (value < 1) return -change / 2 * (Mathf.Sqrt(1 - value * value) - 1) + start;
                value -= 2;
                return change / 2 * (Mathf.Sqrt(1 - value * value) + 1) + start;
            case EaseType.easeInBounce:
                return change - Ease(EaseType.easeOutBounce, 0, change, d - value) + start;
            case EaseType.easeOutBounce:
                value /= d;
                if (value < (1 / 2.75f))
                {
                    return change * (7.5625f * value * value) + start;
                }
                if (value < (2 / 2.75f))
                {
                    value -= (1.5f / 2.75f);
                    return change * (7.5625f * value * value + .75f) + start;
                }
                if (value < (2.5 / 2.75))
                {
                    value -= (2.25f / 2.75f);
                    return change * (7.5625f * value * value + .9375f) + start;
                }
                value -= (2.625f / 2.75f);
                return change * (7.5625f * value * value + .984375f) + start;
            case EaseType.easeInOutBounce:
                if (value < d / 2) return Ease(EaseType.easeInBounce, 0, change, value * 2) * 0.5f + start;
                return Ease(EaseType.easeOutBounce, 0, change, value * 2 - d) * 0.5f + change * 0.5f + start;
            case EaseType.easeInBack:
            {
                float s = 1.70158f;
                return change * value * value * ((s + 1) * value - s) + start;
            }
            case EaseType.easeOutBack:
            {
                float s = 1.70158f;
                value = value - 1;
                return change * (value * value * ((s + 1) * value + s) + 1) + start;
            }
            case EaseType.easeInOutBack:
            {
                float s = 1.70158f * 1.525f;
                value *= 2;
                if (value < 1) return change / 2 * (value * value * ((s + 1) * value - s)) + start;
                value -= 2;
                return change / 2 * (value * value * ((s + 1) * value + s) + 2) + start;
            }
            case EaseType.easeInElastic:
            case EaseType.easeOutElastic:
            case EaseType.easeInOutElastic:
                return Elastic(ease, start, change, value);
        }
        return Mathf.Lerp(start, end, value);
    }

    private static float Elastic(EaseType ease, float start, float change, float value)
    {
        if (value <= 0) return start;
        if (value >= 1) return start + change;
        float period = ease == EaseType.easeInOutElastic ? 0.3f * 1.5f : 0.3f;
        float s = period / 4;
        if (ease == EaseType.easeInElastic)
        {
            value -= 1;
            return -(change * Mathf.Pow(2, 10 * value) * Mathf.Sin((value - s) * (2 * Mathf.PI) / period)) + start;
        }
        if (ease == EaseType.easeOutElastic)
        {
            return change * Mathf.Pow(2, -10 * value) * Mathf.Sin((value - s) * (2 * Mathf.PI) / period) + change + start;
        }
        value *= 2;
        if (value < 1)
        {
            value -= 1;
            return -0.5f * (change * Mathf.Pow(2, 10 * value) * Mathf.Sin((value - s) * (2 * Mathf.PI) / period)) + start;
        }
        value -= 1;
        return change * Mathf.Pow(2, -10 * value) * Mathf.Sin((value - s) * (2 * Mathf.PI) / period) * 0.5f + change + start;
    }

    #endregion
}
