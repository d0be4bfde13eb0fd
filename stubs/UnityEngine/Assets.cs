// Stand-in for Unity's art and sound assets: blank placeholders that carry a name and the values
// the game sets on them.
namespace UnityEngine
{
    public class Texture : Object
    {
        /// <summary>
        /// Every texture here is 1 by 1 and every Sprite.rect is 100 by 100, whatever the image. In
        /// Unity they give the image's real pixel sizes.
        /// </summary>
        public int width => 1;
        public int height => 1;
    }

    public class Texture2D : Texture { }

    public class RenderTexture : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture => new Texture2D();
        public Rect rect => new Rect(0, 0, 100, 100);
        public Bounds bounds => new Bounds(Vector3.zero, Vector3.one);
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size / 2;
    }

    public class AudioClip : Object
    {
        public float length => 1;
    }

    public class Font : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { color = source.color; shader = source.shader; }
        public void SetFloat(string name, float value) { }
        public void SetColor(string name, Color value) { color = value; }
        public void SetTexture(string name, Texture value) { }
        public void SetVector(string name, Vector4 value) { }
        public float GetFloat(string name) => 0;
    }

    public class GUISkin : Object { }
}
