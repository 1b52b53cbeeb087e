// Stand-in for the Unity engine: Animator. Nothing is animated and no clip events fire; it keeps the last
// state asked for by Play and the parameters set, so reads give back what was written.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string stateName;
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public Animator()
        {
        }

        public void Play(string stateName)
        {
            this.stateName = stateName;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        /// <summary>The value last set under the name, 0 if never set.</summary>
        public int GetInteger(string name)
        {
            int v;
            return integers.TryGetValue(name, out v) ? v : 0;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }
}
