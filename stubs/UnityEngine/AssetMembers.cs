// Stand-in for Unity's asset classes, members used outside the UI: Sprite, Material and Mesh hold their data.
namespace UnityEngine
{
    public partial class Sprite
    {
        const float pixelsPerUnit = 100f;
        Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        // In local units, with the pivot (a fraction of the rect) at the origin.
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                return new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f), size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public partial class Material
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Color color = Color.white;

        internal Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            color = source.color;
        }
    }

    public partial class Mesh
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }
}
