// Stand-in for the Unity engine: MonoBehaviour (coroutines and Invoke on top of Behaviour).
// Its lifecycle messages (Awake, Start, Update…) are found by reflection and sent by the Engine.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines and Invoke calls go to Scheduler under this behaviour; StartCoroutine by name
    /// logs an error for a missing or non-IEnumerator method, passes the value only to a method
    /// with parameters, and on an inactive object registers the name without calling the method.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!gameObject.activeInHierarchy) return Scheduler.Start(this, null, methodName);
            IEnumerator routine = (IEnumerator)Engine.Call(this, m, m.GetParameters().Length == 0 ? null : new[] { value });
            return routine == null ? null : Scheduler.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Scheduler.Stop(this, co => co.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Scheduler.Stop(this, co => co == routine); }
        public void StopCoroutine(string methodName) { Scheduler.Stop(this, co => co.method == methodName); }
        public void StopAllCoroutines() { Scheduler.Stop(this, co => true); }

        public void Invoke(string methodName, float time) { Scheduler.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Scheduler.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Scheduler.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Scheduler.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
