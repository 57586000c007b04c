// Stand-in for the Unity engine (UnityEngine): only what the plug-in and the example use. Every
// Object created stays loaded, so Resources.FindObjectsOfTypeAll<T>() finds it, active or not.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public Object()
        {
            Resources.Loaded.Add(this);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class MonoBehaviour : Object
    {
    }

    public static class Resources
    {
        internal static readonly List<Object> Loaded = new List<Object>();

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Loaded.OfType<T>().ToArray();
        }
    }
}
