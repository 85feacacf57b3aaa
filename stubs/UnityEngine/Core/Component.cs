// Stand-in for Unity's Component and Behaviour (UnityEngine, Unity 4 API): the shortcuts
// (transform, renderer, collider, camera), GetComponent..., and Behaviour.enabled.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _go;
        internal bool awoken;

        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go.transform; } }
        public Renderer renderer { get { return _go.GetComponent<Renderer>(); } }
        public Collider collider { get { return _go.GetComponent<Collider>(); } }
        public Camera camera { get { return _go.GetComponent<Camera>(); } }

        public override string name
        {
            get { return _go.name; }
            set { _go.name = value; }
        }

        public string tag
        {
            get { return _go.tag; }
            set { _go.tag = value; }
        }

        public T GetComponent<T>()
        {
            return _go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _go.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _go.GetComponentsInChildren<T>(false);
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                Engine.Refresh(this);
            }
        }
    }
}
