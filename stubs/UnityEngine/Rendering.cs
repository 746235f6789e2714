// Stand-in for Unity's Renderer, MeshRenderer, Material, Sprite, ParticleSystem and the UnityEngine.Rendering stencil enums: state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> properties = new Dictionary<string, float>();
        internal Renderer owner;

        internal Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            properties = new Dictionary<string, float>(source.properties);
        }

        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public void SetInt(string name, int value) => properties[name] = value;

        public int GetInt(string name) => properties.TryGetValue(name, out float v) ? (int)v : 0;
    }

    public class Renderer : Component
    {
        Material shared;

        // This renderer's own instance, made from the shared one on first use. A copied renderer
        // still points at the original's instance, so it makes its own too.
        public Material material
        {
            get
            {
                if ((object)shared == null || shared.owner != this)
                {
                    shared = (object)shared == null ? new Material { name = "Default-Material" } : new Material(shared);
                    shared.name += " (Instance)";
                    shared.owner = this;
                }
                return shared;
            }
            set
            {
                shared = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;

        /// <summary>
        /// Does nothing here, whereas Unity's Play starts the system emitting.
        /// </summary>
        public void Play()
        {
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum StencilOp
    {
        Keep = 0,
        Zero = 1,
        Replace = 2,
        IncrementSaturate = 3,
        DecrementSaturate = 4,
        Invert = 5,
        IncrementWrap = 6,
        DecrementWrap = 7
    }

    public enum CompareFunction
    {
        Disabled = 0,
        Never = 1,
        Less = 2,
        Equal = 3,
        LessEqual = 4,
        Greater = 5,
        NotEqual = 6,
        GreaterEqual = 7,
        Always = 8
    }

    [System.Flags]
    public enum ColorWriteMask
    {
        Alpha = 1,
        Blue = 2,
        Green = 4,
        Red = 8,
        All = 15
    }
}
