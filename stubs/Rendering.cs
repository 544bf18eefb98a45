// Stand-in for what Unity draws (UnityEngine, UnityEngine.UI): the camera, sprites and their renderers,
// particle systems, meshes and the menu's sliders, as placeholders with only the members that src/ uses.
namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize;

        public static Camera main => FindObjectOfType<Camera>();
    }

    public abstract class Renderer : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        // Centred on the object: the sprite's size times the object's scale.
        public override Bounds bounds
        {
            get
            {
                Vector2 size = sprite != null ? sprite.size : new Vector2(0f, 0f);
                Vector3 scale = transform.localScale;
                return new Bounds(transform.position, new Vector3(size.x * scale.x, size.y * scale.y, 0f));
            }
        }
    }

    // A blank placeholder with a size.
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
