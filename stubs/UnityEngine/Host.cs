// Stand-in for the Unity engine: the host's side of it (not Unity API). The start program and the tests use it
// to register and load scenes, run frames, and deliver what Unity would deliver from outside the scripts:
// taps and animation events (Call, CallAll, Tap, Spine), touches (Touch), push messages (Push), app pause/resume and quit.
// Every Debug line is kept in Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<string> Log = new List<string>();

        public static string CurrentScene { get { return Scenes.current; } }

        // build makes the scene's objects, e.g. () => new GameObject("Director").AddComponent<GameDirector>()
        public static void RegisterScene(string name, Action build) { Scenes.registry[name] = build; }

        // a scene object whose component gets the values the scene file holds before its Awake, as a scene load gives them
        public static T Add<T>(string name, Action<T> serialized) where T : Component
        {
            return (T)Engine.AddComponent(new GameObject(name), typeof(T), c => serialized((T)c));
        }

        public static void LoadScene(string name) { Scenes.LoadNow(name); }

        public static void Frame() { Engine.RunFrame(); }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Engine.RunFrame();
        }

        // calls a public method on the scene's object of that type (an active one, else any, else a placeholder),
        // as a tap or an animation event wired in the scene would; a scene load or destroy it asks for
        // takes effect at the end of the next frame
        public static object Call(string typeName, string method, params string[] args)
        {
            Type type = FindType(typeName);
            object[] values;
            MethodInfo m = Method(type, typeName, method, args, out values);
            if (m == null) return null;
            object target = null;
            if (!m.IsStatic)
            {
                target = Engine.FindComponents(type, false).FirstOrDefault() ?? Engine.FindComponents(type, true).FirstOrDefault()
                    ?? (object)Placeholders.ForFind(type);
                if (target == null) { Debug.LogError("Host.Call: no object of type " + type.Name); return null; }
            }
            return Event(() => Engine.Call(target, m, values));
        }

        // calls it on every active object of that type, as each one's own animator would (every dropped coin ending its pop)
        public static void CallAll(string typeName, string method, params string[] args)
        {
            Type type = FindType(typeName);
            object[] values;
            MethodInfo m = Method(type, typeName, method, args, out values);
            if (m != null)
                foreach (Component c in Engine.FindComponents(type, false).ToArray()) Event(() => Engine.Call(c, m, values));
        }

        // the public method of that name and argument count whose parameters the arguments convert to
        static MethodInfo Method(Type type, string typeName, string method, string[] args, out object[] values)
        {
            values = null;
            if (type == null) { Debug.LogError("Host.Call: no type " + typeName); return null; }
            string problem = "no public method " + type.Name + "." + method + " taking " + args.Length + " arguments";
            foreach (MethodInfo x in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                ParameterInfo[] ps = x.GetParameters();
                if (x.Name != method || ps.Length != args.Length) continue;
                try
                {
                    values = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
                    return x;
                }
                catch (Exception e) { problem = "bad argument for " + type.Name + "." + method + ": " + e.Message; }
            }
            Debug.LogError("Host.Call: " + problem);
            return null;
        }

        // a finger on the screen at an active scene object of that type ("Type" or "Type.N", the Nth), for one frame:
        // Input reports a touch beginning at the object's screen point, and that frame runs
        public static void Touch(string target)
        {
            string[] parts = target.Split('.');
            Type type = FindType(parts[0]);
            Component c = type == null ? null : Engine.FindComponents(type, false).Skip(parts.Length > 1 ? int.Parse(parts[1]) : 0).FirstOrDefault();
            if (c == null) { Debug.LogError("Host.Touch: no active " + target); return; }
            Input.touchPosition = Camera.main.WorldToScreenPoint(c.transform.position);
            Input.touchFrame = Time.frameCount + 1;
            Frame();
        }

        // a Spine event of that name on the skeleton at a field path (see At), as its animation's data would raise it
        public static void Spine(string path, string eventName)
        {
            global::Spine.Unity.SkeletonAnimation skeleton = At(path) as global::Spine.Unity.SkeletonAnimation;
            if (skeleton == null) Debug.LogError("Host.Spine: no skeleton at " + path);
            else Event(() => { skeleton.state.RaiseEvent(eventName); return null; });
        }

        // a push message with that data arrives for the topic every device takes, as the messaging service hands it on
        public static void Push(string key, string value)
        {
            Event(() => { Firebase.Messaging.FirebaseMessaging.Deliver(new Dictionary<string, string> { { key, value } }, "/topics/all"); return null; });
        }

        // a prefab asset (or a part of one) of the start's own making, not in the scene and never awakened: a
        // placeholder, so what its clones ask for and it does not hold is made for them
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name, false, true);
            prefab.placeholder = true;
            return prefab;
        }

        // a tap on a button wired in the scene, named by its field path (see At); the button gets a pointer down
        // and up, as a finger gives it
        public static void Tap(string path)
        {
            object o = At(path);
            // a tab that acts on the press alone (InventoryTab) takes a tap too
            if (!(o is EventSystems.IPointerUpHandler) && !(o is EventSystems.IPointerDownHandler)) { Debug.LogError("Host.Tap: no button at " + path); return; }
            EventSystems.PointerEventData e = new EventSystems.PointerEventData();
            Event(() =>
            {
                if (o is EventSystems.IPointerDownHandler down) Engine.Call(o, typeof(EventSystems.IPointerDownHandler).GetMethod("OnPointerDown"), new object[] { e });
                if (o is EventSystems.IPointerUpHandler) Engine.Call(o, typeof(EventSystems.IPointerUpHandler).GetMethod("OnPointerUp"), new object[] { e });
                return null;
            });
        }

        // text typed into an input field wired in the scene, named by its field path (see At)
        public static void TypeText(string path, string text)
        {
            UI.InputField field = At(path) as UI.InputField;
            if (field == null) Debug.LogError("Host.TypeText: no input field at " + path);
            else field.text = text;
        }

        // "Type.Field.Field": a field path from the scene's object of that type (a number picks an array or list element)
        static object At(string path)
        {
            string[] parts = path.Split('.');
            Type type = FindType(parts[0]);
            object o = type == null ? null : Engine.FindComponents(type, false).FirstOrDefault() ?? Engine.FindComponents(type, true).FirstOrDefault();
            for (int i = 1; i < parts.Length && o != null; i++)
                o = o is System.Collections.IList a ? a[int.Parse(parts[i])]
                    : o.GetType().GetField(parts[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(o);
            return o;
        }

        static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum)
            {
                long n;
                return long.TryParse(s, out n) ? Enum.ToObject(t, n) : Enum.Parse(t, s, true);
            }
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        // by full name, else by simple name (components first) across the loaded assemblies
        static Type FindType(string name)
        {
            List<Type> types = new List<Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                try { types.AddRange(a.GetTypes()); }
                catch (ReflectionTypeLoadException e) { types.AddRange(e.Types.Where(t => t != null)); }
            }
            return types.FirstOrDefault(t => t.FullName == name)
                ?? types.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
                ?? types.FirstOrDefault(t => t.Name == name);
        }

        // every host event is delivered as in a frame; an exception from the game's handler is logged (Engine.Call)
        // and the run goes on
        static object Event(Func<object> deliver)
        {
            bool outer = Engine.inFrame;
            Engine.inFrame = true;
            try { return Engine.Call(deliver, deliver.GetType().GetMethod("Invoke"), null); }
            finally { Engine.inFrame = outer; }
        }

        // OnApplicationPause(bool) to every active behaviour; PlayerPrefs are written on pause, as on a phone
        public static void Pause(bool paused)
        {
            Event(() => { Engine.Broadcast("OnApplicationPause", paused); return null; });
            if (paused) PlayerPrefs.Save();
        }

        // OnApplicationQuit, PlayerPrefs written, then every object is destroyed (OnDisable, OnDestroy)
        public static void Quit()
        {
            Event(() => { Engine.Broadcast("OnApplicationQuit"); return null; });
            PlayerPrefs.Save();
            Engine.DestroyAll(true);
        }

        // for tests: every object destroyed (kept ones too), pending loads dropped, Time back to 0, Log cleared;
        // scene registrations stay
        public static void Reset()
        {
            Engine.Clear();
            Scenes.Clear();
            Resources.Clear();
            Placeholders.Clear();
            Time.Reset();
            Input.touchFrame = -1;
            lock (Log) Log.Clear();
        }
    }
}
