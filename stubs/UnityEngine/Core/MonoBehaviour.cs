// Stand-in for Unity's MonoBehaviour (UnityEngine): coroutines (StartCoroutine by routine or by
// name with an argument, StopCoroutine by name, StopAllCoroutines). The engine calls Awake,
// OnEnable, Start, Update, LateUpdate, OnGUI, OnTrigger*, OnDisable and OnDestroy by reflection.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal bool enabledNotified;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, methodName, null, false);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return Engine.StartCoroutine(this, methodName, value, true);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null);
        }
    }
}
