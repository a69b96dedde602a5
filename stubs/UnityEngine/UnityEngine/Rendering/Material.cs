// Stand-in for the Unity engine (UnityEngine), not the product: Material, a shader and its property values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();
        readonly Dictionary<int, Vector4> _vectors = new Dictionary<int, Vector4>();

        /// <summary>A blank material (the data loader's placeholder).</summary>
        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of the source's shader and property values.</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (var p in source._colors) _colors[p.Key] = p.Value;
            foreach (var p in source._vectors) _vectors[p.Key] = p.Value;
        }

        public Shader shader { get; set; }

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => _colors[nameID] = value;

        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) => _vectors[nameID] = value;
    }
}
