// Stand-in for Unity's script attributes (UnityEngine): markers the inspector and editor read; here only the engine stand-in's Instantiate reads SerializeField.
using System;

namespace UnityEngine
{
    // Unity lets it stand on any target (the game puts one on a class).
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
