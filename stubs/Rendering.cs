// Stand-in for what Unity draws (UnityEngine, UnityEngine.UI): the camera, sprites and their renderers,
// particle systems, meshes and the menu's sliders, as placeholders with only the members that src/ uses.
namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize;

        public static Camera main => null;
    }

    public class Renderer : Component
    {
        public virtual Bounds bounds => new Bounds();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        internal Vector2 size;
    }

    public class ParticleSystem : Component
    {
        public MainModule main;

        public struct MainModule
        {
            public float duration;
            public MinMaxCurve startLifetime;
        }

        public struct MinMaxCurve
        {
            public float constantMax;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Color32[] colors32;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
    }
}
