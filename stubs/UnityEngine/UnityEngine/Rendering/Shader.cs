// Stand-in for the Unity engine (UnityEngine), not the product: Shader, a named shader with no code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_propertyIds = new Dictionary<string, int>();

        /// <summary>The shader of that name; every name is known here, and the same name gives the same shader.</summary>
        public static Shader Find(string name)
        {
            if (!s_shaders.TryGetValue(name, out var shader))
            {
                shader = new Shader { name = name };
                s_shaders.Add(name, shader);
            }
            return shader;
        }

        /// <summary>A unique id per property name, the same for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            if (!s_propertyIds.TryGetValue(name, out var id))
            {
                id = s_propertyIds.Count + 1;
                s_propertyIds.Add(name, id);
            }
            return id;
        }
    }
}
